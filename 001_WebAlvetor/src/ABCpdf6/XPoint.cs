/*
 * Wraps a native NPoint that is either allocated and owned by the XPoint itself or borrowed from
 * an owner passed to the internal constructor. Dispose deletes the native point only when there is
 * no owner, so a borrowed point is left to its owner. X and Y are measured from the bottom left.
 * The Point property flips Y against the container's height to give top-down System.Drawing
 * coordinates.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf6 {
	[Category("Component"), Description("XPoint class.")]
	public class XPoint : IDisposable {
		internal NPoint mPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mContainer = null;
		internal XPoint(NPoint point, XRect inContainer, object inOwner) {
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint() {
			mPoint = NPoint.New();
			if (mPoint.IsNull) {
				throw PDFException.Create(am.bkj(1512995506));
			}
			mOwner = null;
			mContainer = null;
		}
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint(string value) {
			mPoint = NPoint.New();
			if (mPoint.IsNull) {
				throw PDFException.Create(am.bkj(1512995506));
			}
			mOwner = null;
			mContainer = null;
			// The string is handed to the native point to parse; no managed check is done.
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
		protected virtual void Dispose(Boolean disposing) {
			if (!mPoint.IsNull) {
				// A borrowed point is only dropped here, never deleted.
				if (mOwner == null) {
					mPoint.Delete();
				}
				mPoint = new NPoint();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		internal void SetContext(string units, bool topDown, XRect container, bool updateCoordinates) {
			// Passes the container's native rectangle; both container and this are kept alive
			// until the native call returns.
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
				return XUtils.KeepAlive(this, mPoint.String);
			}
			set {
				mPoint.String = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The horizontal offset of the point from the bottom left.")]
		public virtual double X {
			get {
				return XUtils.KeepAlive(this, mPoint.X);
			}
			set {
				mPoint.X = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The vertical offset of the point from the bottom left.")]
		public virtual double Y {
			get {
				return XUtils.KeepAlive(this, mPoint.Y);
			}
			set {
				mPoint.Y = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The point as a System.Drawing Point.")]
		public virtual System.Drawing.Point Point {
			get {
				// Flips Y to top-down: with container height 792 and Y 100 the result is 692.
				// Convert.ToInt32 rounds to the nearest integer, with halves going to the even
				// number, so 10.5 becomes 10 and 11.5 becomes 12.
				double y = (mContainer != null ? mContainer.Height - Y : Y);
				return new System.Drawing.Point(Convert.ToInt32(X), Convert.ToInt32(y));
			}
			set {
				X = value.X;
				// Reverse of the getter: a System.Drawing Y of 692 in a 792-high container stores
				// Y = 100.
				Y = (mContainer != null ? mContainer.Height - value.Y : value.Y);
			}
		}
	}
}
