/*
 * Represents a straight line as y = A*x + B, together with a stored direction angle and, for
 * vertical lines where A is infinite, the x value. Constructors build it from a slope and
 * intercept, a point and an angle, two points, or a PointLine. FromTangent uses Rotate90 and
 * AlignWith to get a perpendicular through a point. Intersection and MiterRatio combine two lines.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Auto)]
    internal struct Line
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double xVal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double angle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double a;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double b;

        public Line(double a, double b)
        {
            this.A = a;
            this.B = b;
            this.xVal = 0;
            // Atan gives an angle in (-pi/2, pi/2), so the direction sign of the slope is not
            // kept.
            this.angle = Math.Atan(a);
        }
        public Line(PointV pt, double angle)
        {
            // The angle is passed through Tan to get the value stored as A, so A here is
            // tan(angle).
            this.A = Math.Tan(angle);
            // The intercept comes from the point, e.g. point (2,3) at angle pi/4 gives A 1 and B
            // 1.
            this.B = pt.Y - this.A * pt.X;
            this.xVal = pt.X;
            this.angle = angle;
        }
        public Line(PointV pt1, PointV pt2)
        {
            // Equal X values divide by zero: A becomes infinite, or NaN when the points coincide.
            // xVal keeps pt1.X so that X can report the vertical position.
            this.A = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);
            this.B = pt1.Y - this.A * pt1.X;
            this.xVal = pt1.X;
            this.angle = Math.Atan2(pt2.Y - pt1.Y, pt2.X - pt1.X);
        }
        public Line(PointLine pt)
        {
            this.A = pt.VecY / pt.VecX;
            this.B = pt.NormV / pt.VecX;
            this.xVal = 0;
            this.angle = Math.Atan2(pt.VecY, pt.VecX);
        }

        public static Line FromTangent(PointV circleCentre, PointV pointOnRadius)
        {
            // The radius line is turned perpendicular and moved through the point on the circle,
            // which gives the tangent at that point.
            Line line = new Line(circleCentre, pointOnRadius);
            line.Rotate90();
            line.AlignWith(pointOnRadius);
            return line;
        }
        public void Rotate90()
        {
            // The perpendicular slope is -1/A, so an infinite slope maps to 0 and a slope of 0
            // maps to negative infinity. Only A changes; Angle keeps its earlier value.
            this.A = double.IsInfinity(this.A) ? 0 : -1f / this.A;
        }
        public void AlignWith(PointV pt)
        {
            this.B = pt.Y - this.A * pt.X;
            this.xVal = pt.X;
        }
        public PointV Translate(double distance)
        {
            // Returns an offset vector of the given length along Angle, not a point on the line,
            // e.g. distance 2 at angle 0 gives (2,0).
            double angle = this.Angle;
            return new PointV(Math.Cos(angle) * distance, Math.Sin(angle) * distance);
        }

        public double Angle => this.angle;
        public double A { readonly get => this.a; set => this.a = value; }
        public double B { readonly get => this.b; set => this.b = value; }
        public double? X
        {
            // Has a value only for vertical lines.
            get => double.IsInfinity(this.A) ? (double?)this.xVal : null;
        }

        public override string ToString()
        {
            if (double.IsInfinity(this.A))
            {
                return $"x = {this.xVal:G12}";
            }
            else
            {
                return $"y = {this.A:G12} * x {(this.B < 0 ? '-' : '+')} {Math.Abs(this.B):G12}";
            }
        }
        public static double MiterRatio(Line first, Line second)
        {
            double start = ExMath.NormalizeRadiansGradient(first.Angle);
            double delta = ExMath.NormalizeRadiansGradient(second.Angle) - start;
            return Math.Abs(1.0 / Math.Sin(delta / 2.0));
        }
        public static PointV? Intersection(Line a, Line b)
        {
            // Two vertical lines give no single point.
            if (a.X != null && b.X != null)
            {
                return null;
            }
            // Swaps so that any vertical line is b; x then comes from b's stored xVal and y from
            // a's equation.
            if (a.X != null)
            {
                var temp = a;
                a = b;
                b = temp;
            }
            double x = b.X != null ? b.X.Value : (b.B - a.B) / (a.A - b.A);
            double y = a.A * x + a.B;
            // Parallel non-vertical lines divide by a zero slope difference, which gives infinity
            // or NaN, so they return null here.
            if (double.IsInfinity(x) || double.IsInfinity(y)) return null;
            if (double.IsNaN(x) || double.IsNaN(y)) return null;
            return new PointV(x, y);
        }
    }
}
