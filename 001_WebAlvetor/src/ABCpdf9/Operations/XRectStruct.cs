/*
 * A value-type rectangle that keeps two x and two y coordinates in whatever order they were set
 * and derives normalized edges from them on each read. Left and Right are the min and max of the x
 * values, Top is the larger y and Bottom the smaller, so y grows upward. Union grows the stored
 * sides to enclose another rectangle, and it can skip rectangles that have no area.
 */
#region Using directives

using System;
using System.ComponentModel;

#endregion

namespace WebAlvetor.ABCpdf9.Operations {
  internal struct XRectStruct
  {
    /// <summary>
    /// The raw corner values are not kept in order; each edge property sorts them on read, so Width
    /// and Height are never negative.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] double x1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] double y2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] double x2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] double y1;

    public XRectStruct(XRectStruct copy) { x1 = copy.x1; x2 = copy.x2; y2 = copy.y2; y1 = copy.y1; }
    /// <summary>
    /// Top is stored in y2 and Bottom in y1, which matches the order that Union later writes
    /// through SetSides.
    /// </summary>
    public XRectStruct(XRect copy) { x1 = copy.Left; x2 = copy.Right; y2 = copy.Top; y1 = copy.Bottom; }

    public double Left { get { return Math.Min(x1, x2); } }
    public double Right { get { return Math.Max(x1, x2); } }
    /// <summary>
    /// Top takes the larger y, so y values of 10 and 50 give Top 50, Bottom 10 and Height 40.
    /// </summary>
    public double Top { get { return Math.Max(y2, y1); } }
    public double Bottom { get { return Math.Min(y2, y1); } }
    public double Width { get { return Right - Left; } }
    public double Height { get { return Top - Bottom; } }

    [CategoryAttribute("Settings"), DescriptionAttribute("Set the sides of the rectangle.")]
    public void SetSides(double x1, double y1, double x2, double y2)
    {
      this.x1 = x1;
      this.x2 = x2;
      this.y1 = y1;
      this.y2 = y2;
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("Determine if this rectangle intersects with another.")]
    public bool IntersectsWith(XRectStruct rect)
    {
      // The comparisons are strict, so rectangles that only share an edge count as intersecting:
      // for x spans 0..10 and 10..20, neither 0 > 20 nor 10 < 10 holds.
      return !(Left > rect.Right ||
               Right < rect.Left ||
               Top < rect.Bottom ||
               Bottom > rect.Top);
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
    public void Union(XRectStruct rect)
    {
      Union(rect, true);
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
    public void Union(XRectStruct rect, bool ignoreNoArea)
    {
      if (ignoreNoArea)
      {
        // An empty argument leaves this rectangle unchanged, and an empty receiver is replaced
        // whole by the argument instead of being stretched to include its corner.
        if (!rect.HasArea) return;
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
      // The argument order puts left and bottom into x1 and y1, and right and top into x2 and y2.
      SetSides(left, bottom, right, top);
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("Determine if the rectangle encloses any area.")]
    public bool HasArea
    {
      get
      {
        // Both dimensions must exceed float.Epsilon, so a zero-width or zero-height rectangle such
        // as a line has no area.
        return Math.Abs(Width) > float.Epsilon && Math.Abs(Height) > float.Epsilon;
      }
    }
  }
}
