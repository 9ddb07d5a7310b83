/*
 * Implements the geometry and image proxy factory on top of WPF's System.Windows.Media types, with
 * PathGeometry as the concrete path type. Path building, transforming, intersecting, HTML region
 * output and VML output are handed to shared generic helpers, each given the same list of WPF
 * figure, segment and collection types plus a point-list converter. DrawGeometry turns brush and
 * stroke settings into a WPF brush and pen and returns a RenderDrawingClipped. That object's
 * Render draws the geometry or bitmap into a DrawingVisual and rasterises it into a
 * BitmapRenderImage, which chooses an encoder and writes the pixels to a stream. Image inputs come
 * from PNG or JPEG bytes, a URI, or raw pixel parameters; all of them end up as a BitmapImageInput
 * wrapping a BitmapSource.
 */
using System;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Internal.HTML;
using WebAlvetor.ABCpdf12.Internal.Office;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.FlashEngine;
using WindowsImaging = System.Windows.Media.Imaging;
using WindowsMedia = System.Windows.Media;
using ProxyObjects;

namespace WebAlvetor.ABCpdf12.Internal.Windows {
	internal struct WindowsMediaProxyFactory : IProxyFactory<WindowsMediaProxyFactory, WindowsMedia.PathGeometry> {
		private static MediaIntersectionDetail FromIntersectionDetail(WindowsMedia.IntersectionDetail intersectionDetail) {
			// No mapping happens here; the WPF value is converted to MediaIntersectionDetail
			// implicitly on return.
			return intersectionDetail;
		}

		/// <summary>
		/// This overload and the PathTessellation overload pass the same type arguments as the
		/// other helpers in this struct, so a change to the segment or collection types must be
		/// made in every call.
		/// </summary>
		public WindowsMedia.PathGeometry GeometryProxyCreatePath(
			ClipRegion path, MatrixD transform, GeometryProxyBase.PointCallback tessellator) {
			return GeometryProxy<WindowsMediaProxyFactory, WindowsMedia.PathGeometry>.PathFactory<
				WindowsMediaFactory,
				WindowsMedia.PathFigure,
				WindowsMedia.PathSegment,
				WindowsMedia.LineSegment,
				WindowsMedia.PolyLineSegment,
				WindowsMedia.BezierSegment,
				WindowsMedia.PolyBezierSegment,
				WindowsMedia.QuadraticBezierSegment,
				WindowsMedia.PolyQuadraticBezierSegment,
				WindowsMedia.ArcSegment,
				WindowsMedia.PathFigureCollection,
				WindowsMedia.PathSegmentCollection,
				ConvertList<PointD, System.Windows.Point, WindowsMedia.PointCollection, WindowsMediaFactory>
			>.CreatePath(path, transform, tessellator);
		}

		public WindowsMedia.PathGeometry GeometryProxyCreatePath(
			PathTessellation path, MatrixD transform, GeometryProxyBase.PointCallback tessellator) {
			return GeometryProxy<WindowsMediaProxyFactory, WindowsMedia.PathGeometry>.PathFactory<
				WindowsMediaFactory,
				WindowsMedia.PathFigure,
				WindowsMedia.PathSegment,
				WindowsMedia.LineSegment,
				WindowsMedia.PolyLineSegment,
				WindowsMedia.BezierSegment,
				WindowsMedia.PolyBezierSegment,
				WindowsMedia.QuadraticBezierSegment,
				WindowsMedia.PolyQuadraticBezierSegment,
				WindowsMedia.ArcSegment,
				WindowsMedia.PathFigureCollection,
				WindowsMedia.PathSegmentCollection,
				ConvertList<PointD, System.Windows.Point, WindowsMedia.PointCollection, WindowsMediaFactory>
			>.CreatePath(path, transform, tessellator);
		}

