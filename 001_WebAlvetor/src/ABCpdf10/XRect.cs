/*
 * Wraps a native rectangle handle (mRect) and exposes its edges, size, pin corner and geometry
 * operations as a managed object. Almost every mutator forwards to the native handle and then
 * calls UpdateDocFromXRect, which passes the result to an optional synchroniser so that a linked
 * document sees the change. The GC.KeepAlive calls that follow native calls stop the finalizer,
 * which deletes an unowned handle, from running while a call is still using that handle.
 * Rectangles built by the public constructors own their handle, while internal constructors can
 * attach an owner so that disposal only drops the reference. mContainer supplies the height used
 * to flip the y axis for System.Drawing, and the static factories build rectangles from sides,
 * points, lists or PDF arrays, returning null for unusable input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10
{

    /// <summary>
    /// XRect Class.
    /// </summary>
    [Category("Component"), Description("XRect class.")]
    [DebuggerDisplay("\\{ Left = {Left} Bottom = {Bottom} Width = {Width} Height = {Height} \\}")]
	public class XRect : IDisposable, IEquatable<XRect>, IComparable<XRect>
	{
		/// <summary>
		/// Corner Enumeration.
		/// </summary>
		[Category("Settings"), Description("Corner Enumeration.")]
		public enum Corner
		{
			/// <summary>
			/// Bottom Left Corner.
			/// </summary>
			[Category("Settings"), Description("Bottom Left Corner.")]
			BottomLeft = 0,
			/// <summary>
			/// Top Left Corner.
			/// </summary>
			[Category("Settings"), Description("Top Left Corner.")]
			TopLeft    = 1,
			/// <summary>
			/// Bottom Right Corner.
			/// </summary>
			[Category("Settings"), Description("Bottom Right Corner.")]
			BottomRight = 2,
			/// <summary>
			/// Top Right Corner.
			/// </summary>
			[Category("Settings"), Description("Top Right Corner.")]
			TopRight    = 3
		};

		/// <summary>
		/// String representation of the rectangle.
		/// </summary>
		[Category("Settings"), Description("A string representation of the rectangle.")]
		public virtual string String
		{
			get
			{ 
				string value = mRect.String;
				return XUtils.KeepAlive(this, value); 
			}
			set
			{ 
				mRect.String = value;
				UpdateDocFromXRect();
				// Keeps this wrapper reachable up to this point, so the finalizer cannot delete an
				// unowned handle while the native calls above are still running.
				GC.KeepAlive(this); 
			}
		}
		
		/// <summary>
		/// Top position.
		/// </summary>
		[Category("Settings"), Description("The offset of the top edge from the bottom left.")]
		public virtual double Top
		{
			get
			{ 
				double value = mRect.Top;
				return XUtils.KeepAlive(this, value); 
			}
			set
			{ 
				// NaN and infinities are rejected before the native value changes, so a bad value
				// throws and leaves the rectangle as it was.
				CheckFinite(value, "Top");
				mRect.Top = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this); 
			}
		}
	
		/// <summary>
		/// Left position.
		/// </summary>
		[Category("Settings"), Description("The offset of the left edge from the bottom left.")]
		public virtual double Left
		{
			get
			{ 
				double value = mRect.Left;
				return XUtils.KeepAlive(this, value); 
			}
			set
			{ 
				CheckFinite(value, "Left");
				mRect.Left = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this); 
			}
		}
	
		/// <summary>
		/// Bottom position.
		/// </summary>
		[Category("Settings"), Description("The offset of the bottom edge from the bottom left.")]
		public virtual double Bottom
		{
			get
			{ 
				double value = mRect.Bottom;
				return XUtils.KeepAlive(this, value); 
			}
			set
			{ 
				CheckFinite(value, "Bottom");
				mRect.Bottom = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this); 
			}
		}
	
		/// <summary>
		/// Right position.
		/// </summary>
		[Category("Settings"), Description("The offset of the right edge from the bottom left.")]
		public virtual double Right
		{
			get
			{ 
				double value = mRect.Right;
				return XUtils.KeepAlive(this, value); 
			}
			set
			{ 
				CheckFinite(value, "Right");
				mRect.Right = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this); 
			}
		}
	
		/// <summary>
		/// Width of rectangle.
		/// </summary>
		[Category("Settings"), Description("The width of the rectangle.")]
		public virtual double Width
		{
			get
			{ 
				double value = mRect.Width;
				return XUtils.KeepAlive(this, value); 
			}
			set
			{ 
				mRect.Width = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this); 
			}
		}
	
		/// <summary>
		/// Height of rectangle.
		/// </summary>
		[Category("Settings"), Description("The height of the rectangle.")]
		public virtual double Height
		{
			get
			{ 
				double value = mRect.Height;
				return XUtils.KeepAlive(this, value); 
			}
			set
			{ 
				mRect.Height = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this); 
			}
		}
	
		/// <summary>
		/// Translate the rectangle up and right.
		/// </summary>
		[Category("Settings"), Description("Translate the rectangle up and right.")]
		public virtual void Move(double x, double y)
		{
			// Offsets the rectangle by x and y, then pushes the moved coordinates to the document.
			mRect.Move(x, y); 
			UpdateDocFromXRect();
			GC.KeepAlive(this); 
		}

		/// <summary>
		/// Scale the rectangle preserving position.
		/// </summary>
		[Category("Settings"), Description("Scale the rectangle preserving position.")]
		public virtual void Magnify(double x, double y)
		{
			mRect.Magnify(x, y); 
			UpdateDocFromXRect();
			GC.KeepAlive(this); 
		}

		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
		[Category("Settings"), Description("Move the rectangle preserving width and height.")]
		public virtual void Position(double x, double y)
		{
			mRect.Position(x, y); 
			UpdateDocFromXRect();
			GC.KeepAlive(this); 
		}

		/// <summary>
		/// Move the corner to position.
		/// </summary>
		[Category("Settings"), Description("Move the specified corner of the rectangle to a position, preserving width and height.")]
		public virtual void Position(double x, double y, Corner pin)
		{
			// The requested corner is pinned only for this one native call and the caller's pin is
			// restored afterwards, so later Position or Resize calls keep their previous anchor.
			Corner oldPin = Pin;
			if (pin != oldPin){ Pin = pin; }
			mRect.Position(x, y);
			if (pin != oldPin){ Pin = oldPin; }
			// The Pin setter never synchronises, so the temporary pin switch sends nothing to the
			// document and only the final coordinates are pushed here.
			UpdateDocFromXRect();
			GC.KeepAlive(this); 
		}

		/// <summary>
		/// Inset the rectangle.
		/// </summary>
		[Category("Settings"), Description("Inset the rectangle horizontally and vertically.")]
		public virtual void Inset(double x, double y)
		{
			mRect.Inset(x, y);
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Get an array of corner points. Starts at bottom left and goes clockwise.
		/// </summary>
		[Category("Settings"), Description("Get the four corners of the rectangle from the bottom left going clockwise.")]
		public virtual XPoint[] GetCorners()
		{
			// Reads each edge once through the properties. For Left 0, Bottom 0, Right 100, Top 50
			// the result is (0,0), (0,50), (100,50), (100,0), which runs clockwise with y pointing
			// up.
			double x1 = Left;
			double y1 = Bottom;
			double x2 = Right;
			double y2 = Top;
			return new XPoint[] { new XPoint(x1, y1), new XPoint(x1, y2), new XPoint(x2, y2), new XPoint(x2, y1) };
		}

		/// <summary>
		/// Returns System.Drawing.Rectangle.
		/// </summary>
		[Category("Settings"), Description("The rectangle as a System.Drawing Rectangle.")]
		public virtual System.Drawing.Rectangle Rectangle
		{
			// Converts to System.Drawing's top-down axis with Y = height - Top. With a container
			// height of 792, Left 50, Top 700, Width 200 and Height 100, this gives Rectangle(50,
			// 92, 200, 100). Without a container the rectangle's own Height is used, and
			// Convert.ToInt32 rounds halves to the nearest even integer.
			get	{ double height = mContainer != null ? mContainer.Height : Height; return new System.Drawing.Rectangle(Convert.ToInt32(Left), Convert.ToInt32(height - Top), Convert.ToInt32(Width), Convert.ToInt32(Height)); }
			// Reverses the flip: System.Drawing's Bottom (Y + Height) becomes the lower edge. With
			// height 792 and value (50, 92, 200, 100), Bottom 192 maps to 600 and Top 92 maps to
			// 700, giving sides 50, 600, 250, 700.
			set { double height = mContainer != null ? mContainer.Height : value.Height; SetSides(value.Left, height - value.Bottom, value.Right, height - value.Top); UpdateDocFromXRect(); }
		}

		/// <summary>
		/// Pin rectangle on corner.
		/// </summary>
		[Category("Settings"), Description("The corner of the rectangle to pin.")]
		public virtual Corner Pin
		{
			get
			{ 
				int value = mRect.Pin;
				// The pin is stored natively as an int and is cast to Corner, whose values run
				// from 0 to 3.
				return (Corner)XUtils.KeepAlive(this, value); 
			}
			set
			{ 
				// No document update is made, because only the anchor corner used by later
				// Position and Resize calls changes here.
				mRect.Pin = (int)value; 
				GC.KeepAlive(this); 
			}
		}

		/// <summary>
		/// Resize the rectangle preserving position.
		/// </summary>
		[Category("Settings"), Description("Resize the rectangle preserving position.")]
		public virtual void Resize(double w, double h)
		{
			mRect.Resize(w, h); 
			UpdateDocFromXRect();
			GC.KeepAlive(this); 
		}

		/// <summary>
		/// Resize the rectangle preserving position of a starting corner.
		/// </summary>
		[Category("Settings"), Description("Resize the rectangle preserving the position of the specified corner.")]
		public virtual void Resize(double w, double h, Corner pin)
		{
			Corner oldPin = Pin;
			// Uses the same temporary pin swap as Position(x, y, pin), so only this resize is
			// anchored on the given corner.
			if (pin != oldPin){ Pin = pin; }
			mRect.Resize(w, h);
			if (pin != oldPin){ Pin = oldPin; }
			UpdateDocFromXRect();
			GC.KeepAlive(this); 
		}

		/// <summary>
		/// Sets the size and position of the rectangle.
		/// </summary>
		[Category("Settings"), Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(double x, double y, double w, double h)
		{
			// How x and y are read depends on the current pin. FromLtwh sets TopLeft before
			// calling this, so that (x, y) becomes the top left corner.
			mRect.ResizeAndPosition(x, y, w, h);
			UpdateDocFromXRect();
			GC.KeepAlive(this); 
		}
 
		/// <summary>
		/// Sets the size and position of the rectangle.
		/// </summary>
		[Category("Settings"), Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(XRect rect)
		{ 
			// Copies the coordinates through DirectRect views of both rectangles. A null rect
			// throws on the member access.
			DirectRect.SetRect(rect.DirectRect); 
			UpdateDocFromXRect(); 
		}
		/// <summary>
		/// Sets the size and position of the rectangle from two opposite sides.
		/// </summary>
		[Category("Settings"), Description("Set the sides of the rectangle.")]
		public virtual void SetSides(double x1, double y1, double x2, double y2)
		{ 
			mRect.SetSides(x1, y1, x2, y2); 
			UpdateDocFromXRect(); 
			GC.KeepAlive(this); 
		}

		/// <summary>
		/// Intersect with another rectangle.
		/// </summary>
		[Category("Settings"), Description("Intersect this rectangle with another rectangle.")]
		public virtual void Intersect(XRect rect)
		{
			// A null rect leaves this rectangle unchanged and sends nothing to the document.
			if (rect == null){ return; }
			NRect.Intersect(mRect, rect.mRect); 
			UpdateDocFromXRect();
			GC.KeepAlive(this); 
			// Both wrappers stay reachable until the native intersect has finished with both
			// handles.
			GC.KeepAlive(rect); 
		}		
		/// <summary>
		/// Determine if rectangles intersect.
		/// </summary>
		[Category("Settings"), Description("Determine if this rectangle intersects with another.")]
		public bool IntersectsWith(XRect rect)
		{
			if (rect == null){ return false; }
			// Edges are compared inclusively, so rectangles that only touch count as intersecting.
			// If A's Right is 100 and B's Left is 100, no test fails and the result is true.
			if (Left   > rect.Right) { return false; }
			if (Right  < rect.Left)  { return false; }
			if (Top    < rect.Bottom){ return false; }
			if (Bottom > rect.Top)   { return false; }
			return true;
		}

		/// <summary>
		/// Union with another rectangle.
		/// </summary>
		[Category("Settings"), Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
		public virtual void Union(XRect rect)
		{
			Union(rect, true);
		}

		/// <summary>
		/// Union with another rectangle.
		/// </summary>
		[Category("Settings"), Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
		public virtual void Union(XRect rect, bool ignoreNoArea)
		{
			// A null rect changes nothing.
			if (rect != null)
			{
				// With ignoreNoArea, an empty rect is skipped, and an empty this simply takes a
				// copy of rect. For example, 0,0,0,0 united with 10,10,20,20 gives 10,10,20,20
				// rather than 0,0,20,20.
				if (ignoreNoArea)
				{
					// check if rect has area
					if (!rect.HasArea) {return;}
					// check if we have no	area 
					if (!HasArea) {SetRect(rect); return;}
				}
				// The result takes the outermost edge on each side. (0,0)-(10,10) united with
				// (5,5)-(20,30) gives left 0, bottom 0, right 20, top 30.
				double top    = Math.Max(Top    , rect.Top);
				double bottom = Math.Min(Bottom , rect.Bottom);
				double left   = Math.Min(Left   , rect.Left);
				double right  = Math.Max(Right  , rect.Right);
				SetSides(left, bottom, right, top); 
				UpdateDocFromXRect();
			}
			GC.KeepAlive(this); 
			GC.KeepAlive(rect); 
		}		

		/// <summary>
		/// Determine if rectangle has any area.
		/// </summary>
		[Category("Settings"), Description("Determine if the rectangle encloses any area.")]
		public virtual bool HasArea
		{
			get
			{
				// A width or height whose magnitude is within float.Epsilon counts as no area. Abs
				// lets negative sizes count as area.
				return (Math.Abs(Width) <= float.Epsilon) || (Math.Abs(Height) <= float.Epsilon) ? false : true;
			}
		}

		/// <summary>
		/// Determine if rectangle contains a point.
		/// </summary>
		[Category("Settings"), Description("Determine if the rectangle contains a point.")]
		public bool Contains(XPoint point)
		{
			// A null point is never contained.
			if (point == null){ return false; }
			return Contains(point.X, point.Y);
		}

		/// <summary>
		/// Determine if rectangle contains a point.
		/// </summary>
		[Category("Settings"), Description("Determine if the rectangle contains a point.")]
		public bool Contains(System.Drawing.PointF point){ return Contains(point.X, point.Y); }

		/// <summary>
		/// Determine if rectangle contains a point.
		/// </summary>
		[Category("Settings"), Description("Determine if the rectangle contains a point.")]
		public bool Contains(System.Drawing.Point point){ return Contains((double)point.X, (double)point.Y); }

		/// <summary>
		/// Determine if rectangle contains point.
		/// </summary>
		[Category("Settings"), Description("Determine if the rectangle contains a point.")]
		public bool Contains(float x, float y){ return Contains((double)x, (double)y); }

		/// <summary>
		/// Determine if rectangle contains point.
		/// </summary>
		[Category("Settings"), Description("Determine if the rectangle contains a point.")]
		public bool Contains(double x, double y)
		{
			// Edges are inclusive, so a point on the border, such as (Left, Top), is contained.
			return (x >= Left && x <= Right && y >= Bottom && y <= Top);
		}

		/// <summary>
		/// Determine if rectangle contains another rectangle.
		/// </summary>
		[Category("Settings"), Description("Determine if this rectangle fully contains another rectangle.")]
		public bool Contains(XRect rect)
		{
			if (rect == null){ return false; }
			// Inclusive on all four sides, so a rectangle contains itself and any rect that shares
			// its edges.
			return (rect.Left >= Left && rect.Right <= Right && rect.Bottom >= Bottom && rect.Top <= Top);
		}

		/// <summary>
		/// Tests whether two rectangles are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two rects are the same.")]
		public bool Equals(XRect other)
		{
			// Equality is decided by the native value comparison, not by reference. A null other
			// gives false.
			bool value = other != null && mRect.ValueEquals(other.mRect);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return value;
		}
		
		/// <summary>
		/// Tests whether two rectangles are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two rects are the same.")]
		public override bool Equals(object obj)
		{
			// Any object that is not an XRect becomes null through the as cast and so compares
			// unequal.
			return Equals(obj as XRect);
		}

		/// <summary>
		/// Determines if two rects are effectively the same.
		/// </summary>
		[Category("Settings"), Description("Determines if two rects are effectively the same.")]
		public virtual bool Equals(XRect other, double epsilon)
		{
			// Each edge may differ by up to epsilon. With epsilon 0.01, tops of 100 and 100.005
			// still match. A null other throws here.
			return (Math.Abs(Top - other.Top) <= epsilon &&
					Math.Abs(Left - other.Left) <= epsilon &&
					Math.Abs(Bottom - other.Bottom) <= epsilon &&
					Math.Abs(Right - other.Right) <= epsilon);
		}

		/// <summary>
		/// GetHashCode
		/// </summary>
		[Category("Settings"), Description("A hash code for the XRect.")]
        public override int GetHashCode() 
        {
            // The hash comes from the native rectangle values rather than from the wrapper's
            // identity.
            int hashCode = mRect.GetValueHash();
            return XUtils.KeepAlive(this, hashCode);
        }

 		/// <summary>
		/// CompareTo
		/// </summary>
		public int CompareTo(XRect other)
		{
			int value = 0;
			if (other == null)
			{
				// A null other sorts before every rectangle, so this always compares greater.
				// Otherwise the order is decided natively.
				value = 1;
			}     
			else
			{
				value = mRect.Compare(other.mRect);
			}
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return value;
		}

		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category("Settings"), Description("XRect constructor.")]
		public XRect()
		{
			// A failed native allocation is reported as an exception, so a constructed XRect never
			// holds a null handle.
			mRect = NRect.New();
            if (mRect.IsNull)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create("memory allocation error");
			}
			// With no owner, Dispose deletes the handle. With no container, Rectangle uses this
			// rectangle's own height. With no synchroniser, every document update returns at once.
			mOwner = null;
			mContainer = null;
            mDocSync = null;
		}

		/// <summary>
		/// XRect destructor.
		/// </summary>
		[Category("Settings"), Description("XRect destructor.")]
		~XRect()
		{
			// The finalizer does the same cleanup as Dispose, because Dispose(bool) does not
			// branch on its flag.
			Dispose(false);
		}

		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category("Settings"), Description("XRect constructor.")]
		public XRect(string value)
		{
			mRect = NRect.New();
            if (mRect.IsNull)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create("memory allocation error");
			}
			mOwner = null;
			mContainer = null;
			// The text is parsed into the fresh handle. No document is linked yet, so nothing
			// needs synchronising.
			mRect.String = value;
			mDocSync = null;
			GC.KeepAlive(this);
		}

		private static void CheckFinite(double value, string propertyName)
        {
            // Shared by the four edge setters to reject NaN and positive or negative infinity.
            if (double.IsInfinity(value) || double.IsNaN(value))
            {
				throw WebAlvetor.ABCpdf14.PDFException.Create($"{value} is not a valid {propertyName} value.",
                    new System.NotFiniteNumberException(value));
			}
        }

		/// <summary>
		/// Create from two sides.
		/// </summary>
		[Category("Settings"), Description("Create an XRect from the coordinates of two diagonally opposite corners.")]
		public static XRect FromSides(double xMin, double yMin, double xMax, double yMax)
		{
			XRect value = new XRect();
			value.SetSides(xMin, yMin, xMax, yMax);
			return value;
		}

		/// <summary>
		/// Create with a left, bottom, width, and height.
		/// </summary>
		[Category("Settings"), Description("Create an XRect from a bottom left corner, a width and a height.")]
		public static XRect FromLbwh(double left, double bottom, double width, double height)
		{
			XRect value = new XRect();
			value.SetRect(left, bottom, width, height);
			return value;
		}

		/// <summary>
		/// Create with a left, top, width, and height.
		/// </summary>
		[Category("Settings"), Description("Create an XRect from a top left corner, a width and a height.")]
		public static XRect FromLtwh(double left, double top, double width, double height)
		{
			XRect value = new XRect();
			// Pinning TopLeft makes SetRect treat (left, top) as the top left corner. The returned
			// rectangle keeps that pin, which affects its later Resize and Position calls.
			value.Pin = XRect.Corner.TopLeft;
			value.SetRect(left, top, width, height);
			return value;
		}


		/// <summary>
		/// Create points that encompass the rect.
		/// </summary>
		[Category("Settings"), Description("Create the smallest XRect that encloses all the XPoints supplied. If no points or null is supplied then the return value is null.")]
		public static XRect FromPoints(XPoint[] points)
		{
			int i = 0;
			// The bounds are seeded with the extreme doubles so that the first point always
			// replaces them. For points (1,5) and (3,2), the sides come out as 1, 2, 3, 5.
			double xMin = Double.MaxValue;
			double yMin = Double.MaxValue;
			double xMax = Double.MinValue;
			double yMax = Double.MinValue;
			// A null or empty array returns null before any rectangle is allocated. A null element
			// inside a non-empty array throws in the loop.
			if (points == null || points.Length == 0){ return null;}
			for (i = 0; i < points.Length; i++)
			{
				xMin = Math.Min(points[i].X, xMin);
				xMax = Math.Max(points[i].X, xMax);
				yMin = Math.Min(points[i].Y, yMin);
				yMax = Math.Max(points[i].Y, yMax);
			}
			XRect value = new XRect();
			value.SetSides(xMin, yMin, xMax, yMax);
			return value;
		}

		/// <summary>
		/// Create from a PDF Rect.
		/// </summary>
		[Category("Settings"), Description("Create an XRect from a standard PDF Rectangle ArrayAtom. Such arrays typically contain four numbers - lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or the entries do not resolve to four NumAtoms then the return value will be null.")]
		public static XRect FromAtom(WebAlvetor.ABCpdf10.Objects.IndirectObject io, WebAlvetor.ABCpdf10.Atoms.ArrayAtom array)
		{
			// The array must have exactly four entries. Each entry goes through io.Resolve and
			// must come out as a NumAtom, and the first one that does not makes the result null.
			if (array == null) {return null;}
			if (array.Count != 4){ return null; }
			WebAlvetor.ABCpdf10.Atoms.NumAtom xMinAtom = io.Resolve(array[0]) as WebAlvetor.ABCpdf10.Atoms.NumAtom;
			if (xMinAtom == null) { return null; }
			WebAlvetor.ABCpdf10.Atoms.NumAtom yMinAtom = io.Resolve(array[1]) as WebAlvetor.ABCpdf10.Atoms.NumAtom;
			if (yMinAtom == null) { return null; }
			WebAlvetor.ABCpdf10.Atoms.NumAtom xMaxAtom = io.Resolve(array[2]) as WebAlvetor.ABCpdf10.Atoms.NumAtom;
			if (xMaxAtom == null) { return null; }
			WebAlvetor.ABCpdf10.Atoms.NumAtom yMaxAtom = io.Resolve(array[3]) as WebAlvetor.ABCpdf10.Atoms.NumAtom;
			if (yMaxAtom == null) { return null; }
			return FromSides(xMinAtom.Real, yMinAtom.Real, xMaxAtom.Real, yMaxAtom.Real);
		}

		/// <summary>
		/// Create from an IList of doubles.
		/// </summary>
		[Category("Settings"), Description("Create  an XRect from a list of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.")]
		public static XRect FromNums(IList<double> list)
		{
			// Anything other than exactly four values yields null. Otherwise the values are read
			// as two opposite corners in x1, y1, x2, y2 order.
			if (list == null) {return null;}
			if (list.Count != 4) { return null; }
			return FromSides(list[0],list[1],list[2],list[3]);
		}

		/// <summary>
		/// Create from an array of doubles.
		/// </summary>
		[Category("Settings"), Description("Create  an XRect from an array of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.")]
		public static XRect FromNums(double[] array)
		{
			if (array == null) {return null;}
			if (array.Length != 4) { return null; }
			return FromSides(array[0],array[1],array[2],array[3]);
		}

		/// <summary>
		/// Clone
		/// </summary>
		[Category("Settings"), Description("Creates a deep copy of the current XRect.")]
		public XRect Clone()
		{
			// The clone gets its own native copy, no owner and itself as container. It therefore
			// deletes its own handle on Dispose, uses its own height for Rectangle, and is not
			// linked to any document.
			NRect rect = mRect.Clone();
			return (new XRect(XUtils.KeepAlive(this, rect), (XRect)null, (object)null));
		}	

		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XRect.")]
		public void Dispose()
		{
			Dispose(true);
			// Suppressing finalization after an explicit Dispose stops the same cleanup from
			// running a second time in the finalizer.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Actually dispose of the surface.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XRect.")]
		protected virtual void Dispose(bool disposing)
		{
			// The handle is deleted only when no owner was supplied; an owned handle is just
			// dropped. The field is cleared to its default value afterwards.
			if (!mRect.IsNull)
			{
				if (mOwner == null) {mRect.Delete(); }
				mRect = default(NRect);
			}
			mOwner = null;
			GC.KeepAlive(this);
		}


		internal XRect(NRect rect, XRect inContainer, object inOwner)
		{
			mRect = rect;
			mOwner = inOwner;
			// A null container makes the rectangle its own container, so Rectangle flips y against
			// its own height.
			mContainer = inContainer == null ? this : inContainer;
            mDocSync = null;
		}

		internal XRect(NRect rect, int inContainerHeight, object inOwner)
		{
			mRect = rect;
			mOwner = inOwner;
			// A fresh XRect is created here only to carry the container height used for y
			// flipping.
			mContainer = new XRect();
			mContainer.Height = inContainerHeight;
            mDocSync = null;
		}

        internal XRect(DocToXRectSynchonizer sync)
        {
			mRect = NRect.New();
            if (mRect.IsNull)
			{
				throw WebAlvetor.ABCpdf14.PDFException.Create("memory allocation error");
			}
			mOwner = null;
			mContainer = null;
            // Owns its handle and carries a synchroniser, so each mutator from here on passes the
            // rectangle back through sync.
            mDocSync = sync;
        }

		internal void SetContext(UnitType units, bool topDown, XRect container, bool updateCoordinates, Doc inDoc)
		{
			// Units are passed by enum name, and the container and document position are passed as
			// native pointers, or zero when they are missing. A null inDoc throws here.
			mRect.SetContext(units.ToString(), topDown, container != null ? container.mRect.P : System.IntPtr.Zero, updateCoordinates, inDoc.Pos != null ? inDoc.Pos.mPoint.P : System.IntPtr.Zero);
			// Keeps the container reachable while its native pointer is still in use.
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}

        /// <summary>
        /// A new DirectRect over this wrapper and its handle is built on every access.
        /// </summary>
        internal DirectRect DirectRect
           { get { return new DirectRect(this, mRect);} }

		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Category("Settings"), Description("A string representation of the rectangle.")]
		public override string ToString()
		{
			// Gives the same text as the String property.
			return String;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NRect mRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mContainer;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DocToXRectSynchonizer mDocSync;

        internal XRect UpdateXRectFromDoc() 
		{ 
			// Pulls the document's current values into this rectangle through the synchroniser.
			if (mDocSync == null) { return null; }
			return mDocSync.UpdateXRectFromDoc(this);
		}
        private XRect UpdateDocFromXRect() 
		{ 
			// Called by nearly every mutator; the returned rectangle is ignored by them.
			if (mDocSync == null) { return null; }
			return mDocSync.UpdateDocFromXRect(this);
		}
        internal XRect UpdateDocFromXRect(XRect rect) 
		{ 
			// The coordinates of rect are copied into this rectangle before the document is
			// updated. The synchroniser receives this rectangle.
			if (rect != null)
			{
				DirectRect.SetRect(rect.DirectRect); 
			}
			// A null rect skips the copy, and the synchroniser still receives this rectangle.
			if (mDocSync == null) { return null; }
			return mDocSync.UpdateDocFromXRect(this); 
		}

		/// <summary>
		/// Fit the rect as content inside another rect.
		/// </summary>
		[Category("Settings"), Description("Fit the rectangle as content inside another rectangle.")]
		public virtual void FitIn(XRect rect, ContentAlign align, ContentScaleMode scaleMode)
		{
			// The enum values are cast across namespaces, so their underlying values must match. A
			// null rect throws before anything changes, and the document is synchronised after the
			// fit.
			DirectRect.FitIn(rect.DirectRect, (WebAlvetor.ABCpdf14.ContentAlign)align, (WebAlvetor.ABCpdf14.ContentScaleMode)scaleMode);	
			UpdateDocFromXRect();
		}
	}
}
