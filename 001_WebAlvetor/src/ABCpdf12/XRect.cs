using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

namespace WebAlvetor.ABCpdf12 {
	/// <summary>
	/// XRect class.
	/// </summary>
#if REFLECTOR_COMPILE 
	[BrowsableClass]
#else
	[Category("Component"),
	Description("XRect class."),
	DebuggerDisplay("\\{ Left = {Left} Bottom = {Bottom} Width = {Width} Height = {Height} \\}")
#endif
	]
	public class XRect : IDisposable, IEquatable<XRect>, IComparable<XRect> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal WebAlvetor.ABCpdf14.Internal.NRect mRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Object mOwner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mContainer;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DocToXRectSynchonizer mSync;
		
		internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, XRect inContainer, Object inOwner) {
			mRect = rect;
			mOwner = inOwner;
			mContainer = inContainer == null ? this : inContainer;
			mSync = null;
		}

		internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, Int32 inContainerHeight, Object inOwner) {
			mRect = rect;
			mOwner = inOwner;
			mContainer = new XRect();
			mContainer.Height = inContainerHeight;
			mSync = null;
		}

		internal XRect(DocToXRectSynchonizer sync) {
			mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
			if (mRect.IsNull) throw PDFException.Create(am.bkj(1512996410));
			mOwner = null;
			mContainer = null;
			mSync = sync;
		}
		
		/// <summary>
		/// XRect constructor.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableConstructor]
#else
		[Category("Settings"),
		Description("XRect constructor.")
#endif
		]
		public XRect() {
			mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
			if (mRect.IsNull) throw PDFException.Create(am.bkj(1512996410));
			mOwner = null;
			mContainer = null;
			mSync = null;
		}

		/// <summary>
		/// XRect constructor.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableConstructor]
#else
		[Category("Settings"),
		Description("XRect constructor.")
#endif
		]
		public XRect(String value) {
			mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
			if (mRect.IsNull) throw PDFException.Create(am.bkj(1512996410));
			mOwner = null;
			mContainer = null;
			mRect.String = value;
			mSync = null;
			GC.KeepAlive(this);
		}

		static private void ValidateNumber(Double value, String name) {
			if (Double.IsInfinity(value) || Double.IsNaN(value)) throw PDFException.Create(value.ToString() + am.bkj(1512996383) + name + am.bkj(1512971238), new NotFiniteNumberException(value));
		}

		/// <summary>
		/// Create an XRect from the coordinates of two diagonally opposite corners.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Create an XRect from the coordinates of two diagonally opposite corners.")
#endif
		]
		public static XRect FromSides(Double xMin, Double yMin, Double xMax, Double yMax) {
			XRect c = new XRect();
			c.SetSides(xMin, yMin, xMax, yMax);
			return c;
		}

		/// <summary>
		/// Create an XRect from a bottom left corner, a width and a height.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Create an XRect from a bottom left corner, a width and a height.")
#endif
		]
		public static XRect FromLbwh(Double left, Double bottom, Double width, Double height) {
			XRect c = new XRect();
			c.SetRect(left, bottom, width, height);
			return c;
		}

		/// <summary>
		/// Create an XRect from a top left corner, a width and a height.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Create an XRect from a top left corner, a width and a height.")
#endif
		]
		public static XRect FromLtwh(Double left, Double top, Double width, Double height) {
			XRect c = new XRect();
			c.Pin = Corner.TopLeft;
			c.SetRect(left, top, width, height);
			return c;
		}

		/// <summary>
		/// Create the smallest XRect that encloses all the XPoints supplied. If no points or null is supplied then the return value is null.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Create the smallest XRect that encloses all the XPoints supplied. If no points or null is supplied then the return value is null.")
#endif
		]
		public static XRect FromPoints(XPoint[] points) {
			if (points == null || points.Length == 0) return null;
		    Double xmin = Double.MaxValue;
			Double ymin = Double.MaxValue;
		    Double xmax = Double.MinValue;
			Double ymax = Double.MinValue;

			for(int i=0; i<points.Length; i++) {
				xmin = Math.Min(points[i].X, xmin);
				xmax = Math.Max(points[i].X, xmax);
				ymin = Math.Min(points[i].Y, ymin);
				ymax = Math.Max(points[i].Y, ymax);
			}

			XRect r = new XRect();
			r.SetSides(xmin, ymin, xmax, ymax);
			return r;
		}

		/// <summary>
		/// Create an XRect from a standard PDF Rectangle ArrayAtom. Such arrays typically contain four numbers - lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or the entries do not resolve to four NumAtoms then the return value will be null.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Create an XRect from a standard PDF Rectangle ArrayAtom. Such arrays typically contain four numbers - lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or the entries do not resolve to four NumAtoms then the return value will be null.")
