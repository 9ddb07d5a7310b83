/*
 * Mirrors System.Drawing.FontStyle; Bold, Italic and Underline are separate bits that can be ORed
 * together.
 */
namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
    internal enum FontStyle
    {
        /* System.Drawing.FontStyle */
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4
    }
}
