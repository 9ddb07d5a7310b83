/*
 * Turns a PDF transparency group into XPS markup and, for luminosity soft masks, into a raster
 * mask image. The constructor takes the group's bounds from the exporter's current rectangular
 * clip, or from the page box, and sizes a bitmap capped at 256 pixels on the longer side. Drawing
 * elements are then collected into a private canvas through Add. CreateSoftMask serializes that
 * canvas to XAML, reloads it as a WPF Canvas on an STA thread and renders it. It then moves
 * luminosity into alpha, blends against the backdrop color and stores the PNG as a page resource.
 * SoftMask returns an image brush for that resource or, if none was made, a visual brush over the
 * canvas.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps
{
	internal sealed class XpsTransparency : IDisposable
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private XpsDocumentExporter mExporter;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private Exporters.TransparencyGroup mGroup;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private Rect mBBox;

		/// <summary>
		/// Null until CreateSoftMaskInternal registers a PNG; SoftMask checks it to choose an image
		/// brush over a visual brush.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private string mSoftMaskUri;

		/// <summary>
		/// Pixel size and resolution of the rasterized mask, set by CalculateImageSizeFromBBox.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int mWidth;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int mHeight;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int mDpi;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private Markup.Canvas mCanvas = new Markup.Canvas();

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private XpsGraphicsStack mStack = new XpsGraphicsStack();

		public XpsTransparency( Exporters.TransparencyGroup group, XpsDocumentExporter exporter )
		{
			this.mGroup = group;
			this.mExporter = exporter;

			// Elements passed to Add go into the clip that NewClip sets up here over mCanvas, kept
			// apart from the exporter's own stack. The box is read from the exporter's clip as it
			// stands when the group starts.
			this.mStack.Save();
			this.mStack.NewClip( mCanvas );
			SetupBBox();
		}

		public void Dispose()
		{
		}

		private void SetupBBox()
		{
			if ( mExporter.GraphicsStack.Clip != null && mExporter.GraphicsStack.Clip.AbbreviatedClip != null )
			{
				string abbreviated_clip = mExporter.GraphicsStack.Clip.AbbreviatedClip;

				List<Point> points = new List<Point>( 4 );
				Point point = new Point();
				bool relative = false;

				// The abbreviated clip is split into space-separated tokens. Single-letter
				// commands only switch between absolute and relative mode; every other token must
				// add exactly one x,y point, or the clip is rejected.
				foreach ( string part in abbreviated_clip.Split( ' ' ) )
				{
					if ( part.Length == 1 )
					{
						switch( part[0] )
						{
							case 'M': //Moveto OR Lineto
							case 'L':
							case 'Z':
							case 'z':
								{
									relative = false;
									continue;
								}

							case 'm': //Moveto OR Lineto
							case 'l':
								{
									relative = true;
									continue;
								}
						}
					}

					int count = points.Count;

					// With a limit of 3, a token such as 1,2,3 yields three parts and fails
					// instead of being read as a pair.
					string[] coords = part.Split( new char[] { ',' }, 3 );
					if ( coords.Length == 2 )
					{
						NumberFormatInfo number_format_info = NumberFormatInfo.InvariantInfo;

						double x;
						double y;
						if ( Double.TryParse( coords[0], NumberStyles.Float, number_format_info, out x ) &&
							Double.TryParse( coords[1], NumberStyles.Float, number_format_info, out y ) )
						{
							// Relative points are offsets from the previous point, which starts at
							// (0,0).
							point = relative ? new Point( point.X + x, point.Y + y ) : new Point( x, y );
							points.Add( point );
						}
					}

					if ( points.Count != ( count + 1 ) )
					{
						throw new InvalidOperationException( "Unexpected clip path segment." );
					}
				}

				// Example: M 10,20 L 110,20 L 110,70 L 10,70 Z gives four points, and corners 0
				// and 2 give x 10, y 20, width 100, height 50. The relative form m 10,20 l 100,0 l
				// 0,50 l -100,0 z yields the same points.
				if ( points.Count != 4 )
				{
					throw new InvalidOperationException( "Clip path is not a rectangle." );
				}

				// Rect built from two points spans them in either order, so only opposite corners
				// sharing an x or y are caught below.
				mBBox = new Rect( points[0], points[2] );
				if ( mBBox.Width <= 0.0 || mBBox.Height <= 0.0 )
				{
					throw new InvalidOperationException( "Clip path bounding box is empty." );
				}
			}
			else
			{
				mBBox = mExporter.PageBox;
			}

			CalculateImageSizeFromBBox();
		}

		public void CalculateImageSizeFromBBox()
		{
			// Small boxes map one unit to one pixel at 96 dpi. Otherwise the longer side becomes
			// 256 pixels: a 1024 by 512 box gives 256 by 128 pixels at ceil(96*256/1024) = 24 dpi.
			// A square box takes the last branch.
			if ( BBox.Width < 256.0 && BBox.Height < 256.0 )
			{
				mWidth = (int)Math.Ceiling( BBox.Width );
				mHeight = (int)Math.Ceiling( BBox.Height );
				mDpi = 96;
			}
			else if ( BBox.Width > BBox.Height )
			{
				mWidth = (int)Math.Ceiling( 256.0 );
				mHeight = (int)Math.Ceiling( mWidth / AspectRatio );
				mDpi = (int)Math.Ceiling( ( 96.0 * mWidth ) / BBox.Width );
			}
			else
			{
				mHeight = (int)Math.Ceiling( 256.0 );
				mWidth = (int)Math.Ceiling( mHeight * AspectRatio );
				mDpi = (int)Math.Ceiling( ( 96.0 * mHeight ) / BBox.Height );
			}
		}

		public void Add( Markup.Element element )
		{
			mStack.Clip.Elements.Add( element );
		}

		public void CreateSoftMask( Exporters.BlendInfo blend )
		{
			if ( PdfGroup.SoftMaskLuminosity )
			{
				CreateSoftMaskInternal( blend );
			}
			else
			{
				CreateSoftMaskAlpha( blend );
			}
		}

		public Markup.Brush SoftMask( bool usesMediaBox )
		{
			// The whole box is mapped onto a viewport at the origin; usesMediaBox decides whether
			// the source area starts at the box's page position or at the origin.
			Rect viewPort = new Rect( 0.0, 0.0, BBox.Width, BBox.Height );
			Rect viewBox = new Rect( usesMediaBox ? BBox.Location : new Point(), BBox.Size );
			if ( mSoftMaskUri != null )
			{
				return new Markup.ImageBrush( mSoftMaskUri, viewPort, viewBox );
			}
			else
			{
				return new Markup.VisualBrush( TopCanvas, viewPort, viewBox );
			}
		}

		private void CreateSoftMaskAlpha( Exporters.BlendInfo blend )
		{
		}

		private void CreateSoftMaskThreadStart( object arg )
		{
			// args[0] receives any exception and args[1] the pixel bytes, so the calling thread
			// can read both after Join.
			object[] args = (object[])arg;
			try
			{
				args[1] = CreateSoftMaskThreaded();
			}
			catch ( Exception x )
			{
				args[0] = x;
			}
		}

		[System.Security.SecuritySafeCritical]
		private void CreateSoftMaskInternal( Exporters.BlendInfo blend )
		{
			byte[] bitmap;
			// WPF rendering needs an STA thread, so on any other apartment the work runs on a new
			// STA thread while the caller blocks in Join.
			if ( Thread.CurrentThread.GetApartmentState() != ApartmentState.STA )
			{
				Thread thread = new Thread( CreateSoftMaskThreadStart );
				object[] arg = new object[2];
				thread.SetApartmentState( ApartmentState.STA );
				thread.Start( arg );
				thread.Join();
				Exception x = arg[0] as Exception;
				if ( x != null )
				{
					throw PDFException.Create( x.Message, x );
				}
				bitmap = (byte[])arg[1];
			}
			else
			{
				bitmap = CreateSoftMaskThreaded();
			}

			// The backdrop components are read below as red, green and blue, so the color space is
			// switched to DeviceRGB; if the assignment does not take effect, the mask is not
			// built.
			Exporters.ColorSpace bcs = PdfGroup.BackdropColor.ColorSpace;
			if ( bcs.ColorSpaceType != Objects.ColorSpaceType.DeviceRGB )
			{
				bcs.ColorSpaceType = Objects.ColorSpaceType.DeviceRGB;
				if ( bcs.ColorSpaceType != Objects.ColorSpaceType.DeviceRGB )
				{
					throw new InvalidOperationException( "NotSupportedFakeMush" );
				}
			}
			Adjust( bitmap, blend.Alpha, PdfGroup.BackdropColor.Components );

			// Pbgra32 uses 4 bytes per pixel, hence the stride.
			BitmapSource bitmapSource = BitmapSource.Create( ImageWidth, ImageHeight, ImageDpi, ImageDpi, PixelFormats.Pbgra32, null, bitmap, ImageWidth * 4 );
			bitmapSource.Freeze();

			PngBitmapEncoder encoder = new PngBitmapEncoder();
			encoder.Frames.Add( BitmapFrame.Create( bitmapSource ) );

			//Create a unique URI for the soft mask image.
			string imageName = @"softmask";
			// The group's soft mask ID is appended to the name to keep the resource URI apart from
			// other masks.
			mSoftMaskUri = imageName + PdfGroup.SoftMaskID.ToString();
			mExporter.Resources.AddImage( mExporter.FixedPageWriter, mSoftMaskUri, System.Windows.Xps.Packaging.XpsImageType.PngImageType, encoder );
		}

		/// <summary>
		/// Static helper that converts any source to Pbgra32 and replaces each pixel's alpha with
		/// its luminosity, leaving color bytes unchanged.
		/// </summary>
		public static byte[] CreateLuminosityToAlphaBitmapData( BitmapSource source, out PixelFormat format, out int stride )
		{
			if ( source.Format != PixelFormats.Pbgra32 )
			{
				source = new FormatConvertedBitmap( source, PixelFormats.Pbgra32, null, 0.0 );
			}
			format = PixelFormats.Pbgra32;

			stride = source.PixelWidth * 4;
			byte[] bitmap = new byte[stride * source.PixelHeight];
			source.CopyPixels( bitmap, stride, 0 );

			Adjust( bitmap, 1.0, null );
			return bitmap;
		}

		private Canvas FlattenTransparencyGroup( Markup.Canvas canvas )
		{
			using ( MemoryStream stream = new MemoryStream() )
			{
				// Disposing the writer flushes it before the stream is rewound and parsed.
				using ( XmlWriter writer = XmlWriter.Create( stream ) )
				{
					canvas.Add( mExporter.Resources, writer, mExporter.PageDictionary );
				}

				//Flatten the transparency group's visual tree as a WPF Canvas.
				stream.Seek( 0, SeekOrigin.Begin );
				ParserContext context = new ParserContext();
         
				context.XmlnsDictionary.Add( string.Empty, @"http://schemas.microsoft.com/winfx/2006/xaml/presentation" );
				context.XmlnsDictionary.Add( @"x", @"http://schemas.microsoft.com/winfx/2006/xaml" );
				// The relative base URI is derived from the package URI with slashes replaced by
				// commas, so relative references in the loaded markup resolve against it.
				context.BaseUri = new Uri( @"/" + mExporter.PackageUri.AbsoluteUri.Replace( '/', ',' ) + @"0/", UriKind.Relative );

				Canvas canvas1 = (Canvas)XamlReader.Load( stream, context );

				Canvas result;
				Rect bbox = BBox;
				result = canvas1;
				// Shifts the content so the box's top-left corner lands at the origin of the
				// rendered image.
				result.RenderTransform = new TranslateTransform( -bbox.X, -bbox.Y );
				return result;
			}
		}

		private byte[] CreateSoftMaskThreaded()
		{
			Canvas damn = FlattenTransparencyGroup( TopCanvas );

			//Stop temporary font URIs from causing a FileNotFoundException.
			Uri tempFontUri = null;
			foreach( object element in damn.Children )
			{
				Glyphs glyph = element as Glyphs;
				// All matching glyphs share one replacement URI, built on first use.
				if ( glyph != null && glyph.FontUri.ToString().Contains( "Temp" ) )
				{
					if ( tempFontUri == null )
					{
						// The system fonts folder is tried first, then the Fonts folder under the
						// Windows folder, then a fixed path.
						string fontPath = SafeUtils.Environment_GetFolderPath( Environment.SpecialFolder.Fonts );
						fontPath = ( fontPath == null ) ? null : Path.Combine( fontPath, @"tempfont.ttf" );
						if ( fontPath == null || fontPath.Length <= 9 )
						{
							fontPath = SafeUtils.Environment_GetFolderPath( Environment.SpecialFolder.Windows );
							fontPath = ( fontPath == null ) ? null : Path.Combine( fontPath, @"Fonts" );
							if ( fontPath == null || fontPath.Length <= 5 )
							{
								fontPath = (@"C:" + @"/" + @"WINDOWS" + @"/" + @"Fonts");
							}
							else
							{
								fontPath = Path.Combine( fontPath, @"tempfont.ttf" );
							}
						}

						tempFontUri = new Uri( fontPath );
					}
					glyph.FontUri = tempFontUri;
				}
			}

			// Layout must run before rendering, or the canvas renders with no arranged size.
			damn.Measure( BBox.Size );
			damn.Arrange( new Rect( new Point(), BBox.Size ) );
			damn.UpdateLayout();

			// At ImageDpi each unit becomes dpi/96 pixels; for the 1024-unit box at 24 dpi that is
			// 256 pixels, matching ImageWidth.
			RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(
				ImageWidth, ImageHeight,
				ImageDpi, ImageDpi,
				PixelFormats.Pbgra32
			);
			renderTargetBitmap.Render( damn );
			renderTargetBitmap.Freeze();

			int stride = ImageWidth * 4;
			byte[] result = new byte[stride * ImageHeight];
			renderTargetBitmap.CopyPixels( result, stride, 0 );
			return result;
		}

		//Correct for color with the background bitmap.
		private static void Adjust( byte[] bitmap, double alpha, double[] components )
		{
			//insanely fast for alpha = 1.0 case
			int index;
			// Bytes are ordered blue, green, red, alpha. With full alpha only the alpha byte
			// changes, to the rounded luminosity; the weights sum to 1, so white gives 255.5,
			// which truncates to 255.
			if ( alpha == 1.0 )
			{
				for ( int i = 0; i < bitmap.Length; i += 4 )
				{
					//red           //green           //blue           //black
					bitmap[i + 3] = (byte)(0.3 * bitmap[i + 2] + 0.59 * bitmap[i + 1] + 0.11 * bitmap[i] + 0.5);
				}
				return;
			}

			// A null component array means a black backdrop. Components are clamped to 0..1 before
			// scaling.
			double red = 0.0;
			double green = 0.0;
			double blue = 0.0;
			if ( components != null )
			{
				red = components[0];
				if ( red < 0.0 )
				{
					red = 0.0;
				}
				else if ( red > 1.0 )
				{
					red = 1.0;
				}
				green = components[1];
				if ( green < 0.0 )
				{
					green = 0.0;
				}
				else if ( green > 1.0 )
				{
					green = 1.0;
				}
				blue = components[2];
				if ( blue < 0.0 )
				{
					blue = 0.0;
				}
				else if ( blue > 1.0 )
				{
					blue = 1.0;
				}
			}

			// The backdrop's share, scaled to byte range, is computed once outside the pixel loop.
			red = red * ( 1.0 - alpha ) * 0xFF;
			green = green * ( 1.0 - alpha ) * 0xFF;
			blue = blue * ( 1.0 - alpha ) * 0xFF;

			for ( index = 0; index < bitmap.Length; index += 4 )
			{
				// Example: alpha 0.5, backdrop (1,0,0), pixel R 200, G 100, B 0 gives red 100 +
				// 127.5 = 227.5, stored as 228. Green becomes 50 and blue 0. Alpha is 0.3*227.5 +
				// 0.59*50 + 0.5 = 98.25, stored as 98.
				double v1 = bitmap[index + 2] * alpha + red;
				double v2 = bitmap[index + 1] * alpha + green;
				double v3 = bitmap[index + 0] * alpha + blue;

				bitmap[index + 0] = (byte)(v3 + 0.5);
				bitmap[index + 1] = (byte)(v2 + 0.5);
				bitmap[index + 2] = (byte)(v1 + 0.5);
				bitmap[index + 3] = (byte)(0.3 * v1 + 0.59 * v2 + 0.11 * v3 + 0.5); //calculated standard
			}
		}

		public Markup.Path TopPath
		{
			get
			{
				Markup.Canvas canvas = TopCanvas;
				// Walks down while a canvas has exactly one child. The result is null when a level
				// has zero or several children, or when the single child is neither a canvas nor a
				// path.
				while ( canvas.Elements.Count == 1 )
				{
					Markup.Element element = canvas.Elements[0];
					canvas = element as Markup.Canvas;
					if ( canvas == null )
					{
						return element as Markup.Path;
					}
				}
				return null;
			}
		}

		public Markup.Canvas TopCanvas
		{
			get
			{
				return mCanvas;
			}
		}

		public Exporters.TransparencyGroup PdfGroup
		{
			get
			{
				return mGroup;
			}
		}

		public XpsGraphicsStack GraphicsStack
		{
			get
			{
				return mStack;
			}
		}

		public Rect BBox
		{
			get
			{
				return mBBox;
			}
		}

		public double AspectRatio
		{
			get
			{
				return BBox.Width / BBox.Height;
			}
		}

		public int ImageWidth
		{
			get
			{
				return mWidth;
			}
		}

		public int ImageHeight
		{
			get
			{
				return mHeight;
			}
		}

		public int ImageDpi
		{
			get
			{
				return mDpi;
			}
		}
	}
}
