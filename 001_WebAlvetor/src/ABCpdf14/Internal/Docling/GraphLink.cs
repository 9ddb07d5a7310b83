/*
 * Wraps one graph edge: a label converted through GraphLinkLabelClass from DocumentCache, plus two
 * cell ids. It owns no child wrappers, so only the base reference is released.
 */
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
  internal sealed class GraphLink: CachingDependentRef {
    public GraphLink(DocumentCache cache, in NewReference reference): base(cache, reference) {
    }
    public GraphLink(DocumentCache cache, BorrowedReference reference): base(cache, reference) {
    }

    public string Label { get => GetAttrEnumValueStr(am.bkj(1512869415)/* "label" */, _cache.GraphLinkLabelClass); }

    /// <summary>
    /// Uses -1 like GraphCell.CellId, so link endpoints and cell ids are read under the same rule.
    /// </summary>
    public long SourceCellId { get => GetAttr<long>(am.bkj(1512866106) /* "source_cell_id" */, -1); }

    public long TargetCellId { get => GetAttr<long>(am.bkj(1512866063) /* "target_cell_id" */, -1); }
  }
}
