/*
 * Turns a clip path's command string into a GraphicsPath and, when the shape is an axis-aligned
 * rectangle, into a plain bounding rectangle as well. The GraphicsPath getter parses lazily on
 * first use once SvgToPdfTransform is set. It applies the optional Transform attribute and then
 * the SVG-to-PDF transform to each point, and scales coordinates by Scale. The same step runs
 * ParsePathRect on the result, so GraphicsRect only has to touch GraphicsPath and read the cached
 * rectangle. ClipState reads both to decide point visibility.
 */
#region Using directives

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Internal.MIRINOR.Drawing;

#endregion Using directives

namespace WebAlvetor.ABCpdf13.Operations
{
    internal sealed class ClipPath
    {
        public PageContents PageContents;
        public int PageID;
        public XTransform SvgToPdfTransform;

        public string ID;
        public string Path;
        public string Transform;
        /// <summary>
        /// Factor applied to every coordinate added to the path, so point tests against it must
        /// scale by the same amount; e.g. (1.5, 2) is stored as (150, 200).
        /// </summary>
        public const double Scale = 100.0;


        /// <summary>
        /// Filled together by the GraphicsPath getter; _gr stays null when the path is not a simple
        /// rectangle.
        /// </summary>
        private GraphicsPath _gp;
        private RectV? _gr;


        public ClipPath()
        {
        }


        public GraphicsPath GraphicsPath
        {
            get
            {
                // Parsing waits until SvgToPdfTransform is set; until then, or while parsing
                // yields null for an empty Path, each access returns null and tries again.
                if (_gp == null && SvgToPdfTransform != null)
                {
                    _gp = ParsePathData(this.Path, true, SvgToPdfTransform, this.Transform);
                    _gr = _gp != null ? ParsePathRect(_gp) : null;
                }
                return _gp;
            }
        }


        public RectV? GraphicsRect
        {
            get
            {
                // Reading GraphicsPath forces the lazy parse that also fills _gr.
                var _ = this.GraphicsPath;
                return _gr;
            }
        }
#region Parse

        /// <summary>
        /// Reads only the uppercase commands M, L, C and Z, and parses the text between one command
        /// letter and the next as that command's points. Returns null for a null or empty string,
        /// otherwise a path that may hold no segments.
        /// </summary>
        private static GraphicsPath ParsePathData(
            string d,
            bool includeClosing,
            XTransform xform,
            string transform)
        {
            GraphicsPath p = null;
            if (d != null && d.Length > 0)
            {
                int i = 0;
                int idx;
                const string tokens = "MLCZ";
                var last = new PointV();
                var inFigure = false;
                // A transform attribute is applied only when its matrix is not identity, which
                // saves a multiply per point.
                var transformAtt = string.IsNullOrEmpty(transform) ? null :
                    new TransformAttribute(transform);
                var requiresTransform =
                    transformAtt != null &&
                    !transformAtt.Matrix.IsIdentity;
                var mat = requiresTransform ? transformAtt.Matrix : null;
                p = new GraphicsPath();
                while (i < d.Length)
                {
                    idx = i < d.Length ? d.IndexOfAny(tokens.ToCharArray(), i) : -1;
                    if (idx < 0)
                        break;
                    // Parameters run up to the next command letter or the end of the string; e.g.
                    // in "M1 2L3 4" the M command gets "1 2".
                    var endIdx = idx + 1 < d.Length ? d.IndexOfAny(tokens.ToCharArray(), idx + 1) : -1;
                    if (endIdx < 0)
                        endIdx = d.Length;
                    var pts = DrawingUtils.StringParamToPointVArray(
                        endIdx > idx ? d.Substring(idx + 1, endIdx - idx - 1) : string.Empty);
                    if (pts.Length > 0)
                    {
                        // The element's own transform comes before the SVG-to-PDF transform, so
                        // points end in PDF space; scaling by Scale happens later, as they are
                        // added.
                        if (mat != null)
                            DrawingUtils.TransformPoints(mat, pts);
                        if (xform != null)
                        {
                            DrawingUtils.TransformPoints(xform.mTrans, pts);
                            // Keeps xform reachable until after its mTrans has been used.
                            GC.KeepAlive(xform);
                        }
                    }
                    switch (d[idx])
                    {
                        case 'M':
                            {
                                // A move after drawn segments starts a new figure and leaves the
                                // previous one open; the move itself adds nothing and only sets
                                // the pen position.
                                if (inFigure)
                                    p.StartFigure();
                                last = pts[0];
                                inFigure = false;  // end figure on next
                            }
                            break;
                        case 'L':
                            {
                                // Draws from the previous pen position so the figure stays
                                // continuous; last holds unscaled points, which are scaled at each
                                // use.
                                p.AddLine(
                                    DrawingUtils.Scale(last, Scale),
                                    DrawingUtils.Scale(pts[0], Scale));
                                last = pts[0];
                                inFigure = true;  // started a figure
                            }
                            break;
                        case 'C':
                            {
                                p.AddBezier(
                                    DrawingUtils.Scale(last, Scale),
                                    DrawingUtils.Scale(pts[0], Scale),
                                    DrawingUtils.Scale(pts[1], Scale),
                                    DrawingUtils.Scale(pts[2], Scale));
                                // The third point is the curve's end and becomes the next start.
                                last = pts[2];
                                inFigure = true;  // started a figure
                            }
                            break;
                        case 'Z':
                            {
                                // Closing is skipped when nothing has been drawn since the last
                                // move or close.
                                if (inFigure)
                                    p.CloseFigure();
                                inFigure = false;
                            }
                            break;
                    }

                    // Continues from the next command letter, or ends the loop at the string's
                    // end.
                    i = endIdx > idx ? endIdx : idx + 1;
                }
                // With includeClosing, a figure left open at the end is closed as though a
                // trailing Z were present.
                if (includeClosing && inFigure)
                    p.CloseFigure();
            }
            return p;
        }

