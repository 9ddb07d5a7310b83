/*
 * Provides two path segment kinds, an elliptical arc and a cubic Bézier. Each can clone itself,
 * append a short text form, and widen a bounding rectangle given the point the segment starts
 * from. UnionBounds takes that start point and returns the segment's end point, so a caller can
 * chain segments along a path. The arc turns its endpoint form into a centre form by scaling the
 * ellipse to a unit circle; it then either finds the axis extremes inside the swept angle or emits
 * up to 12 Bézier pieces into a segment sink. The Bézier finds its turning points from the roots
 * of its derivative.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
    using System;
    using System.Text;
    using WebAlvetor.FlashEngine;

    //--------------------------------
    // MediaArcSegment

    internal sealed class MediaArcSegment : MediaSegment
    {
        public MediaArcSegment()
        {
        }

        /// <summary>
        /// IsLargeArc and SweepDirection together pick which of the possible arcs between the start
        /// point and Point is meant.
        /// </summary>
        public MediaArcSegment(PointD pt, SizeD size, double rotationAngle, bool isLargeArc, MediaSweepDirection sweepDirection, bool isStroked)
        {
            this.Point = pt;
            this.Size = size;
            this.RotationAngle = rotationAngle;
            this.SweepDirection = sweepDirection;
            this.IsLargeArc = isLargeArc;
            this.IsStroked = isStroked;
        }

        public override PointD? EndPoint
        {
            get
            {
                return new PointD?(Point);
            }
        }

        public MediaArcSegment CloneSegment()
        {
            return new MediaArcSegment(Point, Size, RotationAngle, IsLargeArc, SweepDirection, IsStroked);
        }

        override public MediaSegment Clone()
        {
            return CloneSegment();
        }

        /// <summary>
        /// Writes the prefix, 'A', the size, the rotation, the large-arc flag, a sweep flag (1 for
        /// Clockwise, 0 otherwise) and the end point, separated by spaces.
        /// </summary>
        public override void AppendAbbreviated(StringBuilder builder, String prefix)
        {
            builder.Append(prefix);
            builder.Append('A');
            builder.Append(TextUtils.MakeString(Size));
            builder.Append(' ');
            builder.Append(TextUtils.MakeString(RotationAngle));
            builder.Append(' ');
            builder.Append(IsLargeArc ? '1' : '0');
            builder.Append(' ');
            builder.Append(SweepDirection == MediaSweepDirection.Clockwise ? '1' : '0');
            builder.Append(' ');
            builder.Append(TextUtils.MakeString(Point));
        }

        override public PointD UnionBounds(ref RectD rect, PointD pt)
        {
            // A zero or non-finite radius, or a start point equal to the end point, adds only the
            // end point.
            if (StaticMath.DoubleIsZero(Size.Width) || StaticMath.DoubleIsFinite(Size.Width) == false ||
                StaticMath.DoubleIsZero(Size.Height) || StaticMath.DoubleIsFinite(Size.Height) == false || pt == Point)
            {
                rect.Union(Point);
                return Point;
            }

            // pt is previous point
            // this point is Point

            const double Precision = 1.52587890625e-5f;

            // rotate matrices
            double angle = RotationAngle * (Math.PI / 180);
            double vCos = Math.Cos(angle);
            double vSin = Math.Sin(angle);
            // Cosine and sine at or below Precision are snapped to 0, so a rotation of 90 gives an
            // exact 0 instead of a value near 6e-17.
            if (Math.Abs(vCos) <= Precision) vCos = 0;
            if (Math.Abs(vSin) <= Precision) vSin = 0;

            // A rotation built from the angle's cosine and sine, used to express the
            // half-difference between the start and end points in the ellipse's own axes.
            var cM = new MatrixD(vCos, -vSin,
                                 vSin, vCos,
                                 0, 0);

            // transform points so ellipse becomes unit circle
            var pt0 = cM.TransformVector(new PointD((pt.X - Point.X) / 2, (pt.Y - Point.Y) / 2));

            double radiusX = Math.Abs(Size.Width);
            double radiusY = Math.Abs(Size.Height);

            // repair values if radius cannot reach points

            double radiiSum = pt0.X * pt0.X / (radiusX * radiusX) + pt0.Y * pt0.Y / (radiusY * radiusY);

            // The sum is 1 or less when the radii can span both points; otherwise both radii grow
            // by its square root. Example: from (0,0) to (4,0) with radii 1 and 1 and no rotation,
            // the half-difference is (-2,0), the sum is 4, and both radii become 2, giving a half
            // circle.
            if (radiiSum > 1)
            {
                radiiSum = Math.Sqrt(radiiSum);
                radiusX *= radiiSum;
                radiusY *= radiiSum;
            }

            // After this scaling the ellipse is a unit circle, so the centre can be found with
            // circle geometry.
            cM.PostScale(1 / radiusX, 1 / radiusY);

            pt = cM.TransformVector(pt);
            pt0 = cM.TransformVector(Point);

            // find circle passing through pt & pt0 with rotation correction

            PointD c = new PointD((pt.X + pt0.X) / 2, (pt.Y + pt0.Y) / 2);

            PointD dp = new PointD((pt0.X - pt.X), (pt0.Y - pt.Y));

            // The centre starts at the chord's midpoint; when p2 is positive, its square root
            // scales the perpendicular (-dp.Y, dp.X), which is added to move the centre off the
            // chord, and otherwise the midpoint is kept.
            double p2 = 1 / dp.Length2() - 0.25f;
            if (p2 > 0)
            {
                p2 = Math.Sqrt(p2);

                // Of the two candidate centres on either side of the chord, the sign flip picks
                // the other one whenever Clockwise matches IsLargeArc.
                if ((SweepDirection == MediaSweepDirection.Clockwise) == IsLargeArc)
                {
                    p2 = -p2;
                }

                c.X -= dp.Y * p2;
                c.Y += dp.X * p2;
            }

            // radian subtense of the arc

            double startAngle = Math.Atan2(pt.Y - c.Y, pt.X - c.X);
            double endAngle = Math.Atan2(pt0.Y - c.Y, pt0.X - c.X);

            // Swapping the angles for non-clockwise arcs makes the covered range always run upward
            // from startAngle to endAngle; the wrap below turns a negative difference into its
            // positive counterpart, for example -π/2 into 3π/2.
            if (SweepDirection != MediaSweepDirection.Clockwise)
            {
                double t = startAngle;
                startAngle = endAngle;
                endAngle = t;
            }

            double sweepAngle = endAngle - startAngle;
            if (sweepAngle < 0)
            {
                sweepAngle += Math.PI * 2;
            }

            // Sweeps below about 3.14e-6 radians are treated as a point and add only the end
            // point.
            if (sweepAngle < 3.1415926535897933E-06)
            { // avoids in adequate precision of floats
                rect.Union(Point);
                return Point;
            }

            // Until the end of the method, Width and Height hold the right and bottom edges rather
            // than sizes.
            RectD xRect = new RectD(Point.X, Point.Y, Point.X, Point.Y);

            // returns up to 2 points where the 2D vector described by the angle
            // intersects the unit circle

            // if top sweepline intersects

            cM = new MatrixD(vCos, vSin, -vSin, vCos, c.X, c.Y);
            // Combines the reverse rotation, the centre and the radii to take unit-circle points
            // back to ellipse coordinates.
            cM.Scale(radiusX, radiusY);

            // Setting dx/dθ of the rotated ellipse to zero gives the parameter at which x is
            // extreme; the opposite extreme lies π away and is kept inside Atan2's range by adding
            // or subtracting π.
            double rad = Math.Atan2(-radiusY * vSin, radiusX * vCos);

            if (ArcPointOnSweepLine(startAngle, endAngle, Precision, rad, out pt0))
            {
                double x = cM.TransformPointX(pt0);
                if (xRect.X > x)
                {
                    xRect.X = x;
                }
                else
                {
                    if (xRect.Width < x)
                    {
                        xRect.Width = x;
                    }
                }
            }

            // if bottom sweepline intersects

            if (ArcPointOnSweepLine(startAngle, endAngle, Precision, rad > 0 ? rad - Math.PI : rad + Math.PI, out pt0))
            {
                double x = cM.TransformPointX(pt0);
                if (xRect.X > x)
                {
                    xRect.X = x;
                }
                else
                {
                    if (xRect.Width < x)
                    {
                        xRect.Width = x;
                    }
                }
            }

            // if left sweepline intersects

            rad = Math.Atan2(radiusY * vCos, radiusX * vSin);

            // rad now holds the parameter at which y is extreme, found from dy/dθ = 0; the next
            // check tries the opposite one.
            if (ArcPointOnSweepLine(startAngle, endAngle, Precision, rad, out pt0))
            {
                double y = cM.TransformPointY(pt0);
                if (xRect.Y > y)
                {
                    xRect.Y = y;
                }
                else
                {
                    if (xRect.Height < y)
                    {
                        xRect.Height = y;
                    }
                }
            }

            // if right sweepline intersects

            if (ArcPointOnSweepLine(startAngle, endAngle, Precision, rad > 0 ? rad - Math.PI : rad + Math.PI, out pt0))
            {
                double y = cM.TransformPointY(pt0);
                if (xRect.Y > y)
                {
                    xRect.Y = y;
                }
                else
                {
                    if (xRect.Height < y)
                    {
                        xRect.Height = y;
                    }
                }
            }

            // update rect

            xRect.Width -= xRect.X;
            // Together with the Width line above, this turns the edges back into sizes: top 2 and
            // bottom 5 give Height 3.
            xRect.Height -= xRect.Y;

            rect.Union(xRect);

            // Returns the end point so the caller can pass it on as the next segment's start.
            return Point;
        }

        /// <summary>
        /// When sweepMin exceeds sweepMax, the range wraps past ±π: with 2.5 and -2.5, an angle of
        /// 3.0 is inside and 0 is not. Both bounds are excluded, and on a hit pt is the unit-circle
        /// point at that angle, with tiny components snapped to 0.
        /// </summary>
        static private bool ArcPointOnSweepLine(double sweepMin, double sweepMax, double tolerance, double angle, out PointD pt)
        {
            if (sweepMin > sweepMax ? (angle > sweepMin || angle < sweepMax) : (angle > sweepMin && angle < sweepMax))
            {
                // convert to ellipse coords
                pt = new PointD(Math.Cos(angle), Math.Sin(angle));
                if (Math.Abs(pt.X) <= tolerance) pt.X = 0;
                if (Math.Abs(pt.Y) <= tolerance) pt.Y = 0;
                return true;
            }
            pt = new PointD();
            return false;
        }

        public bool ToBezier<SegmentSink>(PointD pt, SegmentSink segSink) where SegmentSink : MediaSegment.ISegmentSink
        {
            // various conditions that mean all we need to do is a line

            if (StaticMath.DoubleIsFinite(Size.Width) == false || StaticMath.DoubleIsFinite(Size.Height) == false || pt == Point)
            {
                // Non-finite radii, or a start equal to the end, emit nothing and return false.
                return false;
            }

            if (StaticMath.DoubleIsZero(Size.Width) || StaticMath.DoubleIsZero(Size.Height))
            {
                // A zero radius turns the arc into a straight line to the end point, and the
                // sink's result is returned.
                return segSink.LineTo(Point);
            }

            // rotate matrices
            double angle = RotationAngle * (Math.PI / 180);
            double vCos = Math.Cos(angle);
            double vSin = Math.Sin(angle);
            MatrixD cM = new MatrixD(vCos, -vSin,
                                     vSin, vCos,
                                     0, 0);

            // transform points so ellipse becomes unit circle
            PointD pt0 = cM.TransformVector(new PointD((pt.X - Point.X) / 2, (pt.Y - Point.Y) / 2));
            double radiusX = Math.Abs(Size.Width);
            double radiusY = Math.Abs(Size.Height);

            // repair values if radius cannot reach points
            double radiiSum = pt0.X * pt0.X / (radiusX * radiusX) + pt0.Y * pt0.Y / (radiusY * radiusY);
            if (radiiSum > 1)
            {
                radiiSum = Math.Sqrt(radiiSum);
                radiusX *= radiiSum;
                radiusY *= radiiSum;
            }

            // normalize points
            cM.PostScale(1 / radiusX, 1 / radiusY);
            pt = cM.TransformVector(pt);
            pt0 = cM.TransformVector(Point);

            // find circle passing through pt & pt0 with rotation correction
            PointD c = new PointD((pt.X + pt0.X) / 2, (pt.Y + pt0.Y) / 2);
            PointD dp = new PointD((pt0.X - pt.X), (pt0.Y - pt.Y));
            radiiSum = 1 / dp.Length2() - 0.25;
            if (radiiSum > 0)
            {
                radiiSum = Math.Sqrt(radiiSum);
                if ((SweepDirection == MediaSweepDirection.Clockwise) == IsLargeArc)
                {
                    radiiSum = -radiiSum;
                }

                c.X -= dp.Y * radiiSum;
                c.Y += dp.X * radiiSum;
            }

            // radian subtense of the arc
            double startAngle = Math.Atan2(pt.Y - c.Y, pt.X - c.X);
            double endAngle = Math.Atan2(pt0.Y - c.Y, pt0.X - c.X);

            double sweepAngle = endAngle - startAngle;
            // The angles are not swapped here; instead the difference is negated for non-clockwise
            // arcs and then wrapped into [0, 2π), which gives the unsigned sweep.
            if (SweepDirection != MediaSweepDirection.Clockwise)
            {
                sweepAngle = -sweepAngle;
            }

            if (sweepAngle < 0)
            {
                sweepAngle += Math.PI * 2;
            }

            if (sweepAngle < 3.1415926535897933E-06)
            { // avoids in adequate precision of floats
                return segSink.LineTo(Point);
            }

            // Each piece spans at most 30 degrees: 45 degrees gives 2 pieces, 100 gives 4, and
            // anything over 330 is fixed at 12.
            int arcCount = sweepAngle > (Math.PI * (330.0 / 180.0)) ? 12 : (int)Math.Ceiling(sweepAngle / (Math.PI * (30.0 / 180.0)));
            // Divides the wrapped sweep, signed by the sweep direction, so each step follows the
            // arc the right way.
            double sweep = (SweepDirection == MediaSweepDirection.Clockwise ? sweepAngle : -sweepAngle) / arcCount;

            // move x-axis back to ellipse axis
            cM = new MatrixD(vCos, vSin, -vSin, vCos, c.X, c.Y);
            cM.Scale(radiusX, radiusY);

            // go
            double st = Math.Cos(startAngle);
            // st holds the cosine and ct the sine; pt starts as (radiusX·cos, radiusY·sin) of the
            // start angle offset by (-sin, +cos), and the loop transforms it into the first
            // control point.
            double ct = Math.Sin(startAngle);
            pt.X = radiusX * st - ct;
            pt.Y = radiusY * ct + st;

            for (int t = 0; t < arcCount; t++)
            {
                // ellipse coords of unit circle points
                pt0 = cM.TransformPoint(pt);

                // approximation from piecewise arc
                st = Math.Cos((t + 1) * sweep + startAngle);
                ct = Math.Sin((t + 1) * sweep + startAngle);
                pt.X = radiusX * st;
                pt.Y = radiusY * ct;

                // The second control point is the next point offset by (+sin, -cos). The last
                // piece ends exactly on Point, so accumulated rounding cannot leave a gap. A false
                // from the sink stops the conversion and is returned.
                if (
                    segSink.BezierTo(
                        pt0,
                        cM.TransformPoint(
                            new PointD(
                                pt.X + ct,
                                pt.Y - st)),
                          t + 1 >= arcCount ? Point : cM.TransformPoint(pt)) == false)
                {
                    return false;
                }

                // Shifts the piece's end by (-sin, +cos) so that it becomes the next piece's first
                // control point.
                pt.X -= ct;
                pt.Y += st;
            }

            // Reached only when the sink accepted every piece.
            return true;
        }
        public double RotationAngle;
        public MediaSweepDirection SweepDirection;
        public bool IsLargeArc;
        public PointD Point;
        public SizeD Size;
    }

    //--------------------------------
    // MediaBezierSegment

    internal sealed partial class MediaBezierSegment : MediaSegment
    {
        /// <summary>The two control points and the end point of the cubic curve.</summary>
        public PointD Point1;
        public PointD Point2;
        public PointD Point3;

        public MediaBezierSegment()
        {
        }

        public MediaBezierSegment(PointD pt1, PointD pt2, PointD pt3, bool isStroked)
        {
            this.Point1 = pt1;
            this.Point2 = pt2;
            this.Point3 = pt3;

            this.IsStroked = isStroked;
        }

        public override PointD? EndPoint
        {
            get
            {
                return new PointD?(Point3);
            }
        }

        public MediaBezierSegment CloneSegment()
        {
            return new MediaBezierSegment(Point1, Point2, Point3, IsStroked);
        }

        override public MediaSegment Clone()
        {
            return CloneSegment();
        }

        public override void AppendAbbreviated(StringBuilder builder, String prefix)
        {
            builder.Append(prefix);
            // Writes the prefix, 'B' and the three points, separated by spaces.
            builder.Append('B');
            builder.Append(TextUtils.MakeString(Point1));
            builder.Append(' ');
            builder.Append(TextUtils.MakeString(Point2));
            builder.Append(' ');
            builder.Append(TextUtils.MakeString(Point3));
        }

        /// <summary>
        /// Only the end point and any interior turning points are added; the start point pt is not
        /// added by this segment, and Point3 is returned to chain into the next one.
        /// </summary>
        public override PointD UnionBounds(ref RectD rect, PointD pt)
        {
            rect.Union(GetLocalExtremas(pt, Point1, Point2, Point3));
            return Point3;
        }

        /// <summary>
        /// The parameters in (0, 1) where one coordinate of the cubic from p0 to p3 turns, found
        /// as the roots of its derivative; gives how many there are (0, 1 or 2), the first in t1.
        /// </summary>
        private static int FindCubicExtrema(double p0, double p1, double p2, double p3, ref double t1, ref double t2)
        {
            // a, b and c are the cubic's derivative divided by 3, written as a·t² + b·t + c; for
            // coordinates 0, 1, 1, 0 they come out as 0, -2 and 1.
            double a = p3 - 3 * p2 + 3 * p1 - p0;
            double b = 2 * (p2 - 2 * p1 + p0);
            double c = p1 - p0;
            int count = 0;
            double[] roots = new double[2];
            // A near-zero a falls back to the linear root -c/b, which is 0.5 in that example; a
            // negative discriminant gives no root, and a double root is counted once.
            if (Math.Abs(a) < 1e-12)
            {
                if (Math.Abs(b) > 1e-12) roots[count++] = -c / b;
            }
            else
            {
                double d = b * b - 4 * a * c;
                if (d >= 0)
                {
                    double s = Math.Sqrt(d);
                    roots[count++] = (-b + s) / (2 * a);
                    if (s > 0) roots[count++] = (-b - s) / (2 * a);
                }
            }
            int found = 0;
            for (int i = 0; i < count; i++)
            {
                // Roots at 0, at 1 or outside that range are dropped; t1 and t2 keep their
                // previous values when they are not assigned.
                if (roots[i] <= 0 || roots[i] >= 1) continue;
                if (found == 0) t1 = roots[i]; else t2 = roots[i];
                found++;
            }
            return found;
        }

        public static RectD GetLocalExtremas(PointD pt0, PointD pt1, PointD pt2, PointD pt3)
        {
            double num = 0;
            int num2;
            double d2 = 0;
            // The rect starts at pt3, with Width and Height holding the right and bottom edges
            // until they are turned into sizes at the end.
            RectD rect = new RectD(pt3.X, pt3.Y, pt3.X, pt3.Y);

            num2 = FindCubicExtrema(pt0.X, pt1.X, pt2.X, pt3.X, ref num, ref d2);
            if (num2 > 0)
            {
                // Power-form coefficients of the cubic, evaluated by Horner's rule below: for x
                // values 0, 1, 1, 0 they are 0, -3 and 3, and t = 0.5 gives 0.75, so the right
                // edge becomes 0.75.
                double cubic = pt3.X + 3 * (pt1.X - pt2.X) - pt0.X;
                double quadratic = 3 * (pt2.X - 2 * pt1.X + pt0.X);
                double linear = 3 * (pt1.X - pt0.X);
                while (true)
                {
                    double x = ((cubic * num + quadratic) * num + linear) * num + pt0.X;
                    if (rect.X > x)
                    {
                        rect.X = x;
                    }
                    else
                    {
                        if (rect.Width < x) rect.Width = x;
                    }
                    if (--num2 <= 0)
                    {
                        break;
                    }
                    // The second pass evaluates the other root, which FindCubicExtrema left in d2.
                    num = d2;
                }
            }

            // num and d2 are reused for y; only as many roots as are reported get read, so stale
            // values from the x pass are never used.
            num2 = FindCubicExtrema(pt0.Y, pt1.Y, pt2.Y, pt3.Y, ref num, ref d2);
            if (num2 > 0)
            {
                double cubic = pt3.Y + 3 * (pt1.Y - pt2.Y) - pt0.Y;
                double quadratic = 3 * (pt2.Y - 2 * pt1.Y + pt0.Y);
                double linear = 3 * (pt1.Y - pt0.Y);
                while (true)
                {
                    double y = ((cubic * num + quadratic) * num + linear) * num + pt0.Y;
                    if (rect.Y > y)
                    {
                        rect.Y = y;
                    }
                    else
                    {
                        if (rect.Height < y) rect.Height = y;
                    }
                    if (--num2 <= 0)
                    {
                        break;
                    }
                    num = d2;
                }
            }
            rect.Width -= rect.X;
            rect.Height -= rect.Y;
            return rect;
        }

        /// <summary>
        /// Returns 1 and sets quotient only when num/denom lies strictly between 0 and 1, which
        /// needs equal signs and |num| &lt; |denom|. For example, 1 and 4 give 0.25, and so do -1
        /// and -4, while 4 and 1, or 1 and -4, return 0. A NaN result, or one that underflows to 0,
        /// also returns 0 and leaves quotient unchanged.
        /// </summary>
        public static int ValidUnitDivide(double num, double denom, ref double quotient)
        {
            double r;
            if (denom == 0 || num == 0 || (num < 0 ? num <= denom : num >= denom))
            {
                return 0;
            }
            r = num / denom;
            if (double.IsNaN(r))
            {
                return 0;
            }
            if (r == 0) return 0;
            quotient = r;
            return 1;
        }
    }
}
