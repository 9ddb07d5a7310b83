/*
 * Turns the content of a PDF transparency group into a soft-mask brush during XPS export. The
 * constructor gives the object its own graphics stack whose clip is built on a private canvas. It
 * also computes a bounding box from the exporter's current clip, or from the page box, and an
 * image size and dpi from that box. Callers add elements with Add, then call CreateSoftMask, then
 * SoftMask. In the luminosity case the canvas is rendered through WPF on an STA thread, its
 * luminosity is written into the alpha channel, and the result is stored as a PNG image resource.
 * SoftMask returns a brush on that image, or a brush on the canvas when no image was made.
 */
#nullable enable
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Xml;

using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal.Xps.Markup;
using ColorSpaceType = WebAlvetor.ABCpdf14.Objects.ColorSpaceType;

namespace WebAlvetor.ABCpdf14.Internal.Xps 
{
	/// <summary>
	/// Summary description for XpsTransparency.
	/// </summary>
	internal sealed class XpsTransparency : IDisposable 
	{
		/// <summary>
		/// Disposes of the resources (other than memory) used by the object.
		/// </summary>
		public void Dispose() 
		{
		}
		/// <summary>
		/// Constructs a new object.
		/// </summary>
		/// <param name="inGroup">TransparencyGroup used to create object</param>
		public XpsTransparency(TransparencyGroup inGroup, XpsDocumentExporter documentExporter) 
		{
			mGroup = inGroup;
			mExporter = documentExporter;
			// Add writes into mGraphicsStack.Clip, so this stack must be saved and given its new
			// clip over mCanvas before any element arrives.
			mGraphicsStack.Save();
			mGraphicsStack.NewClip(mCanvas);
			// The box is read from the exporter's graphics stack, not from this object's own
			// stack.
			DetermineBBox();
		}
		/// <summary>
		/// Determines the bounding box for the transparency group
		/// </summary>
		private void DetermineBBox() 
		{
			// The abbreviated clip must describe a rectangle. For example, "M 10,20 L 110,20 L
			// 110,70 L 10,70 Z" gives the corners (10,20) and (110,70), a box of 100×50.
			if (mExporter.GraphicsStack.Clip != null && mExporter.GraphicsStack.Clip.AbbreviatedClip != null) 
			{
				string abbreviatedClip = mExporter.GraphicsStack.Clip.AbbreviatedClip;
				List<Point> bboxPoints = new List<Point>(4);
				Point currentPoint = default(Point);
				bool relativelyPositioned = false;
				// Tokens are split on single spaces. Single-letter tokens switch between absolute
				// and relative mode, and every other token must be an "x,y" pair.
				foreach (string pathComponent in abbreviatedClip.Split(' '))
				{
					if (pathComponent.Length == 1)
					{
						// A single-letter command not listed here falls through, fails the pair
						// parse and causes the exception below.
						switch (pathComponent[0])
						{
							case 'L':
							case 'M':
							case 'Z':
							case 'z':
								relativelyPositioned = false;
								continue;
							case 'l':
							case 'm':
								relativelyPositioned = true;
								continue;
						}
					}
					int currentPointCount = bboxPoints.Count;
					// The limit of 3 parts means a token with two or more commas yields three
					// parts and is rejected.
					string[] coordinates = pathComponent.Split(new char[]{','}, 3);
					if (coordinates.Length == 2)
					{
						NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
						double x, y;
						if(double.TryParse(coordinates[0], NumberStyles.Float, format, out x) && double.TryParse(coordinates[1], NumberStyles.Float, format, out y))
						{
							// Relative points add to the previous point, and the current point
							// starts at (0,0). So "m 10,20 l 100,0" gives (10,20) then (110,20).
							currentPoint = relativelyPositioned ? new Point(currentPoint.X + x, currentPoint.Y + y) : new Point(x, y);
							bboxPoints.Add(currentPoint);
						}
					}
					// Each non-command token must add exactly one point; anything else aborts with
					// an exception.
					if (bboxPoints.Count != currentPointCount + 1)
						throw new InvalidOperationException(am.bkj(1512675398));
				}
				// Exactly four corners are required. Corners 0 and 2 are opposite, and the Rect
				// built from two points does not depend on their order.
				if (bboxPoints.Count != 4)
					throw new InvalidOperationException(am.bkj(1512675335));
				mBBox = new Rect(bboxPoints[0], bboxPoints[2]);
				// A degenerate rectangle with zero width or height is rejected.
				if (mBBox.Width <= 0.0 || mBBox.Height <= 0.0)
					throw new InvalidOperationException(am.bkj(1512675802));
			}
			else
			{
				mBBox = mExporter.PageBox;
			}
            // The image size depends on mBBox, so it must be calculated after the box is set.
            CalculateImageSizeFromBBox();
		}
        /// <summary>
        /// Calculate the size of the image from the BBox
        /// </summary>
        public void CalculateImageSizeFromBBox()
        {
            // Boxes under 256 units on both sides render one pixel per unit at 96 dpi; for
            // example, 100.2×50 becomes 101×50 pixels.
            if (BBox.Width < 256.0 && BBox.Height < 256.0)
            {
                mImageWidth = (int)Math.Ceiling(BBox.Width);
                mImageHeight = (int)Math.Ceiling(BBox.Height);
                mImageDpi = 96;
                return;
            }
            // Otherwise the longer side is fixed at 256 pixels and dpi is scaled down to match.
            // For example, 1000×400 gives 256×103 pixels at ceil(24.576) = 25 dpi; a square box
            // takes the height branch.
            if (BBox.Width > BBox.Height)
            {
                mImageWidth = (int)Math.Ceiling(256.0);
                mImageHeight = (int)Math.Ceiling(mImageWidth / AspectRatio);
                mImageDpi = (int)Math.Ceiling(96.0 * mImageWidth / BBox.Width);
                return;
            }
            // Example: a 612×792 box gives a height of 256, a width of ceil(197.8) = 198 and a dpi
            // of ceil(31.03) = 32.
            mImageHeight = (int)Math.Ceiling(256.0);
            mImageWidth = (int)Math.Ceiling(mImageHeight * AspectRatio);
            mImageDpi = (int)Math.Ceiling(96.0 * mImageHeight / BBox.Height);
        }
		/// <summary>
		/// Adds an element to the clip
		/// </summary>
		/// <param name="element">An element to be added to the graphics state's clip</param>
		public void Add(Element element) 
		{
			mGraphicsStack.Clip.Elements.Add(element);
		}
		/// <summary>
		/// Creates a SoftMask for the WPF exporter.
		/// </summary>
		public void CreateSoftMask(BlendInfo blendInfo) 
		{
			// The group's luminosity flag chooses how the mask is built. Only the luminosity path
			// sets mSoftMaskImageName.
			if (PdfGroup.SoftMaskLuminosity)
				CreateLuminositySoftMask(blendInfo);
			else
				CreateAlphaSoftMask(blendInfo);
		}
		/// <summary>
		/// Returns a brush representing the soft mask created by CreateSoftMask.
		/// </summary>
		public Brush SoftMask(bool useBBox) 
		{
			// The view box uses box-local coordinates, which match the rendered canvas shifted to
			// the origin. The viewport is placed at the box's location, or at the origin when
			// useBBox is false.
			Rect viewBox = new Rect(0.0, 0.0, BBox.Width, BBox.Height);
			Rect viewPort = new Rect(useBBox ? BBox.Location : default(Point), BBox.Size);
			if (mSoftMaskImageName != null)
				return new ImageBrush(mSoftMaskImageName, viewBox, viewPort);
			else
				return new VisualBrush(TopCanvas, viewBox, viewPort);
		}
		private void CreateAlphaSoftMask(BlendInfo blendInfo) 
		{
		}
		/// <summary>
		/// This is the entry point of the worker thread. args[1] receives the pixels, and args[0]
		/// receives any exception so it can be rethrown on the calling thread.
		/// </summary>
		private void RenderPixelDataThread(object? parameters) 
		{
			object[] args = (object[])parameters!;
			try 
			{
				args[1] = RenderPixelData();
			}
			catch (Exception e) 
			{
				args[0] = e;
			}
		}
		[System.Security.SecuritySafeCritical]
		private void CreateLuminositySoftMask(BlendInfo blendInfo) 
		{
			byte[] pixelData;
			// WPF parsing and rendering need an STA thread, so from any other apartment the work
			// runs on a temporary STA thread. Join blocks until that thread finishes.
			if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA) 
			{
				Thread pixelDataThread = new Thread(new ParameterizedThreadStart(RenderPixelDataThread));
				object[] args = new object[2];
				pixelDataThread.SetApartmentState(ApartmentState.STA);
				pixelDataThread.Start(args);
				// wait for thread to end...
				pixelDataThread.Join();
				if (args[0] is Exception e)
				{
					throw PDFException.Create(e.Message, e);
				}
				pixelData = (byte[])args[1];
			}
			else 
			{
				pixelData = RenderPixelData();
			}
			
