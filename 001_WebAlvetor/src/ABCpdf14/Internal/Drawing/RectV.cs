/*
 * Provides a mutable double-precision rectangle stored as a minimum corner plus width and height,
 * where any non-positive width or height means empty. Point tests come in half-open, closed and
 * open forms, and they and IntersectsWith(in RectV) treat an empty rectangle as holding nothing.
 * TrueUnion, MaximizeIntersection and GetSpanningInterior are the pieces RectRegionV uses to keep
 * its rectangle set compact. The first folds two rectangles into one when their union is itself a
 * rectangle, the second stretches one across a neighbour without leaving their union, and the
 * third finds the two strips inside an L-shaped overlap. Most operations change the struct in
 * place, so calling them on a copy leaves the original as it was.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    [StructLayout(LayoutKind.Auto)]
    [DebuggerDisplay("{X}, {Y}, {Width}, {Height}")]
    internal struct RectV
    {
        /// <summary>
        /// X and Y are the minimum corner; the far edges are X + Width and Y + Height.
        /// </summary>
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public RectV(double x, double y, double width, double height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Orders each axis so width and height are never negative; for (5, 1) and (2, 4) the
        /// result is X 2, Width 3, Y 1, Height 3.
        /// </summary>
        public static RectV FromPoints(PointV pt0, PointV pt1)
        {
            RectV rectV = new RectV();
            if (pt0.X > pt1.X)
            {
                rectV.X = pt1.X;
                rectV.Width = pt0.X - pt1.X;
            }
            else
            {
                rectV.X = pt0.X;
                rectV.Width = pt1.X - pt0.X;
            }
            if (pt0.Y > pt1.Y)
            {
                rectV.Y = pt1.Y;
                rectV.Height = pt0.Y - pt1.Y;
            }
            else
            {
                rectV.Y = pt0.Y;
                rectV.Height = pt1.Y - pt0.Y;
            }
            return rectV;
        }

        /// <summary>
        /// Zero-size lines and rectangles with negative size, such as those left by Scale or
        /// Inflate, also count as empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (this.Width <= 0.0 || this.Height <= 0.0);
            }
        }

        /// <summary>
        /// Exact field comparison, unlike IsSame, which treats all empty rectangles as equal.
        /// </summary>
        public bool ValueEquals(in RectV v) {
            return this.X == v.X && this.Y == v.Y && this.Width == v.Width && this.Height == v.Height;
        }

        /// <summary>
		/// Sets this rectangle to zero size and the location to
		/// the supplied point.
		/// </summary>
		public void Set(PointV pt)
        {
            this.X = pt.X;
            this.Y = pt.Y;
            this.Width = 0.0;
            this.Height = 0.0;
        }

        /// <summary>
		/// Extends this rectangle to include a point.
		/// </summary>
		public void Include(PointV pt)
        {
            // Width is recomputed from the old X before X moves to pt.X, so the order of these two
            // assignments matters; the Y axis follows the same pattern.
            if (pt.X < this.X)
            {
                this.Width = ExMath.SubtractPosFromPosPlusLen(this.X, this.Width, pt.X);
                this.X = pt.X;
            }
            else if (pt.X > this.X + this.Width)
            {
                this.Width = pt.X - this.X;
            }
            if (pt.Y < this.Y)
            {
                this.Height = ExMath.SubtractPosFromPosPlusLen(this.Y, this.Height, pt.Y);
                this.Y = pt.Y;
            }
            else if (pt.Y > this.Y + this.Height)
            {
                this.Height = pt.Y - this.Y;
            }
        }

        /// <summary>
		/// Determines whether a point is within this rectangle.
		/// </summary>
		public bool Contains(PointV pt)
        {
            // The far edges are excluded, so two rectangles that share an edge never both claim a
            // point on it.
            if (pt.X >= this.X && pt.X < this.X + this.Width && pt.Y >= this.Y && pt.Y < this.Y + this.Height)
            {
                RectV rectV = this;
                return !rectV.IsEmpty;
            }
            return false;
        }

        /// <summary>
		/// Determines whether a point is within this rectangle, counting
		/// points on any of its edges as included.
		/// </summary>
		public bool LooselyContains(PointV pt)
        {
            if (pt.X >= this.X && pt.X <= this.X + this.Width && pt.Y >= this.Y && pt.Y <= this.Y + this.Height)
            {
                RectV rectV = this;
                return !rectV.IsEmpty;
            }
            return false;
        }

        /// <summary>
		/// Determines whether a point is within this rectangle (false if
		/// the point is on the boundary).
		/// </summary>
		public bool StrictlyContains(PointV pt)
        {
            if (pt.X > this.X && pt.X < this.X + this.Width && pt.Y > this.Y && pt.Y < this.Y + this.Height)
            {
                RectV rectV = this;
                return !rectV.IsEmpty;
            }
            return false;
        }

        /// <summary>
		/// Check if this rectangle contains another. An empty rect is always
		/// considered to be contained.
		/// </summary>
		public bool Contains(in RectV rect)
        {
            RectV rectV = rect;
            // Even an empty rectangle contains an empty rect.
            return rectV.IsEmpty || this.ContainsNonEmpty(in rect);
        }

        /// <summary>
		/// This is the same as 'Contains' but assumes that 'rect' is non-empty.
		/// </summary>
		public bool ContainsNonEmpty(in RectV rect)
        {
            // Far edges may coincide, so a rectangle contains itself.
            return !this.IsEmpty && this.X <= rect.X && this.Y <= rect.Y && this.X + this.Width >= rect.X + rect.Width && this.Y + this.Height >= rect.Y + rect.Height;
        }

        /// <summary>
		/// Check if this rectangle and another are the same shape and position.
		/// </summary>
		public bool IsSame(in RectV rect)
        {
            // Any two empty rectangles count as the same, whatever their position.
            if (!this.IsEmpty)
                return this.Width == rect.Width && this.Height == rect.Height && (this.X == rect.X && this.Y == rect.Y);
            RectV rectV = rect;
            return rectV.IsEmpty;
        }

        public bool IntersectsWith(in RectV rect)
        {
            // Strict comparisons mean rectangles that only share an edge do not intersect.
            if (this.X < rect.X + rect.Width && this.X + this.Width > rect.X && this.Y < rect.Y + rect.Height && this.Y + this.Height > rect.Y && !this.IsEmpty)
            {
                RectV rectV = rect;
                return !rectV.IsEmpty;
            }
            return false;
        }

        internal bool IntersectsWith(PointV start, PointV end)
        {
            // Passes a fixed tolerance to the general overload.
            return this.IntersectsWith(start, end, 9.999999960041972E-13);
        }

        internal bool IntersectsWith(PointV start, PointV end, double epsilon)
        {
            // Tests the segment against the four edges in turn, stopping at the first hit; the
            // intersection point is discarded.
            double xMin = this.X;
            double yMax = this.Y + this.Height;
            double yMin = this.Y;
            double xMax = this.X + this.Width;
            double ix, iy;
            return XRect.FindIntersection(xMin, yMax, xMax, yMax, start.X, start.Y, end.X, end.Y, epsilon, out ix, out iy)
                || XRect.FindIntersection(xMax, yMax, xMax, yMin, start.X, start.Y, end.X, end.Y, epsilon, out ix, out iy)
                || XRect.FindIntersection(xMax, yMin, xMin, yMin, start.X, start.Y, end.X, end.Y, epsilon, out ix, out iy)
                || XRect.FindIntersection(xMin, yMin, xMin, yMax, start.X, start.Y, end.X, end.Y, epsilon, out ix, out iy);
        }

        /// <summary>
		/// Intersects this rectangle with another, altering this rectangle
		/// to equal the intersection. The return value answers the question:
		/// did this rect change as a result.
		/// </summary>
		public bool Intersect(in RectV rect)
        {
            bool result = false;
            double num1 = 0.0, num2 = 0.0, width = 0.0, height = 0.0;
            if (Width > 0.0 && Height > 0.0 && rect.Width > 0.0 && rect.Height > 0.0)
            {
                num1 = Math.Max(X, rect.X);
                width = ExMath.SubtractPosFromMinOfPosPlusLen(X, Width, rect.X, rect.Width, num1);
                if (width > 0.0)
                {
                    num2 = Math.Max(Y, rect.Y);
                    height = ExMath.SubtractPosFromMinOfPosPlusLen(Y, Height, rect.Y, rect.Height, num2);
                }
            }
            // height stays 0 unless both inputs are non-empty and the horizontal overlap is
            // positive, so every failed case falls through to the zeroing below.
            if (height > 0.0)
            {
                if (X != num1 || Y != num2)
                {
                    X = num1;
                    Y = num2;
                    result = true;
                }
                if (Width != width || Height != height)
                {
                    Width = width;
                    Height = height;
                    result = true;
                    return result;
                }
                return result;
            }
            // Disjoint, touching or empty inputs leave an all-zero rectangle; the change flag is
            // set only if this was non-empty before.
            if (!IsEmpty)
                result = true;
            X = 0.0;
            Y = 0.0;
            Width = 0.0;
            Height = 0.0;
            return result;
        }

        /// <summary>
		/// Unions this rectangle with another, altering this rectangle.
		/// </summary>
		public void Union(in RectV rect)
        {
            // Neither input is checked for emptiness, so an empty rect still stretches this toward
            // its position; RectRegionV passes only non-empty rectangles here.
            if (X > rect.X)
            {
                Width = ExMath.SubtractPosFromMaxOfPosPlusLen(X, Width, rect.X, rect.Width, rect.X);
                X = rect.X;
            }
            else if (X + Width < rect.X + rect.Width)
            {
                Width = ExMath.SubtractPosFromPosPlusLen(rect.X, rect.Width, X);
            }
            if (Y > rect.Y)
            {
                Height = ExMath.SubtractPosFromMaxOfPosPlusLen(Y, Height, rect.Y, rect.Height, rect.Y);
                Y = rect.Y;
                return;
            }
            if (Y + Height < rect.Y + rect.Height)
            {
                Height = ExMath.SubtractPosFromPosPlusLen(rect.Y, rect.Height, Y);
            }
        }

        /// <summary>
        /// Replaces this with the union when that union is a rectangle, and returns 0 if this
        /// already covers rect or rect is empty, 1 if this changed to the union, 2 if they share X
        /// and width (or Y and height) but a gap separates them, and 3 if they are not aligned. For
        /// example, (0, 0, 10, 5) with (0, 5, 10, 5) shares X and width and touches at Y 5, so the
        /// union path is taken and the result is 1.
        /// </summary>
        public int TrueUnion(in RectV rect)
        {
            RectV one = rect;
            if (one.IsEmpty)
                return 0;
            if (this.IsEmpty)
            {
                this = rect;
                return 1;
            }
            if (this.X <= rect.X && this.Y <= rect.Y && this.X + this.Width >= rect.X + rect.Width && this.Y + this.Height >= rect.Y + rect.Height)
                return 0;
            if (this.X >= rect.X && this.Y >= rect.Y && this.X + this.Width <= rect.X + rect.Width && this.Y + this.Height <= rect.Y + rect.Height)
            {
                this = rect;
                return 1;
            }
            // Same column: ranges that overlap or merely touch are merged along Y, and only a
            // strict gap returns 2.
            if (this.Width == rect.Width && this.X == rect.X)
            {
                if (this.Y > rect.Y)
                {
                    if (this.Y > rect.Y + rect.Height)
                        return 2;
                    this.Height = ExMath.SubtractPosFromMaxOfPosPlusLen(this.Y, this.Height, rect.Y, rect.Height, rect.Y);
                    this.Y = rect.Y;
                    return 1;
                }
                if (this.Y + this.Height < rect.Y)
                    return 2;
                if (this.Y + this.Height >= rect.Y + rect.Height)
                    return 0;
                this.Height = ExMath.SubtractPosFromPosPlusLen(rect.Y, rect.Height, this.Y);
                return 1;
            }
            // Neither column- nor row-aligned, so no single rectangle equals the union.
            if (this.Height != rect.Height || this.Y != rect.Y)
                return 3;
            if (this.X > rect.X)
            {
                if (this.X > rect.X + rect.Width)
                    return 2;
                this.Width = ExMath.SubtractPosFromMaxOfPosPlusLen(this.X, this.Width, rect.X, rect.Width, rect.X);
                this.X = rect.X;
                return 1;
            }
            if (this.X + this.Width < rect.X)
                return 2;
            if (this.X + this.Width >= rect.X + rect.Width)
                return 0;
            this.Width = ExMath.SubtractPosFromPosPlusLen(rect.X, rect.Width, this.X);
            return 1;
        }

        /// <summary>
		/// Where this rectangle lies within the span of rect on one axis and
		/// overlaps or touches it on the other, this rectangle is extended along
		/// that other axis to cover rect. Returns true if this rectangle changed.
		/// </summary>
		public bool MaximizeIntersection(in RectV rect)
        {
            // With this (2, 0, 4, 3) and rect (0, 2, 10, 5), this lies within rect's X span and
            // its far Y edge 3 falls inside rect's Y range, so Height becomes 7, giving (2, 0, 4,
            // 7), which stays inside the union of the two.
            if (this.X >= rect.X && this.X + this.Width <= rect.X + rect.Width)
            {
                // flag: this's far Y edge lies within rect's Y range, touching included.
                bool flag = this.Y + this.Height < rect.Y + rect.Height && this.Y + this.Height >= rect.Y;
                if (this.Y > rect.Y && this.Y <= rect.Y + rect.Height)
                {
                    // New Y is rect.Y; the far edge moves to rect's far edge when flag holds and
                    // otherwise stays where it was.
                    this.Height = flag ? rect.Height : this.Y + this.Height - rect.Y;
                    this.Y = rect.Y;
                    return true;
                }
                if (flag)
                {
                    this.Height = rect.Y + rect.Height - this.Y;
                    return true;
                }
            }
            else if (this.Y >= rect.Y && this.Y + this.Height <= rect.Y + rect.Height)
            {
                bool flag = this.X + this.Width < rect.X + rect.Width && this.X + this.Width >= rect.X;
                if (this.X > rect.X && this.X <= rect.X + rect.Width)
                {
                    this.Width = flag ? rect.Width : this.X + this.Width - rect.X;
                    this.X = rect.X;
                    return true;
                }
                if (flag)
                {
                    this.Width = rect.X + rect.Width - this.X;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
		/// If a corner of rect lies strictly inside this rectangle and the two
		/// overlap in an L shape, sets rect0 and rect1 to the vertical and
		/// horizontal strips that lie inside their union and returns true.
		/// </summary>
		public bool GetSpanningInterior(in RectV rect, ref RectV rect0, ref RectV rect1)
        {
            RectV rectV = rect;
            if (rectV.IsEmpty)
                return false;
            // With this (0, 0, 10, 10) and rect (5, 5, 10, 10), rect's corner (5, 5) is strictly
            // inside this, giving rect0 (5, 0, 5, 15) and rect1 (0, 5, 15, 5). The four corners
            // are tried in order and the first match decides.
            if (this.StrictlyContains(new PointV(rect.X, rect.Y)))
            {
                // rect must extend past both of this rectangle's far edges on the sides away from
                // the corner, or the overlap is not L-shaped.
                if (this.X + this.Width >= rect.X + rect.Width || this.Y + this.Height >= rect.Y + rect.Height)
                    return false;
                rect0.X = rect.X;
                rect0.Width = this.X + this.Width - rect.X;
                rect0.Y = this.Y;
                rect0.Height = rect.Y + rect.Height - this.Y;
                rect1.X = this.X;
                rect1.Width = rect.X + rect.Width - this.X;
                rect1.Y = rect.Y;
                rect1.Height = this.Y + this.Height - rect.Y;
                return true;
            }
            if (this.StrictlyContains(new PointV(rect.X + rect.Width, rect.Y)))
            {
                if (this.X <= rect.X || this.Y + this.Height >= rect.Y + rect.Height)
                    return false;
                rect0.X = this.X;
                rect0.Width = rect.X + rect.Width - this.X;
                rect0.Y = this.Y;
                rect0.Height = rect.Y + rect.Height - this.Y;
                rect1.X = rect.X;
                rect1.Width = this.X + this.Width - rect.X;
                rect1.Y = rect.Y;
                rect1.Height = this.Y + this.Height - rect.Y;
                return true;
            }
            if (this.StrictlyContains(new PointV(rect.X + rect.Width, rect.Y + rect.Height)))
            {
                if (this.X <= rect.X || this.Y <= rect.Y)
                    return false;
                rect0.X = this.X;
                rect0.Width = rect.X + rect.Width - this.X;
                rect0.Y = rect.Y;
                rect0.Height = this.Y + this.Height - rect.Y;
                rect1.X = rect.X;
                rect1.Width = this.X + this.Width - rect.X;
                rect1.Y = this.Y;
                rect1.Height = rect.Y + rect.Height - this.Y;
                return true;
            }
            if (!this.StrictlyContains(new PointV(rect.X, rect.Y + rect.Height)) || this.X + this.Width >= rect.X + rect.Width || this.Y <= rect.Y)
                return false;
            rect0.X = rect.X;
            rect0.Width = this.X + this.Width - rect.X;
            rect0.Y = rect.Y;
            rect0.Height = this.Y + this.Height - rect.Y;
            rect1.X = this.X;
            rect1.Width = rect.X + rect.Width - this.X;
            rect1.Y = this.Y;
            rect1.Height = rect.Y + rect.Height - this.Y;
            return true;
        }

        /// <summary>
        /// Negative factors give negative sizes, which IsEmpty reports as empty.
        /// </summary>
        public void Scale(double sx, double sy)
        {
            this.X *= sx;
            this.Y *= sy;
            this.Width *= sx;
            this.Height *= sy;
        }

        /// <summary>Expands the dimensions of the rectangle by the specified amount and then adjusts the position of the rectangle 
		/// so that it remains centered on its current location.</summary>
		/// <param name="dx">The amount to expand the recatangle.</param>
		/// <param name="dy">The amount to expand the recatangle.</param>
		public void Inflate(double dx, double dy)
        {
            // Negative amounts shrink the rectangle, and shrinking past zero size leaves it empty.
            this.X -= dx;
            this.Y -= dy;
            this.Width += dx * 2.0;
            this.Height += dy * 2.0;
        }
    }
}
