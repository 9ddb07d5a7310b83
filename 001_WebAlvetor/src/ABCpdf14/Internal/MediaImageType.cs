/*
 * Four image encodings; Png is zero, so a default value selects it.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	#pragma warning disable CS1591

	internal enum MediaImageType
	{
		Png = 0,
		Jpeg = 1,
		Tiff = 2,
		Wmp = 3
	}
}
