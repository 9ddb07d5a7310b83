using System;
using System.Text;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// Stores the four sides as given, so x1 may exceed x2 and y1 may exceed y2; every reader goes
	/// through Left/Right/Top/Bottom, which normalise with Min/Max.
	/// </summary>
	[DebuggerDisplay("{x1}, {y1}, {x2}, {y2}")]
	internal struct XRectStruct
	{
		// PDF defines sides such that they can run in either direction. To compare 
		// sides we need to use minimum and maximum.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double x1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double y1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double x2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double y2;

		public XRectStruct(XRectStruct copy)
		{
			this.x1 = copy.x1;
			this.x2 = copy.x2;
			this.y1 = copy.y1;
			this.y2 = copy.y2;
		}
		/// <summary>
		/// Maps Left/Top to x1/y1 and Right/Bottom to x2/y2; the normalising getters make the order
		/// irrelevant.
		/// </summary>
		public XRectStruct(XRect copy)
		{
			this.x1 = copy.Left;
			this.x2 = copy.Right;
			this.y1 = copy.Top;
			this.y2 = copy.Bottom;
		}

		public double Left  { get { return Math.Min(x1, x2); } }
		public double Right { get { return Math.Max(x1, x2); } }
		/// <summary>
		/// Top is the larger y, so y grows upward here; Bottom is the smaller y.
		/// </summary>
		public double Top   { get { return Math.Max(y1, y2); } }
		public double Bottom{ get { return Math.Min(y1, y2); } }
		public double Width { get { return Right-Left; } }
		public double Height{ get { return Top-Bottom; } }


		/// <summary>
		/// Writes the raw sides in stored order rather than normalised, so the text keeps whatever
		/// direction the rectangle was given in.
		/// </summary>
		public string ToString(string format)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(x1.ToString(format));
			sb.Append(LocalResources.GetStringByID(1512983197));
			sb.Append(y1.ToString(format));
			sb.Append(LocalResources.GetStringByID(1512983197));
			sb.Append(x2.ToString(format));
			sb.Append(LocalResources.GetStringByID(1512983197));
			sb.Append(y2.ToString(format));
			return sb.ToString();
		}
		////////////////////////////
		// Methods
		////////////////////////////
		[Category("Settings")]
		[Description("Set the sides of the rectangle.")]
		public void SetSides(double x1, double y1, double x2, double y2)
		{
			this.x1 = x1;
			this.x2 = x2;
			this.y1 = y1;
			this.y2 = y2;
		}
		[Category("Settings")]
		[Description("Determine if this rectangle intersects with another.")]
		public bool IntersectsWith(XRectStruct rect) 
		{
			// Edges that only touch count as intersecting, because the comparisons are strict.
			return (!(Left   > rect.Right || 
					  Right  < rect.Left || 
					  Top    < rect.Bottom|| 
					  Bottom > rect.Top));
		}
		[Category("Settings")]
		[Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
		public void Union(XRectStruct rect)
		{
			Union(rect, true);
		}
		[Category("Settings")]
		[Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
		public void Union(XRectStruct rect, bool ignoreNoArea)
		{
			// With ignoreNoArea, a degenerate argument changes nothing, and a degenerate this is
			// replaced outright, so a zero-size start does not drag the union toward its position.
			if (ignoreNoArea)
			{
				if (!rect.HasArea) 
				{
					return;
				}
				if (!HasArea)
				{
					this = rect;
					return;
				}
			}

			double top    = Math.Max(Top , rect.Top);
			double bottom = Math.Min(Bottom, rect.Bottom);
			double left   = Math.Min(Left  , rect.Left );
			double right  = Math.Max(Right , rect.Right);
			// Writes normalised sides, so after a union x1 <= x2 and y1 <= y2.
			SetSides(left, bottom, right, top);
		}
		[Category("Settings")]
		[Description("Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose.")]
		public void Intersect(XRectStruct rect)
		{
			// Cache local values as rect may be this...
			double arect = rect.Left;
			// Read through the normalised getters, so a rectangle with reversed sides still
			// intersects correctly.
			double brect = rect.Bottom;
			double crect = rect.Right;
			double drect = rect.Top;

			double a = Left;
			double b = Right;
			double c = Bottom;
			double d = Top;

			// Do it like this to be paranoid of NaNs ...
			x1 = (Math.Max(a, Math.Min(arect, crect)));	// get left edge of rect that is not less than a ...
			x2 = (Math.Min(b, Math.Max(arect, crect)));	// get right edge of rect that is not greater than b ...
			y1 = (Math.Max(c, Math.Min(brect, drect)));	// get bottom edge of rect that is not less than c ...
			y2 = (Math.Min(d, Math.Max(brect, drect)));	// get top edge of rect that is not greater than d ...

			// With no horizontal overlap the edges cross; collapsing to x2 leaves zero width
			// rather than negative. For example, 0..10 against 20..30 gives x1 = 20, x2 = 10, then
			// x1 = 10.
			if (x1 > x2) //this could happen if there was no overlap...	
			{
				x1 = x2;
			}

			if (y1 > y2) //this could happen if there was no overlap...	
			{
				y1 = y2;
			}
		}
		public double Overlap(XRectStruct rect)
		{
			double Marea = Area;
			// A zero-area rectangle returns 0 rather than dividing by zero.
			if (Marea < float.Epsilon) 
			{
				return 0;
			}
			XRectStruct Mintersect = new XRectStruct(this);
			Mintersect.Intersect(rect);
			// Fraction of this rectangle covered by rect, from 0 to 1; for example, 0..10 square
			// against 5..15 square gives 25 / 100 = 0.25.
			return Mintersect.Area/Marea;
		}
		/// <summary>
		/// Returns the gap between the rectangles on one axis, or 0 when they overlap or touch on
		/// that axis; the result is never negative.
		/// </summary>
		public static double Separation(bool vertical, XRectStruct r1, XRectStruct r2)
		{
			if(vertical)
			{
				if(r1.Top < r2.Bottom || r1.Bottom > r2.Top)
				{
					if(r1.Bottom > r2.Top)
					{
						return r1.Bottom-r2.Top;
					}
					return r2.Bottom-r1.Top;
				}
			}
			else 
			{
				if(r1.Left > r2.Right || r1.Right < r2.Left)
				{
					if(r2.Left > r1.Right)
					{
						return r2.Left-r1.Right;
					}
					return r1.Left-r2.Right;
				}
			}
			return 0;
		}

		[Category("Settings")]
		[Description("Determine if the rectangle encloses any area.")]
		public bool HasArea
		{
			get
			{
				// Uses float.Epsilon as the threshold, so only widths and heights at or extremely
				// near zero count as having no area.
				return Math.Abs(Width) > float.Epsilon && Math.Abs(Height) > float.Epsilon;
			}
		}
		[Category("Settings")]
		[Description("Determine the area of the rectangle.")]
		public double Area 
		{
			get
			{
				return Math.Abs(Width) * Math.Abs(Height);
			}
		}
	}
}
