/*
 * Wraps a Python size object, reading width and height as doubles with NaN as the fallback, so an
 * absent value stays distinct from zero.
 */
using WebAlvetor.PythonNet.Runtime;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
internal sealed class Size : CachingDependentRef
{
	public double Width => GetAttr<double>(am.bkj(1512882013), double.NaN);

	public double Height => GetAttr<double>(am.bkj(1512881961), double.NaN);

	public Size(DocumentCache cache, in NewReference reference)
		: base(cache, in reference)
	{
	}

	public Size(DocumentCache cache, BorrowedReference reference)
		: base(cache, reference)
	{
	}
}
