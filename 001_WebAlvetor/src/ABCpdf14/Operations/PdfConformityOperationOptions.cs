using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Specifies the PDF conformity options.
/// </summary>
[Category("Settings")]
[Description("The PDF conformity options.")]
[Flags]
public enum PdfConformityOperationOptions {
    /// <summary>
    /// No option.
    /// </summary>
    [Category("Settings")]
    [Description("No option.")]
    None = 0,
    /// <summary>
    /// Keep the document's modification date unchanged
    /// </summary>
    [Category("Settings")]
    [Description("Keeps the document's modification date unchanged.")]
    KeepDocumentModDate = 0x01
};
