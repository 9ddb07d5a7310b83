using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Operations
{
    /// <summary>
    /// The PDF conformity.
    /// </summary>
    [Category("Settings"), Description("The PDF conformity.")]
    [Flags]
    public enum PdfConformity
    {
        /// <summary>
        /// No conformity.
        /// </summary>
        [Category("Settings"), Description("No conformity.")]
        None = 0,
        /// <summary>
        /// Removes JavaScript actions.
        /// </summary>
        [Category("Settings"), Description("Removes JavaScript actions.")]
        NoJavaScriptAction = 0x0001,
    }
}
