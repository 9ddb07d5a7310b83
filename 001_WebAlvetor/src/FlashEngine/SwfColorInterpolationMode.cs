/*
 * Byte gradient color interpolation modes: linear in sRGB or in scRGB.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfColorInterpolationMode : byte
    {
        SRgbLinearInterpolation = 0,
        ScRgbLinearInterpolation = 1
    }
}