#endif
		]
		public static XRect FromAtom(IndirectObject io, ArrayAtom array) {
			if (array == null) return null;
			if (array.Count != 4) return null;

			NumAtom a, b, c, d;
			if ((a = io.Resolve(array[0]) as NumAtom) == null) return null;
			if ((b = io.Resolve(array[1]) as NumAtom) == null) return null;
			if ((c = io.Resolve(array[2]) as NumAtom) == null) return null;
			if ((d = io.Resolve(array[3]) as NumAtom) == null) return null;

			return XRect.FromSides(a.Real, b.Real, c.Real, d.Real);
		}

		/// <summary>
		/// Create  an XRect from a list of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Create  an XRect from a list of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.")
#endif
		]
		public static XRect FromNums(IList<Double> list) {
			if (list == null) return null;
			if (list.Count != 4) return null;
			return FromSides(list[0], list[1], list[2], list[3]);
		}

		/// <summary>
		/// Create  an XRect from an array of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Create  an XRect from an array of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.")
#endif
		]
		public static XRect FromNums(Double[] array) {
			if (array == null) return null;
			if (array.Length != 4) return null;
			return FromSides(array[0], array[1], array[2], array[3]);
		}

		/// <summary>
		/// Creates a deep copy of the current XRect.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Creates a deep copy of the current XRect.")
#endif
		]
		public XRect Clone() {
			return new XRect(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Clone()), null, null);
		}
		
		/// <summary>
		/// XRect destructor.
		/// </summary>
#if REFLECTOR_COMPILE 
		[Browsable(false)]
#else
		[Category("Settings"),
		Description("XRect destructor.")
#endif
		]
		~XRect() {
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Dispose of the XRect.")
#endif
		]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
#if REFLECTOR_COMPILE 
		[Browsable(false)]
#else
		[Category("Settings"),
		Description("Dispose of the XRect.")
#endif
		]
		protected virtual void Dispose(Boolean disposing) {
			if (!mRect.IsNull) {
				if (mOwner == null) {
					mRect.Delete();
				}
				mRect = new WebAlvetor.ABCpdf14.Internal.NRect();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}

		internal void SetContext(UnitType units, bool topDown, XRect container, Boolean updateCoordinates, Doc doc) {
			mRect.SetContext(units.ToString(), topDown, (container != null) ? container.mRect.P : IntPtr.Zero, updateCoordinates, (doc.Pos != null) ? doc.Pos.mPoint.P : IntPtr.Zero);		
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[ExcludeReflector]
#else
		[Category("Settings"),
		Description("A string representation of the rectangle.")
#endif
		]
		public override String ToString() {
			return String;
		}

#if !REFLECTOR_COMPILE 
		internal WebAlvetor.ABCpdf14.Internal.DirectRect DirectRect {
			get { return new WebAlvetor.ABCpdf14.Internal.DirectRect(this, mRect); }
		}
#endif
		
		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("A string representation of the rectangle.")
#endif
		]
		public virtual String String {
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.String); }
			set {
				mRect.String = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The offset of the top edge from the bottom left.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("The offset of the top edge from the bottom left.")
#endif
		]
		public virtual Double Top {
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Top); }
			set { 
				ValidateNumber(value, am.bkj(1512996854));
				mRect.Top = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The offset of the left edge from the bottom left.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("The offset of the left edge from the bottom left.")
#endif
		]
		public virtual Double Left {
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Left); }
			set { 
				ValidateNumber(value, am.bkj(1512996812));
				mRect.Left = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The offset of the bottom edge from the bottom left.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("The offset of the bottom edge from the bottom left.")
#endif
		]
		public virtual Double Bottom {
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Bottom); }
			set { 
				ValidateNumber(value, am.bkj(1512996827));
				mRect.Bottom = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The offset of the right edge from the bottom left.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("The offset of the right edge from the bottom left.")
#endif
		]
		public virtual Double Right {
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Right); }
			set { 
				ValidateNumber(value, am.bkj(1512996820));
				mRect.Right = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The width of the rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("The width of the rectangle.")
#endif
		]
		public virtual Double Width {
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Width); }
			set { 
				mRect.Width = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The height of the rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("The height of the rectangle.")
#endif
		]
		public virtual Double Height {
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Height); }
			set { 
				mRect.Height = value;
				UpdateDocFromXRect();
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Translate the rectangle up and right.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Translate the rectangle up and right.")
#endif
		]
		public virtual void Move(Double x, Double y) {
			mRect.Move(x, y);
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Scale the rectangle preserving position.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Scale the rectangle preserving position.")
#endif
		]
		public virtual void Magnify(Double x, Double y) {
			mRect.Magnify(x, y);
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}
		 
		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Move the rectangle preserving width and height.")