		public void HTMLCanvasWriteRegion(
			Canvas<WindowsMediaProxyFactory, WindowsMedia.PathGeometry> canvas,
			TextWriter writer,
			PathObject<WindowsMediaProxyFactory, WindowsMedia.PathGeometry> path,
			bool evenOdd,
			bool origin) {
			canvas.WriteRegion<
				WindowsMediaFactory,
				WindowsMedia.PathFigure,
				WindowsMedia.PathSegment,
				WindowsMedia.LineSegment,
				WindowsMedia.PolyLineSegment,
				WindowsMedia.BezierSegment,
				WindowsMedia.PolyBezierSegment,
				WindowsMedia.QuadraticBezierSegment,
				WindowsMedia.PolyQuadraticBezierSegment,
				WindowsMedia.ArcSegment,
				WindowsMedia.PathFigureCollection,
				WindowsMedia.PathSegmentCollection,
				ConvertList<PointD, System.Windows.Point, WindowsMedia.PointCollection, WindowsMediaFactory>
			>(this, writer, path, evenOdd, origin);
		}

		public string OfficeDrawingCreateVMLPath(
			WindowsMedia.PathGeometry geometry, MatrixD transform) {
			return DrawingPath<WindowsMediaProxyFactory, WindowsMedia.PathGeometry>.CreateVMLPath<
				WindowsMediaFactory,
				WindowsMedia.PathFigure,
				WindowsMedia.PathSegment,
				WindowsMedia.LineSegment,
				WindowsMedia.PolyLineSegment,
				WindowsMedia.BezierSegment,
				WindowsMedia.PolyBezierSegment,
				WindowsMedia.QuadraticBezierSegment,
				WindowsMedia.PolyQuadraticBezierSegment,
				WindowsMedia.ArcSegment,
				WindowsMedia.PathFigureCollection,
				WindowsMedia.PathSegmentCollection,
				ConvertList<PointD, System.Windows.Point, WindowsMedia.PointCollection, WindowsMediaFactory>
			>(geometry, transform);
		}

		public bool HasValue(WindowsMedia.PathGeometry a) {
			// ReferenceEquals tests the reference only, so no overloaded equality operator on the
			// geometry type can change the result.
			return !ReferenceEquals(a, null);
		}

		public MediaFillRule GetFillRule(WindowsMedia.PathGeometry a) {
			return WindowsMediaFactory.FromFillRule(a.FillRule);
		}

		public void SetFillRule(WindowsMedia.PathGeometry a, MediaFillRule b) {
			a.FillRule = WindowsMediaFactory.ToFillRule(b);
		}

		public RectD GetBounds(WindowsMedia.PathGeometry a) {
			// Bounds is copied into a local so it can be passed by reference to FromRect.
			var bounds = a.Bounds;
			return WindowsMediaFactory.FromRect(in bounds);
		}

		public string AppendAbbreviated(WindowsMedia.PathGeometry a, StringBuilder b, string c) {
			var factory = default(WindowsMediaFactory);
			return factory.AppendAbbreviated(a, b, c);
		}

		public WindowsMedia.PathGeometry TransformedGeometry(WindowsMedia.PathGeometry a, MatrixD b) {
			return GeometryProxy<
					WindowsMediaProxyFactory, WindowsMedia.PathGeometry
				>.PathFactory<
					WindowsMediaFactory,
					WindowsMedia.PathFigure,
					WindowsMedia.PathSegment,
					WindowsMedia.LineSegment,
					WindowsMedia.PolyLineSegment,
					WindowsMedia.BezierSegment,
					WindowsMedia.PolyBezierSegment,
					WindowsMedia.QuadraticBezierSegment,
					WindowsMedia.PolyQuadraticBezierSegment,
					WindowsMedia.ArcSegment,
					WindowsMedia.PathFigureCollection,
					WindowsMedia.PathSegmentCollection,
					ConvertList<PointD, System.Windows.Point, WindowsMedia.PointCollection, WindowsMediaFactory>
				>.TransformedGeometry(a, b);
		}

