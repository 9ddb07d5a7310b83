/*
 * Two fill rules; EvenOdd is zero, so a default value selects it.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	#pragma warning disable CS1591

	internal enum MediaFillRule
	{
		EvenOdd = 0,
		Nonzero = 1
	}

}
