using System;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The RefRectD structure is the reference-type equivalent to the RectD
	/// structure. This type is provided to eliminate double boxing while still
	/// conveying "reference" semantics during rectangle calculations.
	/// </summary>
	internal sealed class RefRectD
	{
		public double X;
		public double Y;
		public double Width;
		public double Height;

		public RefRectD()
		{
		}

		public RefRectD(RectI rect)
		{
			X = rect.X;
			Y = rect.Y;
			Width = rect.Width;
			Height = rect.Height;
		}

		public RefRectD(in RectD rect)
		{
			X = rect.X;
			Y = rect.Y;
			Width = rect.Width;
			Height = rect.Height;
		}

		public RefRectD(RefRectD v)
		{
			X = v.X;
			Y = v.Y;
			Width = v.Width;
			Height = v.Height;
		}

		public RefRectD(double x, double y, double width, double height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Gets the maximum bit count required to represent any coordinate in
		/// the rectangle.
		/// </summary>
		public double CoordinateBitCount
		{
			// X seeds both the running maximum and the running largest magnitude. The right edge,
			// the top and the bottom are then folded in, so all four edge coordinates count toward
			// the bit count.
			get
			{
				double max = X;
				double maxAbs = Math.Abs(max);
				StaticMath.GetMaxForBitCount(ref max, ref maxAbs, X + Width);
				StaticMath.GetMaxForBitCount(ref max, ref maxAbs, Y);
				StaticMath.GetMaxForBitCount(ref max, ref maxAbs, Y + Height);
				return StaticMath.GetBitCount(max, maxAbs);
			}
		}

		/// <summary>
		/// Determines whether the span [cx, cx + cw] lies completely within the
		/// span [x, x + width], where width may be negative.
		/// </summary>
		private static bool ContainsSpan(double x, double width, double cx, double cw)
		{
			double low;
			double high;
			// A negative width is normalized so the span runs low to high. For example, x = 10 and
			// width = -4 give [6, 10].
			if (width < 0d)
			{
				low = x + width;
				high = x;
			}
			else
			{
				low = x;
				high = x + width;
			}
			// The inner span is not normalized. Instead, both of its end points cx and cx + cw are
			// tested, so a negative cw is handled as well.
			if (low > cx)
				return false;
			if (high < cx)
				return false;
			if (low > cx + cw)
				return false;
			if (high < cx + cw)
				return false;
			return true;
		}

		/// <summary>
		/// Determines whether the rectangle v is completely contained in this
		/// rectangle.
		/// </summary>
		public bool Contains(RefRectD v)
		{
			return ContainsSpan(X, Width, v.X, v.Width) && ContainsSpan(Y, Height, v.Y, v.Height);
		}

		/// <summary>
		/// Updates this rectangle to be the union of the rectangle and the
		/// point [x, y]
		/// </summary>
		public void Union(double x, double y)
		{
			// The rectangle only grows. When the point is left of X, the width grows by the same
			// amount, so the right edge stays put. For example, X = 5, Width = 10 and x = 2 give X
			// = 2, Width = 13, with the right edge still at 15.
			if (x < X)
			{
				Width += X - x;
				X = x;
			}
			else if (x > X + Width)
			{
				Width = x - X;
			}
			if (y < Y)
			{
				Height += Y - y;
				Y = y;
			}
			else if (y > Y + Height)
			{
				Height = y - Y;
			}
		}

		/// <summary>
		/// Updates this rectangle to be the union of the rectangle and the
		/// passed rectangle.
		/// </summary>
		public void Union(RefRectD rect)
		{
			Union(rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Updates this rectangle to be the union of the rectangle and the
		/// rectangle [x, y, width, height].
		/// </summary>
		public void Union(double x, double y, double width, double height)
		{
			if (x < X)
			{
				// The width is first stretched to keep the old right edge. Replacing it with the
				// incoming width only when larger then picks the farther right edge. For example,
				// [5, w 10] united with [2, w 20] gives Width 13 and then 20, so the right edge is
				// 22.
				Width += X - x;
				X = x;
				if (width > Width)
					Width = width;
			}
			else
			{
				double right1 = X + Width;
				double right2 = x + width;
				// The incoming rectangle starts at or right of X, so only its right edge can
				// extend the width.
				if (right2 > right1)
					Width = right2 - X;
			}
			if (y < Y)
			{
				Height += Y - y;
				Y = y;
				if (height > Height)
					Height = height;
			}
			else
			{
				double bottom1 = Y + Height;
				double bottom2 = y + height;
				if (bottom2 > bottom1)
					Height = bottom2 - Y;
			}
		}

		/// <summary>
		/// Returns the intersection of rectanges v0 and v1, or null if the
		/// rectangles do not intersect.
		/// </summary>
		public static RefRectD Intersect(RefRectD v0, RefRectD v1)
		{
			return Intersect(v0, v1.X, v1.Y, v1.Width, v1.Height);
		}

		/// <summary>
		/// Returns the intersection of rectanges v0 and [x1, y1, width1,
		/// height1], or null if the rectangles do not intersect.
		/// </summary>
		public static RefRectD Intersect(RefRectD v0, double x1, double y1, double width1, double height1)
		{
			double X;
			double width;
			// The later start becomes the origin. The width is the distance from there to the
			// earlier end: for example, [0, w 10] and [4, w 3] give X = 4, width 3.
			if (v0.X < x1)
			{
				X = x1;
				width = v0.X + v0.Width - X;
				// The negated test also rejects NaN. Rectangles whose edges just touch give a zero
				// width, not null: for example, [0, w 10] and [10, w 5] give X = 10, width 0.
				if (!(width >= 0d))
					return null;
				if (width > width1)
					width = width1;
			}
			else
			{
				X = v0.X;
				width = x1 + width1 - X;
				if (!(width >= 0d))
					return null;
				if (width > v0.Width)
					width = v0.Width;
			}
			double Y;
			double height;
			if (v0.Y < y1)
			{
				Y = y1;
				height = v0.Y + v0.Height - Y;
				if (!(height >= 0d))
					return null;
				if (height > height1)
					height = height1;
			}
			else
			{
				Y = v0.Y;
				height = y1 + height1 - Y;
				if (!(height >= 0d))
					return null;
				if (height > v0.Height)
					height = v0.Height;
			}
			return new RefRectD(X, Y, width, height);
		}

		/// <summary>
		/// Returns the bounds of the lie defined [x0, y0] and [x1, y1].
		/// </summary>
		public static RefRectD GetLineBounds(double x0, double y0, double x1, double y1)
		{
			double width, height;
			// x0 and y0 are passed by value before being reused as the outputs, so the callee
			// reads the original values.
			GetLineBounds(x0, y0, x1, y1, out x0, out y0, out width, out height);
			return new RefRectD(x0, y0, width, height);
		}

		/// <summary>
		/// Returns the bounds of the cubic Bezier curve, start, control0,
		/// control1, end.
		/// </summary>
		public static RefRectD GetBezierBounds(double startX, double startY, double controlX0, double controlY0, double controlX1, double controlY1, double endX, double endY)
		{
			double width, height;
			// startX and startY are passed by value and then overwritten with the bound's origin.
			GetBezierBounds(startX, controlX0, controlX1, endX, out startX, out width);
			GetBezierBounds(startY, controlY0, controlY1, endY, out startY, out height);
			return new RefRectD(startX, startY, width, height);
		}

		/// <summary>
		/// Returns the bounds [outX, outY, outWidth, outHeight] of the lie
		/// defined [x0, y0] and [x1, y1].
		/// </summary>
		public static void GetLineBounds(double x0, double y0, double x1, double y1, out double outX, out double outY, out double outWidth, out double outHeight)
		{
			if (x0 <= x1)
			{
				outWidth = x1 - x0;
				outX = x0;
			}
			else
			{
				outWidth = x0 - x1;
				outX = x1;
			}
			if (y0 <= y1)
			{
				outHeight = y1 - y0;
				outY = y0;
			}
			else
			{
				outHeight = y0 - y1;
				outY = y1;
			}
		}

		/// <summary>
		/// Returns the bounds [outX, outWidth] of the cubic Bezier curve, start,
		/// control0, control1, end.
		/// </summary>
		public static void GetBezierBounds(double start, double control0, double control1, double end, out double outX, out double outWidth)
		{
			double left;
			double mid1;
			double mid2;
			double mid;
			double mid5;
			double midOfMid;
			// The curve is split at t = 0.5 by repeated averaging. mid1 becomes (5·start +
			// 3·control0)/8 and mid5 becomes (5·end + 3·control1)/8. mid2 and mid weight the two
			// second-level midpoints 7:1 toward their own side. For example, start 0, controls 8
			// and 8, end 0 give derived points 3, 6, 6 and 3, so the bound is [0, width 6], and 6
			// is the curve's value at t = 0.5.
			double tmp0 = (control0 + control1) / 2.0;
			mid1 = (start + control0) / 2.0;
			mid2 = (mid1 + tmp0) / 2.0;
			mid1 = (start + mid1 * 3.0) / 4.0;
			mid5 = (end + control1) / 2.0;
			mid = (mid5 + tmp0) / 2.0;
			mid5 = (end + mid5 * 3.0) / 4.0;
			midOfMid = mid2 + mid;
			mid2 = (mid2 * 6.0 + midOfMid) / 8.0;
			mid = (mid * 6.0 + midOfMid) / 8.0;
			// The end points are ordered so that left ≤ end. From here on, end holds the running
			// maximum.
			if (start <= end)
			{
				left = start;
			}
			else
			{
				left = end;
				end = start;
			}
			// Because left ≤ end, a point below left cannot also be above end, so else-if is
			// enough.
			if (mid1 < left)
				left = mid1;
			else if (mid1 > end)
				end = mid1;
			if (mid2 < left)
				left = mid2;
			else if (mid2 > end)
				end = mid2;
			if (mid < left)
				left = mid;
			else if (mid > end)
				end = mid;
			if (mid5 < left)
				left = mid5;
			else if (mid5 > end)
				end = mid5;
			outX = left;
			outWidth = end - left;
		}
	}
}
