namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
    /// <summary>
    /// Quality takes values 0 to 100.
    /// </summary>
    internal enum Encoder
    {
        /* System.Drawing.Imaging.Encoder:  */
        Quality // image quality. Values 0-100.
    }
}
