using System;

namespace WebAlvetor.ABCpdf13.Operations {
  [System.Diagnostics.DebuggerDisplay("{x1}, {y1}, {x2}, {y2}")]
  internal struct XRectStruct {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private double _x1, _y1, _x2, _y2;
    public XRectStruct(XRectStruct copy) {
      _x1 = copy._x1;
      _x2 = copy._x2;
      _y1 = copy._y1;
      _y2 = copy._y2;
    }

    /// <summary>
    /// Copies the normalized sides with top first in _y1, which ToString then shows in that order.
    /// </summary>
    public XRectStruct(XRect copy) {
      _x1 = copy.Left;
      _x2 = copy.Right;
      _y1 = copy.Top;
      _y2 = copy.Bottom;
    }

    public double Left {
      get {
        return Math.Min(_x1, _x2);
      }
    }

    public double Right {
      get {
        return Math.Max(_x1, _x2);
      }
    }

    public double Top {
      get {
        return Math.Max(_y1, _y2);
      }
    }

    public double Bottom {
      get {
        return Math.Min(_y1, _y2);
      }
    }

    public double Width {
      get {
        return Right - Left;
      }
    }

    public double Height {
      get {
        return Top - Bottom;
      }
    }

    /// <summary>
    /// Writes the raw corners in stored order, not normalized; sides 10 20 5 2 print as "10 20 5
    /// 2".
    /// </summary>
    public string ToString(string format) {
      System.Text.StringBuilder o = new System.Text.StringBuilder();
      o.Append(_x1.ToString(format));
      o.Append(" ");
      o.Append(_y1.ToString(format));
      o.Append(" ");
      o.Append(_x2.ToString(format));
      o.Append(" ");
      o.Append(_y2.ToString(format));
      return o.ToString();
    }

    /// <summary>
    /// Set the sides of the rectangle.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Set the sides of the rectangle.")]
    public void SetSides(double x1, double y1, double x2, double y2) {
      _x1 = x1;
      _x2 = x2;
      _y1 = y1;
      _y2 = y2;
    }

    /// <summary>
    /// Determine if this rectangle intersects with another.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Determine if this rectangle intersects with another.")]
    public bool IntersectsWith(XRectStruct rect) {
      // check that it does intersect
        return !(Left > rect.Right || Right < rect.Left || Top < rect.Bottom || Bottom > rect.Top);
    }

    /// <summary>
    /// Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
    public void Union(XRectStruct rect) {
      this.Union(rect, true);
    }

    /// <summary>
    /// Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
    public void Union(XRectStruct rect, bool ignoreNoArea) {
      // A zero-area argument is ignored, and a zero-area target is replaced outright, so an empty
      // rectangle can seed a union. With ignoreNoArea false, an empty rect at the origin unioned
      // with 5 5 10 10 gives 0 0 10 10.
      if (ignoreNoArea) {
        if (!rect.HasArea) {
          return;
        }
        if (!this.HasArea) {
          this = rect;
          return;
        }
      }
      double oTop = Math.Max(Top, rect.Top);
      double oBottom = Math.Min(Bottom, rect.Bottom);
      double oLeft = Math.Min(Left, rect.Left);
      double oRight = Math.Max(Right, rect.Right);
      SetSides(oLeft, oBottom, oRight, oTop);
    }


    /// <summary>
    /// Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Intersect the rectangle with another rectangle. This rectangle becomes the largest rectangle that both rectangles enclose.")]
    public void Intersect(XRectStruct rect) {
      //  NB.  This code has to be very careful to work even if one rectangle is zero width or zero height (or both).
      double x0 = rect.Left;
      double y0 = rect.Bottom;
      double x1 = rect.Right;
      double y1 = rect.Top;

      double r0x = Left;
      double r1x = Right;
      double r0y = Bottom;
      double r1y = Top;

      // Each side is clamped to the other rectangle's span. When they do not overlap, the low side
      // collapses onto the high one: x 0–10 intersected with 20–30 gives a zero-width rect at x
      // 10.
      _x1 = Math.Max(r0x, Math.Min(x0, x1));
      _x2 = Math.Min(r1x, Math.Max(x0, x1));
      _y1 = Math.Max(r0y, Math.Min(y0, y1));
      _y2 = Math.Min(r1y, Math.Max(y0, y1));

      if (_x1 > _x2) _x1 = _x2;
      if (_y1 > _y2) _y1 = _y2;
    }

    /// <summary>
    /// The proportion of the rectangle intersaected by another rectangle.
    /// </summary>
    public double Overlap(XRectStruct rect) {
      double area = this.Area;
      // A zero-area rectangle returns 0 instead of dividing by zero.
      if (area < float.Epsilon) {
        return 0;
      }
      XRectStruct r = new XRectStruct(this);
      r.Intersect(rect);
      return r.Area / area;
    }

    /// <summary>
    /// Gives the gap along one axis, or 0 where the spans overlap or touch. Vertically, 100–120
    /// against 50–80 gives 20.
    /// </summary>
    public static double Separation(bool vertical, XRectStruct r1, XRectStruct r2) {
      if (vertical) {
        if ((r1.Top < r2.Bottom) || (r1.Bottom > r2.Top)) {
          return r1.Bottom > r2.Top ? r1.Bottom - r2.Top : r2.Bottom - r1.Top;
        }
      }
      if (!vertical) {
        if ((r1.Left > r2.Right) || (r1.Right < r2.Left)) {
          return r2.Left > r1.Right ? r2.Left - r1.Right : r1.Left - r2.Right;
        }
      }
      return 0;
    }

    /// <summary>
    /// Determine if the rectangle encloses any area.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Determine if the rectangle encloses any area.")]
    public bool HasArea {
      get {
        return (Math.Abs(Width) > float.Epsilon && Math.Abs(Height) > float.Epsilon);
      }
    }

    /// <summary>
    /// Determine the area of the rectangle.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Determine the area of the rectangle.")]
    public double Area {
      get {
        return Math.Abs(Width * Height);
      }
    }
  }
}
