/*
 * Wraps a Python reference item whose CRef string names another document item;
 * PdfTagging.ToRefItem parses that string by prefix into an item type and index.
 */
using WebAlvetor.PythonNet.Runtime;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
internal sealed class RefItem : CachingDependentRef
{
	public string CRef => GetAttr<string>(am.bkj(1512881990), (string?)null);

	public RefItem(DocumentCache cache, in NewReference reference)
		: base(cache, in reference)
	{
	}

	public RefItem(DocumentCache cache, BorrowedReference reference)
		: base(cache, reference)
	{
	}
}
