namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed partial class CFFConstants
    {
    }
}