#endif
		]
		public virtual void Position(Double x, Double y) {
			mRect.Position(x, y);
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Move the specified corner of the rectangle to a position, preserving width and height.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Move the specified corner of the rectangle to a position, preserving width and height.")
#endif
		]
		public virtual void Position(Double x, Double y, Corner pin) {
			Corner oldPin = Pin;
			if(pin!=oldPin) Pin = pin;
			mRect.Position(x, y);
			if(pin != oldPin) Pin = oldPin;
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Inset the rectangle horizontally and vertically.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Inset the rectangle horizontally and vertically.")
#endif
		]
		public virtual void Inset(Double x, Double y) {
			mRect.Inset(x, y);
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}
		 
		/// <summary>
		/// Get the four corners of the rectangle from the bottom left going clockwise.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Get the four corners of the rectangle from the bottom left going clockwise.")
#endif
		]
		public virtual XPoint[] GetCorners() {
			Double left = Left;
			Double bottom = Bottom;
			Double right = Right;
			Double top = Top;

			return new XPoint[] { new XPoint(left, bottom), new XPoint(left, top), new XPoint(right, top), new XPoint(right, bottom) };
		}
		
		/// <summary>
		/// The rectangle as a System.Drawing Rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("The rectangle as a System.Drawing Rectangle.")
#endif
		]
		public virtual System.Drawing.Rectangle Rectangle {
			get { 
				Double height = mContainer != null ? mContainer.Height : Height;
				return new Rectangle(Convert.ToInt32(Left), Convert.ToInt32(height - Top), Convert.ToInt32(Width), Convert.ToInt32(Height));
			}
			set { 
				Double height = mContainer != null ? mContainer.Height : value.Height;
				SetSides(value.Left, height - value.Bottom, value.Right, height - value.Top);
				UpdateDocFromXRect();
			}
		}
		
		/// <summary>
		/// Corner Enumeration.
		/// </summary>
#if REFLECTOR_COMPILE 
		[Browsable(false)]
#else
		[Category("Settings"),
		Description("Corner Enumeration.")
#endif
		]
		public enum Corner {
#if REFLECTOR_COMPILE 
			[Browsable(false)]
#else
			[Category("Settings"),
			Description("Bottom Left Corner.")
#endif
			]
			BottomLeft = 0,

#if REFLECTOR_COMPILE 
			[Browsable(false)]
#else
			[Category("Settings"),
			Description("Top Left Corner.")
#endif
			]
			TopLeft = 1,

#if REFLECTOR_COMPILE 
			[Browsable(false)]
#else
			[Category("Settings"),
			Description("Bottom Right Corner.")
#endif
			]
			BottomRight = 2,

#if REFLECTOR_COMPILE 
			[Browsable(false)]
#else
			[Category("Settings"),
			Description("Top Right Corner.")
#endif
			]
			TopRight = 3,
		}
		
		/// <summary>
		/// The corner of the rectangle to pin.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("The corner of the rectangle to pin.")
