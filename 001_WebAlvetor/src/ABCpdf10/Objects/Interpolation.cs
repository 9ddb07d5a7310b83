/*
 * Resampling methods: Auto is zero, the rest distinct powers of two.
 */
namespace WebAlvetor.ABCpdf10.Objects
{
    public enum Interpolation
    {
        Auto = 0,
        NearestNeighbor = 1,
        Linear = 2,
        Cubic = 4,
        Super = 8,
        Lanczos = 16
    };
}
