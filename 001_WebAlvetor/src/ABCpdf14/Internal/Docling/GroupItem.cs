/*
 * A NodeItem that adds a name attribute and a label. The label is converted to text through
 * GroupLabelClass, which DocumentCache resolves on the first Label read.
 */
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
  internal sealed class GroupItem: NodeItem {
    public GroupItem(DocumentCache cache, in NewReference reference): base(cache, reference) {
    }
    public GroupItem(DocumentCache cache, BorrowedReference reference): base(cache, reference) {
    }

    public string Name { get => GetAttr<string>(am.bkj(1512994242) /* "name" */); }
    public string Label { get => GetAttrEnumValueStr(am.bkj(1512869415)/* "label" */, _cache.GroupLabelClass); }
  }
}