		public void Intersect(GeometryProxy<WindowsMediaProxyFactory, WindowsMedia.PathGeometry> a, WindowsMedia.PathGeometry b) {
			GeometryProxy<WindowsMediaProxyFactory, WindowsMedia.PathGeometry>.PathFactory<
				WindowsMediaFactory,
				WindowsMedia.PathFigure,
				WindowsMedia.PathSegment,
				WindowsMedia.LineSegment,
				WindowsMedia.PolyLineSegment,
				WindowsMedia.BezierSegment,
				WindowsMedia.PolyBezierSegment,
				WindowsMedia.QuadraticBezierSegment,
				WindowsMedia.PolyQuadraticBezierSegment,
				WindowsMedia.ArcSegment,
				WindowsMedia.PathFigureCollection,
				WindowsMedia.PathSegmentCollection,
				ConvertList<PointD, System.Windows.Point, WindowsMedia.PointCollection, WindowsMediaFactory>
			>.Intersect(a, b);
		}

		public MediaIntersectionDetail FillContainsWithDetail(WindowsMedia.PathGeometry a, WindowsMedia.PathGeometry b) {
			return FromIntersectionDetail(a.FillContainsWithDetail(b));
		}

		public MediaIntersectionDetail FillContainsWithDetail(WindowsMedia.PathGeometry a, RectD b) {
			// The rectangle is wrapped in a RectangleGeometry so WPF compares one geometry against
			// another, as in the PathGeometry overload.
			return FromIntersectionDetail(a.FillContainsWithDetail(new WindowsMedia.RectangleGeometry(WindowsMediaFactory.ToRect(in b))));
		}

		public static ProxyOptions NewOptions() {
			// This backend creates no options object, so callers receive null.
			return null;
		}

		public RenderDrawingClipped<WindowsMedia.PathGeometry>
DrawGeometry(double a, BrushInfo b, Argb c, BrushInfo d, Argb e, StrokeInfo f, WindowsMedia.PathGeometry g) {
			WindowsMedia.Brush brush = null;
			if (b != null) {
				// Pattern brushes are turned into an ImageBrush over a bitmap built from the
				// pattern's pixels. Any other brush type becomes a solid brush in the given
				// colour.
				if (b.TypeOfBrush == BrushInfo.BrushType.Pattern) {
					var p = BitmapProxy.GetImageInputParam(b.Pattern);
					brush = new WindowsMedia.ImageBrush(NewBitmapSource(in p));
				} else {
					brush = new WindowsMedia.SolidColorBrush(ToColor(c));
				}
				brush.Opacity = a;
			}

			WindowsMedia.Pen pen = null;
			if (d != null) {
				WindowsMedia.Brush strokeBrush;
				if (d.TypeOfBrush == BrushInfo.BrushType.Pattern) {
					var p = BitmapProxy.GetImageInputParam(d.Pattern);
					strokeBrush = new WindowsMedia.ImageBrush(NewBitmapSource(in p));
				} else {
					strokeBrush = new WindowsMedia.SolidColorBrush(ToColor(e));
				}
				strokeBrush.Opacity = a;
				pen = new WindowsMedia.Pen(strokeBrush, f.LineWidth);
				pen.MiterLimit = f.MiterLimit;
				// The same cap is used for dashes and both line ends. Value 0 maps to Flat, Round
				// maps to Round, and anything else maps to Square.
				pen.DashCap = pen.EndLineCap = pen.StartLineCap =
					(byte)f.LineCap == 0 ? WindowsMedia.PenLineCap.Flat :
					f.LineCap == PathObject.LineCapType.Round ? WindowsMedia.PenLineCap.Round : WindowsMedia.PenLineCap.Square;
				// Bevel maps to Bevel and value 0 maps to Miter. Every other join value falls
				// through to Round.
				pen.LineJoin =
					f.LineJoin == PathObject.LineJoinType.Bevel ? WindowsMedia.PenLineJoin.Bevel :
					(byte)f.LineJoin == 0 ? WindowsMedia.PenLineJoin.Miter :
					WindowsMedia.PenLineJoin.Round;
				if (f.DashArray.Length != 0) {
					var n = f.DashArray.Length;

					// WPF measures dashes in multiples of the pen thickness, so each length is
					// divided by the thickness unless the thickness is zero. An odd-length array
					// gets one extra slot filled with the first entry. For example, [3] with
					// thickness 2 becomes [1.5, 1.5].
					var dashArray = new double[n + n % 2];
					for (int i = 0; i < n; i++) {
						var v = f.DashArray[i];
						dashArray[i] = pen.Thickness != 0f ? v / pen.Thickness : v;
					}
					if (n < dashArray.Length) {
						dashArray[n] = dashArray[0];
					}
					// The dash phase is scaled by the same thickness so it stays in the same units
					// as the dash lengths.
					var dashOffset = pen.Thickness != 0f ? f.DashPhase / pen.Thickness : f.DashPhase;
					pen.DashStyle = new WindowsMedia.DashStyle(dashArray, dashOffset);
				} else {
					pen.DashStyle = WindowsMedia.DashStyles.Solid;
				}
			}

			// When there is a pen, the bounds are taken from the widened path so the stroke's
			// thickness is included. Sizes are rounded up and kept at 3 or more. For example,
			// bounds of 10.2 by 0 give a 11 by 3 drawing. The offset of -X, -Y moves the shape's
			// top-left corner to the origin.
			var bounds = (pen == null ? g : g.GetWidenedPathGeometry(pen)).Bounds;
			var width = Math.Max(3, (int)Math.Ceiling(bounds.Width));
			var height = Math.Max(3, (int)Math.Ceiling(bounds.Height));
			return new RenderDrawingClipped(new RectD(0, 0, width, height),
				width, height, -bounds.X, -bounds.Y, brush, pen, g);
		}

