/*
 * Mirrors System.Drawing.Imaging.ImageLockMode, keeping the library values ReadOnly 1 and
 * WriteOnly 2.
 */
namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
    internal enum ImageLockMode
    {
        /* System.Drawing.Imaging.ImageLockMode:  */
        ReadOnly = 1,
        WriteOnly = 2
    }
}
