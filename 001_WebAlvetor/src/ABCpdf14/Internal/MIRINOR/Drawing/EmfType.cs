namespace WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing
{
    /// <summary>
    /// Value matches the System.Drawing enum so it can be cast across.
    /// </summary>
    internal enum EmfType
    {
        /* System.Drawing.Imaging.EmfType:  */
        EmfPlusOnly = 4 // enhanced Metafile containing only emf+ records
    }
}
