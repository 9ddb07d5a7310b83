/*
 * Wraps one graph cell. Its label becomes a string through the label enum class held by
 * DocumentCache, its id and two texts are plain attribute reads, and Dispose releases the
 * provenance and item children before the cell itself.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
  internal sealed class GraphCell: CachingDependentRef {
    public GraphCell(DocumentCache cache, in NewReference reference): base(cache, reference) {
    }
    public GraphCell(DocumentCache cache, BorrowedReference reference): base(cache, reference) {
    }

    /// <summary>
    /// The first Label read resolves GraphCellLabelClass in the cache, which may import that module
    /// at that moment.
    /// </summary>
    public string Label { get => GetAttrEnumValueStr(am.bkj(1512869415)/* "label" */, _cache.GraphCellLabelClass); }

    /// <summary>
    /// -1 is the same second argument GraphLink passes for its source and target ids, so ids on
    /// both sides are read under one rule.
    /// </summary>
    public long CellId { get => GetAttr<long>(am.bkj(1512866170) /* "cell_id" */, -1); }

    public string Text { get => GetAttr<string>(am.bkj(1512982837) /* "text" */); }

    public string Orig { get => GetAttr<string>(am.bkj(1512866164) /* "orig" */); }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] CachingDependentRef.RefAccessor _r;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] ProvenanceItem _prov;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] RefItem _item;

    /// <summary>
    /// _prov goes before _item, and both go only when _r reports flags.
    /// </summary>
    public override void Dispose() {
      if (_r.HasRefFlags != 0) {
        _prov?.Dispose();
        _item?.Dispose();
      }
      base.Dispose();
    }
  }
}
