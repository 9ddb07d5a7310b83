using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ABCpdf12.Operations
{
	/// <summary>
	/// <para>A rectangle.</para>
	/// </summary>
	[DebuggerDisplay("{x1}, {y1}, {x2}, {y2}")]
    internal struct XRectStruct
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _x1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _y1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _x2;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _y2;

        #region Constructors

        public XRectStruct(XRectStruct copy)
		{
			_x1 = copy._x1;
            _x2 = copy._x2;
            _y1 = copy._y1;
            _y2 = copy._y2;
        }

        /// <summary>
        /// Top goes into _y1 and Bottom into _y2; the edge properties take min and max, so this
        /// order makes no difference.
        /// </summary>
        public XRectStruct(XRect copy)
        {
            _x1 = copy.Left;
            _x2 = copy.Right;
            _y1 = copy.Top;
            _y2 = copy.Bottom;
        }

        #endregion

        #region Rect Values

        /// <summary>
        /// <para>The left edge of the rectangle.</para>
        /// <para>This value will never be greater than the Right edge.</para>
        /// </summary>
        public double Left => Math.Min(_x1, _x2);
        /// <summary>
        /// <para>The bottom edge of the rectangle.</para>
        /// <para>This value will never be greater than the Top edge.</para>
        /// </summary>
        public double Bottom => Math.Min(_y1, _y2);
        /// <summary>
        /// <para>The right edge of the rectangle.</para>
        /// <para>This value will never be less than the Left edge.</para>
        /// </summary>
        public double Right => Math.Max(_x1, _x2);
        /// <summary>
        /// <para>The top edge of the rectangle.</para>
        /// <para>This value will never be less than the Bottom edge.</para>
        /// </summary>
        public double Top => Math.Max(_y1, _y2);

        /// <summary>
        /// <para>The width of the rectangle.</para>
        /// <para>This value will never be negative.</para>
        /// </summary>
        public double Width => Right - Left;
        /// <summary>
        /// <para>The height of the rectangle.</para>
        /// <para>This value will never be negative.</para>
        /// </summary>
        public double Height => Top - Bottom;

        #endregion

        #region Misc

        /// <summary>
        /// <para>Create a string representation of the rectangle.</para>
        /// </summary>
        public string ToString(string format)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(_x1.ToString(format));
            sb.Append(",");
            sb.Append(_y1.ToString(format));
            sb.Append(",");
            sb.Append(_x2.ToString(format));
            sb.Append(",");
            sb.Append(_y2.ToString(format));
            return sb.ToString();
        }

        #endregion

        #region Methods

        /// <summary>
        /// <para>Set the sides of the rectangle.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Set the sides of the rectangle.")]
        public void SetSides(double x1, double y1, double x2, double y2)
        {
            this._x1 = x1;
            this._x2 = x2;
            this._y1 = y1;
            this._y2 = y2;
        }

        /// <summary>
        /// <para>Determine if this rectangle intersects with another.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Determine if this rectangle intersects with another.")]
        public bool IntersectsWith(XRectStruct rect)
        {
            // Touching edges count as intersecting, because the comparisons are strict; for
            // example a right edge at 10 meets a left edge at 10.
            return !(Left > rect.Right
                || Right < rect.Left
                || Top < rect.Bottom
                || Bottom > rect.Top);
        }

        /// <summary>
        /// <para>Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.
        /// Rectangles with no area are ignored.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
        public void Union(XRectStruct rect)
        {
            Union(rect, true);
        }

        /// <summary>
        /// <para>Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
        public void Union(XRectStruct rect, bool ignoreNoArea)
        {
            // With ignoreNoArea, a degenerate argument leaves this rectangle unchanged, and a
            // degenerate this is simply replaced by the argument.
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
            double top = Math.Max(Top, rect.Top);
            double bottom = Math.Min(Bottom, rect.Bottom);
            double left = Math.Min(Left, rect.Left);
            double right = Math.Max(Right, rect.Right);
            // The result is stored normalised: left and bottom in the first corner, right and top
            // in the second.
            SetSides(left, bottom, right, top);
        }

        /// <summary>
        /// <para>Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose.")]
        public void Intersect(XRectStruct rect)
        {
            double left1 = rect.Left,
                bottom1 = rect.Bottom,
                right1 = rect.Right,
                top1 = rect.Top;
            double left = Left,
                right = Right,
                bottom = Bottom,
                top = Top;
            // Each edge is clamped to the other rectangle. If there is no overlap, the first
            // corner collapses onto the second, giving zero width or height and never a negative
            // one.
            _x1 = Math.Max(left, Math.Min(left1, right1));
            _x2 = Math.Min(right, Math.Max(left1, right1));
            _y1 = Math.Max(bottom, Math.Min(bottom1, top1));
            _y2 = Math.Min(top, Math.Max(bottom1, top1));
            if (_x1 > _x2) _x1 = _x2;
            if (_y1 > _y2) _y1 = _y2;
        }

        /// <summary>
        /// The smallest of 2 overlaps, where 1.0 indicates fully enclosed.
        /// </summary>
        public double Overlap(XRectStruct rect)
        {
            double area = this.Area;
            // A zero-area rectangle returns 0 rather than dividing by zero.
            if (area < Single.Epsilon) return 0f;
            XRectStruct r = new XRectStruct(this);
            r.Intersect(rect);
            // This is the share of this rectangle covered by the other, so it is not symmetric;
            // for example a 10x10 inside a 20x20 gives 1.0 one way and 0.25 the other.
            return r.Area / area;
        }

        public static double Separation(bool vertical, XRectStruct r1, XRectStruct r2)
        {
            if (vertical)
            {
                // The result is the gap along one axis and is positive only when the rectangles do
                // not overlap on it. For example, bottoms and tops of 20 and 12 give 8; overlap
                // gives 0.
                if (r1.Top < r2.Bottom || r1.Bottom > r2.Top)
                {
                    if (r1.Bottom > r2.Top) return  r1.Bottom - r2.Top;
                    else return r2.Bottom - r1.Top;
                }
            }
            if (!vertical)
            {
                if (r1.Left > r2.Right || r1.Right < r2.Left)
                {
                    if (r2.Left > r1.Right) return  r2.Left - r1.Right;
                    else return r1.Left - r2.Right;
                }
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// <para>Determine if the rectangle encloses any area.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Determine if the rectangle encloses any area.")]
        public bool HasArea => Math.Abs(Width) > Single.Epsilon && Math.Abs(Height) > Single.Epsilon;

        /// <summary>
        /// <para>Determine the area of the rectangle.</para>
        /// </summary>
        [Category("Settings")]
        [Description("Determine the area of the rectangle.")]
        public double Area => Math.Abs(Width) * Math.Abs(Height);
    }
}
