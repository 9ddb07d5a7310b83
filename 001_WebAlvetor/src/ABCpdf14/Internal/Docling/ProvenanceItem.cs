/*
 * Wraps a Python provenance record giving the page and bounding box where an item appears. PageNo
 * falls back to -1, which PdfTagging treats like any page number of zero or less: as no page.
 */
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
internal sealed class ProvenanceItem : CachingDependentRef
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CachingDependentRef.RefAccessor _refAccessor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BoundingBox _bbox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PythonTuple<long, long> _span;

	public long PageNo => GetAttr<long>(am.bkj(1512880724), -1L);

	/// <summary>
	/// The box wrapper is fetched on first access under accessor flag 1, stored in _bbox and reused
	/// afterwards; Dispose releases it together with _span.
	/// </summary>
	public BoundingBox BBox => _refAccessor.GetAttrRef(this, ref _bbox, 1, "bbox", _cache.BoundingBoxClass);

	public ProvenanceItem(DocumentCache cache, in NewReference reference)
		: base(cache, in reference)
	{
	}

	public ProvenanceItem(DocumentCache cache, BorrowedReference reference)
		: base(cache, reference)
	{
	}

	public override void Dispose()
	{
		if (_refAccessor.HasRefFlags != 0)
		{
			_bbox?.Dispose();
			_span?.Dispose();
		}
		base.Dispose();
	}
}
