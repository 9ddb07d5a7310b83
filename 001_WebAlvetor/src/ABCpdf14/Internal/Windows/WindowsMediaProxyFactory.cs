/*
 * Adapts the proxy layer's geometry, drawing and image requests to WPF types. Paths are
 * PathGeometry, fills and strokes become Brush and Pen, drawing runs through a DrawingVisual
 * rendered to a RenderTargetBitmap, and output goes through WPF bitmap encoders. Path building,
 * transforming, intersecting and export are forwarded to shared generic helpers, with
 * WindowsMediaFactory converting values. DrawGeometry or DrawImage sets up a RenderDrawingWM,
 * whose Render yields a RenderImageWM; that image chooses a format, writes itself, and can become
 * a drawing again through ToDrawing. Images from encoded bytes, a file path or raw pixel
 * parameters all become a BitmapSource held by ImageInputWM.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Sx = WebAlvetor.FlashEngine.StaticMath;
using WebAlvetor.FlashEngine;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal.Windows
{
    using ConvertPath = WindowsMediaFactory;
    using MediaPath = PathGeometry;

    /// <summary>
    /// The struct has no instance fields, so any instance behaves the same and generic code can use
    /// default(WindowsMediaProxyFactory).
    /// </summary>
    struct WindowsMediaProxyFactory : IProxyFactory<WindowsMediaProxyFactory, MediaPath>
    {
        /// <summary>
        /// An enum cast keeps the underlying number, so the result is only meaningful where
        /// MediaIntersectionDetail uses the same values as WPF's IntersectionDetail.
        /// </summary>
        static MediaIntersectionDetail ToMediaDetail(IntersectionDetail detail) => (MediaIntersectionDetail)detail;

        #region GeometryProxy

        /// <summary>
        /// The long type-argument list names the WPF figure, segment and collection types the
        /// shared path builder works with. Every forwarding method in this region passes the same
        /// list, so changing one means changing them all.
        /// </summary>
        public MediaPath GeometryProxyCreatePath(WebAlvetor.ABCpdf14.Exporters.ClipRegion region, MatrixD matrix, GeometryProxyBase.PointCallback getPoint)
        {
            return GeometryProxy<WindowsMediaProxyFactory, MediaPath>.PathFactory<ConvertPath, PathFigure, PathSegment, LineSegment, PolyLineSegment, BezierSegment, PolyBezierSegment, QuadraticBezierSegment, PolyQuadraticBezierSegment, ArcSegment, PathFigureCollection, PathSegmentCollection, ConvertList<PointD, Point, PointCollection, ConvertPath>>.CreatePath(region, matrix, getPoint);
        }

        public MediaPath GeometryProxyCreatePath(WebAlvetor.ABCpdf14.Exporters.PathTessellation geo, MatrixD matrix, GeometryProxyBase.PointCallback getPoint)
        {
            return GeometryProxy<WindowsMediaProxyFactory, MediaPath>.PathFactory<ConvertPath, PathFigure, PathSegment, LineSegment, PolyLineSegment, BezierSegment, PolyBezierSegment, QuadraticBezierSegment, PolyQuadraticBezierSegment, ArcSegment, PathFigureCollection, PathSegmentCollection, ConvertList<PointD, Point, PointCollection, ConvertPath>>.CreatePath(geo, matrix, getPoint);
        }

        /// <summary>
        /// Passes this factory to the canvas so the shared region writer can reach the other
        /// operations here.
        /// </summary>
        public void HTMLCanvasWriteRegion(Internal.HTML.Canvas<WindowsMediaProxyFactory, MediaPath> canvas, TextWriter writer, PathObject<WindowsMediaProxyFactory, MediaPath> pathObj, bool fill, bool stroke)
        {
            canvas.WriteRegion<ConvertPath, PathFigure, PathSegment, LineSegment, PolyLineSegment, BezierSegment, PolyBezierSegment, QuadraticBezierSegment, PolyQuadraticBezierSegment, ArcSegment, PathFigureCollection, PathSegmentCollection, ConvertList<PointD, Point, PointCollection, ConvertPath>>(this, writer, pathObj, fill, stroke);
        }

        public string OfficeDrawingCreateVMLPath(MediaPath path, FlashEngine.MatrixD matrix)
        {
            return WebAlvetor.ABCpdf14.Internal.Office.DrawingPath<WindowsMediaProxyFactory, MediaPath>.CreateVMLPath<ConvertPath, PathFigure, PathSegment, LineSegment, PolyLineSegment, BezierSegment, PolyBezierSegment, QuadraticBezierSegment, PolyQuadraticBezierSegment, ArcSegment, PathFigureCollection, PathSegmentCollection, ConvertList<PointD, Point, PointCollection, ConvertPath>>(path, matrix);
        }

        /// <summary>
        /// Any non-null path counts as a value, even one with no figures.
        /// </summary>
        public bool HasValue(MediaPath path) => path is not null;

        /// <summary>
        /// The fill rule is converted in both directions by WindowsMediaFactory, so GetFillRule and
        /// SetFillRule stay symmetric.
        /// </summary>
        public MediaFillRule GetFillRule(MediaPath path) => ConvertPath.FromFillRule(path.FillRule);

        public void SetFillRule(MediaPath path, MediaFillRule v) => path.FillRule = ConvertPath.ToFillRule(v);

        public RectD GetBounds(MediaPath path) => ConvertPath.FromRect(path.Bounds);

        /// <summary>
        /// A new converter is created on every call, and the return value comes from its
        /// AppendAbbreviated.
        /// </summary>
        public string AppendAbbreviated(MediaPath path, StringBuilder builder, string prefix)
        {
            return new ConvertPath().AppendAbbreviated(path, builder, prefix);
        }

        public MediaPath TransformedGeometry(MediaPath path, MatrixD matrix)
        {
            return GeometryProxy<WindowsMediaProxyFactory, MediaPath>.PathFactory<ConvertPath, PathFigure, PathSegment, LineSegment, PolyLineSegment, BezierSegment, PolyBezierSegment, QuadraticBezierSegment, PolyQuadraticBezierSegment, ArcSegment, PathFigureCollection, PathSegmentCollection, ConvertList<PointD, Point, PointCollection, ConvertPath>>.TransformedGeometry(path, matrix);
        }

        /// <summary>
        /// Returns nothing, so any intersection result has to be held by the geometry proxy passed
        /// in.
        /// </summary>
        public void Intersect(GeometryProxy<WindowsMediaProxyFactory, MediaPath> geometry, MediaPath path)
        {
            GeometryProxy<WindowsMediaProxyFactory, MediaPath>.PathFactory<ConvertPath, PathFigure, PathSegment, LineSegment, PolyLineSegment, BezierSegment, PolyBezierSegment, QuadraticBezierSegment, PolyQuadraticBezierSegment, ArcSegment, PathFigureCollection, PathSegmentCollection, ConvertList<PointD, Point, PointCollection, ConvertPath>>.Intersect(geometry, path);
        }

        public MediaIntersectionDetail FillContainsWithDetail(MediaPath path0, MediaPath path1)
            => ToMediaDetail(path0.FillContainsWithDetail(path1));

        /// <summary>
        /// Wrapping the rectangle in a RectangleGeometry lets the same geometry-to-geometry
        /// containment test handle rectangles.
        /// </summary>
        public MediaIntersectionDetail FillContainsWithDetail(MediaPath path, RectD rect)
            => ToMediaDetail(path.FillContainsWithDetail(new RectangleGeometry(ConvertPath.ToRect(rect))));

        #endregion

        #region ProxyOptions

        /// <summary>
        /// Holds no resources, so Dispose and Clear have nothing to release or reset.
        /// </summary>
        sealed class ProxyOptionsWM : ProxyOptions
        {
            public ProxyOptionsWM() { }

            public override void Dispose()
            {
            }

            public override void Clear()
            {
            }

            /// <summary>
            /// Removes only the Separation and DeviceN bits and keeps the rest. For example, a
            /// request for DeviceRGB plus Separation comes back as DeviceRGB.
            /// </summary>
            public override ProxyObjects.ColorSpaces GetSupportedCSs(ColorSpaces colorSpaces) => colorSpaces & ~(ColorSpaces.Separation | ColorSpaces.DeviceN);
        }

        public static ProxyOptions NewOptions()
        {
            return new ProxyOptionsWM();
        }

        #endregion

        #region RenderDrawingClipped

        /// <summary>
        /// Works in one of two modes set by its constructors. Vector mode holds a path with brush,
        /// pen and offset; image mode holds a bitmap. Fields that the chosen constructor does not
        /// set stay null or zero, and Render uses _bitmapSource to tell the modes apart.
        /// </summary>
        sealed class RenderDrawingWM : RenderDrawingClipped<MediaPath>
        {
            /// <summary>
            /// The translation that moves the drawing's top-left bounds corner to the origin. It is
            /// zero in image mode.
            /// </summary>
            readonly double _dx, _dy;
            readonly Brush _fillBrush;
            readonly Pen _pen;
            readonly PathGeometry _path;
            readonly BitmapSource _bitmapSource;

            public RenderDrawingWM(RectD bounds, int width, int height, double dx, double dy, Brush fillBrush, Pen pen, PathGeometry path) : base(bounds, width, height)
            {
                _dx = dx;
                _dy = dy;
                _fillBrush = fillBrush;
                _pen = pen;
                _path = path;
            }

            /// <summary>
            /// The pixel size comes from the bitmap's pixel dimensions, not its DPI-scaled size.
            /// _flags is a base-class field set here.
            /// </summary>
            public RenderDrawingWM(RectD bounds, BitmapSource image, MediaImageInputFlags flags) : base(bounds, image.PixelWidth, image.PixelHeight)
            {
                _bitmapSource = image;
                _flags = flags;
            }

            public override void Dispose()
            {
            }

            /// <summary>
            /// In image mode both parts are zero because only the vector constructor sets them.
            /// </summary>
            public override PointD Offset => new(_dx, _dy);

            /// <summary>
            /// In image mode, ApplyMatrices may adjust the output size and clip. A null matrix
            /// means no transform is needed, so the source bitmap is returned as is without
            /// re-rendering. Vector mode uses the stored matrix unchanged.
            /// </summary>
            protected override RenderImageClipped<MediaPath> Render(ProxyOptions options, int width, int height, double scale, bool freeform)
            {
                PathGeometry clip = _clip;
                int outWidth = _width, outHeight = _height;
                MatrixD matrix;
                if (_bitmapSource != null)
                {
                    matrix = ApplyMatrices<WindowsMediaProxyFactory, MediaPath>(freeform, ref outWidth, ref outHeight, ref clip);
                    if (matrix is null)
                    {
                        return new RenderImageWM(_bitmapSource, _flags);
                    }
                }
                else
                {
                    matrix = _matrix;
                }

                // Only a request with both sizes nonzero overrides the computed output size. If
                // either is zero, both computed values are kept.
                if (width != 0 && height != 0)
                {
                    outWidth = width;
                    outHeight = height;
                }

                DrawingVisual visual = new DrawingVisual();

                DrawingContext dc = visual.RenderOpen();
                dc.DrawRectangle(new SolidColorBrush(Colors.Transparent), null, new Rect(0, 0, outWidth, outWidth));
                // Each push affects everything drawn after it. The clip therefore stays in output
                // pixel space, while drawn content is first shifted by the offset and then mapped
                // through the matrix.
                if (clip is not null)
                {
                    dc.PushClip(clip);
                }
                if (matrix is not null)
                {
                    dc.PushTransform(new MatrixTransform(matrix.Matrix00, matrix.Matrix01, matrix.Matrix10, matrix.Matrix11, matrix.Matrix20, matrix.Matrix21));
                }
                if (_dx != 0 || _dy != 0)
                {
                    dc.PushTransform(new TranslateTransform(_dx, _dy));
                }

                if (_bitmapSource is not null)
                {
                    // The image is drawn at its pixel size rather than its DPI-dependent Width and
                    // Height, so one source pixel maps to one unit before the transforms.
                    dc.DrawImage(_bitmapSource, new Rect(0, 0, _bitmapSource.PixelWidth, _bitmapSource.PixelHeight));
                }
                else if (_path is not null)
                {
                    dc.DrawGeometry(_fillBrush, _pen, _path);
                }

                dc.Close();

                // Both DPI values are the scale argument, so the bitmap's device-independent size
                // follows that scale.
                RenderTargetBitmap render = new RenderTargetBitmap(outWidth, outHeight, scale, scale, PixelFormats.Default);
                render.Render(visual);

                // Transparency is added only when it is not already set and the result can have
                // uncovered areas: a clip, a drawn path, or a stored matrix with nonzero
                // off-diagonal terms plus at least one nonzero diagonal term. A 45-degree rotation
                // has all four terms nonzero and gets the flag. A 90-degree rotation (00=0, 01=1,
                // 10=-1, 11=0) has both diagonal terms zero and keeps the incoming flags.
                MediaImageInputFlags flags = (_flags & MediaImageInputFlags.Transparent) == 0 && (clip is not null || _path is not null || (_matrix is not null && (Sx.DoubleIsZero(_matrix.Matrix01) == false || Sx.DoubleIsZero(_matrix.Matrix10) == false) && (Sx.DoubleIsZero(_matrix.Matrix00) == false || Sx.DoubleIsZero(_matrix.Matrix11) == false))) ? _flags | MediaImageInputFlags.Transparent : _flags;
                return new RenderImageWM(render, flags);
            }
        }

        /// <summary>
        /// Opacity is applied to each brush rather than to the drawing as a whole. A null fill or
        /// stroke BrushInfo leaves that brush or pen null, so that part is not painted.
        /// </summary>
        public RenderDrawingClipped<MediaPath> DrawGeometry(double opacity, WebAlvetor.ABCpdf14.Exporters.BrushInfo fillBrush, Argb fillColor, WebAlvetor.ABCpdf14.Exporters.BrushInfo strokeBrush, Argb strokeColor, WebAlvetor.ABCpdf14.Exporters.StrokeInfo strokeInfo, MediaPath path)
        {
            Brush fillBrushMedia = null;
            if (fillBrush is not null)
            {
                // A pattern fill becomes an ImageBrush built from the pattern's pixels. Any other
                // brush type takes its colour from the separate fillColor argument.
                if (fillBrush.TypeOfBrush == WebAlvetor.ABCpdf14.Exporters.BrushInfo.BrushType.Pattern)
                {
                    fillBrushMedia = new ImageBrush(NewBitmapSource(BitmapProxy.GetImageInputParam(fillBrush.Pattern)));
                }
                else
                {
                    fillBrushMedia = new SolidColorBrush(ToColor(fillColor));
                }

                fillBrushMedia.Opacity = opacity;
            }

            Pen penMedia = null;
            if (strokeBrush is not null)
            {

                Brush strokeBrushMedia;
                // A stroke is chosen the same way as a fill: a pattern gives an image brush,
                // anything else uses strokeColor.
                if (strokeBrush.TypeOfBrush == WebAlvetor.ABCpdf14.Exporters.BrushInfo.BrushType.Pattern)
                {
                    strokeBrushMedia = new ImageBrush(NewBitmapSource(BitmapProxy.GetImageInputParam(strokeBrush.Pattern)));
                }
                else
                {
                    strokeBrushMedia = new SolidColorBrush(ToColor(strokeColor));
                }

                strokeBrushMedia.Opacity = opacity;

                penMedia = new Pen(strokeBrushMedia, strokeInfo.LineWidth);
                penMedia.MiterLimit = strokeInfo.MiterLimit;
                // Butt maps to Flat and Round to Round; any other cap becomes Square. The same cap
                // is used at the start, the end and each dash end.
                penMedia.EndLineCap = penMedia.DashCap = strokeInfo.LineCap == WebAlvetor.ABCpdf14.Exporters.PathObject.LineCapType.Butt ? PenLineCap.Flat : strokeInfo.LineCap == WebAlvetor.ABCpdf14.Exporters.PathObject.LineCapType.Round ? PenLineCap.Round : PenLineCap.Square;
                penMedia.StartLineCap = penMedia.EndLineCap;
                // Bevel and Miter map directly, and any other join becomes Round.
                penMedia.LineJoin = strokeInfo.LineJoin == WebAlvetor.ABCpdf14.Exporters.PathObject.LineJoinType.Bevel ? PenLineJoin.Bevel : strokeInfo.LineJoin == WebAlvetor.ABCpdf14.Exporters.PathObject.LineJoinType.Miter ? PenLineJoin.Miter : PenLineJoin.Round;

                // WPF measures dashes in multiples of pen thickness, so each length is divided by
                // it. An odd-length array gets one extra entry copied from the first. For example,
                // thickness 2 with dashes [6,3,4] gives [3,1.5,2,3], and a phase of 4 gives an
                // offset of 2. With zero thickness the lengths are kept unscaled.
                if (strokeInfo.DashArray.Length != 0)
                {
                    int n = strokeInfo.DashArray.Length;
                    double[] dashes = new double[n + n % 2];
                    for (var d = 0; d < n; d++)
                    {
                        double a = strokeInfo.DashArray[d];
                        dashes[d] = penMedia.Thickness != 0 ? a / penMedia.Thickness : a;
                    }

                    if (n < dashes.Length)
                    {
                        dashes[n] = dashes[0];
                    }

                    double offset = strokeInfo.DashPhase / penMedia.Thickness;
                    penMedia.DashStyle = new DashStyle(dashes, offset);
                }
                else
                {
                    penMedia.DashStyle = DashStyles.Solid;
                }
            }

            // A stroked path is measured by its widened outline so that line width and caps are
            // inside the bounds. A fill-only path uses its plain geometry bounds.
            Rect b = (penMedia is not null ? (Geometry)path.GetWidenedPathGeometry(penMedia) : path).Bounds;
            // Sizes are rounded up and never drop below 3 pixels. For example, bounds of 10.2 by 0
            // give 11 by 3.
            int width = Math.Max(3, (int)Math.Ceiling(b.Width));
            int height = Math.Max(3, (int)Math.Ceiling(b.Height));

            // The offset is the negated bounds origin, so bounds starting at (5, -2) are shifted
            // by (-5, 2) to place the shape at the origin.
            return new RenderDrawingWM(new RectD(0, 0, width, height), width, height, -b.X, -b.Y, fillBrushMedia, penMedia, path);
        }

        /// <summary>
        /// Copies alpha, red, green and blue unchanged into a WPF colour.
        /// </summary>
        static Color ToColor(Argb color) => Color.FromArgb(color.A, color.R, color.G, color.B);

        #endregion

        #region RenderImageClipped

        /// <summary>
        /// Wraps a finished bitmap together with the input flags that guide format choice.
        /// </summary>
        sealed class RenderImageWM : RenderImageClipped<MediaPath>
        {
            readonly BitmapSource _renderImage;

            public RenderImageWM(BitmapSource image, MediaImageInputFlags flags) : base(flags)
            {
                _renderImage = image;
            }

            public override void Dispose()
            {
            }

            public override int PixelWidth => _renderImage.PixelWidth;

            public override int PixelHeight => _renderImage.PixelHeight;

            /// <summary>
            /// Checks are made in order: an explicit type wins, then transparency forces PNG, then
            /// a palette image uses TIFF if allowed, then CMYK uses WMP if allowed, then lossy
            /// input below quality 100 uses JPEG. Everything else falls back to PNG.
            /// </summary>
            public override MediaImageType GetImageType(in RenderImage.EncodeParam param)
            {
                if (param.ImageType.HasValue)
                {
                    return param.ImageType.Value;
                }

                if ((InputFlags & MediaImageInputFlags.Transparent) != 0)
                {
                    return MediaImageType.Png;
                }

                if ((param.Formats & OptionalImageFormats.Tiff) != 0 && _renderImage.Palette is not null)
                {
                    return MediaImageType.Tiff;
                }

                if ((param.Formats & OptionalImageFormats.Wmp) != 0 && _renderImage.Format == PixelFormats.Cmyk32)
                {
                    return MediaImageType.Wmp;
                }

                if ((InputFlags & MediaImageInputFlags.Lossless) == 0 && param.Quality < 100)
                {
                    return MediaImageType.Jpeg;
                }

                return MediaImageType.Png;
            }

            public override byte[] GetDataForHash()
            {
                // The stride is computed with no row padding beyond rounding up to a whole byte.
                // The bytes serve only as hash input, so the same pixels always yield the same
                // array.
                int stride = (_renderImage.Format.BitsPerPixel * _renderImage.PixelWidth + 7) / 8;
                byte[] pixels = new byte[stride * _renderImage.PixelHeight];
                _renderImage.CopyPixels(pixels, stride, 0);
                
                return pixels;
            }

            /// <summary>
            /// Bounds use the image's device-independent Width and Height, which equal its pixel
            /// size only at 96 DPI.
            /// </summary>
            public override RenderDrawingClipped<MediaPath> ToDrawing()
            {
                return new RenderDrawingWM(new RectD(0, 0, _renderImage.Width, _renderImage.Height), _renderImage, InputFlags);
            }

            /// <summary>
            /// The encoder follows GetImageType, so the written format always matches what that
            /// method reports for the same parameters.
            /// </summary>
            public override void Write(Stream write, in RenderImage.EncodeParam param)
            {
                BitmapEncoder encoder;
                switch (GetImageType(in param))
                {
                    case MediaImageType.Jpeg:
                        encoder = new JpegBitmapEncoder { QualityLevel = param.Quality };
                        break;

                    case MediaImageType.Tiff:
                        encoder = new TiffBitmapEncoder();
                        break;

                    case MediaImageType.Wmp:
                        WmpBitmapEncoder wmp = new WmpBitmapEncoder();
                        // WMP is lossless for lossless input or quality 100 and above.
                        if ((InputFlags & MediaImageInputFlags.Lossless) != 0 || param.Quality >= 100)
                        {
                            wmp.Lossless = true;
                        }
                        else
                        {
                            // With integer division, higher quality gives a lower level. Quality 0
                            // gives 255, 75 gives 255-190=65, and 99 gives 255-251=4.
                            wmp.QualityLevel = (byte)(255 - ((param.Quality * 254 + 99 - 50) / 100));
                        }
                        encoder = wmp;
                        break;

                    default:
                        encoder = new PngBitmapEncoder();
                        break;
                }

                // Exactly one frame is written, and the stream is left open for the caller.
                encoder.Frames.Add(BitmapFrame.Create(_renderImage));
                encoder.Save(write);
            }
        }

        #endregion

        #region ImageInput

        /// <summary>
        /// The fields are public so that DrawImage can rebuild a drawing straight from the bitmap
        /// and its flags.
        /// </summary>
        sealed class ImageInputWM : ImageInput
        {
            public readonly BitmapSource _bitmapSource;
            public readonly MediaImageInputFlags _flags;

            public ImageInputWM(BitmapSource bitmapSource, MediaImageInputFlags flags)
            {
                _bitmapSource = bitmapSource;
                _flags = flags;
            }

            public override void Dispose()
            {
            }

            public override int PixelWidth => _bitmapSource.PixelWidth;

            public override int PixelHeight => _bitmapSource.PixelHeight;
        }

        /// <summary>
        /// PNG input is always flagged as transparent, whether or not it actually has alpha. Every
        /// other image type is decoded as JPEG.
        /// </summary>
        public ImageInput NewImageInput(TextureImageType imageType, byte[] data)
        {
            MemoryStream ms = new MemoryStream(data);
            BitmapDecoder bitmapDecoder;
            MediaImageInputFlags flags;
            if (imageType == TextureImageType.Png)
            {
                bitmapDecoder = new PngBitmapDecoder(ms, BitmapCreateOptions.None, BitmapCacheOption.Default);
                flags = MediaImageInputFlags.Transparent;
            }
            else
            {
                bitmapDecoder = new JpegBitmapDecoder(ms, BitmapCreateOptions.None, BitmapCacheOption.Default);
                flags = MediaImageInputFlags.None;
            }

            // A decoder that yields no frames is reported as unsupported instead of failing later
            // at Frames[0].
            if (bitmapDecoder.Frames.Count < 1)
            {
                throw new GraphicsException($".NET does not appear to understand this {imageType.ToString()} image. Please try exporting it in another format using ImageToPdf.");
            }

            BitmapSource bitmapInput = bitmapDecoder.Frames[0];
            return new ImageInputWM(bitmapInput, flags);
        }

        public ImageInput NewImageInput(TextureImageType imageType, string path)
        {
            MediaImageInputFlags flags = imageType == TextureImageType.Png ? MediaImageInputFlags.Transparent : MediaImageInputFlags.None;
            // The path must form an absolute URI; a relative string makes the Uri constructor
            // throw. Flags follow the same PNG rule as the byte overload.
            return new ImageInputWM(BitmapFrame.Create(new Uri(path, UriKind.Absolute)), flags);
        }

        /// <summary>
        /// Builds a bitmap straight from raw pixel data, with the stride and buffer passed through
        /// unchanged.
        /// </summary>
        public static BitmapSource NewBitmapSource(in ImageInputParam param)
        {
            PixelFormat format;
            BitmapPalette palette = null;
            if (param.Palette is not null)
            {
                // The palette size picks the indexed depth: 2 gives 1 bit, 4 gives 2 bits, 16
                // gives 4 bits and 256 gives 8 bits. Any other count, such as 8, throws.
                int bits = param.Palette.Count;
                switch (bits)
                {
                    case 2:
                        format = PixelFormats.Indexed1;
                        break;

                    case 4:
                        format = PixelFormats.Indexed2;
                        break;

                    case 16:
                        format = PixelFormats.Indexed4;
                        break;

                    case 256:
                        format = PixelFormats.Indexed8;
                        break;

                    default:
                        throw new InvalidOperationException("Invalid Palette (" + param.Palette.Count.ToString() + ").");
                }

                Color[] colors = new Color[param.Palette.Count];
                for (int i = 0; i < param.Palette.Count; i++)
                {
                    colors[i] = ToColor(param.Palette.GetColor(i));
                }

                palette = new BitmapPalette(colors);
            }
            else
            {
                switch (param.ColorSpace)
                {
                    case ABCpdf14.Objects.ColorSpaceType.DeviceCMYK:
                        format = PixelFormats.Cmyk32;
                        break;

                    case ABCpdf14.Objects.ColorSpaceType.DeviceRGB:
                        // RGB data with alpha is read as Bgra32 and without alpha as Bgr24, so the
                        // bytes must be in blue-green-red order.
                        format = param.HasAlpha ? PixelFormats.Bgra32 : PixelFormats.Bgr24;
                        break;

                    case ABCpdf14.Objects.ColorSpaceType.DeviceGray:
                        format = PixelFormats.Gray8;
                        break;

                    default:
                        throw new InvalidOperationException("Invalid Color Space (" + param.ColorSpace.ToString() + ").");
                }
            }

            return BitmapSource.Create(param.Width, param.Height, param.Dpi, param.Dpi, format, palette, param.Data, param.Stride);
        }

        public ImageInput NewImageInput(in ImageInputParam param)
        {
            return new ImageInputWM(NewBitmapSource(param), param.InputFlags);
        }

        /// <summary>
        /// The explicit interface member forwards to the public method, so both routes produce the
        /// same input.
        /// </summary>
        ImageInput IProxyFactory<WindowsMediaProxyFactory, MediaPath>.NewImageInput(in ImageInputParam param) => NewImageInput(param);

        #endregion

        #region Draw

        /// <summary>
        /// The input must be an ImageInputWM, or the cast throws. The rect becomes the drawing's
        /// bounds, while its pixel size comes from the bitmap.
        /// </summary>
        public RenderDrawingClipped<MediaPath> DrawImage(ImageInput image, RectD rect)
        {
            ImageInputWM alpha = (ImageInputWM)image;
            return new RenderDrawingWM(rect, alpha._bitmapSource, alpha._flags);
        }

        #endregion
    }
}
