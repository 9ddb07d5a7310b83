/*
 * Six color transform kinds: Rgb, Rgba and Matrix, each with a D variant.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfColorTransformType
    {
        Rgb = 0,
        Rgba = 1,
        Matrix = 2,
        RgbD = 3,
        RgbaD = 4,
        MatrixD = 5
    }
}
