using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Specifies the PDF conformity.
/// </summary>
[Category("Settings")]
[Description("The PDF conformity.")]
[Flags]
public enum PdfConformity {
    /// <summary>
    /// No conformity.
    /// </summary>
    [Category("Settings")]
    [Description("No conformity.")]
    None = 0,
    /// <summary>
    /// No embedded JavaScript
    /// </summary>
    [Category("Settings")]
    [Description("Removes JavaScript actions.")]
    NoJavaScriptAction = 0x01,
    /// <summary>
    /// No document metadata with unknown XML namespace
    /// </summary>
    [Category("Settings")]
    [Description("Removes document metadata with unknown XML namespaces.")]
    NoDocMetadataWithUnknownNamespace = 0x02
};
