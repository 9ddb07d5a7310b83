/*
 * Adapts exporter bitmaps, colors, clip regions and tessellated paths into the forms a drawing
 * back end consumes, with the back end supplied as a generic factory type. BitmapProxy and
 * ImageInputParam carry image size, color space, alpha and lossless flags plus raw pixel rows, and
 * ColorProxy reduces an exporter color to device RGB bytes. GeometryProxy holds one back-end path,
 * built through the factory's GeometryProxyCreatePath. PathFactory gives generic versions of that
 * work: it turns flagged point arrays into figures and segments, maps a path through a matrix
 * while recomputing elliptical arcs, and intersects paths with a rectangle shortcut. Factories are
 * created with new() at each use, so no factory state is kept between calls.
 */
namespace WebAlvetor.ABCpdf12.Internal {
    internal static class ProxyObjects {
        public sealed class BitmapProxy : System.IDisposable {
            /// <summary>
            /// Resolution written into each ImageInputParam that the two GetImageInputParam
            /// overloads build; it is stored in the double Dpi field.
            /// </summary>
            public const int DPI = 96;
            /// <summary>
            /// The wrapped image input, owned by this proxy: Dispose releases it, and the debugger
            /// display hides it.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private ImageInput bitmap;

            public BitmapProxy(ImageInput input) {
                this.bitmap = input;
            }

            /// <summary>
            /// A proxy built with a null input makes this a no-op.
            /// </summary>
            public void Dispose() {
                if (bitmap != null) {
                    bitmap.Dispose();
                }
            }

            /// <summary>
            /// Get an (Image)ImageInputParam structure given an (Exporter)ImageBitmap.
            /// </summary>
            public static ImageInputParam GetImageInputParam(Exporters.ImageBitmap aBmp, bool preferRG) {
                // ConvertIfNeeded may reset the bitmap's color space to DeviceRGB, and the
                // parameters carry the type it returns, not the type first read from the bitmap.
                Exporters.BitmapPixels aPixels = aBmp.Pixels;
                Objects.ColorSpaceType aColorSpace = ConvertIfNeeded(preferRG, aBmp.ColorSpace, aPixels.HasAlpha);

                return new ImageInputParam(aBmp.Width, aBmp.Height, DPI, aColorSpace, aPixels.HasAlpha, IsLossless(aBmp), aBmp.GetPaletteRGBA(), aPixels.Buffer, aPixels.Stride);
            }

            /// <summary>
            /// Get an (Image)ImageInputParam structure given a (Core)PatternBitmap.
            /// </summary>
            public static ImageInputParam GetImageInputParam(Exporters.PatternBitmap aPatBmp) {
                // Pattern bitmaps pass their own color space type with no conversion step, and
                // IsLossless reports true for them.
                Exporters.BitmapPixels aPixels = aPatBmp.Pixels;

                return new ImageInputParam(aPatBmp.Width, aPatBmp.Height, DPI, aPatBmp.ColorSpaceType, aPixels.HasAlpha, IsLossless(aPatBmp), aPatBmp.GetPaletteRGBA(), aPixels.Buffer, aPixels.Stride);
            }

            /// <summary>
            /// Chooses the color space the image keeps. DeviceRGB passes unchanged. Without alpha,
            /// Indexed also passes, and DeviceGray or DeviceCMYK pass only when preferRG is set.
            /// Every other case writes DeviceRGB into the color space object and reads it back,
            /// throwing InvalidOperationException if the value did not take. For example,
            /// DeviceGray with alpha and preferRG set becomes DeviceRGB, while DeviceGray without
            /// alpha and preferRG set stays DeviceGray.
            /// </summary>
            public static Objects.ColorSpaceType ConvertIfNeeded(bool preferRG, Exporters.ColorSpace aColorSpace, bool hasAlpha) {
                Objects.ColorSpaceType cst = aColorSpace.ColorSpaceType;
                if (cst == Objects.ColorSpaceType.DeviceRGB || (!hasAlpha && (cst == Objects.ColorSpaceType.Indexed || preferRG && (
                        cst == Objects.ColorSpaceType.DeviceGray || cst == Objects.ColorSpaceType.DeviceCMYK)))) {
                    return cst;
                } else {
                    // The type is read back after the write rather than assumed, so a color space
                    // that refuses the change is caught by the throw below.
                    aColorSpace.ColorSpaceType = Objects.ColorSpaceType.DeviceRGB;
                    cst = aColorSpace.ColorSpaceType;
                    return cst != Objects.ColorSpaceType.DeviceRGB ? throw new System.InvalidOperationException() : cst;
                }
            }