		private static WindowsMedia.Color ToColor(Argb color) {
			return WindowsMedia.Color.FromArgb(color.A, color.R, color.G, color.B);
		}

		/// <summary>
		/// Works in one of two modes. The first constructor keeps a brush, pen and geometry; the
		/// second keeps a bitmap source. Render checks _source to tell the two apart. _flags,
		/// _clip, _matrix, _width and _height come from the base class.
		/// </summary>
		class RenderDrawingClipped : RenderDrawingClipped<WindowsMedia.PathGeometry> {
			readonly double _x;
			readonly double _y;
			readonly WindowsMedia.Brush _brush;
			readonly WindowsMedia.Pen _pen;
			readonly WindowsMedia.PathGeometry _geometry;
			readonly WindowsImaging.BitmapSource _source;
			public RenderDrawingClipped(RectD a, int b, int c, double x, double y, WindowsMedia.Brush brush, WindowsMedia.Pen pen, WindowsMedia.PathGeometry geometry) : base(a, b, c) {
				_x = x;
				_y = y;
				_brush = brush;
				_pen = pen;
				_geometry = geometry;
			}
			public RenderDrawingClipped(RectD a, WindowsImaging.BitmapSource source, MediaImageInputFlags imageFlags) : base(a, source.PixelWidth, source.PixelHeight) {
				_source = source;
				_flags = imageFlags;
			}

			public override void
Dispose() {
			}

			public override PointD Offset => new PointD(_x, _y);

