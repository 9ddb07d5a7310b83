/*
 * Holds an image's pixel map and mask pixel map, plus a MaskExtGState object that any caller may
 * set.
 */
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.FlashEngine
{
	internal sealed class Image
	{
		private PixMap _pixMap; public PixMap PixMap { get { return _pixMap; } }
		private PixMap _mask; public PixMap Mask { get { return _mask; } }
		public IndirectObject MaskExtGState;

		public Image(PixMap pixmap, PixMap mask)
		{ _pixMap = pixmap; _mask = mask; }
	}
}