			ColorSpace backdropColorSpace = PdfGroup.BackdropColor.ColorSpace;

			// Setting the type is relied on to convert the backdrop colour in place, since
			// Components are later read as R, G, B. If the type does not change, the method
			// throws.
			if (backdropColorSpace.ColorSpaceType != ColorSpaceType.DeviceRGB)
			{
				backdropColorSpace.ColorSpaceType = ColorSpaceType.DeviceRGB;

				if (backdropColorSpace.ColorSpaceType != ColorSpaceType.DeviceRGB)
				{
					throw new InvalidOperationException(am.bkj(1512675717));
				}
			}

			// The group alpha blends each pixel with the backdrop colour before luminosity is
			// taken.
			ApplyLuminosityToAlpha(pixelData, blendInfo.Alpha, PdfGroup.BackdropColor.Components);

			// The stride of ImageWidth × 4 matches the 4-byte Pbgra32 buffer that RenderPixelData
			// returns.
			BitmapSource bmpSource = BitmapSource.Create(ImageWidth, ImageHeight, ImageDpi, ImageDpi, System.Windows.Media.PixelFormats.Pbgra32, null, pixelData, ImageWidth * 4);
			bmpSource.Freeze();

			PngBitmapEncoder bmpEncoder = new PngBitmapEncoder();
			bmpEncoder.Frames.Add(BitmapFrame.Create(bmpSource));