#endif
		]
		public virtual Corner Pin {
			get { return (Corner) WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Pin); }
			set {
				mRect.Pin = (int) value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// Resize the rectangle preserving position.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Resize the rectangle preserving position.")
#endif
		]
		public virtual void Resize(Double w, Double h) {
			mRect.Resize(w, h);
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Resize the rectangle preserving the position of the specified corner.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Resize the rectangle preserving the position of the specified corner.")
#endif
		]
		public virtual void Resize(Double w, Double h, Corner pin) {
			Corner oldPin = Pin;
			if(pin!=oldPin) Pin = pin;
			mRect.Resize(w, h);
			if(pin != oldPin) Pin = oldPin;
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Set the position and size of the rectangle.")
#endif
		]
		public virtual void SetRect(Double x, Double y, Double w, Double h) {
			mRect.ResizeAndPosition(x, y, w, h);
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Set the position and size of the rectangle.")
#endif
		]
		public virtual void SetRect(XRect rect) {
			DirectRect.SetRect(rect.DirectRect);
			UpdateDocFromXRect();
		}

		/// <summary>
		/// Set the sides of the rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Set the sides of the rectangle.")
#endif
		]
		public virtual void SetSides(Double x1, Double y1, Double x2, Double y2) {
			mRect.SetSides(x1, y1, x2, y2);
			UpdateDocFromXRect();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Intersect this rectangle with another rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Intersect this rectangle with another rectangle.")
#endif
		]
		public virtual void Intersect(XRect rect) {
			if(rect == null) return;
			WebAlvetor.ABCpdf14.Internal.NRect.Intersect(mRect, rect.mRect);
			UpdateDocFromXRect();
			GC.KeepAlive(this);
			GC.KeepAlive(rect);
		}

		/// <summary>
		/// Determine if this rectangle intersects with another.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Determine if this rectangle intersects with another.")
#endif
		]
		public Boolean IntersectsWith(XRect rect) {
			if(rect == null) return false;
			return (!(Left > rect.Right) && !(Right < rect.Left) && !(Top < rect.Bottom) && !(Bottom > rect.Top));
		}

		/// <summary>
		/// Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")
#endif
		]
		public virtual void Union(XRect rect) {
			Union(rect, true);
		}

		/// <summary>
		/// Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")
#endif
		]
		public virtual void Union(XRect rect, Boolean ignoreNoArea) {
			if(rect != null) {
				if(ignoreNoArea) {
					if(!rect.HasArea) return;
					if(!HasArea) {
						SetRect(rect);
						return;
					}
				}
				Double top = Math.Max(Top, rect.Top);
				Double bottom = Math.Min(Bottom, rect.Bottom);
				Double left = Math.Min(Left, rect.Left);
				Double right = Math.Max(Right, rect.Right);
				SetSides(left, bottom, right, top);
				UpdateDocFromXRect();
			}
			GC.KeepAlive(this);
			GC.KeepAlive(rect);
		}
		
		/// <summary>
		/// Determine if the rectangle encloses any area.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableProperty]
#else
		[Category("Settings"),
		Description("Determine if the rectangle encloses any area.")
#endif
		]
		public virtual Boolean HasArea {
			get {
				return Math.Abs(Width) > Single.Epsilon && Math.Abs(Height) > Single.Epsilon;
			}
		}

		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Determine if the rectangle contains a point.")
#endif
		]
		public Boolean Contains(XPoint point) {
			if (point == null) return false;
			return Contains(point.X, point.Y);
		}

		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Determine if the rectangle contains a point.")
#endif
		]
		public Boolean Contains(System.Drawing.PointF point) {
			return Contains(point.X, point.Y);
		}
		
		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Determine if the rectangle contains a point.")
#endif
		]
		public Boolean Contains(System.Drawing.Point point) {
			return Contains((double)point.X, (double)point.Y);
		}

		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Determine if the rectangle contains a point.")
#endif
		]
		public Boolean Contains(float x, float y) {
			return Contains((double)x, (double)y);
		}
		
		/// <summary>
		/// Determine if the rectangle contains a point.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Determine if the rectangle contains a point.")
#endif
		]
		public Boolean Contains(double x, double y) {
			return x >= Left && x <= Right && y >= Bottom && y <= Top;
		}

		/// <summary>
		/// Determine if this rectangle fully contains another rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Determine if this rectangle fully contains another rectangle.")
#endif
		]
		public Boolean Contains(XRect rect) {
			if (rect == null) return false;
			return rect.Left >= Left && rect.Right <= Right && rect.Bottom >= Bottom && rect.Top <= Top;
		}
		
		/// <summary>
		/// Test whether the two rects are the same.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Test whether the two rects are the same.")
#endif
		]
		public Boolean Equals(XRect other) {
			Boolean ret = other != null && mRect.ValueEquals(other.mRect) ? true : false;
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return ret;
		}

		/// <summary>
		/// Test whether the two rects are the same.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Test whether the two rects are the same.")
