using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Specifies the PDF conformance.
/// </summary>
[Category("Settings")]
[Description("The PDF conformance.")]
public enum PdfConformance {
    /// <summary>
    /// PDF conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF conformance.")]
    Pdf = 0,
    /// <summary>
    /// PDF/A-1b conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF/A Part 1 Level B conformance.")]
    PdfA1b = 1,
    /// <summary>
    /// PDF/A-1a conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF/A Part 1 Level A conformance.")]
    PdfA1a = 2,
    /// <summary>
    /// PDF/A-2b conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF/A Part 2 Level B conformance.")]
    PdfA2b = 3,
    /// <summary>
    /// PDF/A-2u conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF/A Part 2 Level U conformance.")]
    PdfA2u = 4,
    /// <summary>
    /// PDF/A-2a conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF/A Part 2 Level A conformance.")]
    PdfA2a = 5,
    /// <summary>
    /// PDF/A-3b conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF/A Part 3 Level B conformance.")]
    PdfA3b = 6,
    /// <summary>
    /// PDF/A-3u conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF/A Part 3 Level U conformance.")]
    PdfA3u = 7,
    /// <summary>
    /// PDF/A-3a conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF/A Part 3 Level A conformance.")]
    PdfA3a = 8,
    /// <summary>
    /// PDF/A-4 conformance.
    /// </summary>
    [Category("Settings")]
    [Description("PDF/A Part 4.")]
    PdfA4 = 9,
    /// <summary>
    /// PDF/UA part 1 conformance.
    /// </summary>
    /// <remarks><note>This API is currently in PREVIEW.</note></remarks>
    [Category("Settings")]
    [Description("PDF/UA Part 1 conformance.")]
    PdfUA1 = 0x21,
    /// <summary>
    /// PDF/UA Part 2 conformance.
    /// </summary>
    /// <remarks><note>This API is currently in PREVIEW.</note></remarks>
    [Category("Settings")]
    [Description("PDF/UA Part 2 conformance.")]
    PdfUA2 = 0x22
};
