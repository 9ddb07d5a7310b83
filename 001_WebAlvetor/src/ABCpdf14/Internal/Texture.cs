/*
 * Wraps one image as a texture that can be rendered back out to a PNG or JPEG file or to a base64
 * string. The constructors take pixels from base64 data, from a file on disk or from an in-memory
 * bitmap, and each ends by getting an ImageInput from a fresh proxy factory. The bitmap
 * constructors also keep the bitmap's placement matrix, the page matrix for clipping and a
 * graphics-state snapshot. Output goes through CreateDrawing, which builds a new clipped drawing
 * from that stored state on every call, so the same texture can be written many times. Dispose
 * releases the ImageInput.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf14.Exporters;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf14.Internal {
	using WebAlvetor.ABCpdf14.Objects;
	using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;
	internal sealed class Texture<ProxyFactoryT, PathT> : IDisposable where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {

		/// <summary>
		/// origWidth and origHeight hold the source pixel size. width and height hold the size
		/// actually encoded and rendered, which differs from the source only when padded to powers
		/// of two.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] int origWidth, origHeight;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] int width, height;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] ImageInput imgInput;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] GraphicsStack<ProxyFactoryT, PathT>.Snapshot snapshot;
		/// <summary>
		/// transform places the image (the bitmap matrix, then the page matrix). clipTransform is
		/// the page matrix alone and is applied to clipping.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] MatrixD transform, clipTransform;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] bool flipY;

		/// <summary>
		/// Sizes come from the caller, not from the decoded data, and no padding is applied. Both
		/// matrices start as new MatrixD values.
		/// </summary>
		public Texture(string base64Data, int width, int height, int bpp, TextureImageType imgType = TextureImageType.Png) {
			this.snapshot = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot();
			this.transform = new MatrixD(); this.clipTransform = new MatrixD();
			this.InitSizes(width, height, false);

			ProxyFactoryT pf = new ProxyFactoryT();
			byte[] imgBuf = Convert.FromBase64String(base64Data);
			this.imgInput = pf.NewImageInput(imgType, imgBuf);
		}
		public Texture(string filepath) {
			TextureImageType imgType;
			// The extension check ignores case, so ".PNG" and ".Jpg" are accepted. Any other
			// extension throws before the file is opened.
			string ext = Path.GetExtension(filepath).ToLower();
			if (ext == ".png") imgType = TextureImageType.Png;
			else if (ext == ".jpeg" || ext == ".jpg") imgType = TextureImageType.Jpeg;
			else throw new GraphicsException("Image format must be png/jpg/jpeg");

			ProxyFactoryT pf = new ProxyFactoryT();
			this.imgInput = pf.NewImageInput(imgType, filepath);
			this.snapshot = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot();
			this.transform = new MatrixD(); this.clipTransform = new MatrixD();
			// Sizes are read from the decoded image, so InitSizes must run after NewImageInput
			// here.
			this.InitSizes(imgInput.PixelWidth, imgInput.PixelHeight, false);
		}
		public Texture(ImageBitmap inBitmap, ColorSpaces supportedCSs, GraphicsStack<ProxyFactoryT, PathT>.Snapshot snapshot, MatrixD pageTransform, bool padToNextPow2) {
			this.transform = new MatrixD(inBitmap.Transform.mTrans, inBitmap.Transform);
			this.clipTransform = pageTransform.Clone();
			// The identity page matrix is skipped to avoid a needless multiply. clipTransform is a
			// clone, so the texture does not share the caller's matrix object.
			if (!this.clipTransform.IsIdentity) this.transform.PostMultiply(this.clipTransform);

			this.snapshot = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(snapshot);
			// Sizes must be set before CreateImageInput, which compares them to decide whether to
			// pad.
			this.InitSizes(inBitmap.Width, inBitmap.Height, padToNextPow2);

			// Palette and colour space come from the result of ConvertIfNeeded, but the pixel
			// buffer still comes from the original bitmap.
			var converted = BitmapProxy.ConvertIfNeeded(supportedCSs, inBitmap.ColorSpace, inBitmap);
			var bitmapPixels = inBitmap.Pixels;
			this.imgInput = CreateImageInput(converted.Palette, converted.ColorSpace, bitmapPixels.HasAlpha, BitmapProxy.IsLossless(inBitmap), bitmapPixels);
		}
		public Texture(PatternBitmap inBitmap, GraphicsStack<ProxyFactoryT, PathT>.Snapshot snapshot, MatrixD pageTransform, bool padToNextPow2) {
			this.transform = new MatrixD(inBitmap.Transform.mTrans, inBitmap.Transform);
			this.clipTransform = pageTransform.Clone();
			if (!this.clipTransform.IsIdentity) this.transform.PostMultiply(this.clipTransform);
			this.snapshot = new GraphicsStack<ProxyFactoryT, PathT>.Snapshot(snapshot);
			this.origWidth = inBitmap.Width; this.origHeight = inBitmap.Height;
			this.width = NextPow2(this.origWidth); this.height = NextPow2(this.origHeight);
			this.InitSizes(inBitmap.Width, inBitmap.Height, padToNextPow2);

			var bitmapPixels = inBitmap.Pixels;
			this.imgInput = CreateImageInput(inBitmap.GetPaletteRGBA(), inBitmap.ColorSpaceType, bitmapPixels.HasAlpha, BitmapProxy.IsLossless(inBitmap), bitmapPixels);
		}
		/// <summary>
		/// When the texture is padded, each source row is copied to the start of a wider,
		/// zero-filled row. For example, 100x60 RGB padded to 128x64 gives a stride of 384 and a
		/// 24576-byte buffer, with 60 rows copied and the rest left zero. When it is not padded,
		/// the bitmap's own buffer and stride pass through unchanged. Resolution is fixed at 96.
		/// </summary>
		private ImageInput CreateImageInput(PaletteRGBA palette, ColorSpaceType colorSpace, bool alpha, bool lossless, in BitmapPixels bitmapPixels) {

			int stride = bitmapPixels.Stride;
			byte[] pixelBuf = bitmapPixels.Buffer;
			if (this.origWidth != this.width || this.origHeight != this.height) {
				stride = this.width * (alpha ? 4 : 3);
				pixelBuf = new byte[stride * this.height];
				int srcOffset = 0, dstOffset = 0;
				for (int row = 0; row < this.origHeight; row++) {
					Array.Copy(bitmapPixels.Buffer, srcOffset, pixelBuf, dstOffset, bitmapPixels.Stride);
					srcOffset += bitmapPixels.Stride;
					dstOffset += stride;
				}
			}
			ProxyFactoryT pf = new ProxyFactoryT();
			ImageInputParam param = new ImageInputParam(this.width, this.height, 96, colorSpace, alpha, lossless, palette, pixelBuf, stride);
			return pf.NewImageInput(in param);
		}

		public void Dispose() {
			if (this.imgInput != null) this.imgInput.Dispose();
		}
		/// <summary>
		/// An empty name returns false without touching the disk. Otherwise the texture is rendered
		/// at width x height, and the file is created or overwritten.
		/// </summary>
		public bool SaveAsImageFile(string filename, in RenderImage.EncodeParam param, TextureImageType imgType) {
			if (filename.Length == 0) return false;

			using (RenderDrawing drawing = this.CreateDrawing(imgType)) {
				using (RenderImage ri = drawing.Render(param.ProxyOptions, width, height)) {
					using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write)) {
						ri.Write(fs, in param);
					}
				}
			}
			return true;
		}
		public string GetAsBase64String(bool includePrefix, in RenderImage.EncodeParam param, TextureImageType imgType) {
			string prefix;
			MemoryStream ms;
			using (RenderDrawing drawing = this.CreateDrawing(imgType)) {
				using (RenderImage ri = drawing.Render(param.ProxyOptions, width, height)) {
					ms = new MemoryStream();
					ri.Write(ms, in param);
					// The data-URI prefix takes its content type from the rendered image and the
					// encode parameters.
					prefix = !includePrefix ? string.Empty : "data:" + ri.GetContentType(in param) + ";base64,";
				}
			}
			// GetBuffer may be longer than the data written, so only ms.Length bytes are encoded.
			return prefix + Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
		}
		public int Width { get { return width; } }
		public int Height { get { return height; } }
		public int OriginalWidth { get { return origWidth; } }
		public int OriginalHeight { get { return origHeight; } }

		/// <summary>
		/// The drawing is built fresh on each call from the stored state. PNG output gets
		/// MakeTransparent and JPEG output does not. flipY is false from every constructor.
		/// </summary>
		private RenderDrawingClipped<PathT> CreateDrawing(TextureImageType imgType) {
			ProxyFactoryT factory = new ProxyFactoryT();
			RectD rect = new RectD(0, 0, origWidth, origHeight);
			RenderDrawingClipped<PathT> drawing = factory.DrawImage(this.imgInput, rect);
			drawing.SetStyle<ProxyFactoryT>(this.snapshot);
			drawing.Matrix = this.transform;
			if (imgType == TextureImageType.Png) drawing.MakeTransparent();
			drawing.ClipMatrix = this.clipTransform;
			drawing.FlipY = this.flipY;
			return drawing;
		}
		private void InitSizes(int origWidth, int origHeight, bool padToNextPow2) {
			this.origWidth = origWidth; this.origHeight = origHeight;
			if (padToNextPow2) {
				this.width = NextPow2(this.origWidth); this.height = NextPow2(this.origHeight);
			} else {
				this.width = this.origWidth; this.height = this.origHeight;
			}
		}
		/// <summary>
		/// Rounds up to a power of two by spreading the top bit of v-1 into every lower bit. For
		/// example, 100 becomes 99, then 127, then 128. An exact power stays as it is (64 gives
		/// 64), and 0 gives 0.
		/// </summary>
		private static int NextPow2(int v) {
			v--;
			v |= v >> 1; 	v |= v >> 2; 	v |= v >> 4; 	v |= v >> 8; 	v |= v >> 16;
			v++;
			return v;
		}
	}
}
