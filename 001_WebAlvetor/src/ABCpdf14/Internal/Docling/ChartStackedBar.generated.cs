#nullable enable
namespace WebAlvetor.ABCpdf14.Internal.Docling;

using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

/// <summary>
/// Stacked bar item representing one label with multiple segments.
///
/// Attributes:
///     label (str): Main category label.
///     segments ([StackedBarSegment]): List of stacked segments for this label.
/// </summary>
internal sealed class ChartStackedBar : CachingDependentRef
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CachingDependentRef.RefAccessor _label;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PythonList<string>? _label_1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DependentTupleList<string, double>? _label_2;
    
    /// <summary>Create a new wrapper around an existing Python object, stealing the reference.</summary>
    public ChartStackedBar(DocumentCache cache, in NewReference reference) : base(cache, in reference)
    {
    }
    
    /// <summary>Create a new wrapper around an existing Python object.</summary>
    public ChartStackedBar(DocumentCache cache, BorrowedReference reference) : base(cache, reference)
    {
    }


    /// <inheritdoc />
    public override void Dispose()
    {
        // Both cached label collections hang off one accessor, so its flags decide whether either
        // was ever created.
        if (_label.HasRefFlags != 0)
        {
            _label_1?.Dispose();
            _label_2?.Dispose();
        }
        
        // Base disposal comes last so the child lists are released while this object's reference
        // is still held.
        base.Dispose();
    }
}
