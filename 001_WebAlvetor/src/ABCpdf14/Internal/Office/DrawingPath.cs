/*
 * Turns vector paths into a VML shape inside a w:pict element of a Word run. The constructor
 * builds a PathObject from the exporter's current style, its page transforms and the given id, and
 * seeds the hash from that id. AddPath feeds paths into that object through a matrix that flips
 * the vertical axis. It also supplies makeImage so that fill and stroke patterns become
 * EmbeddedImage instances. Serialize then reads the accumulated bounds, fill, stroke and path
 * string to build the shape. CreateVMLPath is a standalone helper that converts figure geometry
 * into a VML path command string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Exporters;

using WebAlvetor.FlashEngine;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal.Office {

    internal sealed partial class DrawingPath<ProxyFactoryT, PathT> : Drawing<ProxyFactoryT, PathT> where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {

        public const string MainNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
        public const string PictureNamespace = "http://schemas.openxmlformats.org/drawingml/2006/picture";
        public const string VmlNameSpace = "urn:schemas-microsoft-com:vml";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PathObject<ProxyFactoryT, PathT> mPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mTextBoxId;

        /// <summary>
        /// All three fields used by Page, AddPath and Serialize are set here, so the object is
        /// usable right after construction.
        /// </summary>
        public DrawingPath(WordExporter<ProxyFactoryT, PathT> inExporter, XmlDocument inDocument, uint inId) {
            mPath = new PathObject<ProxyFactoryT, PathT>(inExporter.CurrentStyle, inExporter.WordPage.Transform, inExporter.WordPage.ExternalTransform, inId, inExporter.Images);
            mExporter = inExporter;
            mDocument = inDocument;
            CreateHash(mPath.Id);
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

		/// <summary>
		/// Call AddPath first, because every attribute written here comes from the state that mPath
		/// has accumulated. Returns false with nothing appended when there is no VML path, and also
		/// when any step throws.
		/// </summary>
		public override bool Serialize(XmlElement inRun) {
            // A null path string means nothing to draw, so the method returns before any element
            // is added to inRun.
            if (GetVmlTag() == null) {
                return false;
            }

            try {
                OpenXmlFactory factory = new OpenXmlFactory(null);
                XmlElement pictureElement = factory.NewElement(mDocument, inRun, factory.NewParam("w:pict", null, MainNamespace));

                // The style carries the position, size and a z-index derived from the path id.
                // Filled and stroked use VML's t/f flags. Coordsize and coordorigin are both
                // requested from the path with the same 20, 20 arguments.
                XmlElement shapeElement = factory.NewElementWithAttributes(mDocument, pictureElement, factory.NewParam("v:shape", null, VmlNameSpace),
                    factory.NewParam("style", WordElementBuilder.StandardShapeStyle(Left, Top, Width, Height, WordElementBuilder.StandardZIndex(mPath.Id))),
                    factory.NewParam("filled", mPath.Filled ? "t" : "f"),
                    factory.NewParam("stroked", mPath.Stroked ? "t" : "f"),
                    factory.NewParam("coordsize", mPath.GetSize(20, 20)),
                    factory.NewParam("coordorigin", mPath.GetCoordOrigin(20, 20)),
                    factory.NewParam("path", GetVmlTag())
                );

                // The fill colour goes on the shape element itself, while opacity and any pattern
                // go on the v:fill child. The stroke uses the same single mPath.Opacity.
                if (mPath.Filled) {
                    XmlElement fillElement = factory.NewElementWithAttributes(mDocument, shapeElement, factory.NewParam("v:fill", null, VmlNameSpace),
                        factory.NewParam("opacity", TextUtils.MakeString(mPath.Opacity))
                    );

                    if (mPath.FillColor != null) {
                        shapeElement.SetAttributeNode(factory.NewAttribute(mDocument, "fillcolor", "#" + TextUtils.MakeString(mPath.FillColor.Value)));
                    }

                    // The cast requires the pattern to be an EmbeddedImage, which makeImage
                    // produces. Its relationship and embedded ids are only meaningful after Embed
                    // has run. For example, EmbeddedId 7 gives the title "EmbeddedImage7".
                    if (mPath.FillPattern != null) {
                        EmbeddedImage<ProxyFactoryT, PathT> fillPattern = (EmbeddedImage<ProxyFactoryT, PathT>)mPath.FillPattern;
                        fillElement.SetAttributeNode(factory.NewAttribute(mDocument, "r:id", PictureNamespace, fillPattern.RelationshipId));
                        fillElement.SetAttributeNode(factory.NewAttribute(mDocument, "o:title", PictureNamespace, String.Format("EmbeddedImage{0:d0}", fillPattern.EmbeddedId)));
                        fillElement.SetAttributeNode(factory.NewAttribute(mDocument, "type", "tile"));
                        fillElement.SetAttributeNode(factory.NewAttribute(mDocument, "recolor", "t"));
                    }
                }

                // Join, cap and dash values come from the helpers below, which map the stroke info
                // into VML keyword strings.
                if (mPath.Stroked) {
                    XmlElement strokeElement = factory.NewElementWithAttributes(mDocument, shapeElement, factory.NewParam("v:stroke", null, VmlNameSpace),
                        factory.NewParam("joinstyle", GetLineJoin()),
                        factory.NewParam("miterlimit", TextUtils.MakeString(mPath.StrokeInfo.MiterLimit)),
                        factory.NewParam("endcap", GetLineCap()),
                        factory.NewParam("dashstyle", GetDashArray()),
                        factory.NewParam("opacity", TextUtils.MakeString(mPath.Opacity))
                    );

                    // The line width is written with a "pt" suffix on the shape, not on the
                    // v:stroke child.
                    shapeElement.SetAttributeNode(factory.NewAttribute(mDocument, "strokeweight", TextUtils.MakeString(mPath.LineWidth) + "pt"));

                    if (mPath.StrokeColor != null) {
                        shapeElement.SetAttributeNode(factory.NewAttribute(mDocument, "strokecolor", "#" + TextUtils.MakeString(mPath.StrokeColor.Value)));
                    }

                    if (mPath.StrokePattern != null) {
                        EmbeddedImage<ProxyFactoryT, PathT> strokePattern = (EmbeddedImage<ProxyFactoryT, PathT>)mPath.StrokePattern;
                        strokeElement.SetAttributeNode(factory.NewAttribute(mDocument, "r:id", PictureNamespace, strokePattern.RelationshipId));
                        strokeElement.SetAttributeNode(factory.NewAttribute(mDocument, "o:title", PictureNamespace, String.Format("EmbeddedImage{0:d0}", strokePattern.EmbeddedId)));
                        strokeElement.SetAttributeNode(factory.NewAttribute(mDocument, "type", "tile"));
                        strokeElement.SetAttributeNode(factory.NewAttribute(mDocument, "recolor", "t"));
                    }
                }

                // A v:path child with fixed gradientshapeok and connecttype values is added to
                // every serialized shape, followed by an empty v:lock.
                factory.NewElementWithAttributes(mDocument, shapeElement, factory.NewParam("v:path", null, "urn:schemas-microsoft-com:office:office"),
                    factory.NewParam("gradientshapeok", "t"),
                    factory.NewParam("connecttype", "rect")
                );

                factory.NewElement(mDocument, shapeElement, factory.NewParam("v:lock", null, "urn:schemas-microsoft-com:office:office"));

            } catch (Exception) {
                Debug.Fail("Serialization failed");
                return false;
            }
            return true;
		}

        /// <summary>
        /// Applies the optional matrix, then rounds each coordinate to the nearest integer using
        /// Math.Round's default to-even rule. With no matrix, (10.5, 3.49) becomes "10,3" and
        /// (11.5, 0) becomes "12,0".
        /// </summary>
        static private string VmlCommand(MatrixD matrix, PointD pt) {
            if (matrix != null) {
                pt = matrix.TransformPoint(pt);
            }
            return TextUtils.MakeString((int)Math.Round(pt.X, 0)) + "," + TextUtils.MakeString((int)Math.Round(pt.Y, 0));
        }

        /// <summary>
        /// Each figure starts with "m x,y". A line segment adds " l", a Bezier adds " c" with three
        /// points, and a polyline adds one " l" per point. A poly-Bezier adds one " c" per complete
        /// triple of points. Any other segment kind throws InvalidOperationException. A closed
        /// triangle (0,0), (10,0), (10,10) with no matrix gives "m 0,0 l 10,0 l 10,10 xe".
        /// </summary>
        static public string CreateVMLPath<FactoryT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>(PathT geometry, MatrixD matrix) 
            where FactoryT : IMediaFactory<PathT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>, new()
            where FigureListT : IList<FigureT>
            where SegmentListT : IList<SegmentT>
            where PointListT : IList<PointD> {
            StringBuilder result = new StringBuilder();
            FactoryT factory = new FactoryT();
            FigureListT figures = factory.GetFigures(geometry);
            foreach (FigureT figure in figures) {
                result.Append("m ").Append(VmlCommand(matrix, factory.GetStartPoint(figure)));
                SegmentListT segments = factory.GetSegments(figures, figure);
                foreach (SegmentT segment in segments) {
                    LineSegmentT lineSegment;
                    if (factory.IsLineSegment(segment, out lineSegment)) {
                        result.Append(" l ").Append(VmlCommand(matrix, factory.GetPoint(lineSegment)));
                    } else {
                        BezierSegmentT bezierSegment;
                        if (factory.IsBezierSegment(segment, out bezierSegment)) {
                            result.Append(" c ").Append(VmlCommand(matrix, factory.GetPoint1(bezierSegment))).Append(' ').Append(VmlCommand(matrix, factory.GetPoint2(bezierSegment))).Append(' ').Append(VmlCommand(matrix, factory.GetPoint3(bezierSegment)));
                        } else {
                            PolyLineSegmentT polyLineSegment;
                            if (factory.IsPolyLineSegment(segment, out polyLineSegment)) {
                                PointListT points = factory.GetPoints(segments, polyLineSegment);
                                foreach (PointD point in points) {
                                    result.Append(" l ").Append(VmlCommand(matrix, point));
                                }
                            } else {
                                PolyBezierSegmentT polyBezierSegment;
                                if (factory.IsPolyBezierSegment(segment, out polyBezierSegment)) {
                                    PointListT points = factory.GetPoints(segments, polyBezierSegment);
                                    // Only whole triples are emitted. With 7 points, i takes the
                                    // values 0 and 3, giving two curves, and the seventh point is
                                    // dropped.
                                    for (int i = 0; (i + 0x00000003) <= points.Count; i += 0x00000003) {
                                        result.Append(" c ").Append(VmlCommand(matrix, points[i + 0])).Append(' ').Append(VmlCommand(matrix, points[i + 1])).Append(' ').Append(VmlCommand(matrix, points[i + 2]));
                                    }
                                } else {
                                    Debug.Fail("Unsupported path");
                                    throw new InvalidOperationException("Unsupported path");
                                }
                            }
                        }
                    }
                }
                // " x" closes the figure and an open figure gets a separating space. The next
                // figure's "m" follows directly, so a closed figure then reads "... xm ...".
                if (factory.GetIsClosed(figure)) {
                    result.Append(" x");
                } else {
                    result.Append(' ');
                }
            }
            // The single "e" ends the whole command string. An empty geometry yields just "e".
            result.Append('e');
            return result.ToString();
        }

        [SuppressMessage("", "IDE1006")]
        private IEmbeddedImage makeImage(RenderDrawing drawing, string name) {
            return new EmbeddedImage<ProxyFactoryT, PathT>(this, drawing);
        }

        /// <summary>
        /// The -1 vertical scale with a page-height offset flips the y axis. On a page 792 high, a
        /// point 100 above the bottom lands 692 from the origin.
        /// </summary>
        public override string AddPath(PathObject inPath, in RenderImage.EncodeParam param) {
            MatrixD matrix = new MatrixD(1, 0, 0, -1, 0, mExporter.WordPage.Height);
            return mPath.AddPath(inPath, matrix, in param, makeImage);
        }

        /// <summary>
        /// Maps join types to VML joinstyle keywords. An unknown value asserts in debug builds and
        /// falls back to "miter".
        /// </summary>
        private string GetLineJoin() {
            switch (mPath.StrokeInfo.LineJoin) {
                case PathObject.LineJoinType.Bevel:     return "bevel";
                case PathObject.LineJoinType.Miter:     return "miter";
                case PathObject.LineJoinType.Round:     return "round";
                default:
                    Debug.Fail("Unsupported join type");
                    return "miter";
            }
        }

        /// <summary>
        /// VML calls a butt cap "flat". An unknown value asserts in debug builds and falls back to
        /// "flat".
        /// </summary>
        private string GetLineCap() {
            switch (mPath.StrokeInfo.LineCap) {
                case PathObject.LineCapType.Butt:       return "flat";
                case PathObject.LineCapType.Square:     return "square";
                case PathObject.LineCapType.Round:      return "round";
                default:
                    Debug.Fail("Unsupported line end type");
                    return "flat";
            }
        }

        /// <summary>
        /// Dash lengths are expressed in multiples of the line width, each rounded and followed by
        /// a space. With array [3, 1] and width 1 the result is "3 1 ". An odd-length array repeats
        /// its first entry to make whole dash-gap pairs, so [6] with width 2 gives "3 3".
        /// </summary>
        private string GetDashArray() {
            var strokeInfo = mPath.StrokeInfo;
            if (strokeInfo.DashArray.Length == 0) {
                return "solid";
            }
            StringBuilder result = new StringBuilder();
            // Any positive phase returns this fixed pattern and ignores the dash array entirely.
            if (strokeInfo.DashPhase > 0) {
                return "1 4 2 2";
            }
            double[] dashArray = strokeInfo.DashArray;
            for (int i = 0; i < dashArray.Length; i++) {
                result.Append(TextUtils.MakeString(Math.Round(dashArray[i] / strokeInfo.LineWidth, 0)));
                result.Append(' ');
            }
            if ((dashArray.Length % 2) != 0x00000000) {
                result.Append(TextUtils.MakeString(Math.Round(dashArray[0] / strokeInfo.LineWidth, 0)));
            }
            return result.ToString();
        }

        public override string ToString() {
            return mPath.ToString();
        }

        public override uint Id { get { return mPath.Id; } }
        /// <summary>
        /// Rect.Y is used unchanged as the top. DrawingPicture, by contrast, converts its top from
        /// the bottom edge.
        /// </summary>
        public override double Left { get { return mPath.Rect.X; } }
        public override double Top { get { return mPath.Rect.Y; } }
        public override double Width { get { return mPath.Rect.Width; } }
        public override double Height { get { return mPath.Rect.Height; } }
    }
}
