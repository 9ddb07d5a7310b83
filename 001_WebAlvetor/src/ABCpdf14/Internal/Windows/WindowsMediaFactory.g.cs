using System.Collections.Generic;
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.Windows
{
    internal struct WindowsMediaFactory :
        IMediaFactory<
            System.Windows.Media.PathGeometry,
            System.Windows.Media.PathFigure,
            System.Windows.Media.PathSegment,
            System.Windows.Media.LineSegment,
            System.Windows.Media.PolyLineSegment,
            System.Windows.Media.BezierSegment,
            System.Windows.Media.PolyBezierSegment,
            System.Windows.Media.QuadraticBezierSegment,
            System.Windows.Media.PolyQuadraticBezierSegment,
            System.Windows.Media.ArcSegment,
            System.Windows.Media.PathFigureCollection,
            System.Windows.Media.PathSegmentCollection,
            ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory>>,
        IConvertFactory<PointD, System.Windows.Point>
    {
        public static System.Windows.Point ToPoint(PointD v)
        {
            return new System.Windows.Point(v.X, v.Y);
        }
        public static PointD FromPoint(System.Windows.Point v)
        {
            return new PointD(v.X, v.Y);
        }
        public static System.Windows.Size ToSize(SizeD v)
        {
            return new System.Windows.Size(v.Width, v.Height);
        }
        public static SizeD FromSize(System.Windows.Size v)
        {
            return new SizeD(v.Width, v.Height);
        }
        public static System.Windows.Rect ToRect(in RectD v)
        {
            return new System.Windows.Rect(v.X, v.Y, v.Width, v.Height);
        }
        public static RectD FromRect(in System.Windows.Rect v)
        {
            return new RectD(v.X, v.Y, v.Width, v.Height);
        }
        public static System.Windows.Media.FillRule ToFillRule(MediaFillRule v)
        {
            return (System.Windows.Media.FillRule)v;
        }
        public static MediaFillRule FromFillRule(System.Windows.Media.FillRule v)
        {
            return (MediaFillRule)v;
        }
        public static System.Windows.Media.SweepDirection ToSweepDirection(MediaSweepDirection v)
        {
            return (System.Windows.Media.SweepDirection)v;
        }
        public System.Windows.Media.PathGeometry NewPath()
        {
            return new System.Windows.Media.PathGeometry();
        }
        public System.Windows.Media.PathGeometry PathFromRect(RectD rect)
        {
            return new System.Windows.Media.RectangleGeometry(ToRect(rect)).GetFlattenedPathGeometry();
        }
        public bool HasValue(System.Windows.Media.PathGeometry path)
        {
            return path != null;
        }
        public MediaFillRule GetFillRule(System.Windows.Media.PathGeometry path)
        {
            return FromFillRule(path.FillRule);
        }
        public void SetFillRule(System.Windows.Media.PathGeometry path, MediaFillRule v)
        {
            path.FillRule = ToFillRule(v);
        }
        public RectD GetBounds(System.Windows.Media.PathGeometry path)
        {
            return FromRect(path.Bounds);
        }
        public double GetArea(System.Windows.Media.PathGeometry path)
        {
            return path.GetArea();
        }
        public System.Windows.Media.PathGeometry Clone(System.Windows.Media.PathGeometry path)
        {
            return path.Clone();
        }
        public System.Windows.Media.PathGeometry CloneAlloc(System.Windows.Media.PathGeometry path)
        {
            return path.Clone();
        }
        public void SetAlloc(System.Windows.Media.PathFigureCollection figures, int index, System.Windows.Media.PathFigure figure)
        {
            figures[index] = figure;
        }
        public string AppendAbbreviated(System.Windows.Media.PathGeometry path, StringBuilder builder, string prefix)
        {
            int cur = builder.Length;
            if (path.FillRule == System.Windows.Media.FillRule.Nonzero)
            {
                builder.Append(prefix);
                builder.Append("F1");
            }
            System.Windows.Media.PathFigureCollection figs = path.Figures;
            if (figs != null)
            {
                for (int i = 0; i < figs.Count; i++)
                {
                    AppendAbbreviated(figs[i], builder, (builder.Length > cur) ? " " : prefix);
                }
            }
            return null;
        }
        public bool HasFigures(System.Windows.Media.PathGeometry path)
        {
            return path.Figures != null;
        }
        public System.Windows.Media.PathFigureCollection GetFigures(System.Windows.Media.PathGeometry path)
        {
            return path.Figures;
        }
        public System.Windows.Media.PathFigureCollection MakeFigures(System.Windows.Media.PathGeometry path)
        {
            return path.Figures;
        }
        public bool HasValue(System.Windows.Media.PathFigureCollection figures)
        {
            return figures != null;
        }
        public System.Windows.Media.PathGeometry IntersectPaths(System.Windows.Media.PathGeometry path0, System.Windows.Media.PathGeometry path1)
        {
            return System.Windows.Media.Geometry.Combine(path0, path1, System.Windows.Media.GeometryCombineMode.Intersect, null);
        }
        public System.Windows.Media.PathFigure NewFigure()
        {
            return new System.Windows.Media.PathFigure();
        }
        public bool HasValue(System.Windows.Media.PathFigure figure)
        {
            return figure != null;
        }
        public PointD GetStartPoint(System.Windows.Media.PathFigure figure)
        {
            return FromPoint(figure.StartPoint);
        }
        public void SetStartPoint(System.Windows.Media.PathFigure figure, PointD v)
        {
            figure.StartPoint = ToPoint(v);
        }
        public bool GetIsClosed(System.Windows.Media.PathFigure figure)
        {
            return figure.IsClosed;
        }
        public void SetIsClosed(System.Windows.Media.PathFigure figure, bool v)
        {
            figure.IsClosed = v;
        }
        public bool GetIsFilled(System.Windows.Media.PathFigure figure)
        {
            return figure.IsFilled;
        }
        public void SetIsFilled(System.Windows.Media.PathFigure figure, bool v)
        {
            figure.IsFilled = v;
        }
        public System.Windows.Media.PathFigure Clone(System.Windows.Media.PathFigure figure)
        {
            return figure.Clone();
        }
        public System.Windows.Media.PathFigure CloneAlloc(System.Windows.Media.PathFigure figure)
        {
            return figure.Clone();
        }
        public void SetAlloc(System.Windows.Media.PathSegmentCollection segments, int index, System.Windows.Media.PathSegment segment)
        {
            segments[index] = segment;
        }
        public string AppendAbbreviated(System.Windows.Media.PathFigure figure, StringBuilder builder, string prefix)
        {
            builder.Append(prefix);
            builder.Append('M');
            builder.Append(TextUtils.MakeString(FromPoint(figure.StartPoint)));
            System.Windows.Media.PathSegmentCollection segs = figure.Segments;
            if (segs != null)
            {
                for (int i = 0; i < segs.Count; i++)
                {
                    AppendAbbreviated(segs[i], builder, " ");
                }
            }
            if (figure.IsClosed)
            {
                builder.Append('Z');
            }
            return null;
        }
        public bool HasSegments(System.Windows.Media.PathFigure figure)
        {
            return figure.Segments != null;
        }
        public System.Windows.Media.PathSegmentCollection GetSegments(System.Windows.Media.PathFigureCollection figures, System.Windows.Media.PathFigure figure)
        {
            return figure.Segments;
        }
        public System.Windows.Media.PathSegmentCollection MakeSegments(System.Windows.Media.PathFigureCollection figures, System.Windows.Media.PathFigure figure)
        {
            return figure.Segments;
        }
        public bool HasValue(System.Windows.Media.PathSegmentCollection segments)
        {
            return segments != null;
        }
        public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.LineSegment line)
        {
            return line;
        }
        public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.PolyLineSegment lines)
        {
            return lines;
        }
        public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.BezierSegment bezier)
        {
            return bezier;
        }
        public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.PolyBezierSegment beziers)
        {
            return beziers;
        }
        public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.QuadraticBezierSegment bezier2)
        {
            return bezier2;
        }
        public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.PolyQuadraticBezierSegment bezier2s)
        {
            return bezier2s;
        }
        public System.Windows.Media.PathSegment ToSegment(System.Windows.Media.ArcSegment arc)
        {
            return arc;
        }
        public bool IsLineSegment(System.Windows.Media.PathSegment segment, out System.Windows.Media.LineSegment line)
        {
            return (line = segment as System.Windows.Media.LineSegment) != null;
        }
        public bool IsPolyLineSegment(System.Windows.Media.PathSegment segment, out System.Windows.Media.PolyLineSegment lines)
        {
            return (lines = segment as System.Windows.Media.PolyLineSegment) != null;
        }
        public bool IsBezierSegment(System.Windows.Media.PathSegment segment, out System.Windows.Media.BezierSegment bezier)
        {
            return (bezier = segment as System.Windows.Media.BezierSegment) != null;
        }
        public bool IsPolyBezierSegment(System.Windows.Media.PathSegment segment, out System.Windows.Media.PolyBezierSegment beziers)
        {
            return (beziers = segment as System.Windows.Media.PolyBezierSegment) != null;
        }
        public bool IsQuadraticBezierSegment(System.Windows.Media.PathSegment segment, out System.Windows.Media.QuadraticBezierSegment bezier2)
        {
            return (bezier2 = segment as System.Windows.Media.QuadraticBezierSegment) != null;
        }
        public bool IsPolyQuadraticBezierSegment(System.Windows.Media.PathSegment segment, out System.Windows.Media.PolyQuadraticBezierSegment bezier2s)
        {
            return (bezier2s = segment as System.Windows.Media.PolyQuadraticBezierSegment) != null;
        }
        public bool IsArcSegment(System.Windows.Media.PathSegment segment, out System.Windows.Media.ArcSegment arc)
        {
            return (arc = segment as System.Windows.Media.ArcSegment) != null;
        }
        public System.Windows.Media.LineSegment NewLineSegment(PointD pt, bool isStroked)
        {
            return new System.Windows.Media.LineSegment(ToPoint(pt), isStroked);
        }
        public System.Windows.Media.PolyLineSegment NewPolyLineSegment()
        {
            return new System.Windows.Media.PolyLineSegment();
        }
        public System.Windows.Media.BezierSegment NewBezierSegment(PointD pt1, PointD pt2, PointD pt3, bool isStroked)
        {
            return new System.Windows.Media.BezierSegment(ToPoint(pt1), ToPoint(pt2), ToPoint(pt3), isStroked);
        }
        public System.Windows.Media.PolyBezierSegment NewPolyBezierSegment()
        {
            return new System.Windows.Media.PolyBezierSegment();
        }
        public System.Windows.Media.QuadraticBezierSegment NewQuadraticBezierSegment(PointD pt1, PointD pt2, bool isStroked)
        {
            return new System.Windows.Media.QuadraticBezierSegment(ToPoint(pt1), ToPoint(pt2), isStroked);
        }
        public System.Windows.Media.PolyQuadraticBezierSegment NewPolyQuadraticBezierSegment()
        {
            return new System.Windows.Media.PolyQuadraticBezierSegment();
        }
        public System.Windows.Media.ArcSegment NewArcSegment(PointD pt, SizeD size, double rotationAngle, bool isLargeArc, MediaSweepDirection sweepDirection, bool isStroked)
        {
            return new System.Windows.Media.ArcSegment(ToPoint(pt), ToSize(size), rotationAngle, isLargeArc, ToSweepDirection(sweepDirection), isStroked);
        }
        public System.Windows.Media.PathSegment Clone(System.Windows.Media.PathSegment segment)
        {
            return segment.Clone();
        }
        public System.Windows.Media.LineSegment Clone(System.Windows.Media.LineSegment line)
        {
            return line.Clone();
        }
        public System.Windows.Media.PolyLineSegment Clone(System.Windows.Media.PolyLineSegment lines)
        {
            return lines.Clone();
        }
        public System.Windows.Media.BezierSegment Clone(System.Windows.Media.BezierSegment bezier)
        {
            return bezier.Clone();
        }
        public System.Windows.Media.PolyBezierSegment Clone(System.Windows.Media.PolyBezierSegment beziers)
        {
            return beziers.Clone();
        }
        public System.Windows.Media.QuadraticBezierSegment Clone(System.Windows.Media.QuadraticBezierSegment bezier2)
        {
            return bezier2.Clone();
        }
        public System.Windows.Media.PolyQuadraticBezierSegment Clone(System.Windows.Media.PolyQuadraticBezierSegment bezier2s)
        {
            return bezier2s.Clone();
        }
        public System.Windows.Media.ArcSegment Clone(System.Windows.Media.ArcSegment arc)
        {
            return arc.Clone();
        }
        public System.Windows.Media.PolyLineSegment CloneAlloc(System.Windows.Media.PolyLineSegment lines)
        {
            return lines.Clone();
        }
        public System.Windows.Media.PolyBezierSegment CloneAlloc(System.Windows.Media.PolyBezierSegment beziers)
        {
            return beziers.Clone();
        }
        public System.Windows.Media.PolyQuadraticBezierSegment CloneAlloc(System.Windows.Media.PolyQuadraticBezierSegment bezier2s)
        {
            return bezier2s.Clone();
        }
        public void SetAlloc(ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory> pts, int index, PointD pt)
        {
            pts[index] = pt;
        }
        public bool GetIsStroked(System.Windows.Media.PathSegment segment)
        {
            return segment.IsStroked;
        }
        public void SetIsStroked(System.Windows.Media.PathSegment segment, bool v)
        {
            segment.IsStroked = v;
        }
        public string AppendAbbreviated(System.Windows.Media.PathSegment segment, StringBuilder builder, string prefix)
        {
            if (segment is System.Windows.Media.LineSegment line)
            {
                builder.Append(prefix);
                builder.Append('L');
                builder.Append(TextUtils.MakeString(FromPoint(line.Point)));
            }
            else if (segment is System.Windows.Media.PolyLineSegment lines)
            {
                System.Windows.Media.PointCollection pts = lines.Points;
                if (pts != null && pts.Count > 0)
                {
                    builder.Append(prefix);
                    builder.Append('L');
                    builder.Append(TextUtils.MakeString(FromPoint(pts[0])));
                    for (int i = 1; i < pts.Count; i++)
                    {
                        builder.Append(' ');
                        builder.Append(TextUtils.MakeString(FromPoint(pts[i])));
                    }
                }
            }
            else if (segment is System.Windows.Media.BezierSegment bezier)
            {
                builder.Append(prefix);
                builder.Append('C');
                builder.Append(TextUtils.MakeString(FromPoint(bezier.Point1)));
                builder.Append(' ');
                builder.Append(TextUtils.MakeString(FromPoint(bezier.Point2)));
                builder.Append(' ');
                builder.Append(TextUtils.MakeString(FromPoint(bezier.Point3)));
            }
            else if (segment is System.Windows.Media.PolyBezierSegment beziers)
            {
                System.Windows.Media.PointCollection pts = beziers.Points;
                if (pts != null && pts.Count >= 1 * 3)
                {
                    builder.Append(prefix);
                    builder.Append('C');
                    builder.Append(TextUtils.MakeString(FromPoint(pts[0])));
                    builder.Append(' ');
                    builder.Append(TextUtils.MakeString(FromPoint(pts[1])));
                    builder.Append(' ');
                    builder.Append(TextUtils.MakeString(FromPoint(pts[2])));
                    for (int i = 1 * 3; i + 1 * 3 <= pts.Count; i += 1 * 3)
                    {
                        builder.Append(' ');
                        builder.Append(TextUtils.MakeString(FromPoint(pts[i])));
                        builder.Append(' ');
                        builder.Append(TextUtils.MakeString(FromPoint(pts[i + 1])));
                        builder.Append(' ');
                        builder.Append(TextUtils.MakeString(FromPoint(pts[i + 2])));
                    }
                }
            }
            else if (segment is System.Windows.Media.QuadraticBezierSegment bezier2)
            {
                builder.Append(prefix);
                builder.Append('Q');
                builder.Append(TextUtils.MakeString(FromPoint(bezier2.Point1)));
                builder.Append(' ');
                builder.Append(TextUtils.MakeString(FromPoint(bezier2.Point2)));
            }
            else if (segment is System.Windows.Media.PolyQuadraticBezierSegment bezier2s)
            {
                System.Windows.Media.PointCollection pts = bezier2s.Points;
                if (pts != null && pts.Count >= 1 * 2)
                {
                    builder.Append(prefix);
                    builder.Append('Q');
                    builder.Append(TextUtils.MakeString(FromPoint(pts[0])));
                    builder.Append(' ');
                    builder.Append(TextUtils.MakeString(FromPoint(pts[1])));
                    for (int i = 1 * 2; i + 1 * 2 <= pts.Count; i += 1 * 2)
                    {
                        builder.Append(" Q");
                        builder.Append(TextUtils.MakeString(FromPoint(pts[i])));
                        builder.Append(' ');
                        builder.Append(TextUtils.MakeString(FromPoint(pts[i + 1])));
                    }
                }
            }
            else if (segment is System.Windows.Media.ArcSegment arc)
            {
                builder.Append(prefix);
                builder.Append('A');
                builder.Append(TextUtils.MakeString(FromSize(arc.Size)));
                builder.Append(' ');
                builder.Append(TextUtils.MakeString(arc.RotationAngle));
                builder.Append(' ');
                builder.Append((arc.IsLargeArc) ? '1' : '0');
                builder.Append(' ');
                builder.Append((arc.SweepDirection == System.Windows.Media.SweepDirection.Clockwise) ? '1' : '0');
                builder.Append(' ');
                builder.Append(TextUtils.MakeString(FromPoint(arc.Point)));
            }
            return null;
        }
        public PointD GetPoint(System.Windows.Media.LineSegment line)
        {
            return FromPoint(line.Point);
        }
        public void SetPoint(System.Windows.Media.LineSegment line, PointD v)
        {
            line.Point = ToPoint(v);
        }
        public ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory> GetPoints(System.Windows.Media.PathSegmentCollection segments, System.Windows.Media.PolyLineSegment lines)
        {
            return new ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory>(this, lines.Points);
        }
        public ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory> MakePoints(System.Windows.Media.PathSegmentCollection segments, System.Windows.Media.PolyLineSegment lines)
        {
            return new ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory>(this, lines.Points);
        }
        public PointD GetPoint1(System.Windows.Media.BezierSegment bezier)
        {
            return FromPoint(bezier.Point1);
        }
        public void SetPoint1(System.Windows.Media.BezierSegment bezier, PointD v)
        {
            bezier.Point1 = ToPoint(v);
        }
        public PointD GetPoint2(System.Windows.Media.BezierSegment bezier)
        {
            return FromPoint(bezier.Point2);
        }
        public void SetPoint2(System.Windows.Media.BezierSegment bezier, PointD v)
        {
            bezier.Point2 = ToPoint(v);
        }
        public PointD GetPoint3(System.Windows.Media.BezierSegment bezier)
        {
            return FromPoint(bezier.Point3);
        }
        public void SetPoint3(System.Windows.Media.BezierSegment bezier, PointD v)
        {
            bezier.Point3 = ToPoint(v);
        }
        public ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory> GetPoints(System.Windows.Media.PathSegmentCollection segments, System.Windows.Media.PolyBezierSegment beziers)
        {
            return new ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory>(this, beziers.Points);
        }
        public ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory> MakePoints(System.Windows.Media.PathSegmentCollection segments, System.Windows.Media.PolyBezierSegment beziers)
        {
            return new ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory>(this, beziers.Points);
        }
        public PointD GetPoint1(System.Windows.Media.QuadraticBezierSegment bezier2)
        {
            return FromPoint(bezier2.Point1);
        }
        public void SetPoint1(System.Windows.Media.QuadraticBezierSegment bezier2, PointD v)
        {
            bezier2.Point1 = ToPoint(v);
        }
        public PointD GetPoint2(System.Windows.Media.QuadraticBezierSegment bezier2)
        {
            return FromPoint(bezier2.Point2);
        }
        public void SetPoint2(System.Windows.Media.QuadraticBezierSegment bezier2, PointD v)
        {
            bezier2.Point2 = ToPoint(v);
        }
        public ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory> GetPoints(System.Windows.Media.PathSegmentCollection segments, System.Windows.Media.PolyQuadraticBezierSegment bezier2s)
        {
            return new ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory>(this, bezier2s.Points);
        }
        public ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory> MakePoints(System.Windows.Media.PathSegmentCollection segments, System.Windows.Media.PolyQuadraticBezierSegment bezier2s)
        {
            return new ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory>(this, bezier2s.Points);
        }
        public bool HasValue(ConvertList<PointD, System.Windows.Point, System.Windows.Media.PointCollection, WindowsMediaFactory> pts)
        {
            return pts.List != null;
        }
        public PointD GetPoint(System.Windows.Media.ArcSegment arc)
        {
            return FromPoint(arc.Point);
        }
        public void SetPoint(System.Windows.Media.ArcSegment arc, PointD v)
        {
            arc.Point = ToPoint(v);
        }
        public SizeD GetSize(System.Windows.Media.ArcSegment arc)
        {
            return FromSize(arc.Size);
        }
        public void SetSize(System.Windows.Media.ArcSegment arc, SizeD v)
        {
            arc.Size = ToSize(v);
        }
        public double GetRotationAngle(System.Windows.Media.ArcSegment arc)
        {
            return arc.RotationAngle;
        }
        public void SetRotationAngle(System.Windows.Media.ArcSegment arc, double v)
        {
            arc.RotationAngle = v;
        }
        public bool GetIsLargeArc(System.Windows.Media.ArcSegment arc)
        {
            return arc.IsLargeArc;
        }
        public void SetIsLargeArc(System.Windows.Media.ArcSegment arc, bool v)
        {
            arc.IsLargeArc = v;
        }
        public MediaSweepDirection GetSweepDirection(System.Windows.Media.ArcSegment arc)
        { return FromSweepDirection(arc.SweepDirection); }
        public void SetSweepDirection(System.Windows.Media.ArcSegment arc, MediaSweepDirection v)
        { arc.SweepDirection = ToSweepDirection(v); }
        public static MediaSweepDirection FromSweepDirection(in System.Windows.Media.SweepDirection v)
        {
            return (MediaSweepDirection)v;
        }
        PointD IConvertFactory<PointD, System.Windows.Point>.FromStored(System.Windows.Point v)
        {
            return FromPoint(v);
        }
        System.Windows.Point IConvertFactory<PointD, System.Windows.Point>.ToStored(PointD v)
        {
            return ToPoint(v);
        }
    }
}
