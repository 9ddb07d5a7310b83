using System;
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf9 {

	/// <summary>
	/// XRect class. 
	/// </summary>
	[DebuggerDisplay("\\{ Left = {Left} Bottom = {Bottom} Width = {Width} Height = {Height} \\}")]
	[Category("Component")]
	[Description("XRect class.")]
	public partial class XRect: IDisposable, IEquatable<XRect>, IComparable<XRect> {

		/// <summary>
		/// Corner Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("Corner Enumeration.")]
		public enum Corner {
			/// <summary>
			/// Bottom Left Corner
			/// </summary>
			[Category("Settings")]
			[Description("Bottom Left Corner.")]
			BottomLeft = 0,

			/// <summary>
			/// Top Left Corner
			/// </summary>
			[Category("Settings")]
			[Description("Top Left Corner.")]
			TopLeft = 1,

			/// <summary>
			/// Bottom Right Corner
			/// </summary>
			[Category("Settings")]
			[Description("Bottom Right Corner.")]
			BottomRight = 2,

			/// <summary>
			/// Top Right Corner
			/// </summary>
			[Category("Settings")]
			[Description("Top Right Corner.")]
			TopRight = 3,
		} // enum Corner

		/// <summary>
		/// Handle to the native rectangle that holds all coordinates; every property and method
		/// reads or writes through it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NRect mRect;

		/// <summary>
		/// When non-null, the native rectangle belongs to this owner and Dispose only drops the
		/// handle without deleting it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;

		/// <summary>
		/// Supplies the height used to flip Y in the Rectangle property; when null, the rectangle's
		/// own height is used.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mContainer;

		/// <summary>
		/// When set, every mutating call pushes the new value back to the linked document through
		/// SyncDoc.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DocToXRectSynchonizer mSync;

		internal XRect(NRect rect, XRect inContainer, object inOwner) {
			mRect = rect;
			mOwner = inOwner;
			// A null container makes the rectangle its own container, so the Rectangle property
			// flips Y against its own height.
			mContainer = inContainer ?? this;
			mSync = null;
		}


		internal XRect(NRect rect, int inContainerHeight, object inOwner) {
			mRect = rect;
			mOwner = inOwner;
			// A fresh XRect carries only the height, so the flip in the Rectangle property uses
			// the given container height.
			mContainer = new XRect();
			mContainer.Height = inContainerHeight;
			mSync = null;
		}

		internal XRect(DocToXRectSynchonizer sync) {
			mRect = NRect.New();
			// NRect.New can return a null handle, and every member assumes a live one, so
			// construction fails at once.
			if (mRect.IsNull) throw PDFException.Create(am.bkj(1512996410));
			mOwner = null;
			mContainer = null;
			mSync = sync;
		}

		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XRect constructor.")]
		public XRect() {
			mRect = NRect.New();
			if (mRect.IsNull) throw PDFException.Create(am.bkj(1512996410));
			mOwner = null;
			mContainer = null;
			mSync = null;
		}

		/// <summary>
		/// XRect constructor.
		/// </summary>
		/// <param name="value">
		///  A string with four numbers separated by whitespace - eg "10 20 100 150".
		/// </param>
		[Category("Settings")]
		[Description("XRect constructor.")]
		public XRect(string value) {
			mRect = NRect.New();
			if (mRect.IsNull) throw PDFException.Create(am.bkj(1512996410));
			mOwner = null;
			mContainer = null;
			// Parsing happens natively after the handle exists; no doc sync is attempted because
			// mSync is still null here.
			mRect.String = value;
			mSync = null;
			// Keeps this object alive until the native string assignment has returned, so the
			// finalizer cannot delete the handle mid-call.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Rejects infinity and NaN before they reach the native side, wrapping a
		/// NotFiniteNumberException with the offending value.
		/// </summary>
		private static void CheckFinite(double a, string b) {
			if (double.IsInfinity(a) || double.IsNaN(a)) throw PDFException.Create(a + am.bkj(1512996383) + b + am.bkj(1512971238), new NotFiniteNumberException(a));
		}

		/// <summary>
		/// Create an XRect from the coordinates of two diagonally opposite corners.
		/// </summary>
		/// <param name="xMin">A coordinate for one corner.</param>
		/// <param name="yMin">A coordinate for the same corner.</param>
		/// <param name="xMax">A coordinate for the opposite corner.</param>
		/// <param name="yMax">A coordinate for the same opposite corner.</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Create an XRect from the coordinates of two diagonally opposite corners.")]
		public static XRect FromSides(double xMin, double yMin, double xMax, double yMax) {
			XRect xrect = new XRect();
			xrect.SetSides(xMin, yMin, xMax, yMax);
			return xrect;
		}

		/// <summary>
		/// Create an XRect from a bottom left corner, a width and a height.
		/// </summary>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Create an XRect from a bottom left corner, a width and a height.")]
		public static XRect FromLbwh(double left, double bottom, double width, double height) {
			XRect xrect = new XRect();
			xrect.SetRect(left, bottom, width, height);
			return xrect;
		}

		/// <summary>
		/// Create an XRect from a top left corner, a width and a height.
		/// </summary>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Create an XRect from a top left corner, a width and a height.")]
		public static XRect FromLtwh(double left, double top, double width, double height) {
			// Pin is set before SetRect so the given top left stays fixed, making the second
			// argument the top rather than the bottom.
			XRect xrect = new XRect {
				Pin = Corner.TopLeft
			};
			xrect.SetRect(left, top, width, height);
			return xrect;
		}

		/// <summary>
		/// Create the smallest XRect that encloses all the XPoints supplied. If no points or null is supplied then the return value is null.
		/// </summary>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Create the smallest XRect that encloses all the XPoints supplied. If no points or null is supplied then the return value is null.")]
		public static XRect FromPoints(XPoint[] points) {
			// Null and empty both yield null, never an empty rectangle.
			if (points == null || points.Length == 0) return null;
			int i;
			// Starting from the extreme opposite values means the first point always replaces
			// them; for points (3,8) and (1,5) this gives l=1, b=5, r=3, t=8.
			double l = double.MaxValue, b = double.MaxValue;
			double r = double.MinValue, t = double.MinValue;
			for (i = 0; i < points.Length; i += 1) {
				l = Math.Min(points[i].X, l);
				r = Math.Max(points[i].X, r);
				b = Math.Min(points[i].Y, b);
				t = Math.Max(points[i].Y, t);
			}
			XRect rect = new XRect();
			rect.SetSides(l, b, r, t);
			return rect;
		}
    
		/// <summary>
		/// Creates a deep copy of the current XRect.
		/// </summary>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Creates a deep copy of the current XRect.")]
		public XRect Clone() { return new XRect(XUtils.KeepAlive(this, mRect.Clone()), null, null); }
    
		/// <summary>
		/// XRect destructor.
		/// </summary>
		[Category("Settings")]
		[Description("XRect destructor.")]
		~XRect() {
			Dispose(false);
		}
    
		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XRect.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XRect.")]
		protected virtual void Dispose(bool disposing) {
			// A second Dispose finds a null handle and skips the delete, so disposing twice is
			// harmless.
			if (!mRect.IsNull) {
				// Owned handles are released by their owner; deleting them here would free memory
				// the owner still uses.
				if (mOwner == null) mRect.Delete();
				mRect = default(NRect);
			}
			mOwner = null;
			GC.KeepAlive(this);
		}

		internal void SetContext(UnitType units, bool topDown, XRect container, bool updateCoordinates, Doc doc) {
			// Null container or null document position are passed as a zero pointer rather than
			// throwing.
			mRect.SetContext(units.ToString(), topDown, container?.mRect.P ?? IntPtr.Zero, updateCoordinates, doc.Pos?.mPoint.P ?? IntPtr.Zero);
			// Both managed wrappers must outlive the native call that was given their raw
			// pointers.
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}
    
		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		/// <returns></returns>
		[Category("Settings")]
		[Description("A string representation of the rectangle.")]
		public override string ToString() { return String; }

		internal DirectRect DirectRect => new DirectRect(this, mRect);

		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the rectangle.")]
		public virtual string String {
			get { return XUtils.KeepAlive(this, mRect.String); }
			set { mRect.String = value; SyncDoc(); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The offset of the top edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the top edge from the bottom left.")]
		public virtual double Top {
			get { return XUtils.KeepAlive(this, mRect.Top); }
			// Only the edge setters check for finite values; Width and Height setters pass values
			// through unchecked.
			set { CheckFinite(value, am.bkj(1512996854)); mRect.Top = value; SyncDoc(); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The offset of the left edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the left edge from the bottom left.")]
		public virtual double Left {
			get { return XUtils.KeepAlive(this, mRect.Left); }
			set { CheckFinite(value, am.bkj(1512996812)); mRect.Left = value; SyncDoc(); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The offset of the bottom edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the bottom edge from the bottom left.")]
		public virtual double Bottom {
			get { return XUtils.KeepAlive(this, mRect.Bottom); }
			set { CheckFinite(value, am.bkj(1512996827)); mRect.Bottom = value; SyncDoc(); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The offset of the right edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the right edge from the bottom left.")]
		public virtual double Right {
			get { return XUtils.KeepAlive(this, mRect.Right); }
			set { CheckFinite(value, am.bkj(1512996820)); mRect.Right = value; SyncDoc(); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The width of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The width of the rectangle.")]
		public virtual double Width {
			get { return XUtils.KeepAlive(this, mRect.Width); }
			set { mRect.Width = value; SyncDoc(); GC.KeepAlive(this); }
		}

		/// <summary>
		/// The height of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The height of the rectangle.")]
		public virtual double Height {
			get { return XUtils.KeepAlive(this, mRect.Height); }
			set { mRect.Height = value; SyncDoc(); GC.KeepAlive(this); }
		}

		/// <summary>
		/// Translate the rectangle up and right.
		/// </summary>
		/// <param name="x">The right shift distance.</param>
		/// <param name="y">The up shift distance.</param>
		[Category("Settings")]
		[Description("Translate the rectangle up and right.")]
		public virtual void Move(double x, double y) {
			mRect.Move(x, y);
			SyncDoc();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Scale the rectangle preserving position.
		/// </summary>
		/// <param name="x">The horizontal scaling factor.</param>
		/// <param name="y">The vertical scaling factor.</param>
		[Category("Settings")]
		[Description("Scale the rectangle preserving position.")]
		public virtual void Magnify(double x, double y) {
			mRect.Magnify(x, y);
			SyncDoc();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
		/// <param name="x">The left position to move to.</param>
		/// <param name="y">The bottom position to move to.</param>
		[Category("Settings")]
		[Description("Move the rectangle preserving width and height.")]
		public virtual void Position(double x, double y) {
			mRect.Position(x, y);
			SyncDoc();
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Move the specified corner of the rectangle to a position, preserving width and height.
		/// </summary>
		/// <param name="x">The X Position.</param>
		/// <param name="y">The Y Position.</param>
		/// <param name="pin">The corner of the rectangle.</param>
		[Category("Settings")]
		[Description("Move the specified corner of the rectangle to a position, preserving width and height.")]
		public virtual void Position(double x, double y, Corner pin) {
			Corner save = Pin;
			// Pin is changed only for the duration of the native call and restored afterwards, so
			// the caller's pin setting is unchanged.
			if (pin != save) Pin = pin;
			mRect.Position(x, y);
			if (pin != save) Pin = save;
			SyncDoc();
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Inset the rectangle horizontally and vertically.
		/// </summary>
		/// <param name="x">The horizontal inset.</param>
		/// <param name="y">The vertical inset.</param>
		[Category("Settings")]
		[Description("Inset the rectangle horizontally and vertically.")]
		public virtual void Inset(double x, double y) {
			mRect.Inset(x, y);
			SyncDoc();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Get the four corners of the rectangle from the bottom left going
		/// clockwise.
		/// </summary>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Get the four corners of the rectangle from the bottom left going clockwise.")]
		public virtual XPoint[] GetCorners() {
			double l = Left, b = Bottom, r = Right, t = Top;

			return new[] {
				new XPoint(l, b),
				new XPoint(l, t),
				new XPoint(r, t),
				new XPoint(r, b)
			};
		}
    
		/// <summary>
		/// The rectangle as a System.Drawing Rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle as a System.Drawing Rectangle.")]
		public virtual System.Drawing.Rectangle Rectangle {
			get {
				// System.Drawing uses a top-down Y axis, so Y becomes container height minus Top;
				// with height 800 and Top 700 the result Y is 100.
				var containerHeight = mContainer != null ? mContainer.Height : Height;
				// Convert.ToInt32 rounds to nearest with ties to even, so fractional edges can
				// shift by up to half a unit.
				return new System.Drawing.Rectangle(
					Convert.ToInt32(Left),
					Convert.ToInt32(containerHeight - Top),
					Convert.ToInt32(Width),
					Convert.ToInt32(Height)
				);
			}
			set {
				// Setting works the other way: with height 800, a drawing rectangle from Top 100
				// to Bottom 150 gives PDF bottom 650 and top 700.
				var containerHeight = mContainer != null ? mContainer.Height : value.Height;
				SetSides(
					value.Left,
					containerHeight - value.Bottom,
					value.Right,
					containerHeight - value.Top
				);
				SyncDoc();
			}
		}
    
		/// <summary>
		/// The corner of the rectangle to pin.
		/// </summary>
		[Category("Settings")]
		[Description("The corner of the rectangle to pin.")]
		public virtual Corner Pin {
			get { return (XRect.Corner)XUtils.KeepAlive(this, mRect.Pin); }
			// Changing the pin does not call SyncDoc, because it moves no edge.
			set { mRect.Pin = (int)value; GC.KeepAlive(this); }
		}
    
		/// <summary>
		/// Resize the rectangle preserving position.
		/// </summary>
		/// <param name="w">The desired width.</param>
		/// <param name="h">The desired height.</param>
		[Category("Settings")]
		[Description("Resize the rectangle preserving position.")]
		public virtual void Resize(double w, double h) {
			mRect.Resize(w, h); SyncDoc();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Resize the rectangle preserving the position of the specified corner.
		/// </summary>
		/// <param name="w">The desired width.</param>
		/// <param name="h">The desired height.</param>
		/// <param name="pin">The corner to pin.</param>
		[Category("Settings")]
		[Description("Resize the rectangle preserving the position of the specified corner.")]
		public virtual void Resize(double w, double h, Corner pin) {
			Corner save = Pin;
			// Same temporary-pin pattern as Position: the requested corner stays fixed during the
			// resize, then the old pin is restored.
			if (pin != save) Pin = pin;
			mRect.Resize(w, h);
			if (pin != save) Pin = save;
			SyncDoc();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		/// <param name="x">The left position.</param>
		/// <param name="y">The bottom position.</param>
		/// <param name="w">The desired width.</param>
		/// <param name="h">The desired height.</param>
		[Category("Settings")]
		[Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(double x, double y, double w, double h) {
			mRect.ResizeAndPosition(x,y,w,h);
			SyncDoc();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(XRect rect) {
			// A null rect throws here; unlike Intersect and Union, no null check guards this call.
			DirectRect.SetRect(rect.DirectRect);
			SyncDoc();
		}

		/// <summary>
		/// Set the sides of the rectangle.
		/// </summary>
		/// <param name="x1">The x co ordinate of one corner.</param>
		/// <param name="y1">The y co ordinate of the same corner.</param>
		/// <param name="x2">The x co ordinate of the opposite corner.</param>
		/// <param name="y2">The y co ordinate of the same corner.</param>
		[Category("Settings")]
		[Description("Set the sides of the rectangle.")]
		public virtual void SetSides(double x1, double y1, double x2, double y2) {
			mRect.SetSides(x1,y1,x2,y2);
			SyncDoc();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Intersect this rectangle with another rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to intersect with.</param>
		[Category("Settings")]
		[Description("Intersect this rectangle with another rectangle.")]
		public virtual void Intersect(XRect rect) {
			if (rect == null) return;
			// The result is written into this rectangle; the argument is left unchanged.
			NRect.Intersect(mRect, rect.mRect);
			SyncDoc();
			GC.KeepAlive(this);
			GC.KeepAlive(rect);
		}

		/// <summary>
		/// Determine if this rectangle intersects with another.
		/// </summary>
		/// <param name="rect">The rectangle to intersect with.</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Determine if this rectangle intersects with another.")]
		public bool IntersectsWith(XRect rect) {
			if (rect == null) return false;
			// Edges that merely touch count as intersecting because the tests use strict
			// comparisons.
			if (Left > rect.Right) return false;
			if (Right < rect.Left) return false;
			if (Top < rect.Bottom) return false;
			if (Bottom > rect.Top) return false;
			return true;
		}

		/// <summary>
		/// Union the rectangle with another rectangle. This rectangle becomes
		/// the smallest rectangle that encloses both rectangles.
		/// Rectangles with no area are ignored.
		/// </summary>
		/// <param name="rect">The rectangle to union.</param>
		[Category("Settings")]
		[Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
		public virtual void Union(XRect rect) {
			Union(rect, true);
		}

		/// <summary>
		/// Union the rectangle with another rectangle. This rectangle becomes
		/// the smallest rectangle that encloses both rectangles.
		/// </summary>
		/// <param name="rect">The rectangle to union.</param>
		/// <param name="ignoreNoArea">Whether rectangles that don't enclose any area are ignored.</param>
		[Category("Settings")]
		[Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
		public virtual void Union(XRect rect, bool ignoreNoArea) {
			if (rect != null) {
				if (ignoreNoArea) {
					// A zero-area argument leaves this rectangle unchanged, and a zero-area self
					// is replaced outright, so a degenerate rectangle never stretches the union.
					if (!rect.HasArea) return;
					if (!HasArea) {
						SetRect(rect);
						return;
					}
				}
				// With ignoreNoArea false, a zero-area rectangle still extends the bounds, for
				// example a point-sized rect at the origin pulls the union to include (0,0).
				double t = Math.Max(Top, rect.Top);
				double b = Math.Min(Bottom, rect.Bottom);
				double l = Math.Min(Left, rect.Left);
				double r = Math.Max(Right, rect.Right);
				SetSides(l, b, r, t);
				SyncDoc();
			}
			GC.KeepAlive(this);
			GC.KeepAlive(rect);
		}

		/// <summary>
		/// Determine if the rectangle encloses any area.
		/// </summary>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Determine if the rectangle encloses any area.")]
		public virtual bool HasArea => Math.Abs(Width) > float.Epsilon && Math.Abs(Height) > float.Epsilon;

		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		/// <param name="point">The point to test.</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Determine if the rectangle contains a point.")]
		public bool Contains(XPoint point) {
			if (point == null) return false;
			return Contains(point.X, point.Y);
		}
    
		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		/// <param name="point">The point to test.</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Determine if the rectangle contains a point.")]
		public bool Contains(System.Drawing.PointF point) {
			return Contains(point.X, point.Y);
		}
    
		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		/// <param name="point">The point to test.</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Determine if the rectangle contains a point.")]
		public bool Contains(System.Drawing.Point point) {
			return Contains((double)point.X, (double)point.Y);
		}
    
		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		/// <param name="x">The x co-ordinate.</param>
		/// <param name="y">The y co-ordinate.</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Determine if the rectangle contains a point.")]
		public bool Contains(float x, float y) {
			return Contains((double)x, (double)y);
		}
    
		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
		/// <param name="x">The x co-ordinate.</param>
		/// <param name="y">The y co-ordinate.</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Determine if the rectangle contains a point.")]
		public bool Contains(double x, double y) {
			// Edges are inclusive, so a point on the border counts as contained.
			return x >= Left && x <= Right && y >= Bottom && y <= Top;
		}

		/// <summary>
		/// Determine if this rectangle fully contains another rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to test.</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Determine if this rectangle fully contains another rectangle.")]
		public bool Contains(XRect rect) {
			if (rect == null) return false;
			// A rectangle always contains itself, since equal edges pass every inclusive test.
			return rect.Left >= Left && rect.Right <= Right && rect.Bottom >= Bottom && rect.Top <= Top;
		}

		/// <summary>
		/// Test whether the two rects are the same.
		/// </summary>
		/// <param name="other">The XRect being compared against</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Test whether the two rects are the same.")]
		public bool Equals(XRect other) {
			// Equality compares values natively, so two distinct XRects with the same coordinates
			// are equal, consistent with GetHashCode.
			var result = other != null && mRect.ValueEquals(other.mRect);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}

		/// <summary>
		/// Test whether the two rects are the same.
		/// </summary>
		/// <param name="obj">The Object being compared against</param>
		/// <returns></returns>
		[Category("Settings")]
		[Description("Test whether the two rects are the same.")]
		public override bool Equals(object obj) => Equals(obj as XRect);

		/// <summary>
		/// A hash code for the XRect.
		/// </summary>
		/// <returns></returns>
		[Category("Settings")]
		[Description("A hash code for the XRect.")]
		public override int GetHashCode() { return XUtils.KeepAlive(this, mRect.GetValueHash()); }

		/// <summary>
		/// Performs a lexicographical comparison of two XRect objects.
		/// </summary>
		/// <param name="other">The XRect being compared against</param>
		/// <returns>
		/// A signed number indicating the relative values of this instance
		/// and the <paramref name="other"/> object.
		///
		///     +------------------------+----------------+
		/// 	|         Return         |     Means      |
		///     +------------------------+----------------+
		/// 	| Less than zero         |  This < value  |
		/// 	+------------------------+----------------+
		/// 	| Zero                   | This = value   |
		/// 	+------------------------+----------------+
		/// 	| Greater than zero      |  This > value  |
		///     +------------------------+----------------+
		/// </returns>
		public int CompareTo(XRect other) {
			// Null sorts before any rectangle, so a non-null rectangle compares greater than null.
			var result = other == null ? 1 : mRect.Compare(other.mRect);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}
  }
}
