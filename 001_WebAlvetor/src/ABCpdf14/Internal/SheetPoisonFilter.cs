/*
 * Hands the base string filter one fixed piece of formula text.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
	sealed class SheetPoisonFilter : WebAlvetor.ABCpdf14.Internal.BinaryFilter.AppendStringFilter
	{
		public SheetPoisonFilter()
			: base ("=HYPERLINK(\"http:")
		{ }
	}
}
