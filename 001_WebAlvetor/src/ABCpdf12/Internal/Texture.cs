/*
 * Holds a WPF bitmap together with the transforms and graphics state needed to export it as a PNG
 * or JPEG image. Bitmaps come from a base64 string, an image file, or an exporter image or
 * pattern. The last two may be padded to power-of-two sizes and carry both a combined transform
 * and a separate transform for the clip. SaveAsImageFile and GetAsBase64String both hand an
 * encoder to ExportBitmap. ExportBitmap adds the bitmap unchanged when there is no clip and no
 * rotation; otherwise it re-renders the bitmap through the transform and clip at a resolution
 * close to the source.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class Texture
	{
		#region Constructors
		public enum ImageType
		{
			PNG,
			JPG
		}

		/// <summary>
		/// Transforms stay identity, and the size comes from the arguments rather than from the
		/// decoded image; any type other than PNG is decoded as JPEG.
		/// </summary>
		public Texture(string base64str, int width, int height, int colorCode, ImageType imageType = ImageType.PNG)
		{
			mGraphicsStack = new GraphicsStack.Snapshot();
			mMatrixX = new XTransform();
			mMatrixY = new XTransform();
			SetSizes(width, height, false);

			MemoryStream mem = new MemoryStream(System.Convert.FromBase64String(base64str));
			BitmapDecoder decoder;
			switch (imageType)
			{
				case ImageType.PNG: decoder = new PngBitmapDecoder(mem, BitmapCreateOptions.None, BitmapCacheOption.Default); break;
				default: decoder = new JpegBitmapDecoder(mem, BitmapCreateOptions.None, BitmapCacheOption.Default); break;
			}
			// No frames means nothing usable was decoded.
			if (decoder.Frames.Count < 1)
				throw new GraphicsException("Give string cannot be decoded by either PNG nor JPEG algorithms");
			mBitmap = decoder.Frames[0];
		}

		public Texture(string filename)
		{
			// The extension check ignores case; the path must be absolute for the Uri to be built.
			string ext = System.IO.Path.GetExtension(filename).ToLower();
			if (ext != ".png" && ext != ".jpg" && ext != ".jpeg")
				throw new GraphicsException("Only type of supported image files are .PNG and .JPG (or .JPEG)");

			mBitmap = BitmapFrame.Create(new Uri(filename, UriKind.Absolute));
			mGraphicsStack = new GraphicsStack.Snapshot();
			mMatrixX = new XTransform();
			mMatrixY = new XTransform();
			SetSizes(mBitmap.PixelWidth, mBitmap.PixelHeight, false);
		}

		public Texture(ImageBitmap bitmap, GraphicsStack.Snapshot graphics, XTransform matr, bool invertY)
		{
			// mMatrixX is the bitmap's own transform multiplied by matr, skipping the multiply
			// when matr is identity; matr alone is kept in mMatrixY for the clip.
			mMatrixX = bitmap.Transform.Clone();
			mMatrixY = matr.Clone();
			if (!mMatrixY.IsIdentity)
				mMatrixX.Multiply(mMatrixY);
			mGraphicsStack = new GraphicsStack.Snapshot(graphics);

			// With invertY the target size is padded to powers of two, e.g. 100 by 60 becomes 128
			// by 64.
			SetSizes(bitmap.Width, bitmap.Height, invertY);

			// convert colorspace because it is not currently handled
			var pixelColorSpace = ConvertColorSpace(bitmap.ColorSpace, bitmap.HasEmbeddedAlpha);

			// A null palette from the bitmap yields a null BitmapPalette, so the pixel format then
			// follows the color space.
			var palette = ConvertPalette(bitmap.GetPaletteRGBA());
			var pixelFormat = ConvertPixelFormat(pixelColorSpace, palette, bitmap.HasEmbeddedAlpha);

			const int dpiXY = 96;
			var pixels = bitmap.Pixels;

			// Padded case: each source row is copied into a wider row of 4 or 3 bytes per target
			// pixel. For 100 by 60 RGB padded to 128 by 64, rows are 384 bytes, 60 are copied, and
			// the padding columns and last 4 rows stay zero.
			if (mOriginalWidth != mWidth || mOriginalHeight != mHeight)
			{
				var len = mWidth * (bitmap.HasEmbeddedAlpha ? 4 : 3);

				var expandedPixels = new byte[len * mHeight];

				int source = 0;
				int dest = 0;
				for (int rows = 0; rows < mOriginalHeight; rows++)
				{
					System.Array.Copy(pixels.Buffer, source, expandedPixels, dest, pixels.Stride);
					source += pixels.Stride;
					dest += len;
				}

				mBitmap = BitmapSource.Create(mWidth, mHeight, dpiXY, dpiXY, pixelFormat, palette, expandedPixels, len);
			}
			else
				mBitmap = BitmapSource.Create(mWidth, mHeight, dpiXY, dpiXY, pixelFormat, palette, pixels.Buffer, pixels.Stride);
		}

		public Texture(PatternBitmap pattern, GraphicsStack.Snapshot graphics, XTransform matr, bool invertY)
		{
			mMatrixX = pattern.Transform.Clone();
			mMatrixY = matr.Clone();
			if (!mMatrixY.IsIdentity)
				mMatrixX.Multiply(mMatrixY);
			mGraphicsStack = new GraphicsStack.Snapshot(graphics);

			mOriginalWidth = pattern.Width;
			mOriginalHeight = pattern.Height;

			mWidth = ExpandToPowerOfTwo(mOriginalWidth);
			mHeight = ExpandToPowerOfTwo(mOriginalHeight);

			SetSizes(pattern.Width, pattern.Height, invertY);

			var palette = ConvertPalette(pattern.GetPaletteRGBA());
			// Unlike the image constructor, the pattern's color space is used without conversion.
			var pixelFormat = ConvertPixelFormat(pattern.ColorSpaceType, palette, pattern.Pixels.HasAlpha);

			const int dpiXY = 96;

			if (mOriginalWidth != mWidth || mOriginalHeight != mHeight)
			{
				var len = mWidth * (pattern.Pixels.HasAlpha ? 4 : 3);
				var expandedPixels = new byte[len * mHeight];

				int source = 0;
				int dest = 0;
				for (int rows = 0; rows < mOriginalHeight; rows++)
				{
					System.Array.Copy(pattern.Pixels.Buffer, source, expandedPixels, dest, pattern.Pixels.Stride);
					source += pattern.Pixels.Stride;
					dest += len;
				}

				mBitmap = BitmapSource.Create(mWidth, mHeight, dpiXY, dpiXY, pixelFormat, palette, expandedPixels, len);
			}
			else
				mBitmap = BitmapSource.Create(mWidth, mHeight, dpiXY, dpiXY, pixelFormat, palette, pattern.Pixels.Buffer, pattern.Pixels.Stride);
		}
		#endregion

		#region Public properties
		public int Width
		{
			get { return mWidth; }
		}

		public int Height
		{
			get { return mHeight; }
		}

		public int OriginalWidth
		{
			get { return mOriginalWidth; }
		}

		public int OriginalHeight
		{
			get { return mOriginalHeight; }
		}
		#endregion

		/// <summary>
		/// Returns false only for an empty name; an existing file is overwritten.
		/// </summary>
		public bool SaveAsImageFile(string filename, ImageType imageType = ImageType.PNG)
		{
			if (filename.Length == 0)
				return false;

			BitmapEncoder encoder;
			switch (imageType)
			{
				case ImageType.PNG: encoder = new PngBitmapEncoder(); break;
				default: encoder = new JpegBitmapEncoder(); break;
			}
			ExportBitmap(encoder);

			using (var stream = new FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write))
				encoder.Save(stream);
			return true;
		}

		public string GetAsBase64String(bool addPrefix, ImageType imageType = ImageType.PNG)
		{
			BitmapEncoder encoder;
			switch (imageType)
			{
				case ImageType.PNG: encoder = new PngBitmapEncoder(); break;
				default: encoder = new JpegBitmapEncoder(); break;
			}
			ExportBitmap(encoder);

			MemoryStream mem = new MemoryStream();
			encoder.Save(mem);
			// With addPrefix the result is a data URI for the chosen type.
			string prefix = imageType == ImageType.JPG ? "data:image/jpeg;base64," : "data:image/png;base64,";
			return (addPrefix ? prefix : string.Empty) + System.Convert.ToBase64String(mem.GetBuffer());
		}

		void ExportBitmap(BitmapEncoder encoder)
		{
			// WPF matrix built from the six elements of the combined transform.
			var mTransformBitmap = new MatrixTransform(mMatrixX.Elements[0],
															mMatrixX.Elements[1],
															mMatrixX.Elements[2],
															mMatrixX.Elements[3],
															mMatrixX.Elements[4],
															mMatrixX.Elements[5]);


			// Bounds of the original-size image after the transform.
			var rect = mTransformBitmap.TransformBounds(new System.Windows.Rect(0, 0, mOriginalWidth, mOriginalHeight));

			PathGeometry clip = null;
			// The clip comes from the graphics snapshot, mapped by mMatrixY only and filled with
			// the nonzero rule. It is dropped when it covers the whole image bounds or the test is
			// not calculated.
			var style = new Style(mGraphicsStack);
			if (style.Clip != null)
			{
				clip = style.Clip.TransformedGeometry(mMatrixY);
				clip.FillRule = FillRule.Nonzero;
				var details = clip.FillContainsWithDetail(new RectangleGeometry(rect));
				if (details == IntersectionDetail.NotCalculated || details == IntersectionDetail.FullyContains)
					clip = null;
			}

			// Fast path: no clip, no rotation or shear, a positive x scale and a y scale whose
			// sign matches mInvertY, so the bitmap is added untouched.
			if (clip == null && 
				mTransformBitmap.Matrix.M12 == 0 && 
				mTransformBitmap.Matrix.M21 == 0 && 
				mTransformBitmap.Matrix.M11 > 0 && 
				((!mInvertY && mTransformBitmap.Matrix.M22 > 0) || (mInvertY && mTransformBitmap.Matrix.M22 < 0)))
			{
				encoder.Frames.Add(BitmapFrame.Create(mBitmap));
				return;
			}

			// Shifts the bounds to start at the origin. The clip moves by the same amount and,
			// when mInvertY is set, is also flipped within the bounds height.
			if (rect.Left != 0 || rect.Top != 0)
			{
				var matrx = mTransformBitmap.Matrix;
				matrx.Translate(-rect.Left, -rect.Top);
				mTransformBitmap.Matrix = matrx;
				if (clip != null)
				{
					var clpa = new XTransform(1, 0, 0, 1, -rect.Left, -rect.Top);
					if (mInvertY)
						clpa.Multiply(1, 0, 0, -1, 0, rect.Height);

					using (clpa)
						clip = ProxyObjects.GeometryProxy.TransformedGeometry(clip, clpa);
				}

				rect.Offset(-rect.Left, -rect.Top);
			}

			// Flips vertically inside the bounds.
			if (mInvertY)
			{
				var matrx = mTransformBitmap.Matrix;
				matrx.Scale(1, -1);
				matrx.Translate(0, rect.Height);
				mTransformBitmap.Matrix = matrx;
			}

			var width = rect.Width;
			var height = rect.Height;

			// limit max resolution
			{
				// xx and yy are the squared lengths of the matrix's two rows, and low is the
				// square of the small threshold dpi. When only one row is present and shorter than
				// 1, that output side grows to keep source pixels. With both rows present, each
				// side is reweighted by the rows' entries. Example: a 100 by 50 source scaled 0.5
				// in x and 2 in y has bounds 50 by 100, and the sizes become 100 by 50.
				var tmase = mTransformBitmap.Matrix;
				var xx = tmase.M11 * tmase.M11 + tmase.M12 * tmase.M12;
				var yy = tmase.M21 * tmase.M21 + tmase.M22 * tmase.M22;
				const double low = 0.000000000000002220446049250313 * 0.000000000000002220446049250313;
				const double dpi = 0.000000000000002220446049250313;

				if (xx > low || yy > low)
				{
					if (yy <= low)
					{
						var repXX = Math.Sqrt(xx);
						if (repXX < 1)
							width = width / repXX;
					}
					else if (xx <= low)
					{
						var repYY = Math.Sqrt(yy);
						if (repYY < 1)
							height = height / repYY;
					}
					else
					{
						var repXX = Math.Sqrt(xx);
						var repYY = Math.Sqrt(yy);

						var wgtX = Math.Abs(tmase.M11);
						var wgtY = Math.Abs(tmase.M12);
						if (wgtX > dpi || wgtY > dpi)
							width = width * (wgtX / repXX + wgtY / repYY) / (wgtX + wgtY);

						wgtX = Math.Abs(tmase.M21);
						wgtY = Math.Abs(tmase.M22);
						if (wgtX > dpi || wgtY > dpi)
							height = height * (wgtX / repXX + wgtY / repYY) / (wgtX + wgtY);
					}
				}
			}

			// Rounds to whole pixels, at least 1 and at most int.MaxValue.
			var aboxx = width >= 1.5 ? (width >= 2147483647.5 ? int.MaxValue : (int)Math.Round(width)) : 1;
			var aboxy = height >= 1.5 ? (height >= 2147483647.5 ? int.MaxValue : (int)Math.Round(height)) : 1;

			// Scales the transform and the clip so the bounds match the rounded size; in the
			// example above the factors are 2 and 0.5.
			if (aboxx != rect.Width || aboxy != rect.Height)
			{
				var rtx = aboxx / rect.Width;
				var rty = aboxy / rect.Height;
				var matrx = mTransformBitmap.Matrix;
				matrx.Scale(rtx, rty);
				mTransformBitmap.Matrix = matrx;
				if (clip != null)
				{
					var clpa = new XTransform(rtx, 0, 0, rty, 0, 0);
					using (clpa)
						clip = ProxyObjects.GeometryProxy.TransformedGeometry(clip, clpa);
				}
			}

			// A transparent rectangle over the final bounds is drawn first, then the image under
			// the clip and transform, into a target of the texture's own size at 96 dpi.
			rect = mTransformBitmap.TransformBounds(new System.Windows.Rect(0, 0, mWidth, mHeight));
			var vis = new DrawingVisual();

			using (var dc = vis.RenderOpen())
			{
				dc.DrawRectangle(new SolidColorBrush(Colors.Transparent), null, rect);

				if (clip != null)
					dc.PushClip(clip);

				dc.PushTransform(mTransformBitmap);
				dc.DrawImage(mBitmap, new System.Windows.Rect(0, 0, mBitmap.PixelWidth, mBitmap.PixelHeight));
				dc.Pop();
			}

			var buff = new RenderTargetBitmap(mWidth, mHeight, 96, 96, PixelFormats.Default);
			buff.Render(vis);
			encoder.Frames.Add(BitmapFrame.Create(buff));
		}


		#region Internal utilities
		/// <summary>
		/// Only the flipped case pads to powers of two; otherwise the sizes equal the original.
		/// </summary>
		void SetSizes(int width, int height, bool flipped)
		{
			mOriginalWidth = width;
			mOriginalHeight = height;

			if (flipped)
			{
				mWidth = ExpandToPowerOfTwo(mOriginalWidth);
				mHeight = ExpandToPowerOfTwo(mOriginalHeight);
			}
			else
			{
				mWidth = mOriginalWidth;
				mHeight = mOriginalHeight;
			}
		}

		/// <summary>
		/// Rounds up to a power of two by setting every bit below the highest one: 100 becomes 99,
		/// then 127, then 128. An exact power such as 128 stays, 0 stays 0, and results are valid
		/// for inputs up to 2^30.
		/// </summary>
		int ExpandToPowerOfTwo(int size)
		{
			size--;
			size |= (size >> 1);
			size |= (size >> 2);
			size |= (size >> 4);
			size |= (size >> 8);
			size |= (size >> 16);
			size++;

			return size;
		}

		/// <summary>
		/// Copies each RGBA entry into a WPF color array; a null palette gives null.
		/// </summary>
		BitmapPalette ConvertPalette(PaletteRGBA paletaInfo)
		{
			if (paletaInfo == null)
				return null;
			
			var buffer = new System.Windows.Media.Color[paletaInfo.Count];
			for(int ii = 0 ; ii < paletaInfo.Count ; ii++) {
				var itm = paletaInfo[ii];
				buffer[ii].A = itm.A;
				buffer[ii].R = itm.R;
				buffer[ii].G = itm.G;
				buffer[ii].B = itm.B;
			}

			return new BitmapPalette(buffer);
		}

		ColorSpaceType ConvertColorSpace(Exporters.ColorSpace source, bool hasAlpha)
		{
			// Color spaces other than Indexed or DeviceRGB, and any non-RGB space with alpha, are
			// switched to DeviceRGB on the source object. If that setting does not take, the
			// method throws.
			var colorSpace = source.ColorSpaceType;

			if ((colorSpace != ColorSpaceType.Indexed && colorSpace != ColorSpaceType.DeviceRGB) || (colorSpace != ColorSpaceType.DeviceRGB && hasAlpha))
			{
				source.ColorSpaceType = ColorSpaceType.DeviceRGB;

				colorSpace = source.ColorSpaceType;
				if(colorSpace != ColorSpaceType.DeviceRGB) {
					throw new InvalidOperationException("Color space other than DeviceRGB unsupported!");
				}
			}

			return colorSpace;
		}

		PixelFormat ConvertPixelFormat(ColorSpaceType colorSpace, BitmapPalette palette, bool hasAlpha)
		{
			PixelFormat pixelFormat;

			// The palette size picks the format: 2, 4, 16 or 256 colors give 1, 2, 4 or 8 bit
			// indexed, and any other count throws.
			if (palette != null)
			{
				if (palette.Colors.Count == 2)
					pixelFormat = PixelFormats.Indexed1;
				else if (palette.Colors.Count == 4)
					pixelFormat = PixelFormats.Indexed2;
				else if (palette.Colors.Count == 16)
					pixelFormat = PixelFormats.Indexed4;
				else if (palette.Colors.Count == 256)
					pixelFormat = PixelFormats.Indexed8;
				else
					throw new InvalidOperationException("Indexed color space with palette size of " + palette.Colors.Count.ToString());
			}
			else
			{
				// Without a palette the format is CMYK, RGB with or without alpha, or gray; any
				// other space throws.
				if (colorSpace == ColorSpaceType.DeviceCMYK)
					pixelFormat = PixelFormats.Cmyk32;
				else if (colorSpace == ColorSpaceType.DeviceRGB)
				{
					if (hasAlpha)
						pixelFormat = PixelFormats.Bgra32;
					else
						pixelFormat = PixelFormats.Bgr24;
				}
				else if (colorSpace == ColorSpaceType.DeviceGray)
					pixelFormat = PixelFormats.Gray8;
				else
					throw new InvalidOperationException("Color space " + colorSpace.ToString());
			}
			return pixelFormat;
		}
		#endregion

		/// <summary>
		/// mMatrixX is the full image transform; mMatrixY is the extra transform alone, used for
		/// the clip.
		/// </summary>
		BitmapSource mBitmap;
		GraphicsStack.Snapshot mGraphicsStack;
		XTransform mMatrixX;
		XTransform mMatrixY;

		/// <summary>
		/// Selects the vertical flip and the y-scale sign test in ExportBitmap.
		/// </summary>
		bool mInvertY;

		int mOriginalWidth;
		int mOriginalHeight;
		/// <summary>
		/// mWidth and mHeight are the bitmap's size, possibly padded; the original fields hold the
		/// source image size.
		/// </summary>
		int mWidth;
		int mHeight;
	}
}