			// The resource name includes the group's SoftMaskID, so each group gets its own image.
			// SoftMask later uses this name.
			mSoftMaskImageName = am.bkj(1512675658) + PdfGroup.SoftMaskID.ToString();
			mExporter.Resources.AddImage(mExporter.FixedPageWriter, mSoftMaskImageName, System.Windows.Xps.Packaging.XpsImageType.PngImageType, bmpEncoder);
		}
		/// <summary>
		/// Creates byte array filled with BGRA pixel data in which the alpha channel
		/// holds the luminosity data calculated from the original RGB channel.
		/// </summary>
		public static byte[] CreateLuminosityToAlphaBitmapData(System.Windows.Media.Imaging.BitmapSource bmpSource, out System.Windows.Media.PixelFormat outPixelFormat, out int outStride) 
		{
			if (bmpSource.Format != System.Windows.Media.PixelFormats.Pbgra32) 
			{
				// Converting to Pbgra32 guarantees the B, G, R, A byte order that
				// ApplyLuminosityToAlpha expects.
				bmpSource = new FormatConvertedBitmap(bmpSource, System.Windows.Media.PixelFormats.Pbgra32, null, 0);
			}
			outPixelFormat = System.Windows.Media.PixelFormats.Pbgra32;
			int stride = bmpSource.PixelWidth * 4;
			outStride = stride;
			byte[] pixelData = new byte[stride * bmpSource.PixelHeight];
			bmpSource.CopyPixels(pixelData, stride, 0);
			// With opacity 1.0 only the alpha bytes change, so no backdrop colour is needed.
			ApplyLuminosityToAlpha(pixelData, 1.0, null);
			return pixelData;
		}
		/// <summary>
		/// Creates a Canvas element in preparation for a call to an Export function.
		/// </summary>
		private System.Windows.Controls.Canvas CreateWpfCanvas(Canvas source) 
		{
			using (MemoryStream stream = new MemoryStream()) 
			{
				// Disposing the writer flushes the markup into the stream before the stream is
				// rewound and parsed back with XamlReader.
				using (XmlWriter writer = XmlWriter.Create(stream))
				{
					source.Add(mExporter.Resources, writer, mExporter.PageDictionary);
				}
				stream.Seek(0, SeekOrigin.Begin); 
				ParserContext context = new ParserContext();
				context.XmlnsDictionary.Add(string.Empty, am.bkj(1512675664));
				context.XmlnsDictionary.Add(am.bkj(1513027117), am.bkj(1512675600));
				// BaseUri lets relative references in the markup resolve against the export
				// package.
				context.BaseUri = new Uri(am.bkj(1512677063) + mExporter.PackageUri.AbsoluteUri.Replace('/', ',') + am.bkj(1512968648));
				var canvas = (System.Windows.Controls.Canvas)XamlReader.Load(stream, context);
				// Shifting by the negative box origin puts the box's top-left corner at pixel
				// (0,0).
				canvas.RenderTransform = new System.Windows.Media.TranslateTransform(-BBox.X, -BBox.Y);
				return canvas;
			}
		}
		