#endif
		]
		public override Boolean Equals(Object obj) {
			return Equals(obj as XRect);
		}

		/// <summary>
		/// Determines if two rects are effectively the same.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Determines if two rects are effectively the same.")
#endif
		]
		public virtual Boolean Equals(XRect other, Double epsilon) {
			return Math.Abs(Top - other.Top) <= epsilon && Math.Abs(Left - other.Left) <= epsilon && Math.Abs(Bottom - other.Bottom) <= epsilon && Math.Abs(Right - other.Right) <= epsilon;
		}

		/// <summary>
		/// A hash code for the XRect.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("A hash code for the XRect.")
#endif
		]
		public override Int32 GetHashCode() {
			return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.GetValueHash()); 
		}
		
		public Int32 CompareTo(XRect other) {
			Int32 ret = (other == null) ? 1 : mRect.Compare(other.mRect);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return ret;
		}
		
		internal XRect UpdateXRectFromDoc() {
			return mSync == null ? null : mSync.UpdateXRectFromDoc(this);
		}

		private XRect UpdateDocFromXRect() {
			return mSync == null ? null : mSync.UpdateDocFromXRect(this);
		}

		internal XRect UpdateDocFromXRect(XRect rect) {
			if(rect != null) DirectRect.SetRect(rect.DirectRect);
			return mSync == null ? null : mSync.UpdateDocFromXRect(rect);
		}

		/// <summary>
		/// Fit the rectangle as content inside another rectangle.
		/// </summary>
#if REFLECTOR_COMPILE 
		[BrowsableMethod]
#else
		[Category("Settings"),
		Description("Fit the rectangle as content inside another rectangle.")
#endif
		]
		public virtual void FitIn(XRect rect, ContentAlign align, ContentScaleMode scaleMode) {
			DirectRect.FitIn(rect.DirectRect, (WebAlvetor.ABCpdf14.ContentAlign)align, (WebAlvetor.ABCpdf14.ContentScaleMode)scaleMode);
			UpdateDocFromXRect();
		}

		static internal Boolean IsRectEnclosed(XRect rect, XPoint[] points, Double precision) {
		    Int32 i;
			var rectCorners = rect.GetCorners();
			rect.Inset(precision, precision);
			for (int j=0; j<points.Length; j++) {
				if (rect.Contains(points[j])) return false;
			}
			for(i=0; i<points.Length; i++) {
				var s0 = i == 0 ? points[points.Length - 1] : points[i - 1];
				var e0 = points[i];
				for(int j=0; j<rectCorners.Length; j++) {
					var s1 = j == 0 ? rectCorners[rectCorners.Length - 1] : rectCorners[j - 1];
					var e1 = rectCorners[j];
					var p = FindIntersection(s0, e0, s1, e1, precision);
					if (p != null && !p.Equals(s0, precision) && !p.Equals(e0, precision) && !p.Equals(s1, precision) && !p.Equals(e1, precision)) return false;
				}
			}
			return true;
		}
		
		static internal XPoint FindIntersection(XPoint s0, XPoint e0, XPoint s1, XPoint e1, Double precision) {
			Double a1 = s0.X - e0.X, b1 = e0.Y - s0.Y, c1 = b1 * s0.X + a1 * s0.Y, dx, dy;
			Double a2 = s1.X - e1.X, b2 = e1.Y - s1.Y, c2 = b2 * s1.X + a2 * s1.Y;
			Double det = b1 * a2 - b2 * a1;

			if (Math.Abs(det) < precision) return null;
			Double x = (a2 * c1 - a1 * c2) / det;

			dx = Math.Max(Math.Min(s0.X, e0.X), Math.Min(s1.X, e1.X));
			if (x + precision < dx) return null;
			dx = Math.Min(Math.Max(s0.X, e0.X), Math.Max(s1.X, e1.X));
			if (x - precision > dx) return null;
			Double y = (b1 * c2 - b2 * c1) / det;

			dy = Math.Max(Math.Min(s0.Y, e0.Y), Math.Min(s1.Y, e1.Y));
			if (y + precision < dy) return null;
			dy = Math.Min(Math.Max(s0.Y, e0.Y), Math.Max(s1.Y, e1.Y));
			if (y - precision > dy) return null;

			return new XPoint(x, y);
		}
	}
}
