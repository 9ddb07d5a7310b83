/*
 * A Bitmap for a pattern fill whose pixels are given at construction instead of fetched, with a
 * new default XTransform, a position in Left and Top, and a view rectangle. GetPaletteRGBA returns
 * null, so a pattern has no palette of its own.
 */
using System.Runtime.Versioning;
namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class PatternBitmap : Bitmap
	{
		//Constructors
		internal PatternBitmap(
			int width, int height,
			int left, int top,
			double viewX, double viewY, double viewWidth, double viewHeight,
			string ansiName,
			BitmapPixels scanInfo)
		{
			Transform = new XTransform();
			Width = width;
			Height = height;
			Left = left;
			Top = top;
			ViewX = viewX;
			ViewY = viewY;
			ViewWidth = viewWidth;
			ViewHeight = viewHeight;
			Name = ansiName;
			Pixels = scanInfo;
		}

		internal override PaletteRGBA GetPaletteRGBA()
		{
			return null;
		}

		//Public variables
		public readonly int Left;
		public readonly int Top;
		public readonly double ViewX;
		public readonly double ViewY;
		public readonly double ViewWidth;
		public readonly double ViewHeight;
	}
}