		private byte[] RenderPixelData() 
		{
			string? filePath;
			var markupCanvas = CreateWpfCanvas(TopCanvas);
			Uri? fontSubstitute = null;
			// Glyphs whose font URI contains the marker string get a substitute font file. The
			// path is worked out once and reused for every later glyph.
			foreach (object child in markupCanvas.Children) 
			{
				if(!(child is System.Windows.Documents.Glyphs glyph) || glyph.FontUri.ToString().Contains(am.bkj(1512977173)) == false) 
					continue;

				if(fontSubstitute == null) 
				{
					filePath = SafeUtils.Environment_GetFolderPath(Environment.SpecialFolder.Fonts);
					if(filePath != null)
						filePath = System.IO.Path.Combine(filePath, am.bkj(1512677073));
					// If the Fonts folder path is missing or too short, a path under the Windows
					// folder is used instead, and a fixed path is the last fallback.
					if(filePath == null || filePath.Length <= 9)
					{
						filePath = SafeUtils.Environment_GetFolderPath(Environment.SpecialFolder.Windows);
						if(filePath != null)
							filePath = System.IO.Path.Combine(filePath, am.bkj(1513036459));
						if(filePath == null || filePath.Length <= 5)
							filePath = am.bkj(1512677025);
						else
							filePath = System.IO.Path.Combine(filePath, am.bkj(1512677073));
					}

					fontSubstitute = new Uri(filePath);
				}
				glyph.FontUri = fontSubstitute;
            }

			// Measure, Arrange and UpdateLayout must run before Render, otherwise the canvas has
			// no layout to draw.
			markupCanvas.Measure(BBox.Size);
			markupCanvas.Arrange(new Rect(default(Point), BBox.Size));
			markupCanvas.UpdateLayout();
            // At 96 dpi one unit is one pixel; a lower dpi shrinks the box to fit the pixel size.
            RenderTargetBitmap bitmap = new RenderTargetBitmap(ImageWidth, ImageHeight, ImageDpi, ImageDpi, System.Windows.Media.PixelFormats.Pbgra32);
            bitmap.Render(markupCanvas);
            bitmap.Freeze();

			int stride = ImageWidth * 4;
			byte[] pixelData = new byte[stride * ImageHeight];
			bitmap.CopyPixels(pixelData, stride, 0);
			return pixelData;
        }
        
