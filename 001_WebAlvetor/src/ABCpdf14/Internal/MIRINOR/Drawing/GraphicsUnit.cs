/*
 * Mirrors System.Drawing.GraphicsUnit, keeping only Pixel at its library value 2.
 */
namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
    internal enum GraphicsUnit
    {
        /* System.Drawing.GraphicsUnit:  */
        Pixel = 2
    }
}
