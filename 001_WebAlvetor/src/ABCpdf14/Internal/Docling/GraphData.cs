/*
 * Holds the cell and link lists of one graph. When _r has flags, Dispose releases both lists
 * before the graph object itself.
 */
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
  internal sealed class GraphData: CachingDependentRef {
    public GraphData(DocumentCache cache, in NewReference reference): base(cache, reference) {
    }
    public GraphData(DocumentCache cache, BorrowedReference reference): base(cache, reference) {
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] CachingDependentRef.RefAccessor _r;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] DependentRefList<GraphCell> _cells;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] DependentRefList<GraphLink> _links;

    /// <summary>
    /// FormItem calls this from its own Dispose, so a form's graph, with its cells and links, is
    /// released before the form's base reference.
    /// </summary>
    public override void Dispose() {
      if (_r.HasRefFlags != 0) {
        _cells?.Dispose();
        _links?.Dispose();
      }
      base.Dispose();
    }
  }
}
