/*
 * Places and draws custom line caps at the ends of subpaths. Flush walks Path through
 * CalculatePositions and records a LineCap (position, angle, width) for each start and end cap. It
 * then shortens the path by each cap's base inset before the base class flushes it. Adorn later
 * emits each recorded cap as a transformed fill or stroke path in Content. Caps is filled only by
 * Flush, so Adorn draws nothing until Flush has run; the shared Path field is reused for the cap
 * geometry.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal class LineCapAdorner : DeferredAdorner
    {
        public List<LineCap> Caps = new List<LineCap>();
        public CustomLineCapV StartCap;
        public CustomLineCapV EndCap;
        public RectV StartCapBounds;
        public RectV EndCapBounds;
        public double LineWidth;
        public double Scale;
        /// <summary>
        /// Used as the cap fill color (lowercased) and as the cap stroke color.
        /// </summary>
        private string strokeColor;

        /// <summary>
        /// One cap to draw: which cap, where, at what angle and for what line width.
        /// </summary>
        public struct LineCap
        {
            public CustomLineCapV Cap;
            public PointV Pos;
            public double Angle;
            public double LineWidth;
            public LineCap(CustomLineCapV cap, PointV pos, double angle, double lineWidth)
            {
                this.Cap = cap;
                this.Pos = pos;
                this.Angle = angle;
                this.LineWidth = lineWidth;
            }
            public MatrixV Matrix
            {
                get
                {
                    MatrixV mat = MatrixV.Identity;
                    // Scales cap coordinates by line width times WidthScale, stretching x and
                    // shrinking y by AspectRatio, then rotates by Angle and moves to Pos. For
                    // example, width 2, WidthScale 1 and AspectRatio 1 double the cap geometry.
                    mat.PostScale(this.LineWidth * this.Cap.WidthScale * this.Cap.AspectRatio, this.LineWidth * this.Cap.WidthScale / this.Cap.AspectRatio);
                    mat.PostRotate(this.Angle);
                    mat.PostTranslate(this.Pos.X, this.Pos.Y);
                    return mat;
                }
            }
        }
        public LineCapAdorner(Content content, CustomLineCapV startCap, CustomLineCapV endCap, double lineWidth, string strokeColor, double scale)
            : base(content)
        {
            this.StartCap = startCap;
            this.EndCap = endCap;
            // A null cap leaves its bounds at the default value.
            this.StartCapBounds = startCap?.GetBounds(lineWidth) ?? default;
            this.EndCapBounds = endCap?.GetBounds(lineWidth) ?? default;
            this.LineWidth = lineWidth;
            this.Scale = scale;
            this.strokeColor = strokeColor;
            this.Caps = new List<LineCap>();
        }
        public override void Flush()
        {
            // Positions are found and the path truncated before the base flush writes it, so the
            // written line already excludes each cap's inset.
            this.CalculatePositions();
            base.Flush();
        }
        public override void Adorn()
        {
            this.DrawCaps();
            base.Flush();
        }

        void CalculatePositions()
        {
            // Index of the current subpath's Start point, or -1 when no open subpath is being
            // tracked.
            int outline = -1;
            GraphicsPathItem item = new GraphicsPathItem(this.Path);
            do
            {
                if (item.Type == GraphicsPathV.PointType.Start)
                {
                    if (outline >= 0)
                    {
                        // A new Start ends the previous subpath at the point just before it.
                        this.CalculateOutlinePositions(outline, item.Pos - 1);
                    }
                    outline = item.Pos;
                }
                else if (item.IsClosed)
                {
                    // A closed figure gets caps only when its closing segment is a line directly
                    // after its Start, i.e. a single closed line; other closed figures get none,
                    // and tracking resets.
                    bool isStart = false;
                    if (item.Type == GraphicsPathV.PointType.Line && item.MovePrev())
                    {
                        isStart = item.Type == GraphicsPathV.PointType.Start;
                        item.MoveNext();
                    }
                    if (isStart && outline >= 0)
                    {
                        this.CalculateOutlinePositions(outline, item.Pos);
                    }
                    outline = -1;
                }
            } while (item.MoveNext());
            // The last subpath still open after the walk ends one before the final position.
            if (outline >= 0)
            {
                this.CalculateOutlinePositions(outline, item.Pos - 1);
            }
        }
        void CalculateOutlinePositions(int outlineFirst, int outlineLast)
        {
            GraphicsPathItem item = new GraphicsPathItem(this.Path, outlineFirst, outlineFirst, outlineLast);
            // A range with no segment gets no caps.
            if (!item.MoveNext())
            {
                return;
            }
            if (this.StartCap != null && this.StartCap.HasSize)
            {
                PointV fakeEnd = item.Pt1;
                // The radius is the cap's farthest x extent from 0, e.g. bounds X -3 and Width 5
                // give max(3, 2) = 3, then scaled.
                double width = Math.Max(Math.Abs(this.StartCapBounds.X), Math.Abs(this.StartCapBounds.X + this.StartCapBounds.Width));
                PointV end = GetEndPoint(item, fakeEnd, width * this.Scale, GraphicsPathItem.Location.Start);
                // The angle points from where the path leaves the circle toward the endpoint, i.e.
                // outward along the path's end.
                double angle = Math.Atan2(fakeEnd.Y - end.Y, fakeEnd.X - end.X);
                this.Caps.Add(new LineCap(this.StartCap, fakeEnd, angle, this.LineWidth));
            }
            if (this.EndCap != null && this.EndCap.HasSize)
            {
                item.Move(GraphicsPathItem.Location.End);
                PointV fakeEnd = item.Pt2;
                double width = Math.Max(Math.Abs(this.EndCapBounds.X), Math.Abs(this.EndCapBounds.X + this.EndCapBounds.Width));
                PointV end = GetEndPoint(item, fakeEnd, width * this.Scale, GraphicsPathItem.Location.End);
                double angle = Math.Atan2(fakeEnd.Y - end.Y, fakeEnd.X - end.X);
                this.Caps.Add(new LineCap(this.EndCap, fakeEnd, angle, this.LineWidth));
            }
            // Truncation runs only after both caps are recorded, because it moves Pt1 and Pt2,
            // which the positions above were read from.
            if (this.StartCap != null && this.StartCap.HasSize)
            {
                // The inset is scaled like the cap matrix's x axis, e.g. BaseInset 1, line width
                // 2, WidthScale 1, AspectRatio 1 and Scale 1 give 2.
                double radius = this.StartCap.BaseInset * this.LineWidth * this.StartCap.WidthScale * this.StartCap.AspectRatio * this.Scale;
                // A zero inset leaves the path unchanged.
                if (!ExMath.DoubleIsZero(radius))
                {
                    item.Move(GraphicsPathItem.Location.Start);
                    item.MoveNext();
                    Truncate(item, item.Pt1, radius, GraphicsPathItem.Location.Start);
                }
            }
            if (this.EndCap != null && this.EndCap.HasSize)
            {
                double radius = this.EndCap.BaseInset * this.LineWidth * this.EndCap.WidthScale * this.EndCap.AspectRatio * this.Scale;
                if (!ExMath.DoubleIsZero(radius))
                {
                    item.Move(GraphicsPathItem.Location.End);
                    Truncate(item, item.Pt2, radius, GraphicsPathItem.Location.End);
                }
            }
        }

        /// <summary>
        /// Walks segments inward from the chosen end: forward from the start, backward from the
        /// end. It stops at the first segment that crosses the circle around fakeEnd and returns
        /// the crossing point. If no segment crosses, it returns the far point of the last segment
        /// visited.
        /// </summary>
        PointV GetEndPoint(GraphicsPathItem item, PointV fakeEnd, double radius, GraphicsPathItem.Location first)
        {
            item.Move(first);
            if (first == GraphicsPathItem.Location.Start)
            {
                item.MoveNext();
            }
            PointV end = fakeEnd;
            Circle circle = new Circle(fakeEnd.X, fakeEnd.Y, radius);
            int delta = first == GraphicsPathItem.Location.Start ? 1 : -1;
            do
            {
                // Defaults to the segment's far point, so the farthest point reached is kept when
                // nothing crosses.
                end = delta > 0 ? item.Pt2 : item.Pt1;
                bool containsFirst = circle.Contains(item.Pt1);
                bool containsSecond = circle.Contains(item.Pt2);
                if (containsFirst != containsSecond)
                {
                    if (item.IsLine)
                    {
                        PointV? pt0 = null;
                        PointV? pt1 = null;
                        circle.Intersection(item.Pt1, item.Pt2, ref pt0, ref pt1);
                        end = pt0.Value;
                    }
                    if (item.IsBezier)
                    {
                        Bezier bezier = new Bezier(item.Pt1, item.Ctl0, item.Ctl1, item.Pt2);
                        var pt = circle.Intersection(bezier, first == GraphicsPathItem.Location.Start, 0.001);
                        // If the curve search finds no crossing, the far point stays.
                        end = pt ?? end;
                    }
                    break;
                }
            } while (item.Move(delta) == delta);
            return end;
        }
        /// <summary>
        /// Cuts the path where it first leaves the circle around the end. Segments wholly inside
        /// are collapsed onto the cut point. The crossing line gets its near endpoint moved to the
        /// crossing, or the crossing curve is split. Walking stops at the first segment wholly
        /// outside.
        /// </summary>
        void Truncate(GraphicsPathItem item, PointV fakeEnd, double radius, GraphicsPathItem.Location first)
        {
            item.Move(first);
            if (first == GraphicsPathItem.Location.Start)
            {
                item.MoveNext();
            }
            int delta = first == GraphicsPathItem.Location.Start ? 1 : -1;
            int startPos = item.Pos;
            PointV? lineEnd = null;
            Circle circle = new Circle(fakeEnd.X, fakeEnd.Y, radius);
            do
            {
                bool containsFirst = circle.Contains(item.Pt1);
                bool containsSecond = circle.Contains(item.Pt2);
                if (!containsFirst && !containsSecond)
                {
                    // A segment wholly outside means nothing further needs cutting.
                    break;
                }
                if (containsFirst != containsSecond)
                {
                    if (item.IsLine)
                    {
                        PointV? pt0 = null;
                        PointV? pt1 = null;
                        circle.Intersection(item.Pt1, item.Pt2, ref pt0, ref pt1);
                        if (pt0 != null)
                        {
                            lineEnd = pt0;
                            if (first == GraphicsPathItem.Location.Start)
                            {
                                item.Pt1 = pt0.Value;
                            }
                            else
                            {
                                item.Pt2 = pt0.Value;
                            }
                        }
                    }
                    if (item.IsBezier)
                    {
                        Bezier bezier = new Bezier(item.Pt1, item.Ctl0, item.Ctl1, item.Pt2);
                        var t = circle.IntersectionT(bezier, first == GraphicsPathItem.Location.Start, 0.001);
                        if (t != null)
                        {
                            var split = bezier.SplitAt(t.Value);
                            // Keeps the piece away from the cap: the part after t at the start,
                            // the part before t at the end.
                            var second = first == GraphicsPathItem.Location.Start ? split.Item2 : split.Item1;
                            item.Pt1 = second.Start;
                            item.Ctl0 = second.Ctrl0;
                            item.Ctl1 = second.Ctrl1;
                            item.Pt2 = second.End;
                            lineEnd = first == GraphicsPathItem.Location.Start ? second.Start : second.End;
                        }
                    }
                    break;
                }
            } while (item.Move(delta) == delta);
            // Clears the visited segments up to but not including the stop position, collapsing
            // them onto the cut point, whether a line or a curve was cut.
            int endPos = item.Pos;
            item.Pos = startPos;
            while (item.Pos != endPos)
            {
                item.Clear(lineEnd.GetValueOrDefault());
                item.Move(delta);
            }
        }
        void DrawCaps()
        {
            if (this.Content == null)
            {
                return;
            }
            foreach (var cap in this.Caps)
            {
                this.Content.SaveState();
                MatrixV matrix = cap.Matrix;
                this.Content.ConcatMatrix(ref matrix);
                int command = 0;
                if (cap.Cap.FillPath != null)
                {
                    this.Content.Fill(strokeColor.ToLowerInvariant());
                    // The cap's fill path is appended to the shared Path and written out by
                    // base.Flush before the fill operator; command is threaded through both fill
                    // and stroke.
                    cap.Cap.FillPath.AddTo(ref command, ref this.Path);
                    base.Flush();
                    this.Content.Fill();
                }
                if (cap.Cap.StrokePath != null)
                {
                    this.Content.Stroke(strokeColor);
                    // Width 1 in cap space, which the cap matrix scales to the line width times
                    // WidthScale.
                    this.Content.SetLineWidth(1.0);
                    if (cap.Cap.StrokeJoin != null)
                    {
                        StrokeStyleV.ToPdfLineJoin(cap.Cap.StrokeJoin.Value, out PdfLineJoin pdfJoin);
                        this.Content.SetLineJoin(pdfJoin);
                        if (pdfJoin == PdfLineJoin.Mitre && cap.Cap.MiterLimit != null)
                        {
                            double miterLimit = cap.Cap.MiterLimit.Value;
                            // Limits at or below 1 are written as 1; larger ones go through
                            // Content.QuantizeNum.
                            double limit = miterLimit > 1 ? Content.QuantizeNum(miterLimit) : 1;
                            this.Content.SetMiterLimit(limit);
                        }
                    }
                    cap.Cap.StrokePath.AddTo(ref command, ref this.Path, true);
                    base.Flush();
                    this.Content.Stroke();
                }
                this.Content.RestoreState();
            }
        }
    }
}
