/*
 * Wraps a native rectangle with edge, size and pin properties, geometric operations that forward
 * to the native rectangle, and a System.Drawing Rectangle view whose Y axis is flipped against a
 * container height. The public constructors create an unowned native rectangle with no container.
 * The internal constructors wrap an owned rectangle and either link a container, default the
 * container to the rectangle itself, or build a separate XRect that carries only a container
 * height. When an owner is set, Dispose clears references without deleting the native rectangle.
 * SetContext hands units, direction, the container's native pointer and the document position to
 * the native side.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
namespace WebAlvetor.ABCpdf4 {
	[Category("Component"), Description("XRect class.")]
	public class XRect
	: IDisposable {
		internal WebAlvetor.ABCpdf14.Internal.NRect mRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object mOwner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XRect mContainer;
		internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, XRect inContainer, object inOwner) {
			mRect = rect;
			mOwner = inOwner;
			// With no container given, the rectangle flips against its own height.
			mContainer = inContainer == null ? this : inContainer;
		}
		internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, int inContainerHeight, object inOwner) {
			mRect = rect;
			mOwner = inOwner;
			// Creates a separate, unowned XRect whose only role is to carry the container height.
			// This helper owns and creates its own native rectangle.
			mContainer = new XRect();
			mContainer.Height = inContainerHeight;
		}
		[Category("Settings"), Description("XRect constructor.")]
		public XRect() {
			mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
			mOwner = null;
			mContainer = null;
		}
		[Category("Settings"), Description("XRect constructor.")]
		public XRect(string value) {
			mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
			mOwner = null;
			mContainer = null;
			mRect.String = value;
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("XRect destructor.")]
		~XRect() {
			Dispose(false);
		}
		[Category("Settings"), Description("Dispose of the XRect.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		[Category("Settings"), Description("Dispose of the XRect.")]
		protected virtual void Dispose(bool disposing) {
			// Only an unowned native rectangle is deleted. In either case the handle is reset and
			// the owner is cleared.
			if ( mRect.IsNull == false ) {
				if ( mOwner == null ) {
					mRect.Delete();
				}
				mRect = new WebAlvetor.ABCpdf14.Internal.NRect();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		internal void SetContext(string units, bool topDown, XRect container, bool updateCoordinates, Doc doc) {
			// A null container, or a document whose Pos is null, becomes IntPtr.Zero rather than
			// throwing. doc itself must be non-null, because doc.Pos is read.
			mRect.SetContext(units, topDown, container != null ? container.mRect.P : IntPtr.Zero, updateCoordinates,
				doc.Pos != null ? doc.Pos.mPoint.P : IntPtr.Zero);
			// Only raw pointers reached native code, so the container is kept reachable until the
			// call returns.
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("A string representation of the rectangle.")]
		public override string ToString() {
			return this.String;
		}
		[Category("Settings"), Description("A string representation of the rectangle.")]
		public virtual string String {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.String);
			}
			set {
				mRect.String = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The offset of the top edge from the bottom left.")]
		public virtual double Top {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Top);
			}
			set {
				mRect.Top = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The offset of the left edge from the bottom left.")]
		public virtual double Left {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Left);
			}
			set {
				mRect.Left = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The offset of the bottom edge from the bottom left.")]
		public virtual double Bottom {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Bottom);
			}
			set {
				mRect.Bottom = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The offset of the right edge from the bottom left.")]
		public virtual double Right {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Right);
			}
			set {
				mRect.Right = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The width of the rectangle.")]
		public virtual double Width {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Width);
			}
			set {
				mRect.Width = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The height of the rectangle.")]
		public virtual double Height {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Height);
			}
			set {
				mRect.Height = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Translate the rectangle up and right.")]
		public virtual void Move(double x, double y) {
			mRect.Move(x, y);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("Scale the rectangle preserving position.")]
		public virtual void Magnify(double x, double y) {
			mRect.Magnify(x, y);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("Move the rectangle preserving width and height.")]
		public virtual void Position(double x, double y) {
			mRect.Position(x, y);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("Inset the rectangle horizontally and vertically.")]
		public virtual void Inset(double x, double y) {
			mRect.Inset(x, y);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("The rectangle as a System.Drawing Rectangle.")]
		public virtual Rectangle Rectangle {
			get {
				// Y is the container height minus Top. For example, Left 10, Top 700, Width 100
				// and Height 50 in a 792-high container give Rectangle(10, 92, 100, 50). With no
				// container, the rectangle's own Height is used for the flip.
				double containerHeight = mContainer != null ? mContainer.Height : Height;
				return new Rectangle(Convert.ToInt32(Left), Convert.ToInt32(containerHeight - Top),
					Convert.ToInt32(Width), Convert.ToInt32(Height));
			}
			set {
				// Converts top-down edges back to bottom-up, then sets all four sides in one
				// native call. For the rectangle (10, 92, 100, 50) with container height 792,
				// SetSides receives 10, 650, 110, 700. Without a container, the incoming
				// rectangle's Height is used as the flip height.
				double containerHeight = mContainer != null ? mContainer.Height : value.Height;
				mRect.SetSides(value.Left, containerHeight - value.Bottom,
					value.Right, containerHeight - value.Top);
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The corner of the rectangle to pin.")]
		public virtual int Pin {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Pin);
			}
			set {
				mRect.Pin = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Resize the rectangle preserving position.")]
		public virtual void Resize(double w, double h) {
			mRect.Resize(w, h);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(double x, double y, double w, double h) {
			mRect.ResizeAndPosition(x, y, w, h);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("Corner Enumeration.")]
		public enum Corner {
			[Category("Settings"), Description("Bottom Left Corner.")]
			BottomLeft = 0,
			[Category("Settings"), Description("Top Left Corner.")]
			TopLeft = 1,
			[Category("Settings"), Description("Bottom Right Corner.")]
			BottomRight = 2,
			[Category("Settings"), Description("Top Right Corner.")]
			TopRight = 3
		}
	}
}
