/*
 * Turns one vector path from the export into a VML shape inside a Word run. The constructor builds
 * a PathObject from the exporter's current style, page transforms and image cache. AddPath feeds
 * geometry to it in a Y-flipped page space and passes CreateEmbeddedImage, so any image the path
 * needs becomes an EmbeddedImage. Serialize reads the stored geometry through the cached VMLPath
 * property, which asks the proxy factory for a VML path string at twenty units per point. It then
 * writes the shape, fill, stroke and path elements, with dash, join and cap settings mapped to VML
 * keywords by private helpers.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;

using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Objects;



namespace WebAlvetor.ABCpdf12.Internal.Office {
    internal sealed class DrawingPath<ProxyFactoryT, PathT> : Drawing<ProxyFactoryT, PathT> where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        #region Constructor / Dispose

        /// <summary>
        /// CreateHash runs after mPath exists, because it takes the path's id.
        /// </summary>
        public DrawingPath(WordExporter<ProxyFactoryT, PathT> exporter, XmlDocument document, uint id) {
            mPath = new PathObject<ProxyFactoryT, PathT>(exporter.CurrentStyle, exporter.WordPage.Transform, exporter.WordPage.ExternalTransform, id, exporter.Images);
            mExporter = exporter;
            mDocument = document;
            CreateHash(mPath.Id);
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false without adding anything when the path has no geometry. An exception part
        /// way through also returns false, but any elements already appended under parent stay
        /// there.
        /// </summary>
        public override bool Serialize(XmlElement parent) {
            if (this.VMLPath == null) return false;

            try {
                OpenXmlFactory factory = new OpenXmlFactory(null);

                XmlElement r = factory.NewElement(mDocument, parent, factory.NewParam(KW.w_r, null, KW.w));

                // coordsize and coordorigin receive the factor 20, the same factor the VMLPath
                // matrix applies to the geometry.
                XmlElement shape10 = factory.NewElementWithAttributes(mDocument, r, factory.NewParam(KW.v_shape, null, KW.v), 
                    factory.NewParam(KW.style, WordElementBuilder.StandardShapeStyle(this.Left, this.Top, this.Width, this.Height, WordElementBuilder.StandardZIndex(mPath.Id))),
                    factory.NewParam(KW.filled, mPath.Filled ? KW.t : KW.f),
                    factory.NewParam(KW.stroked, mPath.Stroked ? KW.t : KW.f),
                    factory.NewParam(KW.coordsize, mPath.GetSize(20, 20)),
                    factory.NewParam(KW.coordorigin, mPath.GetCoordOrigin(20, 20)),
                    factory.NewParam(KW.path, VMLPath));

                if (mPath.Filled) {
                    // Fill opacity uses the path's single Opacity value, which the stroke element
                    // also uses.
                    XmlElement r_v_shape10_v_fill = factory.NewElementWithAttributes(mDocument, shape10, factory.NewParam(KW.v_fill, null, KW.v), factory.NewParam(KW.opacity, TextUtils.MakeString(mPath.Opacity)));
                    if(mPath.FillColor != null) r_v_shape10_v_fill.SetAttributeNode(factory.NewAttribute(mDocument, KW.color, "#" + TextUtils.MakeString(mPath.FillColor.Value)));
                    // A pattern fill references the image both by relationship id and by
                    // EmbeddedId, and is drawn as a recolored frame. The cast expects the
                    // EmbeddedImage objects that CreateEmbeddedImage produces.
                    if (mPath.FillPattern != null) {
                        EmbeddedImage<ProxyFactoryT, PathT> image = mPath.FillPattern as EmbeddedImage<ProxyFactoryT, PathT>;
                        r_v_shape10_v_fill.SetAttributeNode(factory.NewAttribute(mDocument, KW.r_id, KW.office_v3, image.RelationshipId));
                        r_v_shape10_v_fill.SetAttributeNode(factory.NewAttribute(mDocument, KW.src, KW.itmsvr, String.Format("#_{0}", image.EmbeddedId)));
                        r_v_shape10_v_fill.SetAttributeNode(factory.NewAttribute(mDocument, KW.recolor, KW.t));
                        r_v_shape10_v_fill.SetAttributeNode(factory.NewAttribute(mDocument, KW.type, KW.frame));
                    }
                }
                    XmlElement r_v_shape10_v_stroke = null;
                if (mPath.Stroked) {
                    r_v_shape10_v_stroke = factory.NewElementWithAttributes(mDocument, shape10, factory.NewParam(KW.v_stroke, null, KW.v),
                        factory.NewParam(KW.joinstyle, JoinStyleToString()),
                        factory.NewParam(KW.miterlimit, TextUtils.MakeString(mPath.StrokeInfo.MiterLimit)),
                        factory.NewParam(KW.endcap, CapStyleToString()),
                        factory.NewParam(KW.dashstyle, DashArrayToString()),
                        factory.NewParam(KW.opacity, TextUtils.MakeString(mPath.Opacity)));
                    // Weight and color go on the shape element rather than on the stroke element,
                    // and the weight is written in points.
                    shape10.SetAttributeNode(factory.NewAttribute(mDocument, KW.strokeweight, TextUtils.MakeString(mPath.LineWidth) + "pt"));
                    if (mPath.StrokeColor != null) shape10.SetAttributeNode(factory.NewAttribute(mDocument, KW.color, "#" + TextUtils.MakeString(mPath.StrokeColor.Value)));
                    if (mPath.StrokePattern != null) {
                        EmbeddedImage<ProxyFactoryT, PathT> image = mPath.StrokePattern as EmbeddedImage<ProxyFactoryT, PathT>;
                        r_v_shape10_v_stroke.SetAttributeNode(factory.NewAttribute(mDocument, KW.relid, KW.office_v3, image.RelationshipId));
                        r_v_shape10_v_stroke.SetAttributeNode(factory.NewAttribute(mDocument, KW.src, KW.itmsvr, String.Format("#_{0}", image.EmbeddedId)));
                        r_v_shape10_v_stroke.SetAttributeNode(factory.NewAttribute(mDocument, KW.recolor, KW.t));
                        r_v_shape10_v_stroke.SetAttributeNode(factory.NewAttribute(mDocument, KW.type, KW.frame));
                    }
                }
                // The path element is written after fill and stroke, followed by an empty wrap
                // element.
                factory.NewElementWithAttributes(mDocument, shape10, factory.NewParam(KW.v_path, null, KW.w10), factory.NewParam(KW.o_connecttype, KW.custom0), factory.NewParam(KW.o_connectangles, KW.custom0));
                factory.NewElement(mDocument, shape10, factory.NewParam(KW.wrap, null, KW.w10));
            }
            catch (Exception) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Transforms the point when a matrix is given, then rounds each coordinate to a whole
        /// number. Math.Round here rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        private static string AppendPoint(MatrixD matrix, PointD p) {
            if (matrix != null) p = matrix.TransformPoint(p);
            return TextUtils.MakeString((int)Math.Round(p.X, 0)) + "," + TextUtils.MakeString((int)Math.Round(p.Y, 0));
        }

        /// <summary>
        /// Each figure opens with m and its start point. Lines add l per point, and cubic curves
        /// add c with three space-separated points. A closed figure ends with x and an open one
        /// with a space, and the whole string ends with e. A closed figure from (1,2) with a line
        /// to (3,4), under a scale of 20, gives m20,40l60,80xe.
        /// </summary>
        public static string CreateVMLPath<FactoryT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT,
            PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>(PathT path, MatrixD mtx)
            where FactoryT : IMediaFactory<PathT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT,
                PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>, new()
            where FigureListT : IList<FigureT>
            where SegmentListT : IList<SegmentT>
            where PointListT : IList<PointD> {
            FactoryT factory = new FactoryT();
            StringBuilder sb = new StringBuilder();
            var figures = factory.GetFigures(path);
            foreach (var figure in figures) {
                sb.Append("m"); // move
                sb.Append(AppendPoint(mtx, factory.GetStartPoint(figure)));
                var segments = factory.GetSegments(figures, figure);
                foreach (var segment in segments) {

                    if (factory.IsLineSegment(segment, out LineSegmentT lineSegment)) {
                        sb.Append("l"); // line
                        sb.Append(AppendPoint(mtx, factory.GetPoint(lineSegment)));
                        continue;
                    }
                    if (factory.IsPolyLineSegment(segment, out PolyLineSegmentT poly)) {
                        var polyPoints = factory.GetPoints(segments, poly);
                        foreach (var p in polyPoints) {
                            sb.Append("l"); // line
                            sb.Append(AppendPoint(mtx, p));
                        }
                        continue;
                    }
                    if (factory.IsBezierSegment(segment, out BezierSegmentT bezier)) {
                        sb.Append("c"); // curve
                        sb.Append(AppendPoint(mtx, factory.GetPoint1(bezier)));
                        sb.Append(' ');
                        sb.Append(AppendPoint(mtx, factory.GetPoint2(bezier)));
                        sb.Append(' ');
                        sb.Append(AppendPoint(mtx, factory.GetPoint3(bezier)));
                        continue;
                    }
                    if (factory.IsPolyBezierSegment(segment, out PolyBezierSegmentT polyBezier)) {
                        PointListT points = factory.GetPoints(segments, polyBezier);
                        // Points are taken three at a time, one curve per group, and a trailing
                        // group of one or two points is dropped.
                        for (int i = 0; i + 3 <= points.Count; i += 3) {
                            sb.Append("c"); // curve
                            sb.Append(AppendPoint(mtx, points[i + 0]));
                            sb.Append(' ');
                            sb.Append(AppendPoint(mtx, points[i + 1]));
                            sb.Append(' ');
                            sb.Append(AppendPoint(mtx, points[i + 2]));
                        }
                        continue;
                    }
                    // Segment kinds not handled above, such as quadratic curves and arcs, end the
                    // conversion with this exception.
                    throw new InvalidOperationException("Cannot convert geometry to VML");
                }
                if(factory.GetIsClosed(figure))
                    sb.Append("x"); // close
                else
                    sb.Append(' ');
            }
            sb.Append("e");
            return sb.ToString();
        }

        /// <summary>
        /// Passed to the image cache as its factory, so each image the path needs is wrapped as an
        /// EmbeddedImage tied to this drawing and its exporter.
        /// </summary>
        IEmbeddedImage CreateEmbeddedImage(RenderDrawing path, string ext) {
            return new EmbeddedImage<ProxyFactoryT, PathT>(this, path);
        }

        public override string AddPath(PathObject path, in RenderImage.EncodeParam p) {
            // Flips the Y axis about the page height, turning bottom-up coordinates into top-down
            // ones; on a 792-point page, y = 100 becomes 692.
            MatrixD mtx = new MatrixD(1, 0, 0, -1, 0, mExporter.WordPage.Height);
            return mPath.AddPath(path, mtx, in p, new ImageCache.CreateMethod(CreateEmbeddedImage));
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Computed on first use and cached in strPath. While the path has no geometry it stays
        /// null and is retried on the next read.
        /// </summary>
        private string VMLPath {
            get {
                if (strPath == null && mPath.Geometry != null) {
                    ProxyFactoryT proxyFactory = new ProxyFactoryT();
                    MatrixD m = new MatrixD(20, 0, 0, 20, 0, 0);      // VML units are 20th of a point
                    strPath = proxyFactory.OfficeDrawingCreateVMLPath(mPath.Geometry.Geometry, m);
                }
                return strPath;
            }
        }

        /// <summary>
        /// Any join type not listed falls back to miter.
        /// </summary>
        private string JoinStyleToString() {
            switch(mPath.StrokeInfo.LineJoin) {
                case PathObject.LineJoinType.Bevel : return KW.bevel;
                case PathObject.LineJoinType.Miter : return KW.miter;
                case PathObject.LineJoinType.Round : return KW.round;
            }
            return KW.miter;
        }

        /// <summary>
        /// Any cap type not listed falls back to flat.
        /// </summary>
        private string CapStyleToString() {
            switch (mPath.StrokeInfo.LineCap) {
                case PathObject.LineCapType.Butt: return KW.flat;
                case PathObject.LineCapType.Square: return KW.square;
                case PathObject.LineCapType.Round: return KW.round;
            }
            return KW.flat;
        }

        /// <summary>
        /// Lengths are expressed as multiples of the line width, rounded to whole numbers, so
        /// dashes {6, 3} at width 3 give 2 then 1, each followed by a space. An odd-length array is
        /// padded with its first entry so entries pair as dash and gap, which means {6} at width 2
        /// gives 3 twice. An empty array means a solid line.
        /// </summary>
        private string DashArrayToString() {
            StrokeInfo info = mPath.StrokeInfo;
            if (info.DashArray.Length == 0) return KW.solid;
            StringBuilder sb = new StringBuilder();
            // Any positive phase replaces the whole dash pattern with the fixed 1 1 pattern.
            if (info.DashPhase > 0) return "1 1"; // Gaps and Phases not supported within MS Words
            for (int i = 0; i < info.DashArray.Length; i++) {
                sb.Append(TextUtils.MakeString(Math.Round(info.DashArray[i] / info.LineWidth, 0)));
                sb.Append(' ');
            }
            if (info.DashArray.Length % 2 != 0) {
                sb.Append(TextUtils.MakeString(Math.Round(info.DashArray[0] / info.LineWidth, 0)));
            }
            return sb.ToString();
        }

        public override string ToString() {
            return mPath.ToString();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Position and size come straight from the path's bounding rectangle, with no Y conversion
        /// here.
        /// </summary>
        override public uint Id { get { return mPath.Id; } }
        public override double Left { get { return mPath.Rect.X; } }
        public override double Top { get { return mPath.Rect.Y; } }
        public override double Width { get { return mPath.Rect.Width; } }
        public override double Height { get { return mPath.Rect.Height; } }

        #endregion

        /// <summary>
        /// Namespace URIs kept as constants; Serialize itself takes its element names from KW.
        /// </summary>
        public const string MainNamespace = @"http://schemas.openxmlformats.org/drawingml/2006/main";
        public const string PictureNamespace = @"http://schemas.openxmlformats.org/drawingml/2006/picture";
        public const string VmlNameSpace = "urn:schemas-microsoft-com:vml";

        #region Private

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PathObject<ProxyFactoryT, PathT> mPath;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string strPath;
        #endregion

    }
}
