/*
 * Represents an SWF action value by its type code alone. The constructor is private, so the only
 * instances are the two shared ones for undefined and null, exposed through static properties.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Provides a thin wrapper over the various SWF action values.
/// </summary>
[Category("Settings")]
[Description("SWF action value.")]
public sealed class SwfActionValue
{
    private SwfActionValue(SwfActionDataTypeCode typeCode)
    {
        TypeCode = typeCode;
    }

    /// <summary>
    /// The backing fields are hidden from the debugger, while their values stay visible through the
    /// public properties.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SwfActionValue _undef = new(SwfActionDataTypeCode.Undefined);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SwfActionValue _null = new(SwfActionDataTypeCode.Null);

    [Category("Settings")]
    [Description("The undefined value.")]
    public static SwfActionValue Undefined => _undef;

    [Category("Settings")]
    [Description("The null value.")]
    public static SwfActionValue Null => _null;

    [Category("Settings")]
    [Description("The type code.")]
    public SwfActionDataTypeCode TypeCode { get; }
}