			/// <summary>
			/// b and c replace the output pixel size only when both are non-zero. d is used as the
			/// DPI on both axes.
			/// </summary>
			protected override RenderImageClipped<WindowsMedia.PathGeometry> Render(ProxyObjects.ProxyOptions a, int b, int c, double d, bool e) {
				var clip = _clip;
				var width = _width;
				var height = _height;
				MatrixD matrix;
				if (_source == null) {
					matrix = _matrix;
				} else {
					// In bitmap mode, ApplyMatrices may adjust the size and clip. If it returns
					// null, the source bitmap is returned unchanged and no rasterisation happens.
					matrix = ApplyMatrices<WindowsMediaProxyFactory, WindowsMedia.PathGeometry>(e, ref width, ref height, ref clip);
					if (matrix == null) {
						return new BitmapRenderImage(_source, _flags);
					}
				}
				if (b != 0 && c != 0) {
					width = b;
					height = c;
				}

				var drawingVisual = new WindowsMedia.DrawingVisual();
				var ctx = drawingVisual.RenderOpen();

				ctx.DrawRectangle(new WindowsMedia.SolidColorBrush(WindowsMedia.Colors.Transparent), null, new System.Windows.Rect(0, 0, width, width));
				// WPF applies later pushes to the content first. So the geometry is translated by
				// the offset, then transformed by the matrix, then clipped.
				if (clip != null) {
					ctx.PushClip(clip);
				}
				if (matrix != null) {
					ctx.PushTransform(new WindowsMedia.MatrixTransform(matrix.Matrix00, matrix.Matrix01, matrix.Matrix10, matrix.Matrix11, matrix.Matrix20, matrix.Matrix21));
				}
				if (_x != 0 || _y != 0) {
					ctx.PushTransform(new WindowsMedia.TranslateTransform(_x, _y));
				}

				if (_source != null) {
					ctx.DrawImage(_source, new System.Windows.Rect(0, 0, _source.PixelWidth, _source.PixelHeight));
				} else if (_geometry != null) {
					ctx.DrawGeometry(_brush, _pen, _geometry);
				}
				ctx.Close();

				var renderBitmap = new WindowsImaging.RenderTargetBitmap(width, height, d, d, WindowsMedia.PixelFormats.Default);
				renderBitmap.Render(drawingVisual);

				// The result is marked transparent when it is not already transparent and there is
				// a clip, a geometry, or a matrix with both a non-zero skew term and a non-zero
				// diagonal term. With the flag set, GetImageType picks PNG, so the alpha channel
				// is kept.
				var flags =
					(_flags & MediaImageInputFlags.Transparent) == 0 &&
					(clip != null || _geometry != null || _matrix != null && ((!StaticMath.DoubleIsZero(_matrix.Matrix01) || !StaticMath.DoubleIsZero(_matrix.Matrix10)) && (!StaticMath.DoubleIsZero(_matrix.Matrix00) || !StaticMath.DoubleIsZero(_matrix.Matrix11)))) ? (_flags & ~MediaImageInputFlags.Transparent) | MediaImageInputFlags.Transparent : _flags;
				return new BitmapRenderImage(renderBitmap, flags);
			}
		}

		/// <summary>
		/// Wraps a rendered or decoded BitmapSource together with its input flags, and chooses how
		/// it is hashed and encoded.
		/// </summary>
		class BitmapRenderImage : RenderImageClipped<WindowsMedia.PathGeometry> {
			readonly WindowsImaging.BitmapSource _source;
			public BitmapRenderImage(WindowsImaging.BitmapSource source, MediaImageInputFlags flags) : base(flags) {
				_source = source;
			}

			public override void Dispose() {
			}

			public override int PixelWidth => _source.PixelWidth;

			public override int PixelHeight => _source.PixelHeight;

			/// <summary>
			/// The checks run in order of precedence. An explicit type wins, then transparency
			/// forces PNG. Next, paletted sources use TIFF and CMYK sources use WMP, but only when
			/// those formats are allowed. After that, lossy output with quality below 100 uses
			/// JPEG, and everything else falls back to PNG.
			/// </summary>
			public override MediaImageType GetImageType(in RenderImage.EncodeParam a) {
				if (a.ImageType.HasValue) {
					return a.ImageType.Value;
				} else if ((InputFlags & MediaImageInputFlags.Transparent) != 0) {
					return MediaImageType.Png;
				} else if ((a.Formats & OptionalImageFormats.Tiff) != 0 && _source.Palette != null) {
					return MediaImageType.Tiff;
				} else if ((a.Formats & OptionalImageFormats.Wmp) != 0 && _source.Format == WindowsMedia.PixelFormats.Cmyk32) {
					return MediaImageType.Wmp;
				} else if ((InputFlags & MediaImageInputFlags.Lossless) == 0 && a.Quality < 100) {
					return MediaImageType.Jpeg;
				} else {
					return MediaImageType.Png;
				}
			}

