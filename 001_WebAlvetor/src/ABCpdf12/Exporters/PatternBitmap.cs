using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Stores pattern bitmap data.
	/// </summary>
	internal sealed class PatternBitmap : Bitmap
	{
		/// <summary>
		/// Left and Top are integer pixel offsets, while the view rectangle is held as doubles.
		/// </summary>
		private int _left;
		private int _top;
		private double _viewX;
		private double _viewY;
		private double _viewWidth;
		private double _viewHeight;

		/// <summary>
		/// A new identity transform is created for every bitmap, so pattern bitmaps never share a
		/// transform instance.
		/// </summary>
		internal PatternBitmap(int width, int height, int left, int top, double viewx, double viewy, double viewwidth, double viewheight, string name, BitmapPixels data)
		{
			Transform = new XTransform();
			Width = width;
			Height = height;
			SetLeft(left);
			SetTop(top);
			SetViewX(viewx);
			SetViewY(viewy);
			SetViewWidth(viewwidth);
			SetViewHeight(viewheight);
			Name = name;
			Pixels = data;
		}

		/// <summary>
		/// Gets the x offset of the bitmap origin from the view origin (in view space). 
		/// </summary>
		public int Left
		{
			get { return _left; }
		}
		private void SetLeft(int value) { _left = value; }

		/// <summary>
		/// Gets the y offset of the bitmap origin from the view origin (in view space). 
		/// </summary>
		public int Top
		{
			get { return _top; }
		}
		private void SetTop(int value) { _top = value; }

		/// <summary>
		/// Gets view left.
		/// </summary>
		public double ViewX
		{
			get { return _viewX; }
		}
		private void SetViewX(double value) { _viewX = value; }

		/// <summary>
		/// Gets view top.
		/// </summary>
		public double ViewY
		{
			get { return _viewY; }
		}
		private void SetViewY(double value) { _viewY = value; }

		/// <summary>
		/// Gets view width.
		/// </summary>
		public double ViewWidth
		{
			get { return _viewWidth; }
		}
		private void SetViewWidth(double value) { _viewWidth = value; }

		/// <summary>
		/// Gets view height.
		/// </summary>
		public double ViewHeight
		{
			get { return _viewHeight; }
		}
		private void SetViewHeight(double value) { _viewHeight = value; }

		/// <summary>
		/// Returns palette information, or null if none.
		/// </summary>
		/// <returns>
		/// See <see cref="PaletteRGBA"/>.
		/// </returns>
		internal override PaletteRGBA GetPaletteRGBA()
		{
			// Pattern bitmaps carry no palette, so this always returns null.
			return null;
		}
	}
}