            /// <summary>
            /// Reports lossy only when one of the bitmap's filter names is exactly DCTDecode,
            /// JBIG2Decode or CCITTFaxDecode, compared case-sensitively; an empty filter list
            /// counts as lossless. A list of FlateDecode then DCTDecode returns false at the second
            /// name.
            /// </summary>
            public static bool IsLossless(Exporters.ImageBitmap aBmp) {
                foreach (string i in aBmp.Filters) {
                    if (i == "DCTDecode" || i == "JBIG2Decode" || i == "CCITTFaxDecode") {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// The pattern bitmap is not inspected; the result is true for any input.
            /// </summary>
            public static bool IsLossless(Exporters.PatternBitmap aBmp) {
                return true;
            }

            /// <summary>
            /// Exposes the wrapped input without handing over ownership; disposing the proxy
            /// disposes this same object.
            /// </summary>
            public ImageInput Bitmap {
                get {
                    return bitmap;
                }
            }
        }

        /// <summary>
        /// Holds a color as ARGB bytes plus the exporter's transparency details. Both fields are
        /// set only through the private setters, which only the constructors call, so an instance
        /// does not change after construction.
        /// </summary>
        public sealed class ColorProxy {
            private FlashEngine.Argb color;
            private Exporters.Color.TransparencyInfo transparencyInfo;

            /// <summary>
            /// Takes the bytes as given; when the argument is omitted, the transparency info is the
            /// type's default value.
            /// </summary>
            public ColorProxy(FlashEngine.Argb aColor, Exporters.Color.TransparencyInfo aTransparencyInfo = default) {
                setColor(ProcessColor(aColor));
                setTransparencyInfo(aTransparencyInfo);
            }

            /// <summary>
            /// Copies another proxy's color and transparency info; the ARGB overload of
            /// ProcessColor returns its argument unchanged.
            /// </summary>
            public ColorProxy(ColorProxy other) {
                setColor(ProcessColor(other.Color));
                setTransparencyInfo(other.TransparencyInfo);
            }

            /// <summary>
            /// Converts an exporter color to device RGB bytes and keeps its Transparency record
            /// alongside.
            /// </summary>
            public ColorProxy(Exporters.Color aColor) {
                setColor(ProcessColor(aColor));
                setTransparencyInfo(aColor.Transparency);
            }

            /// <summary>
            /// Returns its input unchanged; conversion happens only in the exporter-color overload
            /// below.
            /// </summary>
            private static FlashEngine.Argb ProcessColor(in FlashEngine.Argb color) {
                return color;
            }

            /// <summary>
            /// The color space is set to DeviceRGB before Components is read, so components 0, 1
            /// and 2 are taken after that change and passed as red, green and blue. Each of them,
            /// and the transparency alpha, is multiplied by 255 and passed to ClampToByte. For
            /// example, components 1, 0.5, 0 with alpha 1 give 255, 127.5 and 0 before clamping,
            /// with 255 for alpha.
            /// </summary>
            private static FlashEngine.Argb ProcessColor(Exporters.Color color) {
                //convert to device
                color.ColorSpace.ColorSpaceType = Objects.ColorSpaceType.DeviceRGB;
                double[] components = color.Components;
                return FlashEngine.Argb.FromArgb(
                    FlashEngine.StaticMath.ClampToByte(color.Transparency.Alpha * 255),
                    FlashEngine.StaticMath.ClampToByte(components[0] * 255),
                    FlashEngine.StaticMath.ClampToByte(components[1] * 255),
                    FlashEngine.StaticMath.ClampToByte(components[2] * 255));
            }

            /// <summary>
            /// Formats as # followed by red, green, blue and then alpha, each through
            /// MakeStringHex, so alpha comes last, unlike the ARGB order of Color.
            /// </summary>
            public override string ToString() {
                return string.Format("#{0}{1}{2}{3}", TextUtils.MakeStringHex(Color.R), TextUtils.MakeStringHex(Color.G), TextUtils.MakeStringHex(Color.B), TextUtils.MakeStringHex(Color.A));
            }

            public FlashEngine.Argb Color {
                get {
                    return color;
                }
            }

            private void setColor(in FlashEngine.Argb value) {
                color = value;
            }

            public Exporters.Color.TransparencyInfo TransparencyInfo {
                get {
                    return transparencyInfo;
                }
            }

            private void setTransparencyInfo(in Exporters.Color.TransparencyInfo value) {
                transparencyInfo = value;
            }
        }

        /// <summary>
        /// Shared helpers for GeometryProxy: the point callback signature used while building
        /// paths, and NewPoint, the default callback.
        /// </summary>
        public abstract class GeometryProxyBase {
            /// <summary>
            /// Maps one source point, already widened to double, into the path's coordinate space;
            /// the transform argument may be null.
            /// </summary>
            public delegate FlashEngine.PointD PointCallback(FlashEngine.PointD point, FlashEngine.MatrixD transform);

            /// <summary>
            /// Widens a float point to double coordinates without any transform.
            /// </summary>
            protected static FlashEngine.PointD ToPontD(in System.Drawing.PointF point) {
                return new FlashEngine.PointD(point.X, point.Y);
            }

            /// <summary>
            /// Default point callback: applies transform when it is not null and otherwise returns
            /// the point unchanged, so a null matrix acts as identity.
            /// </summary>
            protected static FlashEngine.PointD NewPoint(FlashEngine.PointD point, FlashEngine.MatrixD transform) {
                if (transform != null) {
                    double x, y;
                    transform.TransformPoint(point.X, point.Y, out x, out y);
                    return new FlashEngine.PointD(x, y);
                }
                return point;
            }
        }

        /// <summary>
        /// Owns one back-end path of type PathT. The factory constraint requires a parameterless
        /// constructor, so each method creates a fresh factory with new() instead of keeping one.
        /// Construction converts exporter geometry or transforms an existing path, and
        /// PathFactory.Intersect can later replace the stored path.
        /// </summary>
        public sealed class GeometryProxy<ProxyFactoryT, PathT> : GeometryProxyBase where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {
            private PathT geometry;

            /// <summary>
            /// Builds a transformed copy of another proxy's path. With the default null transform
            /// the factory receives null, which PathFactory.TransformedGeometry treats as identity
            /// and answers with a clone.
            /// </summary>
            public GeometryProxy(GeometryProxy<ProxyFactoryT, PathT> other, FlashEngine.MatrixD transform = null) {
                this.geometry = other.TransformedGeometry(transform);
            }

            public GeometryProxy(PathT other, FlashEngine.MatrixD transform = null) {
                ProxyFactoryT factory = new ProxyFactoryT();
                this.geometry = factory.TransformedGeometry(other, transform);
            }

            /// <summary>
            /// Converts a clip region using NewPoint, so each point is only multiplied by
            /// transform, or kept as is when transform is null.
            /// </summary>
            public GeometryProxy(Exporters.ClipRegion other, FlashEngine.MatrixD transform = null) {
                ProxyFactoryT factory = new ProxyFactoryT();
                geometry = factory.GeometryProxyCreatePath(other, transform, NewPoint);
            }

            /// <summary>
            /// Same conversion with a caller-supplied callback, which receives every point and the
            /// transform and decides the final coordinates.
            /// </summary>
            public GeometryProxy(Exporters.ClipRegion other, FlashEngine.MatrixD transform, PointCallback callback) {
                ProxyFactoryT factory = new ProxyFactoryT();
                geometry = factory.GeometryProxyCreatePath(other, transform, callback);
            }

            /// <summary>
            /// This overload gives transform no default, yet NewPoint still accepts null.
            /// </summary>
            public GeometryProxy(Exporters.PathTessellation other, FlashEngine.MatrixD transform) {
                ProxyFactoryT factory = new ProxyFactoryT();
                geometry = factory.GeometryProxyCreatePath(other, transform, NewPoint);
            }

            public GeometryProxy(Exporters.PathTessellation other, FlashEngine.MatrixD transform, PointCallback callback) {
                ProxyFactoryT factory = new ProxyFactoryT();
                geometry = factory.GeometryProxyCreatePath(other, transform, callback);
            }

            public PathT Geometry {
                get {
                    return geometry;
                }
            }

            /// <summary>
            /// AppendAbbreviated may return a finished string, or write into the builder and return
            /// null; a non-null return wins and the builder is then ignored.
            /// </summary>
            public override string ToString() {
                ProxyFactoryT factory = new ProxyFactoryT();
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                string res = factory.AppendAbbreviated(geometry, s, string.Empty);
                return res == null ? s.ToString() : res;
            }

            /// <summary>
            /// Delegates to the factory and does not reassign the stored geometry field.
            /// </summary>
            public PathT TransformedGeometry(FlashEngine.MatrixD transform) {
                return new ProxyFactoryT().TransformedGeometry(geometry, transform);
            }

            /// <summary>
            /// Generic path building and transformation over a media factory that exposes figures,
            /// segment kinds and their lists through typed accessors. The list type parameters must
            /// be IList, so figures, segments and points can be appended with Add and read by
            /// index.
            /// </summary>
            public static class PathFactory<FactoryT, FigureT,
                SegmentT, LineSegmentT, PolyLineSegmentT,
                BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT,
                PolyQuadraticBezierSegmentT, ArcSegmentT,
                FigureListT, SegmentListT, PointListT>
                where FactoryT : IMediaFactory<PathT, FigureT,
                    SegmentT, LineSegmentT, PolyLineSegmentT,
                    BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT,
                    PolyQuadraticBezierSegmentT, ArcSegmentT,
                    FigureListT, SegmentListT, PointListT>, new()
                where FigureListT : System.Collections.Generic.IList<FigureT>
                where SegmentListT : System.Collections.Generic.IList<SegmentT>
                where PointListT : System.Collections.Generic.IList<FlashEngine.PointD> {
                /// <summary>
                /// Walks the clip region's points alongside their type flags; PointTypes must have
                /// at least as many entries as Points. Start opens a figure, Line appends a line
                /// segment and Bezier consumes three points for one cubic segment. The Closed bit
                /// may ride on any of them and closes the current figure. A nonzero fill rule is
                /// set only when the region is not even-odd; otherwise the path keeps the factory's
                /// default.
                /// </summary>
                public static PathT CreatePath(Exporters.ClipRegion other, FlashEngine.MatrixD transform, PointCallback callback) {
                    System.Drawing.PointF[] points = other.Points;
                    FactoryT factory = new FactoryT();
                    PathT res = factory.NewPath();
                    if (!other.EvenOdd) {
                        factory.SetFillRule(res, MediaFillRule.Nonzero);
                    }

                    // started records whether a figure exists yet. figures and segments stay
                    // default until first needed, and p is the last transformed end point, which
                    // becomes the start of a figure reopened after a close.
                    bool started = false;
                    FigureT figure = default; //current figure
                    FigureListT figures = default; //figures list
                    SegmentListT segments = default; //current segments
                    FlashEngine.PointD p = default; //implicitly transformed start location point
                    for (int i = 0; i < points.Length; ++i) {
                        Exporters.ClipRegion.PointType pointType = other.PointTypes[i];
                        // The Closed bit is masked off to pick the segment kind; any other kind
                        // adds nothing, though its Closed bit is still honored below.
                        switch (pointType & ~Exporters.ClipRegion.PointType.Closed) {
                            case Exporters.ClipRegion.PointType.Start: {
                                p = callback(ToPontD(points[i]), transform);
                                // StartNewFigure adds the previous figure to the path only if it
                                // gained segments, so a Start with nothing after it produces no
                                // figure.
                                figure = StartNewFigure(factory, res, ref figures, figure, p);
                                started = true;
                                // Clearing segments makes the next Line or Bezier create a fresh
                                // segment list for the new figure.
                                segments = default;
                                break;
                            }
                            case Exporters.ClipRegion.PointType.Line: {
                                FlashEngine.PointD p1 = callback(ToPontD(points[i]), transform);
                                // A line with no open figure starts one. After a close it restarts
                                // at p, the previous end point; before any Start it begins at the
                                // callback's image of the default point.
                                if (!started || factory.GetIsClosed(figure)) {
                                    figure = StartNewFigure(factory, res, ref figures, figure, started ? p : callback(default, transform));
                                    started = true;
                                    segments = default;
                                }
                                // The segment list is created lazily with MakeSegments, which is
                                // passed the figure list; that list is still default for the
                                // path's first figure.
                                if (!factory.HasValue(segments)) {
                                    segments = factory.MakeSegments(figures, figure);
                                }
                                segments.Add(factory.ToSegment(factory.NewLineSegment(p1)));
                                p = p1;
                                break;
                            }
                            case Exporters.ClipRegion.PointType.Bezier: {
                                FlashEngine.PointD p1 = callback(ToPontD(points[i]), transform);
                                // The two ++i steps consume the next two entries as the curve's
                                // later points, so a Bezier entry needs two more entries after it;
                                // the loop's own ++i then moves past the third.
                                FlashEngine.PointD p2 = callback(ToPontD(points[++i]), transform);
                                FlashEngine.PointD p3 = callback(ToPontD(points[++i]), transform);
                                if (!started || factory.GetIsClosed(figure)) {
                                    figure = StartNewFigure(factory, res, ref figures, figure, started ? p : callback(default, transform));
                                    started = true;
                                    segments = default;
                                }
                                if (!factory.HasValue(segments)) {
                                    segments = factory.MakeSegments(figures, figure);
                                }
                                segments.Add(factory.ToSegment(factory.NewBezierSegment(p1, p2, p3)));
                                // p tracks the curve's end point, where a later reopened figure
                                // will start.
                                p = p3;
                                break;
                            }
                        }
                        // The non-short-circuit & still evaluates both sides. A figure is closed
                        // only once one has been started, so a Closed bit before any figure exists
                        // is ignored.
                        if ((pointType & Exporters.ClipRegion.PointType.Closed) != 0 & started) {
                            factory.SetIsClosed(figure, true);
                        }
                    }
                    // The last figure is added here only if a segment list exists for it, and the
                    // figure list is made here when it is the path's first figure. For Start(0,0),
                    // Line(10,0), Line(10,10) with Closed, then Line(0,10): the first figure gets
                    // two lines and is closed. The last Line sees the closed figure, so
                    // StartNewFigure adds it and opens a second figure at (10,10), whose single
                    // line is added here.
                    if (factory.HasValue(segments)) {
                        if (!factory.HasValue(figures)) {
                            figures = factory.MakeFigures(res);
                        }
                        figures.Add(figure);
                    }
                    return res;
                }

                /// <summary>
                /// Same walk as the clip-region overload, over a line tessellation, reading GDI+
                /// PathPointType flags from Flags. Only Start, Line and Bezier, once CloseSubpath
                /// is removed, produce segments; any other combination matches no case and adds
                /// nothing.
                /// </summary>
                public static PathT CreatePath(Exporters.PathTessellation aTsl, FlashEngine.MatrixD transform, PointCallback callback) {

                    // Basic sanity
                    if (aTsl.Type != Exporters.PathObject.GeometryType.Lines) {
                        throw new GraphicsException("Tessellation must be lines type.");
                    }

                    // Flags and Vertices are indexed in step, so unequal lengths are rejected
                    // before any point is read.
                    if (aTsl.Flags.Length != aTsl.Vertices.Length) {
                        throw new GraphicsException("Tessellation types and point arrays should match in length.");
                    }

                    System.Drawing.PointF[] points = aTsl.Vertices;
                    FactoryT factory = new FactoryT();
                    PathT res = factory.NewPath();
                    if (!aTsl.EvenOdd) {
                        factory.SetFillRule(res, MediaFillRule.Nonzero);
                    }
                    bool started = false;
                    FigureT figure = default; //current figure
                    FigureListT figures = default; //figures list
                    SegmentListT segments = default; //current segments
                    FlashEngine.PointD p = default; //implicitly transformed start location point
                    for (int i = 0; i < points.Length; ++i) {
                        System.Drawing.Drawing2D.PathPointType pointType = (System.Drawing.Drawing2D.PathPointType)aTsl.Flags[i];
                        switch (pointType & ~System.Drawing.Drawing2D.PathPointType.CloseSubpath) {
                            case System.Drawing.Drawing2D.PathPointType.Start: {
                                p = callback(ToPontD(points[i]), transform);
                                figure = StartNewFigure(factory, res, ref figures, figure, p);
                                started = true;
                                segments = default;
                                break;
                            }
                            case System.Drawing.Drawing2D.PathPointType.Line: {
                                FlashEngine.PointD p1 = callback(ToPontD(points[i]), transform);
                                // Same reopening rule as the clip-region walk: after CloseSubpath,
                                // a following Line starts a new figure at the previous end point
                                // p.
                                if (!started || factory.GetIsClosed(figure)) {
                                    figure = StartNewFigure(factory, res, ref figures, figure, started ? p : callback(default, transform));
                                    started = true;
                                    segments = default;
                                }
                                if (!factory.HasValue(segments)) {
                                    segments = factory.MakeSegments(figures, figure);
                                }
                                segments.Add(factory.ToSegment(factory.NewLineSegment(p1)));
                                p = p1;
                                break;
                            }
                            case System.Drawing.Drawing2D.PathPointType.Bezier: {
                                FlashEngine.PointD p1 = callback(ToPontD(points[i]), transform);
                                FlashEngine.PointD p2 = callback(ToPontD(points[++i]), transform);
                                FlashEngine.PointD p3 = callback(ToPontD(points[++i]), transform);
                                if (!started || factory.GetIsClosed(figure)) {
                                    figure = StartNewFigure(factory, res, ref figures, figure, started ? p : callback(default, transform));
                                    started = true;
                                    segments = default;
                                }
                                if (!factory.HasValue(segments)) {
                                    segments = factory.MakeSegments(figures, figure);
                                }
                                segments.Add(factory.ToSegment(factory.NewBezierSegment(p1, p2, p3)));
                                p = p3;
                                break;
                            }
                        }
                        if ((pointType & System.Drawing.Drawing2D.PathPointType.CloseSubpath) != 0 & started) {
                            factory.SetIsClosed(figure, true);
                        }
                    }
                    if (factory.HasValue(segments)) {
                        if (!factory.HasValue(figures)) {
                            figures = factory.MakeFigures(res);
                        }
                        figures.Add(figure);
                    }
                    return res;
                }

                /// <summary>
                /// Finishes the current figure and returns a fresh one starting at start. The old
                /// figure is appended only if it exists and has segments, and the figure list is
                /// created on first append through the ref parameter so the caller sees it. Figures
                /// reach the list only when finished, which is why both CreatePath overloads flush
                /// the last one themselves.
                /// </summary>
                static FigureT StartNewFigure(FactoryT factory, PathT path, ref FigureListT figures, FigureT figure, FlashEngine.PointD start) {
                    if (factory.HasValue(figure) && factory.HasSegments(figure)) {
                        if (!factory.HasValue(figures)) {
                            figures = factory.MakeFigures(path);
                        }
                        figures.Add(figure);
                    }
                    figure = factory.NewFigure();
                    factory.SetStartPoint(figure, start);
                    return figure;
                }

                /// <summary>
                /// Maps every figure start, segment point and arc of the path through aMatrix into
                /// a new path. A null or identity matrix returns a plain clone. Otherwise
                /// CloneAlloc copies the path and each figure, and SetAlloc stores the transformed
                /// items at the source's indexes, so the output keeps the source's order and
                /// counts.
                /// </summary>
                public static PathT TransformedGeometry(PathT aPath, FlashEngine.MatrixD aMatrix) {
                    FactoryT factory = new FactoryT();
                    if (aMatrix == null || aMatrix.IsIdentity) {
                        return factory.Clone(aPath);
                    }
                    PathT res = factory.CloneAlloc(aPath);
                    FigureListT dstFigures = factory.GetFigures(res);
                    FigureListT srcFigures = factory.GetFigures(aPath);
                    int figureIndex = 0;
                    foreach (FigureT srcFigure in srcFigures) {
                        FigureT dstFigure = factory.CloneAlloc(srcFigure);
                        factory.SetAlloc(dstFigures, figureIndex, dstFigure);
                        factory.SetStartPoint(dstFigure, aMatrix.TransformPoint(factory.GetStartPoint(srcFigure)));

                        // Segment lists are fetched through their owning figure lists, the source
                        // list from the source figures and the destination list from the
                        // destination figures.
                        SegmentListT dstSegments = factory.GetSegments(dstFigures, dstFigure);
                        SegmentListT srcSegments = factory.GetSegments(srcFigures, srcFigure);
                        int segIndex = 0;
                        foreach (SegmentT srcSegment in srcSegments) {
                            SegmentT dstSegment;
                            PointListT srcPoints = default, dstPoints = default;
                            // Each branch clones a segment and then rewrites its points through
                            // aMatrix; reading from the clone gives the same points as the source.
                            if (factory.IsLineSegment(srcSegment, out LineSegmentT srcLine)) {
                                LineSegmentT dstLine = factory.Clone(srcLine);
                                factory.SetPoint(dstLine, aMatrix.TransformPoint(factory.GetPoint(dstLine)));
                                dstSegment = factory.ToSegment(dstLine);
                            } else if (factory.IsBezierSegment(srcSegment, out BezierSegmentT srcBezier)) {
                                BezierSegmentT dstBezier = factory.Clone(srcBezier);
                                factory.SetPoint1(dstBezier, aMatrix.TransformPoint(factory.GetPoint1(dstBezier)));
                                factory.SetPoint2(dstBezier, aMatrix.TransformPoint(factory.GetPoint2(dstBezier)));
                                factory.SetPoint3(dstBezier, aMatrix.TransformPoint(factory.GetPoint3(dstBezier)));
                                dstSegment = factory.ToSegment(dstBezier);
                            } else if (factory.IsQuadraticBezierSegment(srcSegment, out QuadraticBezierSegmentT srcQuadraticBezier)) {
                                QuadraticBezierSegmentT dstQuadraticBezier = factory.Clone(srcQuadraticBezier);
                                factory.SetPoint1(dstQuadraticBezier, aMatrix.TransformPoint(factory.GetPoint1(dstQuadraticBezier)));
                                factory.SetPoint2(dstQuadraticBezier, aMatrix.TransformPoint(factory.GetPoint2(dstQuadraticBezier)));
                                dstSegment = factory.ToSegment(dstQuadraticBezier);
                            } else if (factory.IsArcSegment(srcSegment, out ArcSegmentT srcArc)) {
                                ArcSegmentT dstArc = factory.Clone(srcArc);
                                factory.SetPoint(dstArc, aMatrix.TransformPoint(factory.GetPoint(dstArc)));
                                if (!aMatrix.MultiplierIsIdentity) {
                                    // mtx starts as aMatrix and is cloned before any Rotate or
                                    // Scale, so the caller's matrix is never modified.
                                    FlashEngine.MatrixD mtx = aMatrix;
                                    double rotation = factory.GetRotationAngle(dstArc);
                                    if (rotation != 0) {
                                        mtx = mtx.Clone();
                                        // The arc's rotation is in degrees; 0.017453292519943295
                                        // is π/180, which turns it into radians for Rotate.
                                        mtx.Rotate(rotation * 0.017453292519943295);
                                    }
                                    FlashEngine.SizeD size = factory.GetSize(dstArc);
                                    // Radii are taken as absolute values. When they differ, mtx is
                                    // scaled by them and so carries the radii; equal radii leave
                                    // mtx unscaled, and they are applied later.
                                    double w = System.Math.Abs(size.Width), h = System.Math.Abs(size.Height);
                                    if (w != h) {
                                        if (ReferenceEquals(mtx, aMatrix)) {
                                            mtx = mtx.Clone();
                                        }
                                        mtx.Scale(w, h);
                                    }
                                    // A negative determinant means the map mirrors the plane,
                                    // which reverses the direction in which the arc is traced, so
                                    // the sweep flag is flipped.
                                    if (mtx.Determinant < 0) { //reversed arc
                                        factory.SetSweepDirection(dstArc, factory.GetSweepDirection(dstArc) == MediaSweepDirection.Clockwise ? MediaSweepDirection.Counterclockwise : MediaSweepDirection.Clockwise);
                                    }

                                    // dmx, dmy and dmm are the sums of squares of the
                                    // Matrix01/Matrix11 and Matrix00/Matrix10 pairs and their
                                    // cross sum. They are the entries of a symmetric 2×2 matrix
                                    // whose eigenvalues are the squared semi-axis lengths of the
                                    // unit circle's image under mtx.
                                    double dmx = mtx.Matrix01 * mtx.Matrix01 + mtx.Matrix11 * mtx.Matrix11;
                                    double dmy = mtx.Matrix00 * mtx.Matrix00 + mtx.Matrix10 * mtx.Matrix10;
                                    double dmm = mtx.Matrix00 * mtx.Matrix01 + mtx.Matrix10 * mtx.Matrix11;
                                    // hdmx is the trace, and root is the square root of the trace
                                    // squared minus four times the determinant, floored at zero so
                                    // rounding cannot make it negative. ev1 ≥ ev2 are the two
                                    // eigenvalues. For example, dmx = 4, dmy = 1, dmm = 0 gives
                                    // trace 5, root 3, ev1 = 4 and ev2 = 1.
                                    double hdmx = dmx + dmy;
                                    double root = hdmx * hdmx - 4 * (dmx * dmy - dmm * dmm);
                                    root = root <= 0 ? 0 : System.Math.Sqrt(root);
                                    double ev1 = (hdmx + root) / 2;
                                    double ev2 = (hdmx - root) / 2;

                                    double d1, d2;
                                    bool s;
                                    // The direction (d1, d2) comes from the matrix minus one
                                    // eigenvalue: dmm paired with a diagonal term minus the
                                    // eigenvalue it lies farther from. Of the dmx and dmy
                                    // candidates, the one of larger magnitude is kept, which
                                    // avoids a near-zero difference, and t records whether the
                                    // kept candidate's diagonal term lay nearer ev1.
                                    if (System.Math.Abs(dmx - ev1) < System.Math.Abs(dmx - ev2)) { //ev1 corresponds to m0M
                                        d1 = dmx - ev2;
                                        s = true;
                                    } else { //ev2 corresponds to m0M
                                        d1 = dmx - ev1;
                                        s = false;
                                    }
                                    bool t;
                                    double d2best;
                                    if (System.Math.Abs(dmy - ev1) < System.Math.Abs(dmy - ev2)) { //ev1 corresponds to mM0
                                        d2best = dmy - ev2;
                                        t = true;
                                    } else { //ev2 corresponds to mM0
                                        d2best = dmy - ev1;
                                        t = false;
                                    }
                                    // With dmx = 4, dmy = 1 and dmm = 0, the two candidates are 3
                                    // and −3. The tie keeps the dmx one, giving (d1, d2) = (0, 3)
                                    // and t = true.
                                    if (System.Math.Abs(d1) < System.Math.Abs(d2best)) {
                                        d2 = dmm;
                                        d1 = d2best;
                                    } else {
                                        d2 = d1;
                                        d1 = dmm;
                                        t = s;
                                    }

                                    // If both components are within Epsilon of zero, the matrix
                                    // scales uniformly and no axis direction exists. The arc then
                                    // keeps its cloned rotation, and only its size, end point and
                                    // possibly its sweep are changed.
                                    if (d1 > double.Epsilon || d1 < -double.Epsilon || d2 > double.Epsilon || d2 < -double.Epsilon) {
                                        bool u;
                                        // A determinant within Epsilon of zero skips the
                                        // projection test, and u is decided by whether w is
                                        // smaller than h.
                                        if (mtx.Determinant <= double.Epsilon && mtx.Determinant >= -double.Epsilon) { /* Determinant == 0 */
                                            u = w < h;
                                        } else {
                                            // Otherwise dmx and dmy are reused as the squared
                                            // lengths of (d1, d2) projected onto the row
                                            // (Matrix00, Matrix01) and onto the row (Matrix10,
                                            // Matrix11); u is set when the second projection is
                                            // longer.
                                            dmx = d1 * mtx.Matrix00 + d2 * mtx.Matrix01;
                                            dmx = dmx * dmx / (mtx.Matrix00 * mtx.Matrix00 + mtx.Matrix01 * mtx.Matrix01);
                                            dmy = d1 * mtx.Matrix10 + d2 * mtx.Matrix11;
                                            dmy = dmy * dmy / (mtx.Matrix10 * mtx.Matrix10 + mtx.Matrix11 * mtx.Matrix11);
                                            u = dmx < dmy;
                                        }
                                        // Setting u turns the direction a quarter turn, from (d1,
                                        // d2) to (d2, −d1), so the angle computed next follows the
                                        // other axis.
                                        if (u) {
                                            dmm = d2;
                                            d2 = -d1;
                                            d1 = dmm;
                                        }
                                        // 57.29577951308232 is 180/π, giving degrees. The angle is
                                        // then folded into (−90, 90], since an ellipse turned by
                                        // 180 degrees is the same shape. With (d1, d2) = (0, 3),
                                        // atan2 gives 90, which is kept; 135 would become −45.
                                        rotation = System.Math.Atan2(d2, d1) * 57.29577951308232;
                                        if (rotation > 90) {
                                            rotation -= 180;
                                        } else if (rotation <= -90) {
                                            rotation += 180;
                                        }
                                        factory.SetRotationAngle(dstArc, rotation);
                                        // When w and h differ, mtx has already been scaled by
                                        // them, so the eigenvalues include the radii. For a circle
                                        // no scale was applied, so the squared radius is
                                        // multiplied in here.
                                        if (w == h) {
                                            ev1 *= w * w;
                                            ev2 *= w * w;
                                        }
                                        // Square roots of the eigenvalues give the semi-axis
                                        // lengths, and Abs guards against tiny negative rounding.
                                        // When u differs from t, the direction in use belongs to
                                        // the other eigenvalue, so the two lengths swap to keep
                                        // the size's first value with the axis chosen for the
                                        // rotation.
                                        ev1 = System.Math.Sqrt(System.Math.Abs(ev1));
                                        ev2 = System.Math.Sqrt(System.Math.Abs(ev2));
                                        if (u != t) {
                                            dmm = ev2;
                                            ev2 = ev1;
                                            ev1 = dmm;
                                        }
                                        factory.SetSize(dstArc, new FlashEngine.SizeD(ev1, ev2));
                                    } else { // equal eigenvalues: the arc stays a circle, of radius √ev1
                                        // For equal radii, ev1 is scaled by w squared first, as in
                                        // the branch above.
                                        ev1 = System.Math.Sqrt(System.Math.Abs(w == h ? ev1 * w * w : ev1));
                                        factory.SetSize(dstArc, new FlashEngine.SizeD(ev1, ev1));
                                    }
                                }
                                dstSegment = factory.ToSegment(dstArc);
                            } else if (factory.IsPolyLineSegment(srcSegment, out PolyLineSegmentT srcPolyLine)) {
                                // Poly segments hold point lists: the clone's list comes through
                                // CloneAlloc, and the loop after the branches fills it point by
                                // point from the source list.
                                PolyLineSegmentT dstPolyLine = factory.CloneAlloc(srcPolyLine);
                                srcPoints = factory.GetPoints(srcSegments, srcPolyLine);
                                dstPoints = factory.GetPoints(dstSegments, dstPolyLine);
                                dstSegment = factory.ToSegment(dstPolyLine);
                            } else if (factory.IsPolyBezierSegment(srcSegment, out PolyBezierSegmentT srcPolyBezier)) {
                                PolyBezierSegmentT dstPolyBezier = factory.CloneAlloc(srcPolyBezier);
                                srcPoints = factory.GetPoints(srcSegments, srcPolyBezier);
                                dstPoints = factory.GetPoints(dstSegments, dstPolyBezier);
                                dstSegment = factory.ToSegment(dstPolyBezier);
                            } else if (factory.IsPolyQuadraticBezierSegment(srcSegment, out PolyQuadraticBezierSegmentT srcPolyQuadraticBezier)) {
                                PolyQuadraticBezierSegmentT dstPolyQuadraticBezier = factory.CloneAlloc(srcPolyQuadraticBezier);
                                srcPoints = factory.GetPoints(srcSegments, srcPolyQuadraticBezier);
                                dstPoints = factory.GetPoints(dstSegments, dstPolyQuadraticBezier);
                                dstSegment = factory.ToSegment(dstPolyQuadraticBezier);
                            } else {
                                dstSegment = factory.Clone(srcSegment);
                            }
                            // Only the poly branches set srcPoints, so single segments skip this
                            // loop; each transformed point is stored at the same index with
                            // SetAlloc.
                            if (factory.HasValue(srcPoints)) {
                                for (int i = 0; i < srcPoints.Count; ++i) {
                                    factory.SetAlloc(dstPoints, i, aMatrix.TransformPoint(srcPoints[i]));
                                }
                            }
                            // The finished segment goes to the same index it had in the source
                            // figure.
                            factory.SetAlloc(dstSegments, segIndex, dstSegment);
                            segIndex++;
                        }

                        figureIndex++;

                    }
                    return res;
                }

                /// <summary>
                /// Replaces aPath's geometry with its intersection with intersect. When both paths
                /// fill their bounding boxes, the result is a rectangle path built from the overlap
                /// of the two boxes; otherwise the factory's IntersectPaths does the general work.
                /// For a 10 by 10 square at the origin and a 10 by 10 square at (5, 5), the result
                /// is the 5 by 5 rectangle from (5, 5) to (10, 10).
                /// </summary>
                public static void Intersect(GeometryProxy<ProxyFactoryT, PathT> aPath, PathT intersect) {
                    FactoryT factory = new FactoryT();
                    FlashEngine.RectD intersectBounds = factory.GetBounds(intersect), pathBounds = factory.GetBounds(aPath.geometry);
                    if (IsRect(factory, intersect, intersectBounds) && IsRect(factory, aPath.geometry, pathBounds)) {
                        pathBounds.Intersect(intersectBounds);
                        aPath.geometry = factory.PathFromRect(pathBounds);
                    } else {
                        aPath.geometry = factory.IntersectPaths(aPath.geometry, intersect);
                    }
                }

                /// <summary>
                /// Treats a path as a rectangle when its bounds are degenerate in width or height,
                /// or when its area equals the area of its bounds. double.Epsilon is the smallest
                /// positive double, so these tests are in effect exact: a 10 by 5 box with area 50
                /// qualifies, while an L shape in the same box with area 35 does not.
                /// </summary>
                static bool IsRect(FactoryT aFactory, PathT aPath, FlashEngine.RectD bounds) {
                    return bounds.Width <= double.Epsilon || bounds.Height <= double.Epsilon || System.Math.Abs(aFactory.GetArea(aPath) - (bounds.Width * bounds.Height)) <= double.Epsilon;
                }
            }
        }

        /// <summary>
        /// Plain data carrying one image for the factory's NewImageInput: dimensions, resolution,
        /// color space, the alpha and lossless flags, a palette and the raw rows, Stride bytes
        /// apart.
        /// </summary>
        public struct ImageInputParam {
            public int Width;
            public int Height;
            public double Dpi;
            public Objects.ColorSpaceType ColorSpace;
            public bool HasAlpha;
            public bool Lossless;
            public Exporters.PaletteRGBA Palette;
            public byte[] Data;
            public int Stride;

            public ImageInputParam(int width, int height, double dpi, Objects.ColorSpaceType aColorSpace, bool hasAlpha, bool lossless, Exporters.PaletteRGBA palette, byte[] data,
                int stride) {
                this.Width = width;
                this.Height = height;
                this.Dpi = dpi;
                this.ColorSpace = aColorSpace;
                this.HasAlpha = hasAlpha;
                this.Lossless = lossless;
                this.Palette = palette;
                this.Data = data;
                this.Stride = stride;
            }

            /// <summary>
            /// Combines the two booleans into flags. For example, HasAlpha true and Lossless false
            /// gives only MediaImageInputFlags.HasAlpha, and both false gives zero.
            /// </summary>
            public MediaImageInputFlags InputFlags {
                get {
                    return (HasAlpha ? MediaImageInputFlags.HasAlpha : 0) | (Lossless ? MediaImageInputFlags.Lossless : 0);
                }
            }
        }

        /// <summary>
        /// Base for back-end option holders; subclasses must implement both Dispose and Clear.
        /// </summary>
        public abstract class ProxyOptions : System.IDisposable {
            public abstract void Dispose();
            public abstract void Clear();
        }

        /// <summary>
        /// Back-end contract: each implementation names itself as ProxyFactoryT, and the new()
        /// constraint lets GeometryProxy create one wherever needed. It covers path creation,
        /// canvas and VML output, path queries, intersection and containment, and drawing geometry
        /// or images into clipped render drawings.
        /// </summary>
        public interface IProxyFactory<ProxyFactoryT, PathT> where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {

            /// <summary>
            /// Both overloads receive the callback GeometryProxy chose, which is NewPoint unless
            /// the caller passed one.
            /// </summary>
            PathT GeometryProxyCreatePath(Exporters.ClipRegion aClipRegion, FlashEngine.MatrixD aMatrix, GeometryProxyBase.PointCallback callback);
            PathT GeometryProxyCreatePath(Exporters.PathTessellation tsl, FlashEngine.MatrixD aMatrix, GeometryProxyBase.PointCallback callback);
            void HTMLCanvasWriteRegion(HTML.Canvas<ProxyFactoryT, PathT> aCanvas, System.IO.TextWriter aWriter, PathObject<ProxyFactoryT, PathT> aPathObject, bool open, bool clip);
            string OfficeDrawingCreateVMLPath(PathT path, FlashEngine.MatrixD aMatrix);

            bool HasValue(PathT aObj);
            MediaFillRule GetFillRule(PathT aPath);
            void SetFillRule(PathT aPath, MediaFillRule value);
            FlashEngine.RectD GetBounds(PathT aPath);
            string AppendAbbreviated(PathT aPath, System.Text.StringBuilder s, string prefix);
            PathT TransformedGeometry(PathT aPath, FlashEngine.MatrixD aMatrix);
            /// <summary>
            /// Receives the proxy itself rather than its path, so it can replace the stored
            /// geometry, as PathFactory.Intersect does.
            /// </summary>
            void Intersect(GeometryProxy<ProxyFactoryT, PathT> aPath, PathT intersect);
            MediaIntersectionDetail FillContainsWithDetail(PathT aPath, PathT projected);
            MediaIntersectionDetail FillContainsWithDetail(PathT aPath, FlashEngine.RectD bounds);

            RenderDrawingClipped<PathT> DrawGeometry(double opacity, Exporters.BrushInfo aFillBrush, FlashEngine.Argb aFillColor,
                Exporters.BrushInfo aStrokeBrush, FlashEngine.Argb aStrokeColor, Exporters.StrokeInfo aEffectiveStroke,
                PathT aPath);

            /// <summary>
            /// Images come from a byte buffer, from a string, or from raw pixels described by an
            /// ImageInputParam passed by in reference.
            /// </summary>
            ImageInput NewImageInput(TextureImageType aTextureImageType, byte[] aBuf);
            ImageInput NewImageInput(TextureImageType aTextureImageType, string aPath);
            ImageInput NewImageInput(in ImageInputParam aParams);
            RenderDrawingClipped<PathT> DrawImage(ImageInput aInput, FlashEngine.RectD aDeviceBounds);
        }
    }
}