        /// <summary>
        /// Edge directions in cyclic order: a clockwise walk steps to the next value, with Bottom
        /// wrapping to Left, and a counter-clockwise walk steps to the previous one.
        /// </summary>
        private enum Side
        {
            Left = 0,
            Top = 1,
            Right = 2,
            Bottom = 3
        }
        /// <summary>
        /// Returns the bounds when the path is one closed figure of axis-aligned lines that always
        /// turn the same way, otherwise null. For (0,0),(10,0),(10,10),(0,10) closed, the edges
        /// classify as Left, Top, Right, Bottom. Each is a clockwise step, giving lineCount 5 and
        /// the rectangle (0,0,10,10).
        /// </summary>
        private static RectV? ParsePathRect(GraphicsPath gp)
        {
            // Four corners are the minimum; up to ten points allows extra collinear or repeated
            // points along the edges.
            if (gp.PointCount < 4 ||
                gp.PointCount > 6 + 4)
                return null;
            // create a list including the closing point
            var eps = WebAlvetor.ABCpdf13.Atoms.PDFLimits.Epsilon;
            var ptList = new List<PointV>(gp.PointCount + 1);
            int ptIdx;
            for (ptIdx = 0; ptIdx < gp.PointCount; ptIdx++)
            {
                // The low three bits hold the point type, 0 for the start and 1 for a line, so any
                // curve rejects the shape; the last point must also carry the 0x80 close flag.
                var pathType = gp.PathTypes[ptIdx] & 0x7;
                if (ptIdx == 0 && pathType != 0x0)  // MoveTo.
                    return null;
                if (ptIdx > 0 && pathType != 0x1)  // LineTo.
                    return null;
                if (ptIdx == gp.PointCount - 1 &&
                    (gp.PathTypes[ptIdx] & 0x80) == 0)  // CloseFigure.
                    return null;
                ptList.Add(gp.PathPoints[ptIdx]);
            }
            // Repeating the first point adds the closing edge back to the start.
            ptList.Add(gp.PathPoints[0]);
            Side? la = null;
            int lineCount = 0;
            double xMin = double.MaxValue,
                yMin = double.MaxValue,
                xMax = double.MinValue,
                yMax = double.MinValue;
            bool? isCW = null;
            for (ptIdx = 0; ptIdx < ptList.Count; ptIdx++)
            {
                var p = ptList[ptIdx];
                xMin = Math.Min(xMin, p.X);
                xMax = Math.Max(xMax, p.X);
                yMin = Math.Min(yMin, p.Y);
                yMax = Math.Max(yMax, p.Y);
                if (lineCount == 0)
                {
                    // The first point only seeds the bounds; edges begin at the second.
                    lineCount = 1;
                    continue;
                }
                PointV last = ptList[ptIdx - 1];
                // A move shorter than Epsilon along an axis counts as none, so near-duplicate
                // points are skipped and tiny jitter is not read as a diagonal.
                bool horz = Math.Abs(p.X - last.X) >= eps,
                    vert = Math.Abs(p.Y - last.Y) >= eps;
                if (!horz && !vert)
                    continue;
                if (horz && vert)  // diagonal
                    return null;
                // Labels each edge by its direction of travel; later checks use only the order of
                // these labels, not which label goes with which direction.
                Side a = horz ?
                    p.X > last.X ? Side.Left : Side.Right :
                    p.Y < last.Y ? Side.Bottom : Side.Top;
                Side? na = a;
                if (la.HasValue)
                {
                    var ra = (la.Value == Side.Bottom) ?
                        Side.Left : la.Value + 1;
                    var la2 = (la.Value == Side.Left) ?
                        Side.Bottom : la.Value - 1;
                    // The first turn fixes the winding: a step to ra means clockwise and a step to
                    // la2 counter-clockwise. Going straight leaves it unknown, and a reversal
                    // rejects the shape.
                    if (!isCW.HasValue)
                    {
                        if (a == ra)
                            isCW = true;
                        else if (a == la2)
                            isCW = false;
                        else if (a != la)
                            return null;
                    }
                    if (isCW.HasValue)
                    {
                        var aExpected = isCW.Value ? ra : la2;
                        // Each turn in the winding direction counts one more side; a straight
                        // continuation adds nothing, and any other turn rejects the shape.
                        if (a == aExpected)
                            lineCount++;
                        else if (a != la)
                            return null;
                    }
                }
                else
                {
                    // The first real edge counts as side one on top of the starting 1, so
                    // lineCount is the number of sides plus one.
                    lineCount = 2;
                }
                la = na;
            }
            // A rectangle ends with lineCount 5, four sides plus one; a lone point ends at 1 and a
            // straight run at 2, so both are rejected.
            if (lineCount <= 1 ||
                (lineCount % 4) != 1)
                return null;
            // The bounds come from every point visited, including collinear extras.
            return new RectV(xMin, yMin, xMax - xMin, yMax - yMin);
        }
#endregion Parse
    }
}
