/*
 * Resampling choices with power-of-two values, but the enum has no Flags attribute; Auto is zero.
 */
namespace WebAlvetor.ABCpdf11.Objects
{
    public enum Interpolation
    {
        Auto = 0,
        NearestNeighbor = 1,
        Linear = 2,
        Cubic = 4,
        Super = 8,
        Lanczos = 16,
    }
}
