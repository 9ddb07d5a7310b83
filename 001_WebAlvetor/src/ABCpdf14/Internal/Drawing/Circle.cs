/*
 * Models a circle by centre and radius and finds where it meets infinite lines, line segments and
 * Bezier curves. The quadratic solver for a Line is the base. The segment overload keeps only the
 * roots that lie on the segment. The Bezier search bisects the curve parameter and uses the
 * segment test on the chord of each half to choose which half to keep. Contains is a separate
 * distance test.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    [StructLayout(LayoutKind.Auto)]
    internal struct Circle
    {
        public Circle(double x, double y, double r)
        {
            X = x;
            Y = y;
            // A negative radius is stored as its magnitude, so new Circle(0, 0, -2) has Radius 2.
            Radius = Math.Abs(r);
        }

        public double X;
        public double Y;
        public double Radius;

        /// <summary>
        /// Returns the curve point at the parameter found by IntersectionT, or null when that
        /// search finds nothing.
        /// </summary>
        public PointV? Intersection(Bezier bez, bool forwards, double deta)
        {
            double? idt = IntersectionT(bez, forwards, deta);
            if (!idt.HasValue)
                return null;
            return bez.GetPoint(idt.Value);
        }

        /// <summary>
        /// Bisects t over [0,1]: each pass splits the curve at the midpoint and tests the straight
        /// segment between each half's start and end against the circle. Forwards keeps the first
        /// half that hits, homing in on the earliest crossing; backwards prefers the second half
        /// and so the latest. Example with delta 0.1 and hits every pass: widths go 1, 0.5, 0.25,
        /// 0.125, 0.0625, and the midpoint of that last interval is returned.
        /// </summary>
        public double? IntersectionT(Bezier bez, bool forwards, double delta)
        {

            double t_mid;
            double t_min = 0.0;
            double t_max = 1.0;

            while (true)
            {
                t_mid = (t_min + t_max) / 2;
                if (((t_max - t_min) < delta) || ExMath.DoubleIsZero(t_max - t_min))
                    return t_mid;

                Bezier.BezierPair bezs = bez.SplitAt(t_mid);

                PointV? dummy1 = null;
                PointV? dummy2 = null;
                var r1 = Intersection(bezs.Item1.Start, bezs.Item1.End, ref dummy1, ref dummy2);
                var r2 = Intersection(bezs.Item2.Start, bezs.Item2.End, ref dummy1, ref dummy2);

                // When neither chord meets the circle the search gives up and returns null, even
                // if the interval has already narrowed.
                if (!r1 && !r2)
                    break;

                if (forwards)
                {
                    if (r1) t_max = t_mid;
                    else if (r2) t_min = t_mid;
                }
                else
                {
                    if (r2) t_min = t_mid;
                    else if (r1) t_max = t_mid;
                }
            }

            return null;
        }

        /// <summary>
        /// Both outputs are reset to null first, so on false both are null. On true, intersection1
        /// always holds a point, and intersection2 holds a second one only if both roots lie on the
        /// segment.
        /// </summary>
        public bool Intersection(PointV pt1, PointV pt2, ref PointV? intersection1, ref PointV? intersection2)
        {
            intersection1 = null;
            intersection2 = null;

            Line ln = new Line(pt1, pt2);
            PointV p1 = default(PointV), p2 = default(PointV);
            if (Intersection(ln, ref p1, ref p2))
            {
                double minx = Math.Min(pt1.X, pt2.X);
                double maxx = Math.Max(pt1.X, pt2.X);
                double miny = Math.Min(pt1.Y, pt2.Y);
                double maxy = Math.Max(pt1.Y, pt2.Y);
                // A root counts only if it lies inside the axis-aligned box of the two end points;
                // since the roots lie on the line through them, this matches lying on the segment,
                // up to rounding.
                intersection1 = (p1.X >= minx && p1.X <= maxx && p1.Y >= miny && p1.Y <= maxy) ? p1 : (PointV?)null;
                intersection2 = (p2.X >= minx && p2.X <= maxx && p2.Y >= miny && p2.Y <= maxy) ? p2 : (PointV?)null;
                // Moves a lone hit into intersection1 so callers can always read it first.
                if (intersection1 == null && intersection2 != null)
                {
                    intersection1 = intersection2;
                    intersection2 = null;
                }
            }

            return intersection1 != null;
        }

        /// <summary>
        /// Substitutes the line into (x-X)²+(y-Y)²=r² and solves the quadratic. A null line.X means
        /// the line is y = A·x + B; otherwise it is the vertical line x = line.X. Returns false
        /// with the outputs untouched when the discriminant is negative, and a tangent gives two
        /// equal points. Example: centre (0,0), radius 1, line A=0, B=0 gives A=1, B=0, C=-1, D=4
        /// and points (1,0) and (-1,0).
        /// </summary>
        public bool Intersection(Line line, ref PointV pt1, ref PointV pt2)
        {
            double r, x, y, a, b, c, A, B, C, H, D, E;

            if (line.X == null)
            {
                r = Radius;
                x = X;
                y = Y;
                a = line.A;
                b = line.B;

                A = a * a + 1;
                B = -2 * x - 2 * a * (y - b);
                C = (x * x) + ((y - b) * (y - b)) - r * r;

                H = -1 * B;
                D = B * B - 4 * A * C;
                if (D < 0)
                {
                    return false;
                }
                E = Math.Sqrt(D);
                double d2a = 2 * A;
                pt1.X = (H + E) / d2a;
                pt2.X = (H - E) / d2a;
                pt1.Y = line.A * (pt1.X) + line.B;
                pt2.Y = line.A * (pt2.X) + line.B;
            }
            else
            {
                x = line.X.Value;

                A = 1;
                B = -2 * Y;
                C = x * x - 2 * X * x + X * X + Y * Y - Radius * Radius;

                H = -1 * B;
                D = B * B - 4 * A * C;
                if (D < 0)
                {
                    return false;
                }
                E = Math.Sqrt(D);
                double d2a = 2 * A;
                pt1.Y = (H + E) / d2a;
                pt2.Y = (H - E) / d2a;
                pt1.X = x;
                pt2.X = x;
            }

            return true;
        }

        /// <summary>
        /// Points exactly on the rim count as inside.
        /// </summary>
        public bool Contains(PointV pt)
        {
            PointV cntr = new PointV(X, Y);
            return PointV.Distance(cntr, pt) <= Radius;
        }
    }
}
