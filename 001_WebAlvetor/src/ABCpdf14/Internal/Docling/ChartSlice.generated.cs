#nullable enable
namespace WebAlvetor.ABCpdf14.Internal.Docling;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

/// <summary>
/// Structure representing a slice (e.g. pie chart slice).
///
/// Attributes:
///     value (float). The magnitude of the slice.
///     label (str or None). The label for the slice, or None.
/// </summary>
internal sealed class ChartSlice : CachingDependentRef
{
    /// <summary>Create a new wrapper around an existing Python object, stealing the reference.</summary>
    public ChartSlice(DocumentCache cache, in NewReference reference) : base(cache, in reference)
    {
    }
    
    /// <summary>Create a new wrapper around an existing Python object.</summary>
    public ChartSlice(DocumentCache cache, BorrowedReference reference) : base(cache, reference)
    {
    }
    

    /// <summary>
    ///Read-only. Gets the label (str or None).
    /// The label might not be unique.
    /// </summary>
    public string Label
    {
        // Returns null when the Python label is None or missing, despite the non-nullable declared
        // type.
        get => base.GetAttr<string?>("label", null);
    }

    /// <summary>
    ///Read-only. Gets the magnitude.
    /// </summary>
    public double Values
    {
        // NaN is the fallback when the value attribute cannot be read, so callers should test with
        // double.IsNaN rather than compare.
        get => base.GetAttr<double>("value", double.NaN);
    }
}
