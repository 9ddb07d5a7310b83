/*
 * Turns a contiguous run of vector path objects into one HTML canvas element plus a JavaScript
 * function that draws them. The constructor unions the run's rectangles into the canvas bounds and
 * takes the highest object Id as its stacking order. Write emits the drawing function into the
 * exporter's script writer and the canvas element into the HTML writer, and the two are tied
 * together by a shared unique id. For each object it writes the fill and then the stroke.
 * WriteRegion writes the path geometry, with coordinates made relative to the canvas origin and
 * converted from points to pixels. One indent field is shared by all the writing helpers, so every
 * IncrementIndent must be matched by a DecrementIndent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.HTML
{
    internal sealed class Canvas<ProxyFactoryT, PathT> where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
    {
        /// <summary>
        /// Computes the canvas bounds as the union of the rectangles that have area, so zero-area
        /// paths neither stretch nor anchor the canvas. The first rectangle with area replaces
        /// mRect instead of being unioned into it, so the starting value never contributes a
        /// corner.
        /// </summary>
        public Canvas(IList<PathObject<ProxyFactoryT, PathT>> inPathObjs, int inIndex, int inCount, string inResourceFolder)
        {
            mPathObjs = inPathObjs;
            mStart = inIndex;
            mCount = inCount;

            for (int i = 0; i < mCount; ++i)
            {
                PathObject<ProxyFactoryT, PathT> aPathObj = mPathObjs[mStart + i];

                if (aPathObj.Rect.HasArea)
                {
                    if (!mRect.HasArea)
                        mRect = aPathObj.Rect;
                    else
                        mRect.Union(aPathObj.Rect);
                }

                // The highest Id in the run becomes the z-index of the canvas element in Write.
                if (aPathObj.Id > mBitmapCounter)
                    mBitmapCounter = aPathObj.Id;
            }

            mResourceFolder = inResourceFolder;
        }

        /// <summary>
        /// Emits the script function first and the HTML element second. Both use
        /// aRectCreationMethodName, which is the element id the function looks up, so the name is
        /// taken once from the exporter's counter and reused. For example, counter 7 gives element
        /// id Create7 and function crvs_Create7, registered for the current page.
        /// </summary>
        public void Write(HTMLExporter<ProxyFactoryT, PathT> inExporter, ProxyFactoryT f)
        {
            Javascript anExportJs = inExporter.JsWriter;
            TextWriter aWriter;
            XmlWriter anHtmlWriter = inExporter.Writer;
            int i;
            string aRectCreationMethodName = "Create" + inExporter.NextUniqueCounter();
            string aCreateParameter = "crvs_" + aRectCreationMethodName;

            // The function is registered under the page number, and its text is then written
            // through the script writer's TextWriter.
            anExportJs.AddFunction(aCreateParameter, inExporter.PageNumber);
            aWriter = anExportJs.Writer;

            // Adds one extra level so the function body sits one tab in; the mIndent-- after the
            // two closing braces undoes it.
            mIndent++;
            IncrementIndent(aWriter, "function " + aCreateParameter + "(cv)");
            WriteLine(aWriter, "var cv = document.getElementById(\"" + aRectCreationMethodName + "\");");
            IncrementIndent(aWriter, "if (cv.getContext)");
            WriteLine(aWriter, "var c = cv.getContext(\"2d\");");

            PathObject<ProxyFactoryT, PathT> aPathObj;

            // Objects are written in list order, each fill before its stroke. Pattern fills and
            // strokes run later, when their image loads, so their painting order depends on load
            // timing.
            for (i = 0; i < mCount; ++i)
            {
                aPathObj = mPathObjs[mStart + i];

                aWriteFill(f, aWriter, aPathObj);
                aWriteStroke(f, aWriter, aPathObj);
            }

            // Closes the getContext check and then the function, matching the two IncrementIndent
            // calls.
            DecrementIndent(aWriter);
            DecrementIndent(aWriter);
            WriteLine(aWriter, String.Empty);
            mIndent--;

            anHtmlWriter.WriteStartElement("canvas");
            anHtmlWriter.WriteAttributeString("id", aRectCreationMethodName);

            // These are copies because screenSize may round the point sizes up to fit a whole
            // pixel count. The style uses the adjusted points, and the width and height attributes
            // use the pixel counts.
            double aWidth = mRect.Width;
            double aHeight = mRect.Height;

            double aScreenWidth = screenSize(ref aWidth);
            double aScreenHeight = screenSize(ref aHeight);

            // Sizes are in CSS points, and the canvas is placed from the page bottom using
            // mRect.Y. mBitmapCounter sets its stacking order.
            anHtmlWriter.WriteAttributeString("style", string.Format("position:absolute;vertical-align:top;left:{0}pt;bottom:{1}pt;width:{2}pt;height:{3}pt;z-index:{4}", UserNumUtils.MakeString(mRect.X), UserNumUtils.MakeString(mRect.Y), UserNumUtils.MakeString(aWidth), UserNumUtils.MakeString(aHeight), UserNumUtils.MakeString(mBitmapCounter)));
            anHtmlWriter.WriteAttributeString("width", UserNumUtils.MakeString(aScreenWidth));
            anHtmlWriter.WriteAttributeString("height", UserNumUtils.MakeString(aScreenHeight));

            // BOom. No other way to do this.
            anHtmlWriter.WriteString(" ");

            anHtmlWriter.WriteFullEndElement();
        }

        /// <summary>
        /// Converts points to CSS pixels: 72 points and 96 pixels per inch give a factor of 4/3, so
        /// 9 pt becomes 12 px.
        /// </summary>
        private static double pdfToScreen(double a)
        {
            return a * 4.0 / 3.0;
        }

        // returns screen#
        private static double screenSize(ref double a)
        {
            // Returns the pixel size rounded up to a whole pixel and, through ref, the point size
            // that exactly fits it. Anything up to 1.5 pt is clamped to 1.5 pt, which is 2 px, so
            // nothing is smaller than 2 pixels. For example, 10 pt is 13.33 px, which rounds to 14
            // px, and a becomes 10.5 pt; 12 pt is exactly 16 px and stays unchanged.
            if (a <= 1.5)
            {
                a = 1.5;

                return 2.0;
            }

            double aPix = a * 4.0 / 3.0;

            double aPix2 = Math.Ceiling(aPix);

            // only adjust if we have to
            if (aPix2 != aPix)
                a = aPix2 * 3.0 / 4.0;

            return aPix2;
        }

        /// <summary>
        /// Writes script for the object's fill, or nothing when it isn't filled. A fill pattern is
        /// drawn from its image file once the image has loaded. Everything from setting fillStyle
        /// through the region's fill call goes inside the image's onload handler, which the closing
        /// DecrementIndent ends.
        /// </summary>
        private void aWriteFill(ProxyFactoryT a, TextWriter aWriter, PathObject<ProxyFactoryT, PathT> aPathObj)
        {
            if (!aPathObj.Filled)
                return;

            if (aPathObj.FillPattern != null)
            {
                HTMLImage image = (HTMLImage)aPathObj.FillPattern;

                WriteLine(aWriter, "c.globalAlpha = 1;");

                // Backslashes become forward slashes so a Windows resource path works as a URL
                // path.
                WriteLine(aWriter, String.Format("var imgP = new Image(); imgP.src = '{0}/{1}';", mResourceFolder.Replace("\\", "/"), image.File));

                IncrementIndent(aWriter, "imgP.onload = function()");
                WriteLine(aWriter, "var imgP = this;");

                // Gives the image size in pixels; the comparison below chooses between using the
                // image directly as the tile and redrawing it into an offscreen canvas.
                double aWidth = pdfToScreen(image.Width);
                double aHeight = pdfToScreen(image.Height);

                if (aWidth != image.Width || aHeight != image.Height || image.ViewX != 0 || image.ViewY != 0 || image.ViewWidth != 0 || image.ViewHeight != 0)
                {
                    // The offscreen canvas covers the image plus the extra view extent, rounded up
                    // to whole pixels by screenSize. The image is drawn into it at the scaled view
                    // offset with its scaled size, so each repeated tile has that size and offset.
                    double aViewWidth = image.Width + image.ViewWidth;
                    double aViewHeight = image.Height + image.ViewHeight;

                    WriteLine(aWriter, "var canvasP = document.createElement('canvas');");
                    WriteLine(aWriter, String.Format("canvasP.width = {0};", UserNumUtils.MakeString(screenSize(ref aViewWidth))));
                    WriteLine(aWriter, String.Format("canvasP.height = {0};", UserNumUtils.MakeString(screenSize(ref aViewHeight))));
                    WriteLine(aWriter, "var ctxP = canvasP.getContext('2d');");

                    string aWidthString = UserNumUtils.MakeString(aWidth);
                    string aHeightString = UserNumUtils.MakeString(aHeight);

                    if (image.ViewX != 0 || image.ViewY != 0 || image.ViewWidth != 0 || image.ViewHeight != 0)
                        WriteLine(aWriter, String.Format("ctxP.drawImage(imgP, {0}, {1}, {2}, {3});", UserNumUtils.MakeString(pdfToScreen(image.ViewX)), UserNumUtils.MakeString(pdfToScreen(image.ViewY)), aWidthString, aHeightString));
                    else
                        WriteLine(aWriter, String.Format("ctxP.drawImage(imgP, 0, 0, {0}, {1});", aWidthString, aHeightString));

                    WriteLine(aWriter, "var ptrnView = canvasP;");
                }
                else
                    WriteLine(aWriter, "var ptrnView = imgP;");

                WriteLine(aWriter, "c.fillStyle = c.createPattern(ptrnView, 'repeat');");
                // Passing true, false means fill only; the call sits inside onload so it runs
                // after the pattern exists.
                a.HTMLCanvasWriteRegion(this, aWriter, aPathObj, true, false);

                DecrementIndent(aWriter);

                return;
            }

            // For a solid fill, the colour channels and the object's opacity go into one rgb
            // string.
            Argb aColor = aPathObj.FillColor.Value;
            WriteLine(aWriter, string.Format("c.fillStyle = \"rgb({0},{1},{2},{3})\";", UserNumUtils.MakeString(aColor.R), UserNumUtils.MakeString(aColor.G), UserNumUtils.MakeString(aColor.B), UserNumUtils.MakeString(aPathObj.Opacity)));
            a.HTMLCanvasWriteRegion(this, aWriter, aPathObj, true, false);
        }

        /// <summary>
        /// Writes script for the outline, or nothing when the object isn't stroked. Line settings
        /// are written only when StrokeInfo exists; otherwise the context keeps whatever an earlier
        /// object set.
        /// </summary>
        private void aWriteStroke(ProxyFactoryT a, TextWriter aWriter, PathObject<ProxyFactoryT, PathT> aPathObj)
        {
            if (!aPathObj.Stroked)
                return;

            Exporters.StrokeInfo aStrokeInfo = aPathObj.StrokeInfo;

            if (aStrokeInfo != null)
            {
                WriteLine(aWriter, string.Format("c.lineWidth = {0};", UserNumUtils.MakeString(pdfToScreen(aPathObj.LineWidth))));
                WriteLine(aWriter, string.Format("c.lineCap = \"{0}\";", aGetLineCap(aPathObj)));
                WriteLine(aWriter, string.Format("c.lineJoin = \"{0}\";", aGetLineJoin(aPathObj)));
                // The miter limit gets the same 4/3 scaling as the line width.
                WriteLine(aWriter, string.Format("c.miterLimit = {0};", UserNumUtils.MakeString(pdfToScreen(aStrokeInfo.MiterLimit))));
            }

            // Unlike fills, a stroke pattern always uses the loaded image directly as the tile,
            // with no offscreen canvas or view adjustments.
            if (aPathObj.StrokePattern != null)
            {
                HTMLImage image = (HTMLImage)aPathObj.StrokePattern;

                WriteLine(aWriter, "c.globalAlpha = 1;");

                WriteLine(aWriter, String.Format("var imgP = new Image(); imgP.src = '{0}/{1}';", mResourceFolder.Replace("\\", "/"), image.File));

                IncrementIndent(aWriter, "imgP.onload = function()");
                WriteLine(aWriter, "var imgP = this;");
                WriteLine(aWriter, "var ptrnView = imgP;");

                WriteLine(aWriter, "c.strokeStyle = c.createPattern(ptrnView, 'repeat');");

                // Passing false, true means stroke only, run inside the onload handler.
                a.HTMLCanvasWriteRegion(this, aWriter, aPathObj, false, true);

                DecrementIndent(aWriter);

                return;
            }

            Argb aColor = aPathObj.StrokeColor.Value;
            WriteLine(aWriter, string.Format("c.strokeStyle = \"rgb({0},{1},{2},{3})\";", UserNumUtils.MakeString(aColor.R), UserNumUtils.MakeString(aColor.G), UserNumUtils.MakeString(aColor.B), UserNumUtils.MakeString(aPathObj.Opacity)));
            a.HTMLCanvasWriteRegion(this, aWriter, aPathObj, false, true);
        }

        /// <summary>
        /// Maps the stroke's cap to its canvas name, and any value other than the three listed
        /// falls back to butt. StrokeInfo is dereferenced, so this must only be called when it is
        /// present, as aWriteStroke ensures.
        /// </summary>
        private static string aGetLineCap(PathObject<ProxyFactoryT, PathT> aPathObj)
        {
            switch (aPathObj.StrokeInfo.LineCap)
            {
                case Exporters.PathObject.LineCapType.Butt: return "butt";
                case Exporters.PathObject.LineCapType.Square: return "square";
                case Exporters.PathObject.LineCapType.Round: return "round";
            }

            return "butt";
        }

        /// <summary>
        /// Same mapping for joins, with miter as the fallback.
        /// </summary>
        private static string aGetLineJoin(PathObject<ProxyFactoryT, PathT> aPathObj)
        {
            switch (aPathObj.StrokeInfo.LineJoin)
            {
                case Exporters.PathObject.LineJoinType.Bevel: return "bevel";
                case Exporters.PathObject.LineJoinType.Miter: return "miter";
                case Exporters.PathObject.LineJoinType.Round: return "round";
            }

            return "miter";
        }

        /// <summary>
        /// Writes one object's geometry as canvas path calls, then fills and/or strokes it. Every
        /// point is shifted by the offset of the object's rectangle from the canvas rectangle and
        /// then scaled to pixels. For example, canvas X 100, object X 120 and a point at X 5 give
        /// (20 + 5) * 4/3 = 33.33 px. The type parameters let the media factory supply figures,
        /// segments and points of whatever concrete types the geometry uses.
        /// </summary>
        public void WriteRegion<
            FactoryT, 
            FigureT, 
            SegmentT, 
            LineSegmentT, 
            PolyLineSegmentT, 
            BezierSegmentT, 
            PolyBezierSegmentT, 
            QuadraticBezierSegmentT, 
            PolyQuadraticBezierSegmentT, 
            ArcSegmentT, 
            FigureListT, 
            SegmentListT, 
            PointListT>(
            ProxyFactoryT fProxy, 
            TextWriter inWriter, 
            PathObject<ProxyFactoryT, PathT> inPathObj, 
            bool fill, 
            bool stroke)
            where FigureListT : IList<FigureT> 
            where SegmentListT : IList<SegmentT>
            where PointListT : IList<FlashEngine.PointD>
            where FactoryT : 
                IMediaFactory<
                    PathT, 
                    FigureT, 
                    SegmentT, 
                    LineSegmentT, 
                    PolyLineSegmentT, 
                    BezierSegmentT, 
                    PolyBezierSegmentT, 
                    QuadraticBezierSegmentT, 
                    PolyQuadraticBezierSegmentT, 
                    ArcSegmentT, 
                    FigureListT,
                    SegmentListT,
                    PointListT>, 
                new()
        {
            // Starts a fresh path so subpaths from earlier objects are not filled or stroked
            // again.
            WriteLine(inWriter, "c.beginPath();");

            FactoryT aFactory = new FactoryT();

            // Determine transform and writes path statements...
            double xOff = inPathObj.Rect.X - mRect.X;
            double yOff = inPathObj.Rect.Y - mRect.Y;

            // Each figure becomes one subpath, starting with moveTo at its start point.
            FigureListT anFigures = aFactory.GetFigures(inPathObj.Geometry.Geometry);

            foreach (FigureT anFigure in anFigures)
            {
                FlashEngine.PointD aPos = aFactory.GetStartPoint(anFigure);

                WriteLine(inWriter, string.Format("c.moveTo({0},{1});", UserNumUtils.MakeString(pdfToScreen(xOff + aPos.X)), UserNumUtils.MakeString(pdfToScreen(yOff + aPos.Y))));

                SegmentListT aSegments = aFactory.GetSegments(anFigures, anFigure);
                foreach (SegmentT aSegment in aSegments)
                {
                    LineSegmentT aLineSegment;
                    BezierSegmentT aBezierSegment;
                    PolyLineSegmentT aPolyLineSegment;
                    PolyBezierSegmentT aPolyBezierSegment;

                    // Segment kinds are tried in turn. Only lines, cubic Béziers and their poly
                    // forms are drawn; any other kind, such as a quadratic or arc segment, throws.
                    if (aFactory.IsLineSegment(aSegment, out aLineSegment))
                    {
                        FlashEngine.PointD aPoint = aFactory.GetPoint(aLineSegment);
                        WriteLine(inWriter, string.Format("c.lineTo({0},{1});", UserNumUtils.MakeString(pdfToScreen(xOff + aPoint.X)), UserNumUtils.MakeString(pdfToScreen(yOff + aPoint.Y))));
                    }
                    else if (aFactory.IsBezierSegment(aSegment, out aBezierSegment))
                    {
                        FlashEngine.PointD aPoint1 = aFactory.GetPoint1(aBezierSegment);
                        FlashEngine.PointD aPoint2 = aFactory.GetPoint2(aBezierSegment);
                        FlashEngine.PointD aPoint3 = aFactory.GetPoint3(aBezierSegment);
                        WriteLine(inWriter, string.Format("c.bezierCurveTo({0},{1},{2},{3},{4},{5});", UserNumUtils.MakeString(pdfToScreen(xOff + aPoint1.X)), UserNumUtils.MakeString(pdfToScreen(yOff + aPoint1.Y)), UserNumUtils.MakeString(pdfToScreen(xOff + aPoint2.X)), UserNumUtils.MakeString(pdfToScreen(yOff + aPoint2.Y)), UserNumUtils.MakeString(pdfToScreen(xOff + aPoint3.X)), UserNumUtils.MakeString(pdfToScreen(yOff + aPoint3.Y))));
                    }
                    else if (aFactory.IsPolyLineSegment(aSegment, out aPolyLineSegment))
                    {
                        PointListT aPoints = aFactory.GetPoints(aSegments, aPolyLineSegment);
                        foreach (FlashEngine.PointD aPoint4 in aPoints)
                            WriteLine(inWriter, string.Format("c.lineTo({0},{1});", UserNumUtils.MakeString(pdfToScreen(xOff + aPoint4.X)), UserNumUtils.MakeString(pdfToScreen(yOff + +aPoint4.Y))));
                    }
                    else if (aFactory.IsPolyBezierSegment(aSegment, out aPolyBezierSegment))
                    {
                        PointListT aPoints = aFactory.GetPoints(aSegments, aPolyBezierSegment);
                        // Points come in threes per curve, two control points and then the end
                        // point, so the count is expected to be a multiple of three.
                        for (int i = 0; i < aPoints.Count; i += 3)
                        {
                            FlashEngine.PointD aPoint1 = aPoints[i];
                            FlashEngine.PointD aPoint2 = aPoints[i + 1];
                            FlashEngine.PointD aPoint3 = aPoints[i + 2];
                            WriteLine(inWriter, string.Format("c.bezierCurveTo({0},{1},{2},{3},{4},{5});", UserNumUtils.MakeString(pdfToScreen(xOff + aPoint1.X)), UserNumUtils.MakeString(pdfToScreen(yOff + aPoint1.Y)), UserNumUtils.MakeString(pdfToScreen(xOff + aPoint2.X)), UserNumUtils.MakeString(pdfToScreen(yOff + aPoint2.Y)), UserNumUtils.MakeString(pdfToScreen(xOff + aPoint3.X)), UserNumUtils.MakeString(pdfToScreen(yOff + aPoint3.Y))));
                        }
                    }
                    else
                        throw new InvalidOperationException("Unreachable");
                }

                // Closed figures get closePath so the last point joins back to the start before
                // the fill or stroke.
                if (aFactory.GetIsClosed(anFigure))
                    WriteLine(inWriter, "c.closePath();");
            }

            // The evenodd argument selects the even-odd rule; plain fill() uses nonzero.
            if (fill)
                WriteLine(inWriter, (inPathObj.EvenOdd ? "c.fill(\"evenodd\");" : "c.fill();"));
            if (stroke)
                WriteLine(inWriter, "c.stroke();");
        }

        /// <summary>
        /// Writes the opening line with a brace at the current level, then indents what follows.
        /// </summary>
        private void IncrementIndent(TextWriter inWriter, string inLine)
        {
            WriteLine(inWriter, inLine + " {");
            mIndent++;
        }

        /// <summary>
        /// Outdents first so the closing brace lines up with its opening line.
        /// </summary>
        private void DecrementIndent(TextWriter inWriter)
        {
            mIndent--;
            WriteLine(inWriter, "}");
        }

        private void WriteLine(TextWriter inWriter, string inLine)
        {
            for (int i = 0; i < mIndent; ++i)
                inWriter.Write('\t');

            inWriter.WriteLine(inLine);
        }

        /// <summary>
        /// Holds the current tab depth of the generated script, shared by all the writing helpers.
        /// </summary>
        private int mIndent;
        /// <summary>
        /// The path objects are read from index mStart for mCount entries.
        /// </summary>
        private IList<PathObject<ProxyFactoryT, PathT>> mPathObjs;
        private int mStart;
        private int mCount;
        /// <summary>
        /// Holds the union of the objects' rectangles, which gives the canvas position and size and
        /// the origin for path offsets.
        /// </summary>
        private FlashEngine.RectD mRect;
        private uint mBitmapCounter;
        private string mResourceFolder;
    }
}
