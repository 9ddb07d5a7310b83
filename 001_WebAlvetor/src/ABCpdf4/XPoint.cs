/*
 * Wraps a native point whose coordinates can be read or set as X and Y, as a string, or as a
 * System.Drawing Point with Y flipped against a containing rectangle. The public constructors
 * create and own a fresh native point. The internal constructor wraps a point held by an owner and
 * linked to a container; in that case Dispose leaves the native point alone. SetContext forwards
 * units, direction and the container's native rectangle to the native point.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
namespace WebAlvetor.ABCpdf4 {
	[Category("Component"), Description("XPoint class.")]
	public class XPoint
	: IDisposable {
		internal WebAlvetor.ABCpdf14.Internal.NPoint mPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object mOwner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XRect mContainer;
		internal XPoint(WebAlvetor.ABCpdf14.Internal.NPoint point, XRect inContainer, object inOwner) {
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint() {
			mPoint = WebAlvetor.ABCpdf14.Internal.NPoint.New();
			mOwner = null;
			mContainer = null;
		}
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint(string value) {
			mPoint = WebAlvetor.ABCpdf14.Internal.NPoint.New();
			mOwner = null;
			mContainer = null;
			mPoint.String = value;
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("XPoint destructor.")]
		~XPoint() {
			Dispose(false);
		}
		[Category("Settings"), Description("Dispose of the XPoint.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		[Category("Settings"), Description("Dispose of the XPoint.")]
		protected virtual void Dispose(bool disposing) {
			if ( mPoint.IsNull == false ) {
				if ( mOwner == null ) {
					mPoint.Delete();
				}
				mPoint = new WebAlvetor.ABCpdf14.Internal.NPoint();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		internal void SetContext(string units, bool topDown, XRect container, bool updateCoordinates) {
			// container must not be null, because its native pointer is read directly.
			// GC.KeepAlive(container) then stops that rectangle from being finalized while the
			// native call still uses its raw pointer.
			mPoint.SetContext(units, topDown, container.mRect.P, updateCoordinates);
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("A string representation of the point.")]
		public override string ToString() {
			return String;
		}
		[Category("Settings"), Description("A string representation of the point.")]
		public virtual string String {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mPoint.String);
			}
			set {
				mPoint.String = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The horizontal offset of the point from the bottom left.")]
		public virtual double X {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mPoint.X);
			}
			set {
				mPoint.X = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The vertical offset of the point from the bottom left.")]
		public virtual double Y {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mPoint.Y);
			}
			set {
				mPoint.Y = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The point as a System.Drawing Point.")]
		public virtual Point Point {
			get {
				// Converts from bottom-up to top-down by subtracting from the container height:
				// with height 792 and Y 700, the resulting Y is 92. Convert.ToInt32 rounds halves
				// to even, so 2.5 becomes 2.
				double dy = mContainer != null ? mContainer.Height - Y : Y;
				return new Point(Convert.ToInt32(X), Convert.ToInt32(dy));
			}
			set {
				X = value.X;
				// Inverse of the getter: a Point Y of 92 in a 792-high container stores Y as 700.
				Y = mContainer != null ? mContainer.Height - value.Y : value.Y;
			}
		}
	}
}
