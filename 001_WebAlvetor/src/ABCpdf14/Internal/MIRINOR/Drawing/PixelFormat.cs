/*
 * Mirrors System.Drawing.Imaging.PixelFormat, where Indexed, Alpha and PAlpha are single bits
 * inside the format codes; for example, 0x26200A & Alpha (0x40000) is nonzero.
 */
namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
    internal enum PixelFormat
    {
        /* System.Drawing.Imaging.PixelFormat:  */
        Undefined = 0,
        Format8bppIndexed = 0x30803,
        Format16bppRgb555 = 0x21005,
        Format24bppRgb = 0x21808,
        Format32bppArgb = 0x26200A,
        Format32bppPArgb = 0xE200B,
        Indexed = 0x10000,
        Alpha = 0x40000,
        PAlpha = 0x80000
    }
}
