/*
 * Mirrors System.Drawing.Imaging.MetafileFrameUnit, keeping only Pixel at its library value 2.
 */
namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
    internal enum MetafileFrameUnit
    {
        /* System.Drawing.Imaging.MetafileFrameUnit:  */
        Pixel = 2
    }
}
