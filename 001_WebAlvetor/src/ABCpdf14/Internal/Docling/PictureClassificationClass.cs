/*
 * Wraps one Python picture classification entry, reading its class name with null as the fallback
 * and its confidence with NaN as the fallback, so a missing score is not read as zero.
 */
using WebAlvetor.PythonNet.Runtime;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
internal sealed class PictureClassificationClass : CachingDependentRef
{
	public string? ClassName => GetAttr<string>(am.bkj(1512869549), (string?)null);

	public double Confidence => GetAttr<double>(am.bkj(1512869554), double.NaN);

	public PictureClassificationClass(DocumentCache cache, in NewReference reference)
		: base(cache, in reference)
	{
	}

	public PictureClassificationClass(DocumentCache cache, BorrowedReference reference)
		: base(cache, reference)
	{
	}
}
