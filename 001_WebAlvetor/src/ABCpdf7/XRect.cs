using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// XRect class.
	/// </summary>
	[Category("Component")]
	[Description("XRect class.")]
	public class XRect : IDisposable
	{

		/// <summary>
		/// Corner Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description("Corner Enumeration.")]
		public enum Corner {
			/// <summary>
			/// Bottom Left Corner.
			/// </summary>
			[Category("Settings")]
			[Description("Bottom Left Corner.")]
			BottomLeft,
			/// <summary>
			/// Top Left Corner.
			/// </summary>
			[Category("Settings")]
			[Description("Top Left Corner.")]
			TopLeft,
			/// <summary>
			/// Bottom Right Corner.
			/// </summary>
			[Category("Settings")]
			[Description("Bottom Right Corner.")]
			BottomRight,
			/// <summary>
			/// Top Right Corner.
			/// </summary>
			[Category("Settings")]
			[Description("Top Right Corner.")]
			TopRight
		}


		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XRect constructor.")]
		public XRect() {
			// Every public XRect owns a fresh native rectangle. A null handle means the native
			// allocation failed, and the object is never left half-built with an empty handle.
			mRect = NRect.New();
			if (mRect.IsNull)
				throw PDFException.Create(am.bkj(1512996410));
			// A null owner marks the native rectangle as owned by this wrapper, so Dispose deletes
			// it. A null parent container makes Rectangle fall back to this rectangle's own
			// height.
			mOwner = null;
			mParentContainer = null;
		}
		
		
		/// <summary>
		/// XRect constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XRect constructor.")]
		public XRect(string value) {
			mRect = NRect.New();
			if (mRect.IsNull)
				throw PDFException.Create(am.bkj(1512996410));
			mOwner = null;
			mParentContainer = null;
			// The string is parsed into the native rectangle only after the handle check. A value
			// the native side rejects therefore fails on a live, owned rectangle.
			mRect.String = value;
			// This keeps the wrapper, and so the native handle, reachable until the native setter
			// returns. Without it the finalizer could run mid-call and delete the rectangle in
			// use.
			GC.KeepAlive(this);
		}
		
		
		/// <summary>
		/// This wraps a native rectangle that belongs to someone else. A non-null owner stops
		/// Dispose from deleting it. With no container the rectangle is its own container, so
		/// Rectangle flips Y against its own height.
		/// </summary>
		internal XRect(NRect rect, XRect inContainer, object inOwner) {
			mRect = rect;
			mOwner = inOwner;
			mParentContainer = (inContainer == null) ? this : inContainer;
		}
		
		
		/// <summary>
		/// A throwaway XRect carries only the container height used for the Y flip. For example, a
		/// height of 792 turns a Top of 700 into a Rectangle.Y of 92.
		/// </summary>
		internal XRect(NRect rect, int inContainerHeight, object inOwner) {
			mRect = rect;
			mOwner = inOwner;
			// This helper owns its own native rectangle and is freed by its own finalizer or
			// Dispose.
			mParentContainer = new XRect();
			mParentContainer.Height = inContainerHeight;
		}
		
		
		/// <summary>
		/// XRect destructor.
		/// </summary>
		[Category("Settings")]
		[Description("XRect destructor.")]
		~XRect() {
			// The finalizer passes false so that only the native handle is released. Managed
			// references may already be finalized at this point.
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XRect.")]
		public void Dispose() {
			Dispose(true);
			// After explicit disposal the finalizer has nothing left to free, so finalization is
			// skipped.
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Dispose of the XRect.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XRect.")]
		protected virtual void Dispose(bool disposing) {
			// Disposing twice is harmless. The handle is replaced by an empty NRect, so later
			// calls see IsNull and skip deletion.
			if (!mRect.IsNull) {
				// The native rectangle is deleted only when this wrapper created it. Rectangles
				// borrowed from an owner are left for that owner to free.
				if (mOwner == null)
					mRect.Delete();
				mRect = new NRect();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		
		
		internal void SetContext(string units, bool topDown, XRect container, bool updateCoordinates, Doc doc) {
			// Null container or null document position become IntPtr.Zero for the native call.
			// Both wrappers are kept alive so their native pointers stay valid for the whole call.
			mRect.SetContext(units, topDown, container == null ? IntPtr.Zero : container.mRect.P, updateCoordinates, doc.Pos == null ? IntPtr.Zero : doc.Pos.mPoint.P);
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}
		
		
		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the rectangle.")]
		public override string ToString() {
			return this.String;
		}

		/// <summary>
		/// A new DirectRect is built on every access, pairing this wrapper with its native
		/// rectangle.
		/// </summary>
		internal DirectRect DirectRect {
			get {
				return new DirectRect(this, mRect);
			}
		}

		/// <summary>
		/// A string representation of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the rectangle.")]
		public virtual string String {
			get {
				// The value is read before the wrapper is released, so the handle cannot be
				// finalized during the native read.
				return XUtils.KeepAlive(this, mRect.String);
			}
			set {
				mRect.String = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The offset of the top edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the top edge from the bottom left.")]
		public virtual double Top {
			get {
				return XUtils.KeepAlive(this, mRect.Top);
			}
			set {
				mRect.Top = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The offset of the left edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the left edge from the bottom left.")]
		public virtual double Left {
			get {
				return XUtils.KeepAlive(this, mRect.Left);
			}
			set {
				mRect.Left = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The offset of the bottom edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the bottom edge from the bottom left.")]
		public virtual double Bottom {
			get {
				return XUtils.KeepAlive(this, mRect.Bottom);
			}
			set {
				mRect.Bottom = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The offset of the right edge from the bottom left.
		/// </summary>
		[Category("Settings")]
		[Description("The offset of the right edge from the bottom left.")]
		public virtual double Right {
			get {
				return XUtils.KeepAlive(this, mRect.Right);
			}
			set {
				mRect.Right = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The width of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The width of the rectangle.")]
		public virtual double Width {
			get {
				return XUtils.KeepAlive(this, mRect.Width);
			}
			set {
				mRect.Width = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The height of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The height of the rectangle.")]
		public virtual double Height {
			get {
				return XUtils.KeepAlive(this, mRect.Height);
			}
			set {
				mRect.Height = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// Translate the rectangle up and right.
		/// </summary>
		[Category("Settings")]
		[Description("Translate the rectangle up and right.")]
		public virtual void Move(double x, double y) {
			mRect.Move(x, y);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Scale the rectangle preserving position.
		/// </summary>
		[Category("Settings")]
		[Description("Scale the rectangle preserving position.")]
		public virtual void Magnify(double x, double y) {
			mRect.Magnify(x, y);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
		[Category("Settings")]
		[Description("Move the rectangle preserving width and height.")]
		public virtual void Position(double x, double y) {
			mRect.Position(x, y);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Inset the rectangle horizontally and vertically.
		/// </summary>
		[Category("Settings")]
		[Description("Inset the rectangle horizontally and vertically.")]
		public virtual void Inset(double x, double y) {
			mRect.Inset(x, y);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// The rectangle as a System.Drawing Rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle as a System.Drawing Rectangle.")]
		public virtual Rectangle Rectangle {
			get {
				// With no container, the rectangle's own height is used. This yields
				// System.Drawing's top-down Y: container height 792 and Top 700 give Y = 92.
				double h = (mParentContainer != null ? mParentContainer.Height : Height);
                // Convert.ToInt32 rounds to nearest with banker's rounding, so 10.5 becomes 10 and
                // 11.5 becomes 12. It throws OverflowException outside the int range.
                return new Rectangle(Convert.ToInt32(Left), Convert.ToInt32(h-Top), Convert.ToInt32(Width), Convert.ToInt32(Height));
			}
			set {
                // The setter mirrors the getter's flip. Rectangle Bottom and Top, which are
                // top-down, become bottom-up y1 and y2 measured from the container height.
                double h = (mParentContainer != null ? mParentContainer.Height : value.Height);
                // With height 792 and a Rectangle of Y=92, Height=100, the sides become y1 = 792 -
                // 192 = 600 and y2 = 792 - 92 = 700.
                SetSides(value.Left, h - value.Bottom, value.Right, h - value.Top);
			}
		}
		
		/// <summary>
		/// The corner of the rectangle to pin.
		/// </summary>
		[Category("Settings")]
		[Description("The corner of the rectangle to pin.")]
		public virtual int Pin {
			get {
				return XUtils.KeepAlive(this, mRect.Pin);
			}
			set {
				mRect.Pin = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// Resize the rectangle preserving position.
		/// </summary>
		[Category("Settings")]
		[Description("Resize the rectangle preserving position.")]
		public virtual void Resize(double w, double h) {
			mRect.Resize(w, h);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(double x, double y, double w, double h) {
			mRect.ResizeAndPosition(x, y, w, h);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(XRect rect) {
			// Both sides are copied through DirectRect wrappers. A null rect throws
			// NullReferenceException before any native call.
			this.DirectRect.SetRect(rect.DirectRect);
		}
		
		/// <summary>
		/// Set the sides of the rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Set the sides of the rectangle.")]
		public virtual void SetSides(double x1, double y1, double x2, double y2) {
			mRect.SetSides(x1, y1, x2, y2);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Intersect the rectangle with another rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Intersect the rectangle with another rectangle.")]
		public virtual void Intersect(XRect rect) {
			// The result is written into this rectangle in place. Both wrappers stay alive so
			// neither native rectangle is freed during the call.
			NRect.Intersect(mRect, rect.mRect);
			GC.KeepAlive(this);
			GC.KeepAlive(rect);
		}
		
		/// <summary>
		/// Fit the rectangle as content inside another rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("Fit the rectangle as content inside another rectangle.")]
		public virtual void FitIn(XRect rect, ContentAlign align, ContentScaleMode scaleMode) {
		 	// The local alignment and scale enums are cast by numeric value into the library
		 	// types. Their member values must stay in step.
		 	this.DirectRect.FitIn(rect.DirectRect, (WebAlvetor.ABCpdf14.ContentAlign)align, (WebAlvetor.ABCpdf14.ContentScaleMode)scaleMode);
		}



		/// <summary>
		/// This holds the native rectangle handle. It is empty (IsNull) after Dispose.
		/// </summary>
		internal NRect mRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private object mOwner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private XRect mParentContainer;
	}
}
