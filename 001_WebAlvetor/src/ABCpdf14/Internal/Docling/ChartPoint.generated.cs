#nullable enable
namespace WebAlvetor.ABCpdf14.Internal.Docling;

using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

/// <summary>
/// Structure representing a point on the chart.
///
/// The origin of the point is the bottom left of the plot area.
///
/// Attributes:
///     xy ((x,y)). The position of the point, in points.
/// </summary>
internal sealed class ChartPoint : CachingDependentRef
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CachingDependentRef.RefAccessor _xy;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DependentTupleList<double, double>? _xy_1;
    
    /// <summary>Create a new wrapper around an existing Python object, stealing the reference.</summary>
    public ChartPoint(DocumentCache cache, in NewReference reference) : base(cache, in reference)
    {
    }
    
    /// <summary>Create a new wrapper around an existing Python object.</summary>
    public ChartPoint(DocumentCache cache, BorrowedReference reference) : base(cache, reference)
    {
    }


    /// <inheritdoc />
    public override void Dispose()
    {
        // The cached xy list is only disposed when its accessor records that a reference was
        // taken, so an unread property releases nothing.
        if (_xy.HasRefFlags != 0) _xy_1?.Dispose();
        
        // Child wrappers are released before the base drops this object's own Python reference.
        base.Dispose();
    }
}