			public override byte[] GetDataForHash() {
				// The stride is the row size rounded up to whole bytes. For example, an Indexed1
				// image 10 pixels wide gives (10 + 7) / 8 = 2 bytes per row, and a Bgr24 image 5
				// pixels wide gives (120 + 7) / 8 = 15 bytes.
				var stride = (_source.Format.BitsPerPixel * _source.PixelWidth + 7) / 8;
				var bytes = new byte[stride * _source.PixelHeight];
				_source.CopyPixels(bytes, stride, 0);
				return bytes;
			}

			public override RenderDrawingClipped<WindowsMedia.PathGeometry> ToDrawing() {
				// The rectangle uses the source's DPI-scaled Width and Height, while the base size
				// comes from the pixel dimensions in the bitmap constructor.
				return new RenderDrawingClipped(new RectD(0, 0, _source.Width, _source.Height), _source, InputFlags);
			}

			public override void Write(Stream a, in RenderImage.EncodeParam b) {
				WindowsImaging.BitmapEncoder encoder;
				switch (GetImageType(in b)) {
					case MediaImageType.Jpeg:
						encoder = new WindowsImaging.JpegBitmapEncoder {
							QualityLevel = b.Quality
						};
						break;
					case MediaImageType.Tiff:
						encoder = new WindowsImaging.TiffBitmapEncoder();
						break;
					// Higher quality gives a lower WMP QualityLevel. Quality 0 gives 255, quality
					// 50 gives 255 - 127 = 128, and quality 99 gives 255 - 251 = 4. The lossless
					// flag, or a quality of 100 or more, switches to lossless encoding instead.
					case MediaImageType.Wmp: {
							var windowsEncoder = new WindowsImaging.WmpBitmapEncoder();
							if ((InputFlags & MediaImageInputFlags.Lossless) != 0 || b.Quality >= 100) {
								windowsEncoder.Lossless = true;
							} else {
								windowsEncoder.QualityLevel = (byte)(255 - ((b.Quality * 254 + 49) / 100));
							}
							encoder = windowsEncoder;
						}
						break;
					default:
						encoder = new WindowsImaging.PngBitmapEncoder();
						break;
				}
				// Only one frame, the whole source, is encoded.
				encoder.Frames.Add(WindowsImaging.BitmapFrame.Create(_source));
				encoder.Save(a);
			}
		}

		/// <summary>
		/// Holds a decoded BitmapSource and its flags for DrawImage to read back. Dispose releases
		/// nothing.
		/// </summary>
		class BitmapImageInput : ImageInput {
			public readonly WindowsImaging.BitmapSource source;
			public readonly MediaImageInputFlags imageFlags;
			public BitmapImageInput(WindowsImaging.BitmapSource source, MediaImageInputFlags imageFlags) {
				this.source = source;
				this.imageFlags = imageFlags;
			}
			public override void Dispose() {
			}
			public override int PixelWidth => source.PixelWidth;
			public override int PixelHeight => source.PixelHeight;
		}

		public ImageInput NewImageInput(TextureImageType a, byte[] b) {
			var stream = new MemoryStream(b);
			WindowsImaging.BitmapDecoder input;
			MediaImageInputFlags flags;
			// PNG data is marked transparent. Any other texture type is decoded as JPEG with no
			// flags.
			if (a == TextureImageType.Png) {
				input = new WindowsImaging.PngBitmapDecoder(stream, WindowsImaging.BitmapCreateOptions.None, WindowsImaging.BitmapCacheOption.Default);
				flags = MediaImageInputFlags.Transparent;
			} else {
				input = new WindowsImaging.JpegBitmapDecoder(stream, WindowsImaging.BitmapCreateOptions.None, WindowsImaging.BitmapCacheOption.Default);
				flags = default;
			}
			// Data that decodes to no frames raises a GraphicsException. Otherwise only the first
			// frame is used.
			if (input.Frames.Count < 1) {
				throw new GraphicsException("Empty image");
			}
			return new BitmapImageInput(input.Frames[0], flags);
		}

