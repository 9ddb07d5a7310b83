using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Operations
{
    /// <summary>
    /// The PDF conformity options.
    /// </summary>
    [Category("Settings"), Description("The PDF conformity options.")]
    [Flags]
    public enum PdfConformityOperationOptions
    {
        /// <summary>
        /// No option.
        /// </summary>
        [Category("Settings"), Description("No option.")]
        None = 0,
        /// <summary>
        /// Keeps the document's modification date unchanged.
        /// </summary>
        [Category("Settings"), Description("Keeps the document's modification date unchanged.")]
        KeepDocumentModDate = 0x0001,
    }
}
