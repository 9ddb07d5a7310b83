/*
 * Wraps a Python picture item. On top of the floating item base it holds an annotation list whose
 * entries are typed either as general annotations or as PictureChartData. Dispose releases that
 * list, when the accessor's flags show references were taken, before the base wrapper.
 */
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
internal sealed class PictureItem : FloatingItem
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CachingDependentRef.RefAccessor _refAccessor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefBaseUnionList<BaseAnnotation, BaseAnnotation, PictureChartData, CachingDependentRef.ClassRefs4<BaseAnnotation>, CachingDependentRef.ClassRefs6<PictureChartData>> _annotations;

	public PictureItem(DocumentCache cache, in NewReference reference)
		: base(cache, in reference)
	{
	}

	public PictureItem(DocumentCache cache, BorrowedReference reference)
		: base(cache, reference)
	{
	}

	public override void Dispose()
	{
		if (_refAccessor.HasRefFlags != 0)
		{
			_annotations?.Dispose();
		}
		base.Dispose();
	}
}
