/*
 * Wraps a native rectangle handle and exposes it as a managed rectangle that can be set by sides,
 * by corner plus size, or from a string. Each member forwards to the native handle and then calls
 * GC.KeepAlive(this), so the finalizer cannot release the handle while a native call is still
 * running. The object deletes the native rectangle on disposal only when it has no owner; an owned
 * rectangle just drops its handle. The Pin corner decides which corner stays fixed when Position
 * and Resize run. The container's Height is used to flip Y when converting to a System.Drawing
 * Rectangle.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf8 {
	[Description("XRect class."),Category ("Component")]
	public class XRect : IDisposable {
		/// <summary>
		/// Native handle that every member forwards to; Dispose resets it to default(NRect), after
		/// which IsNull is true.
		/// </summary>
		internal NRect mRect;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private object mOwner;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private XRect mContainer;
		/// <summary>
		/// A null container makes the rectangle its own container, so Rectangle flips Y against its
		/// own Height.
		/// </summary>
		internal XRect (NRect rect, XRect inContainer, object inOwner) {
			mRect=rect;
			mOwner=inOwner;
			mContainer=inContainer==null?this:inContainer;
		}
		/// <summary>
		/// The container is a fresh standalone XRect with only its Height set, used just for the Y
		/// flip in Rectangle.
		/// </summary>
		internal XRect(NRect rect,int inContainerHeight,object inOwner) {
			mRect=rect;
			mOwner=inOwner;
			mContainer=new XRect();
			mContainer.Height=inContainerHeight;
		}
		[Description("XRect constructor."),Category ("Settings")]
		public XRect() {
			// If NRect.New returns a null handle, the constructor throws instead of returning an
			// unusable object.
			mRect=NRect.New();
			if (mRect.IsNull) {
				throw PDFException.Create(am.bkj(1512996410));
			}
			mOwner=null;
			mContainer=null;
		}
		[Description("XRect constructor."),Category ("Settings")]
		public XRect(string value) {
			mRect=NRect.New();
			if (mRect.IsNull) {
				throw PDFException.Create(am.bkj(1512996410));
			}
			mOwner=null;
			mContainer=null;
			// The native String setter parses the text into the rectangle's coordinates.
			mRect.String=value;
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Rejects NaN and both infinities; the exception message joins the value and the property
		/// name, and a NotFiniteNumberException is attached as the inner exception.
		/// </summary>
		private static void CheckFinite(double value,string name) {
			if (double.IsInfinity(value)||double.IsNaN(value)) {
				throw PDFException.Create(value.ToString()+am.bkj(1512996383)+name+am.bkj(1512971238),new System.NotFiniteNumberException(value));
			}
		}
		[Description("Create an XRect from the coordinates of two diagonally opposite corners."),Category ("Settings")]
		public static XRect FromSides(double xMin,double yMin,double xMax,double yMax) {
			XRect rect=new XRect();
			rect.SetSides(xMin,yMin,xMax,yMax);
			return rect;
		}
		[Description("Create an XRect from a bottom left corner, a width and a height."),Category ("Settings")]
		public static XRect FromLbwh(double left,double bottom,double width,double height) {
			XRect rect=new XRect();
			rect.SetRect(left,bottom,width,height);
			return rect;
		}
		[Description("Create an XRect from a top left corner, a width and a height."),Category ("Settings")]
		public static XRect FromLtwh(double left,double top,double width,double height) {
			XRect rect=new XRect();
			// Pinning TopLeft before SetRect makes the second argument act as the top edge; the
			// returned rectangle keeps TopLeft as its pin.
			rect.Pin=Corner.TopLeft;
			rect.SetRect(left,top,width,height);
			return rect;
		}
		[Description("XRect destructor."),Category ("Settings")]
		~XRect() {
			Dispose(false);
		}
		[Description("Dispose of the XRect."),Category ("Settings")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		[Description("Dispose of the XRect."),Category ("Settings")]
		protected virtual void Dispose(bool disposing) {
			// A second Dispose sees a null handle and only clears the owner, so repeated calls do
			// no harm.
			if (!mRect.IsNull) {
				if (mOwner==null) {
					mRect.Delete();
				}
				mRect=default(NRect);
			}
			mOwner=null;
			GC.KeepAlive(this);
		}
		internal void SetContext(UnitType units,bool topDown,XRect container,bool updateCoordinates,Doc doc) {
			// Only raw pointers reach the native call, so the container is kept alive separately;
			// a null container or a null doc.Pos is passed as IntPtr.Zero.
			mRect.SetContext(units.ToString(),topDown,container!=null?container.mRect.P:IntPtr.Zero,updateCoordinates,doc.Pos!=null?doc.Pos.mPoint.P:IntPtr.Zero);
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}
		[Description("A string representation of the rectangle."),Category ("Settings")]
		public override string ToString() {
			return String;
		}
		internal DirectRect DirectRect {
			// Builds a new DirectRect over this object and its handle on each access;
			// SetRect(XRect) and FitIn work through it.
			get {
				return new DirectRect(this,mRect);
			}
		}
		[Description("A string representation of the rectangle."),Category ("Settings")]
		public virtual string String {
			get {
				// XUtils.KeepAlive returns the native value while keeping this object reachable
				// until the read has finished.
				return XUtils.KeepAlive(this,mRect.String);
			}
			set {
				mRect.String=value;
				GC.KeepAlive(this);
			}
		}
		[Description("The offset of the top edge from the bottom left."),Category ("Settings")]
		public virtual double Top {
			get {
				return XUtils.KeepAlive(this,mRect.Top);
			}
			set {
				// Unlike Width and Height, the four edge setters go through CheckFinite before the
				// value reaches the native rectangle.
				CheckFinite(value,am.bkj(1512996854));
				mRect.Top=value;
				GC.KeepAlive(this);
			}
		}
		[Description("The offset of the left edge from the bottom left."),Category ("Settings")]
		public virtual double Left {
			get {
				return XUtils.KeepAlive(this,mRect.Left);
			}
			set {
				CheckFinite(value,am.bkj(1512996812));
				mRect.Left=value;
				GC.KeepAlive(this);
			}
		}
		[Description("The offset of the bottom edge from the bottom left."),Category ("Settings")]
		public virtual double Bottom {
			get {
				return XUtils.KeepAlive(this,mRect.Bottom);
			}
			set {
				CheckFinite(value,am.bkj(1512996827));
				mRect.Bottom=value;
				GC.KeepAlive(this);
			}
		}
		[Description("The offset of the right edge from the bottom left."),Category ("Settings")]
		public virtual double Right {
			get {
				return XUtils.KeepAlive(this,mRect.Right);
			}
			set {
				CheckFinite(value,am.bkj(1512996820));
				mRect.Right=value;
				GC.KeepAlive(this);
			}
		}
		[Description("The width of the rectangle."),Category ("Settings")]
		public virtual double Width {
			get {
				return XUtils.KeepAlive(this,mRect.Width);
			}
			set {
				mRect.Width=value;
				GC.KeepAlive(this);
			}
		}
		[Description("The height of the rectangle."),Category ("Settings")]
		public virtual double Height {
			get {
				return XUtils.KeepAlive(this,mRect.Height);
			}
			set {
				mRect.Height=value;
				GC.KeepAlive(this);
			}
		}
		[Description("Translate the rectangle up and right."),Category ("Settings")]
		public virtual void Move(double x,double y) {
			mRect.Move(x,y);
			GC.KeepAlive(this);
		}
		[Description("Scale the rectangle preserving position."),Category ("Settings")]
		public virtual void Magnify(double x,double y) {
			mRect.Magnify(x,y);
			GC.KeepAlive(this);
		}
		[Description("Move the rectangle preserving width and height."),Category ("Settings")]
		public virtual void Position(double x,double y) {
			mRect.Position(x,y);
			GC.KeepAlive(this);
		}
		[Description("Move the specified corner of the rectangle to a position, preserving width and height."),Category ("Settings")]
		public virtual void Position(double x,double y,Corner pin) {
			// Switches the pin only for this call and then restores it. For example, with pin
			// BottomLeft, Position(100,200,Corner.TopRight) places the top-right corner at
			// (100,200) and leaves the pin as BottomLeft.
			Corner oldPin=Pin;
			if (pin!=oldPin) {
				Pin=pin;
			}
			mRect.Position(x,y);
			if (pin!=oldPin) {
				Pin=oldPin;
			}
			GC.KeepAlive(this);
		}
		[Description("Inset the rectangle horizontally and vertically."),Category ("Settings")]
		public virtual void Inset(double x,double y) {
			mRect.Inset(x,y);
			GC.KeepAlive(this);
		}
		[Description("The rectangle as a System.Drawing Rectangle."),Category ("Settings")]
		public virtual Rectangle Rectangle {
			get {
				// Flips from bottom-up to top-down Y. For example, with container height 792, Left
				// 10, Top 700, Width 100 and Height 50, the result is (10, 92, 100, 50).
				// Convert.ToInt32 rounds halves to even.
				double containerHeight=mContainer!=null?mContainer.Height:Height;
				return new Rectangle(Convert.ToInt32(Left),Convert.ToInt32(containerHeight-Top),Convert.ToInt32(Width),Convert.ToInt32(Height));
			}
			set {
				// This is the reverse flip. For the value (10,92,100,50) with container height
				// 792, Bottom is 142, so SetSides(10, 650, 110, 700) is called. Without a
				// container, the value's own Height is used.
				double containerHeight=mContainer!=null?mContainer.Height:value.Height;
				SetSides(value.Left,containerHeight-value.Bottom,value.Right,containerHeight-value.Top);
			}
		}
		[Description("The corner of the rectangle to pin."),Category ("Settings")]
		public virtual Corner Pin {
			get {
				return (Corner)XUtils.KeepAlive(this,mRect.Pin);
			}
			set {
				mRect.Pin=(int)value;
				GC.KeepAlive(this);
			}
		}
		[Description("Resize the rectangle preserving position."),Category ("Settings")]
		public virtual void Resize(double w,double h) {
			mRect.Resize(w,h);
			GC.KeepAlive(this);
		}
		[Description("Resize the rectangle preserving the position of the specified corner."),Category ("Settings")]
		public virtual void Resize(double w,double h,Corner pin) {
			// Same temporary pin swap as Position(x,y,pin): the chosen corner stays fixed while
			// the size changes, then the previous pin returns.
			Corner oldPin=Pin;
			if (pin!=oldPin) {
				Pin=pin;
			}
			mRect.Resize(w,h);
			if (pin!=oldPin) {
				Pin=oldPin;
			}
			GC.KeepAlive(this);
		}
		[Description("Set the position and size of the rectangle."),Category ("Settings")]
		public virtual void SetRect(double x,double y,double w,double h) {
			mRect.ResizeAndPosition(x,y,w,h);
			GC.KeepAlive(this);
		}
		[Description("Set the position and size of the rectangle."),Category ("Settings")]
		public virtual void SetRect(XRect rect) {
			// Copies through DirectRect instead of reading the other rectangle's public
			// properties.
			DirectRect.SetRect(rect.DirectRect);
		}
		[Description("Set the sides of the rectangle."),Category ("Settings")]
		public virtual void SetSides(double x1,double y1,double x2,double y2) {
			mRect.SetSides(x1,y1,x2,y2);
			GC.KeepAlive(this);
		}
		[Description("Intersect the rectangle with another rectangle."),Category ("Settings")]
		public virtual void Intersect(XRect rect) {
			// Changes this rectangle in place and keeps the argument alive until the native call
			// returns.
			NRect.Intersect(mRect,rect.mRect);
			GC.KeepAlive(this);
			GC.KeepAlive(rect);
		}
		[Description("Fit the rectangle as content inside another rectangle."),Category ("Settings")]
		public virtual void FitIn(XRect rect,ContentAlign align,ContentScaleMode scaleMode) {
			// The enums are cast by numeric value into the other namespace's types, so their
			// underlying values must stay aligned.
			DirectRect.FitIn(rect.DirectRect,(WebAlvetor.ABCpdf14.ContentAlign)align,(WebAlvetor.ABCpdf14.ContentScaleMode)scaleMode);
		}
		[Description("Corner Enumeration."),Category ("Settings")]
		public enum Corner {
			[Description("Bottom Left Corner."),Category ("Settings")]
			BottomLeft,
			[Description("Top Left Corner."),Category ("Settings")]
			TopLeft,
			[Description("Bottom Right Corner."),Category ("Settings")]
			BottomRight,
			[Description("Top Right Corner."),Category ("Settings")]
			TopRight
		}
	}
}
