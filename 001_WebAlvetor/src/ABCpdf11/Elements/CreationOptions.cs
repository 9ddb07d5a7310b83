/*
 * Three creation choices in a plain enum; Default is zero, so an unset field holds it.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    public enum CreationOptions
    {
        Default = 0,
        Indirect = 1,
        Direct = 2,
    }
}
