using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Operations
{
    /// <summary>
    /// The PDF conformance.
    /// </summary>
    [Category("Settings"), Description("The PDF conformance.")]
    public enum PdfConformance
    {
        /// <summary>
        /// PDF conformance.
        /// </summary>
        [Category("Settings"), Description("PDF conformance.")]
        Pdf = 0,
        /// <summary>
        /// PDF/A Part 1 Level B conformance.
        /// </summary>
        [Category("Settings"), Description("PDF/A Part 1 Level B conformance.")]
        PdfA1b = 1,
        /// <summary>
        /// PDF/A Part 1 Level A conformance.
        /// </summary>
        [Category("Settings"), Description("PDF/A Part 1 Level A conformance.")]
        PdfA1a = 2
    }
}