        /// <summary>
        /// Pixels are laid out as B, G, R, A at offsets 0 to 3. With opacity 1, alpha becomes 0.3R
        /// + 0.59G + 0.11B, rounded; for example, R=200, G=100, B=50 gives 125.
        /// </summary>
        private static void ApplyLuminosityToAlpha(byte[] pixelData, double opacity, double[]? inBackColor) 
		{
			if (opacity == 1.0)
			{ 
				for (int index = 0; index < pixelData.Length; index += 4) 
				{
					pixelData[index+3] = ((byte)((0.3 * pixelData[index+2]) + (0.59 * pixelData[index+1]) + (0.11 * pixelData[index])+0.5));
				}
			}
			else 
			{
				// With other opacities, the backdrop (black when null) is clamped to [0,1] and
				// each channel becomes c × opacity + back × (1 − opacity) × 255. With opacity 0.5
				// and a white backdrop, R=200 becomes 228.
				double backColorR = 0.0;
				double backColorG = 0.0;
				double backColorB = 0.0;
				if (inBackColor != null) 
				{
                    backColorR = inBackColor[0];
                    if (backColorR < 0.0)
                        backColorR = 0.0;
					else if (backColorR > 1.0)
						backColorR = 1.0;
                    backColorG = inBackColor[1];
                    if (backColorG < 0.0)
                        backColorG = 0.0;
                    else if (backColorG > 1.0)
                        backColorG = 1.0;
                    backColorB = inBackColor[2];
                    if (backColorB < 0.0)
                        backColorB = 0.0;
                    else if (backColorB > 1.0)
                        backColorB = 1.0;
                }
                backColorR *= (1.0 - opacity) * 255.0;
                backColorG *= (1.0 - opacity) * 255.0;
                backColorB *= (1.0 - opacity) * 255.0;
				// The colour bytes are overwritten with the blended values, and alpha is computed
				// from them. Values never exceed 255.5, so the byte cast stays in range.
				for (int index = 0; index < pixelData.Length; index += 4) 
				{
					double red = (pixelData[index+2] * opacity) + backColorR;
					double green = (pixelData[index+1] * opacity) + backColorG;
					double blue = (pixelData[index+0] * opacity) + backColorB;
					pixelData[index+0] = ((byte)(blue+0.5));
					pixelData[index + 1] = ((byte)(green + 0.5));
					pixelData[index+2] = ((byte)(red+0.5));
					pixelData[index + 3] = (byte)(((0.3 * red) + (0.59 * green) + (0.11 * blue))+0.5);
				}
			}
		}
		/// <summary>
		/// Checks to see if the clip consists of a single path.
		/// If not, the path is combined to form a single path.
		/// </summary>
		public Markup.Path? TopPath 
		{
			// This walks down through canvases that each hold exactly one element. It returns that
			// element if it is a Path, and null if it is some other type or if any level holds
			// zero or several elements.
			get 
			{
				Canvas content = TopCanvas;
				while (content.Elements.Count == 1) 
				{
					Element element = content.Elements[0];
					if (!(element is Canvas canvas)) 
					{
						return element as Markup.Path;
					}
					content = canvas;
				}
				return null;
			}
		}
		/// <summary>
		/// Accesses the object's Canvas.
		/// </summary>
		public Canvas TopCanvas {
			get {
				return mCanvas;
			}
		}
		/// <summary>
		/// Accesses the associated PDF TransparencyGroup.
		/// </summary>
		public TransparencyGroup PdfGroup {
			get {
				return mGroup;
			}
		}
		/// <summary>
		/// Accesses the associated XPS GraphicsStateStack.
		/// </summary>
		public XpsGraphicsStack GraphicsStack {
			get {
				return mGraphicsStack;
			}
		}
		/// <summary>
		/// Accesses the bounding box.
		/// </summary>
		public Rect BBox {
			get {
				return mBBox;
			}
		}
		/// <summary>
		/// Width divided by height; CalculateImageSizeFromBBox uses it to scale the shorter side.
		/// </summary>
		public double AspectRatio {
			get { 
				return BBox.Width / BBox.Height; 
			}
		}
		/// <summary>
		/// Accesses the image width.
		/// </summary>
		public int ImageWidth { 
			get { 
				return mImageWidth; 
			} 
		}
		/// <summary>
		/// Accesses the image height.
		/// </summary>
		public int ImageHeight {
			get { 
				return mImageHeight; 
			} 
		}
		/// <summary>
		/// Accesses the image dpi (dots per inch).
		/// </summary>
		public int ImageDpi { 
			get { 
				return mImageDpi; 
			} 
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XpsDocumentExporter mExporter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TransparencyGroup mGroup;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Canvas mCanvas = new Canvas();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XpsGraphicsStack mGraphicsStack = new XpsGraphicsStack();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Rect mBBox;
		/// <summary>
		/// This stays null until a luminosity mask has been registered, and SoftMask uses that to
		/// choose its brush.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string? mSoftMaskImageName;
		/// <summary>
		/// The width, height and dpi fields are set only by CalculateImageSizeFromBBox.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mImageWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mImageHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mImageDpi;
	}
}
