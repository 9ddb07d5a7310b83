using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Action data type code.
/// </summary>
[Category("Settings")]
[Description("SWF action data type code.")]
public enum SwfActionDataTypeCode {
    /// <summary>
    /// Undefined data type.
    /// </summary>
    [Category("Settings")]
    [Description("The undefined type.")]
    Undefined = 0,
    /// <summary>
    /// Null data type
    /// </summary>
    [Category("Settings")]
    [Description("The null type.")]
    Null = 1
};