		public ImageInput NewImageInput(TextureImageType a, string b) {
			var flags = a == TextureImageType.Png ? MediaImageInputFlags.Transparent : default;
			// b is treated as a URI string for BitmapFrame to load. PNG input is marked
			// transparent, as in the byte overload.
			return new BitmapImageInput(WindowsImaging.BitmapFrame.Create(new Uri(b)), flags);
		}

		public static WindowsImaging.BitmapSource NewBitmapSource(in ImageInputParam a) {
			WindowsMedia.PixelFormat format;
			WindowsImaging.BitmapPalette palette = null;
			// The palette size decides how many bits each index uses: 2 colours give 1 bit, 4 give
			// 2, 16 give 4 and 256 give 8. Any other count, such as 3, throws.
			if (a.Palette != null) {
				switch (a.Palette.Count) {
					case 2:
						format = WindowsMedia.PixelFormats.Indexed1;
						break;
					case 4:
						format = WindowsMedia.PixelFormats.Indexed2;
						break;
					case 16:
						format = WindowsMedia.PixelFormats.Indexed4;
						break;
					case 256:
						format = WindowsMedia.PixelFormats.Indexed8;
						break;
					default:
						throw new InvalidOperationException("Unexpected palette size " + a.Palette.Count.ToString() + ".");
				}
				var paletteColors = new WindowsMedia.Color[a.Palette.Count];
				for (int i = 0; i < a.Palette.Count; i++) {
					paletteColors[i] = ToColor(a.Palette.GetColor(i));
				}
				palette = new WindowsImaging.BitmapPalette(paletteColors);
			} else {
				// Without a palette, the colour space picks the format, and RGB with alpha uses
				// Bgra32. a.Data and a.Stride must already match the chosen format, because
				// BitmapSource.Create reads them as they are.
				switch (a.ColorSpace) {
					case ColorSpaceType.DeviceCMYK:
						format = WindowsMedia.PixelFormats.Cmyk32;
						break;
					case ColorSpaceType.DeviceRGB:
						format = a.HasAlpha ? WindowsMedia.PixelFormats.Bgra32 : WindowsMedia.PixelFormats.Bgr24;
						break;
					case ColorSpaceType.DeviceGray:
						format = WindowsMedia.PixelFormats.Gray8;
						break;
					default:
						throw new InvalidOperationException("Unexpected color space " + a.ColorSpace.ToString() + ".");
				}
			}
			return WindowsImaging.BitmapSource.Create(a.Width, a.Height, a.Dpi, a.Dpi, format, palette, a.Data, a.Stride);
		}

		public ImageInput NewImageInput(in ImageInputParam a) {
			var source = NewBitmapSource(in a);
			var b = a;
			return new BitmapImageInput(source, b.InputFlags);
		}


		public RenderDrawingClipped<WindowsMedia.PathGeometry> DrawImage(ImageInput a, RectD b) {
			// The cast assumes the input came from this factory. Any other ImageInput type throws
			// an InvalidCastException.
			var input = (BitmapImageInput)a;
			return new RenderDrawingClipped(b, input.source, input.imageFlags);
		}

		/// <summary>
		/// The explicit interface member forwards to the public method, so calls through the
		/// interface and direct calls run the same code.
		/// </summary>
		ImageInput ProxyObjects.IProxyFactory<WindowsMediaProxyFactory, WindowsMedia.PathGeometry>.
			NewImageInput(in ImageInputParam a) {
			return NewImageInput(in a);
		}
	}
}
