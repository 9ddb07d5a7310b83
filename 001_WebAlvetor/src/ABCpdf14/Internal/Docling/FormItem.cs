/*
 * A FloatingItem with one more child, a GraphData, which Dispose releases before FloatingItem's
 * own children and the shared base reference.
 */
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
  internal sealed class FormItem: FloatingItem {
    public FormItem(DocumentCache cache, in NewReference reference): base(cache, reference) {
    }
    public FormItem(DocumentCache cache, BorrowedReference reference): base(cache, reference) {
    }

    /// <summary>
    /// This _r belongs to FormItem alone and is separate from the one FloatingItem declares, so
    /// each level gates its own children on its own flags.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] CachingDependentRef.RefAccessor _r;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] GraphData _graphData;

    public override void Dispose() {
      if (_r.HasRefFlags != 0) {
        _graphData?.Dispose();
      }
      base.Dispose();
    }
  }
}
