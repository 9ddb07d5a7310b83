/*
 * Wraps a native 2D affine transform handle so callers can build, edit, compare and apply
 * transforms. Every public operation reads or writes the six values through mTrans, in the layout
 * m11 m12 m21 m22 tx ty. A point maps as x' = m11*x + m21*y + tx and y' = m12*x + m22*y + ty.
 * Construction always creates the native handle first and throws if none can be created. Disposal
 * deletes the handle only when no owner was supplied. GC.KeepAlive after each native call keeps
 * this wrapper reachable until the call returns, so the finalizer cannot delete the handle
 * mid-call.
 */
#pragma warning disable 618
#pragma warning disable 1591

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14 {

	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.FlashEngine;

    #region XTransform

    [System.Runtime.InteropServices.Guid("AC6EF501-9007-4042-ADD1-E8351A6EB68D")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(Internal.IXTransform))]
	[ProgId("ABCpdf14.XTransform")]
	[Category("Component")]
	[System.ComponentModel.Description("XTransform class.")]
	public class XTransform: Internal.IXTransform, IDisposable, IEquatable<XTransform>, IComparable<XTransform> {

		//	members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NTransform mTrans;
		/// <summary>
		/// When non-null, the native transform belongs to this owner, and Dispose leaves it
		/// undeleted; public constructors and Clone set it to null so the wrapper owns its handle.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;
		/// <summary>
		/// Read only by Rotate; its default value is Degrees, the first enum member.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AngleUnitType mAngleUnit;

		//	constructor, internal
		
		internal XTransform(NTransform inTrans, object inOwner) {
			// The handle is used as given, not copied, so changes through this wrapper are visible
			// to whoever else holds it.
			mTrans = inTrans;
			mOwner = inOwner;
		}
		
		//	constructor, scalars
		
		[Category("Settings")]
		[System.ComponentModel.Description("XTransform constructor.")]
		public XTransform(double m11, double m12, double m21, double m22, double tx, double ty) {
			mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(ExceptionResource.M0_TRANSFORMSERVICE_FROMSTRING);
            } else {
				mOwner = null;
                mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
            }
			GC.KeepAlive(this);
		}

		//	constructor, double array

		[Category("Settings")]
		[System.ComponentModel.Description("XTransform constructor.")]
		public XTransform(double[] entries) {
            mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(ExceptionResource.M0_TRANSFORMSERVICE_FROMSTRING);
            } else {
				mOwner = null;
                // The array needs at least six entries or indexing throws; extra entries are
                // ignored.
                mTrans.SetTransform(entries[0], entries[1], entries[2], entries[3], entries[4], entries[5]);
            }
			GC.KeepAlive(this);
		}

		//	constructor, string

		[Category("Settings")]
		[System.ComponentModel.Description("XTransform constructor.")]
		public XTransform(string text) {
			mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(ExceptionResource.M0_TRANSFORMSERVICE_FROMSTRING);
            } else {
				mOwner = null;
				// Parsing is delegated to the String setter, so the accepted text format is
				// whatever the native transform parses.
				this.String = text;
			}
		}

		//	constructor, matrix
		
		[Category("Settings")]
		[System.ComponentModel.Description("XTransform constructor.")]
		public XTransform(System.Drawing.Drawing2D.Matrix matrix) {
			mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(ExceptionResource.M0_TRANSFORMSERVICE_FROMSTRING);
            } else {
				mOwner = null;
				this.Matrix = matrix;
			}
		}

		//	constructor, from map
		
		[Category("Settings")]
		[System.ComponentModel.Description("XTransform constructor.")]
		public XTransform(XRect src, XRect dst) {
			// Maps src onto dst by a per-axis scale plus offset, with no rotation; e.g. src left 0
			// width 100 and dst left 50 width 200 give ScaleX 2 and OffsetX 50, so x 0 maps to 50
			// and x 100 to 250. A zero-width or zero-height src yields an infinite or NaN scale
			// rather than an exception.
			double ScaleX = dst.Width / src.Width;
			double ScaleY = dst.Height / src.Height;
			// The offset is chosen so that the src left and bottom edges land exactly on the dst
			// left and bottom edges after scaling.
			double OffsetX = dst.Left - src.Left * ScaleX;
			double OffsetY = dst.Bottom - src.Bottom * ScaleY;
			mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(ExceptionResource.M0_TRANSFORMSERVICE_FROMSTRING);
            } else {
				mOwner = null;
                mTrans.SetTransform(ScaleX, 0.0, 0.0, ScaleY, OffsetX, OffsetY);
            }
			GC.KeepAlive(this);
		}

		//	constructor, identity

		[Category("Settings")]
		[System.ComponentModel.Description("XTransform constructor.")]
		public XTransform() {
			mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(ExceptionResource.M0_TRANSFORMSERVICE_FROMSTRING);
            } else {
				mOwner = null;
			}
		}

		//	clone

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		WebAlvetor.ABCpdf14.Internal.IComFactory WebAlvetor.ABCpdf14.Internal.IXTransform.ComFactory => ComFactory.Instance;

		[Category("Settings")]
		[System.ComponentModel.Description("Creates a deep copy of the current XColor.")]
		public XTransform Clone() {
			// The native copy is wrapped with a null owner, so the clone owns its handle and
			// deletes it on disposal, independently of this instance.
			return new XTransform(XUtils.KeepAlive(this, mTrans.Clone()), null);
		}

		//	destructor

		[Category("Settings")]
		[System.ComponentModel.Description("XTransform destructor.")]
		~XTransform() {
			this.Dispose(false);
		}

		//	IDispose

		[Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XTransform.")]
		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		//	IDispose

		[Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XTransform.")]
		protected virtual void Dispose(bool disposing) {
            // The finalizer path (disposing false) runs the same steps, since the only resource
            // released is the native handle.
            if (!mTrans.IsNull) {
				// Only an unowned handle is deleted here; an owned one is just detached.
				if (mOwner == null) {
					mTrans.Delete();
				}
				// The field is cleared after deletion so later code in this wrapper does not keep
				// the deleted handle.
				mTrans = default(NTransform);
            }
			mOwner = null;
			GC.KeepAlive(this);
        }

		//	ToString

		[Category("Settings")]
		[System.ComponentModel.Description("A string representation of the transform.")]
		public override string ToString() {
			return this.String;
		}

		//	string

		[Category("Settings")]
		[System.ComponentModel.Description("A string representation of the transform.")]
		public virtual string String {
			get {
				return XUtils.KeepAlive(this, mTrans.String);
			}
			set {
				mTrans.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Reads row 2, column 0, the tx slot in the layout used by TransformPoints.
		/// </summary>
		[Category("Settings")]
		[System.ComponentModel.Description("The x translation.")]
		public virtual double OffsetX {
			get {
				return XUtils.KeepAlive(this, mTrans.GetElement(2, 0));
            }
		}

		[Category("Settings")]
		[System.ComponentModel.Description("The y translation.")]
		public virtual double OffsetY {
			get {
				return XUtils.KeepAlive(this, mTrans.GetElement(2, 1));
			}
		}

		//	Reset

		[Category("Settings")]
		[System.ComponentModel.Description("Reset to the identity.")]
		public virtual void Reset() {
			mTrans.Reset();
			GC.KeepAlive(this);
		}

		//	Invert

		[Category("Settings")]
		[System.ComponentModel.Description("Invert the transform.")]
		public virtual void Invert() {
			mTrans.Invert();
			GC.KeepAlive(this);
		}

		//	Translate

		[Category("Settings")]
		[System.ComponentModel.Description("Translate horizontally and vertically.")]
		public virtual void Translate(double x, double y) {
			mTrans.Translate(x, y);
			GC.KeepAlive(this);
		}

		//	Rotate

		[Category("Settings")]
		[System.ComponentModel.Description("Rotate about a locked anchor point (angle according to AngleUnit property).")]
		public virtual void Rotate(double angle, double anchorX, double anchorY) {
			// Any AngleUnit other than Radians, including the default, routes to the degree-based
			// native call.
			if (this.AngleUnit == AngleUnitType.Radians) {
				mTrans.RotateRadians(angle, anchorX, anchorY);
			} else {
				mTrans.Rotate(angle, anchorX, anchorY);
			}
			GC.KeepAlive(this);
		}

		//	Magnify

		[Category("Settings")]
		[System.ComponentModel.Description("Scale about a locked anchor point.")]
		public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY) {
			mTrans.Magnify(scaleX, scaleY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		//	Skew

		[Category("Settings")]
		[System.ComponentModel.Description("Skew horizontally and vertically about a locked anchor point.")]
		public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY) {
			mTrans.Skew(skewX, skewY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		//	SetTransform, by components
		
		[Category("Settings")]
		[System.ComponentModel.Description("Set the transform.")]
		public virtual void SetTransform(double m11, double m12, double m21, double m22, double tx, double ty) {
			this.mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}
		
		//	SetTransform, by matrix
		
		[Category("Settings")]
		[System.ComponentModel.Description("Set the transform.")]
		public virtual void SetTransform(XTransform transform) {
			// Values start as identity so that anything GetTransform leaves unset copies as
			// identity.
			double m11 = 1.0;
			double m12 = 0.0;
			double m21 = 0.0;
			double m22 = 1.0;
			double tx = 0.0;
			double ty = 0.0;
			transform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(transform);
			this.mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}
		
		//	PreMultiply
		
		[Category("Settings")]
		[System.ComponentModel.Description("Pre-multiplies this tranformation matrix by the supplied transform, by prepending the specified transform matrix.")]
		public virtual void PreMultiply(XTransform transform) {
			this.PreCombine(transform);
		}
		
		//	PostMultiply
		
		[Category("Settings")]
		[System.ComponentModel.Description("Multiplies this tranformation matrix by the supplied transform, by appending the specified transform matrix.")]
		public virtual void PostMultiply(XTransform transform) {
			this.Multiply(transform);
		}
		
		//	Equals
		
		[Category("Settings")]
		[System.ComponentModel.Description("Determines if two matrices are effectively the same.")]
		public virtual bool Equals(XTransform transform, double epsilon) {
			// Unlike Equals(XTransform), this compares element by element within a tolerance.
			double m11 = 1.0;
			double m12 = 0.0;
			double m21 = 0.0;
			double m22 = 1.0;
			double tx = 0.0;
			double ty = 0.0;
			transform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(transform);
			return Compare(epsilon, m11, m12, m21, m22, tx, ty);
		}
		
		private bool Compare(double epsilon, double m11, double m12, double m21, double m22, double tx, double ty) {
			double m11_ = 1.0;
			double m12_ = 0.0;
			double m21_ = 0.0;
			double m22_ = 1.0;
			double tx_ = 0.0;
			double ty_ = 0.0;
			this.mTrans.GetTransform(ref m11_, ref m12_, ref m21_, ref m22_, ref tx_, ref ty_);
			GC.KeepAlive(this);
			// Each of the six differences must be strictly below epsilon, so an epsilon of 0 never
			// matches.
			return Math.Abs(m11 - m11_) < epsilon && 
				Math.Abs(m12 - m12_) < epsilon && 
				Math.Abs(m21 - m21_) < epsilon && 
				Math.Abs(m22 - m22_) < epsilon && 
				Math.Abs(tx - tx_) < epsilon && 
				Math.Abs(ty - ty_) < epsilon;
		}

		//	TransformPoints

		[Category("Settings")]
		[System.ComponentModel.Description("Applies this transform to a specified array of points.")]
		public virtual System.Drawing.Point[] TransformPoints(System.Drawing.Point[] points) {
			double m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, tx = 0.0, ty = 0.0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			// Points are transformed in place and the same array is returned.
			for (int i = 0, n = points.Length; i < n; i++) {
				int x = points[i].X, y = points[i].Y;
				// Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
				points[i].X = (int)Math.Round(m11 * x + m21 * y + tx);
				points[i].Y = (int)Math.Round(m12 * x + m22 * y + ty);
			}
			return points;
		}

		//	TransformPoints

		[Category("Settings")]
		[System.ComponentModel.Description("Applies this transform to a specified array of points.")]
		public virtual System.Drawing.PointF[] TransformPoints(System.Drawing.PointF[] points) {
			double m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, tx = 0.0, ty = 0.0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			for (int i = 0, n = points.Length; i < n; i++) {
				double x = points[i].X, y = points[i].Y;
				points[i].X = (float)(m11 * x + m21 * y + tx);
				points[i].Y = (float)(m12 * x + m22 * y + ty);
			}
			return points;
		}

		//	TransformPoints

		[Category("Settings")]
		[System.ComponentModel.Description("Applies this transform to a specified array of points.")]
		public virtual XPoint[] TransformPoints(XPoint[] points) {
			double m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, tx = 0.0, ty = 0.0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			for (int i = 0, n = points.Length; i < n; i++) {
				double x = points[i].X, y = points[i].Y;
				points[i].X = m11 * x + m21 * y + tx;
				points[i].Y = m12 * x + m22 * y + ty;
			}
			return points;
		}

		//	TransformPoint

		[Category("Settings")]
		[System.ComponentModel.Description("Applies this transform to a specified point.")]
		public virtual System.Drawing.Point TransformPoint(System.Drawing.Point point) {
			System.Drawing.Point[] points = { point };
			// The one-element array is changed in place, so its only element is the result.
			this.TransformPoints(points);
			return points[0];
		}

		//	TransformPoint

		[Category("Settings")]
		[System.ComponentModel.Description("Applies this transform to a specified point.")]
		public virtual System.Drawing.PointF TransformPoint(System.Drawing.PointF point) {
			System.Drawing.PointF[] points = { point };
			this.TransformPoints(points);
			return points[0];
		}

		//	TransformPoint

		[Category("Settings")]
		[System.ComponentModel.Description("Applies this transform to a specified point.")]
		public virtual XPoint TransformPoint(XPoint point) {
			XPoint[] points = { point };
			this.TransformPoints(points);
			return points[0];
		}

		//	TransformPoint

		[Category("Settings")]
		[System.ComponentModel.Description("Applies this transform to a specified point.")]
		public virtual void TransformPoint(ref double x, ref double y) {
			double ox, m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, tx = 0.0, ty = 0.0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			// The new x goes into a temporary because the y formula still needs the original x.
			ox = m11 * x + m21 * y + tx;
			y = m12 * x + m22 * y + ty;
			x = ox;
		}

		//	IsIdentity

		public bool IsIdentity => Compare(PDFLimits.Epsilon, 1.0, 0.0, 0.0, 1.0, 0.0, 0.0);

		/// <summary>
		/// True when either translation component is at least epsilon in magnitude; the linear part
		/// is ignored, so a rotated transform with an offset also returns true.
		/// </summary>
		public bool IsTranslation {
			get {
				double epsilon = PDFLimits.Epsilon, ty = 0.0;
				// Fetches tx (row 2, col 0) as the return value and ty (row 2, col 1) through the
				// ref argument in one native call.
				double tx = mTrans.GetElement(2, 0, 2, 1, ref ty);
				GC.KeepAlive(this);
				return Math.Abs(tx) >= epsilon || Math.Abs(ty) >= epsilon;
			}
		}

		//	MappedDistance

		internal double MappedDistance(double x, double y) {
			// Maps (x, y) as a vector, ignoring the translation, and returns its length; e.g. a
			// uniform scale of 2 maps (3, 4) to (6, 8), giving 10.
			double X, Y, m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, tx = 0.0, ty = 0.0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			X = m11 * x + m21 * y;
			Y = m12 * x + m22 * y;
			return Math.Sqrt(X * X + Y * Y);
		}
		
		//	Map

		internal void Map(double x, double y, out double rx, out double ry) {
			double m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, tx = 0.0, ty = 0.0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			rx = m11 * x + m21 * y + tx;
			ry = m12 * x + m22 * y + ty;
		}

		//	Offset

		internal PointD Offset() {
			PointD pt = default(PointD);
			// X comes back as the return value and Y through the ref field of the same struct.
			pt.X = mTrans.GetElement(2, 0, 2, 1, ref pt.Y);
			GC.KeepAlive(this);
			return pt;
		}

		//	Map bounding box

		internal void Map(double left, double bottom, double right, double top,
			out double outLeft, out double outBottom, out double outRight, out double outTop) {

			// Computes the axis-aligned bounds of the transformed rectangle. The x extents (left,
			// right) contribute m11*x and m12*x, and the y extents (bottom, top) contribute m21*y
			// and m22*y. Taking the min and max of each contribution separately and summing them
			// gives the exact box. For a 90-degree rotation (m11 0, m12 1, m21 -1, m22 0), the
			// rect 0,0,2,1 becomes -1,0,0,2.
			double m11 = 1.0, m12 = 0.0, m21 = 0.0, m22 = 1.0, tx = 0.0, ty = 0.0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);

			double lx = m11 * left;
			double ly = m12 * left;
			double rx = m11 * right;
			double ry = m12 * right;
			// Swaps so lx and ly hold minima and rx and ry maxima, since a negative coefficient
			// reverses the order of left and right.
			if (rx < lx) {
				double tmp = lx;
				lx = rx;
				rx = tmp;
			}
			if (ry < ly) {
				double tmp = ly;
				ly = ry;
				ry = tmp;
			}

			double bx = m21 * bottom;
			double by = m22 * bottom;
			double tx2 = m21 * top;
			double ty2 = m22 * top;
			if (tx2 < bx) {
				double tmp = bx;
				bx = tx2;
				tx2 = tmp;
			}
			if (ty2 < by) {
				double tmp = by;
				by = ty2;
				ty2 = tmp;
			}

			// Minima plus translation give the lower corner, and maxima plus translation the upper
			// corner.
			outLeft = lx + bx + tx;
			outBottom = ly + by + ty;
			outRight = rx + tx2 + tx;
			outTop = ry + ty2 + ty;
		}

		internal void Map(double left, double bottom, double right, double top, XRect outRect) {
			// The out arguments reuse the input parameters; the call reads them as inputs before
			// overwriting them.
			this.Map(left, bottom, right, top, out left, out bottom, out right, out top);
			outRect.SetSides(left, bottom, right, top);
		}

		//	PreCombine
		
		internal void PreCombine(XTransform inTransform) {
			double n00 = 1.0;
			double n01 = 0.0;
			double n10 = 0.0;
			double n11 = 1.0;
			double n20 = 0.0;
			double n21 = 0.0;
			inTransform.mTrans.GetTransform(ref n00, ref n01, ref n10, ref n11, ref n20, ref n21);
			GC.KeepAlive(inTransform);
			this.PreCombine(n00, n01, n10, n11, n20, n21);
		}
		/// <summary>
		/// Sets this to N × M in the row-vector layout, so N is applied to a point before this
		/// transform. E.g. with this a translation by (10, 0) and N a scale by 2, tx stays 10, so
		/// (1, 0) maps to (12, 0).
		/// </summary>
		internal void PreCombine(double n00, double n01, double n10, double n11, double n20, double n21) {
			double m00 = 1.0;
			double m01 = 0.0;
			double m10 = 0.0;
			double m11 = 1.0;
			double m20 = 0.0;
			double m21 = 0.0;
			this.mTrans.GetTransform(ref m00, ref m01, ref m10, ref m11, ref m20, ref m21);
			mTrans.SetTransform(
				m00 * n00 + m10 * n01,
				m01 * n00 + m11 * n01,
				m00 * n10 + m10 * n11,
				m01 * n10 + m11 * n11,
				n20 * m00 + n21 * m10 + m20,
				n20 * m01 + n21 * m11 + m21
			);
			GC.KeepAlive(this);
		}

		//	Multiply
		
		internal void Multiply(XTransform inTransform) {
			double n00 = 1.0;
			double n01 = 0.0;
			double n10 = 0.0;
			double n11 = 1.0;
			double n20 = 0.0;
			double n21 = 0.0;
			inTransform.mTrans.GetTransform(ref n00, ref n01, ref n10, ref n11, ref n20, ref n21);
			GC.KeepAlive(inTransform);
			this.Multiply(n00, n01, n10, n11, n20, n21);
		}
		/// <summary>
		/// Sets this to M × N, so this transform applies first and N after. E.g. with this a
		/// translation by (10, 0) and N a scale by 2, tx becomes 20, so (1, 0) maps to (22, 0).
		/// </summary>
		internal void Multiply(double n00, double n01, double n10, double n11, double n20, double n21) {
			double m00 = 1.0;
			double m01 = 0.0;
			double m10 = 0.0;
			double m11 = 1.0;
			double m20 = 0.0;
			double m21 = 0.0;
			this.mTrans.GetTransform(ref m00, ref m01, ref m10, ref m11, ref m20, ref m21);
			mTrans.SetTransform(
				m00 * n00 + m01 * n10,
				m00 * n01 + m01 * n11,
				m10 * n00 + m11 * n10,
				m10 * n01 + m11 * n11,
				m20 * n00 + m21 * n10 + n20,
				m20 * n01 + m21 * n11 + n21
			);
			GC.KeepAlive(this);
		}

		//	Elements

		[Category("Settings")]
		[System.ComponentModel.Description("The transform as an array of floating-point values.")]
		public virtual double[] Elements {
			get {
				// Order matches the constructor and SetTransform: m11, m12, m21, m22, tx, ty.
				double[] result = new double[6];
				mTrans.GetTransform(ref result[0], ref result[1], ref result[2], ref result[3], ref result[4], ref result[5]);
				GC.KeepAlive(this);
				return result;
			}
			set {
				// Missing entries become 0.0 rather than identity values, so a short array such as
				// [2] yields m11 2 with m22 0, a singular matrix.
				mTrans.SetTransform(
					value.Length >= 1 ? value[0] : 0.0,
					value.Length >= 2 ? value[1] : 0.0,
					value.Length >= 3 ? value[2] : 0.0,
					value.Length >= 4 ? value[3] : 0.0,
					value.Length >= 5 ? value[4] : 0.0,
					value.Length >= 6 ? value[5] : 0.0);
				GC.KeepAlive(this);
			}
		}

		//	Matrix

		[Category("Settings")]
		[System.ComponentModel.Description("The transform as a System.Drawing Matrix.")]
		public virtual System.Drawing.Drawing2D.Matrix Matrix {
			get {
				double m11 = 0.0;
				double m12 = 0.0;
				double m21 = 0.0;
				double m22 = 0.0;
				double tx = 0.0;
				double ty = 0.0;
				this.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
				GC.KeepAlive(this);
				// Values are narrowed to float, so precision beyond single precision is lost.
				return new System.Drawing.Drawing2D.Matrix((float)m11, (float)m12, (float)m21, (float)m22, (float)tx, (float)ty);
			}
			set {
				// Reads the six float elements of the System.Drawing matrix in the same order as
				// SetTransform.
				float[] elements = value.Elements;
				this.mTrans.SetTransform(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Allocates a new native transform per conversion; the result owns its handle and should
		/// be disposed.
		/// </summary>
		public static implicit operator XTransform(System.Drawing.Drawing2D.Matrix source) {
			return new XTransform() { Matrix = source };
		}

		//	AngleUnit

		public enum AngleUnitType {Degrees, Radians};

		[Category("Settings")]
		[System.ComponentModel.Description("The angle units, degrees or radians.")]
		public XTransform.AngleUnitType AngleUnit {
			get {
				return mAngleUnit;
			} set {
				mAngleUnit = value;
			}
		}

		//	Equals

		[Category("Settings")]
		[System.ComponentModel.Description("Test whether the two transforms are the same.")]
		public bool Equals(XTransform other) {
			// Null gives false; non-null transforms are compared exactly through the native
			// ValueEquals, not within an epsilon.
			bool result = other != null && this.mTrans.ValueEquals(other.mTrans);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}
		[Category("Settings")]
		[System.ComponentModel.Description("Test whether the two transforms are the same.")]
		public override bool Equals(object obj) {
			return Equals(obj as XTransform);
		}

		//	GetHashCode

		[Category("Settings")]
		[System.ComponentModel.Description("A hash code for the XTransform.")]
		public override int GetHashCode() {
			return XUtils.KeepAlive(this, mTrans.GetValueHash());
		}

		//	CompareTo

		public int CompareTo(XTransform other) {
			// A null other sorts before this (result 1); otherwise ordering comes from the native
			// Compare.
			int result = other == null ? 1 : this.mTrans.Compare(other.mTrans);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}
	}

    #endregion
	
}
