/*
 * Wraps a native 2-D affine transform handle in a managed object whose six elements m11, m12, m21,
 * m22, tx and ty map a point by x' = m11*x + m21*y + tx and y' = m12*x + m22*y + ty. The public
 * constructors allocate the handle and throw a PDFException if allocation fails. Editing members
 * forward to the handle, while point mapping and the two combine operations read the six elements
 * out and do the arithmetic in managed code. Nearly every member ends with GC.KeepAlive on the
 * instance, so the finalizer, which deletes the handle, cannot run while a native call is still
 * using it. An instance created with an owner never deletes its handle and leaves that to the
 * owner.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10 {

	[Category("Component"),
	Description("XTransform class.")]
	public class XTransform : IDisposable, IEquatable<XTransform>, IComparable<XTransform> {
		#region Internals
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal NTransform mTrans;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private object mOwner;


		/// <summary>
		/// Wraps an existing handle without copying it; pass an owner when the handle's lifetime is
		/// managed elsewhere, so that disposing this wrapper does not delete it.
		/// </summary>
		internal XTransform(NTransform inTrans, Object inOwner) {
			mTrans = inTrans;
			mOwner = inOwner;
		}
		#endregion
		#region Constructors and delete
		[Category("Settings"),
		Description("XTransform constructor.")]
		public XTransform(Double m11, Double m12, Double m21, Double m22, Double tx, Double ty) {
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(am.bkj(1512996729));
			mOwner = null;
			mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("XTransform constructor.")]
		public XTransform(Double[] inVals) {
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(am.bkj(1512996729));
			mOwner = null;
			// Reads inVals[0] through inVals[5] in the same order as the six-argument constructor;
			// an array shorter than six throws IndexOutOfRangeException after the handle has
			// already been allocated.
			mTrans.SetTransform(inVals[0], inVals[1], inVals[2], inVals[3], inVals[4], inVals[5]);
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("XTransform constructor.")]
		public XTransform(String s) {
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(am.bkj(1512996729));
			mOwner = null;
			String = s;
		}

		[Category("Settings"),
		Description("XTransform constructor.")]
		public XTransform(Matrix matrix) {
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(am.bkj(1512996729));
			mOwner = null;
			// Copies the matrix's six float elements in through the Matrix setter, widening them
			// to double.
			Matrix = matrix;
		}

		[Category("Settings"),
		Description("XTransform constructor.")]
		public XTransform(XRect src, XRect dst) {
			// Builds a scale-then-translate map that sends src onto dst: the scale factors are the
			// size ratios, and the offsets move src's left/bottom corner onto dst's. For src with
			// left 0, bottom 0, width 100 and height 200, and dst with left 10, bottom 20, width
			// 50 and height 100, the result is x = y = 0.5, tx = 10 and ty = 20. A zero src width
			// or height gives infinite or NaN factors in double arithmetic rather than an
			// exception.
			double x = dst.Width / src.Width;
			double y = dst.Height / src.Height;
			double tx = dst.Left - src.Left * x;
			double ty = dst.Bottom - src.Bottom * y;
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(am.bkj(1512996729));
			mOwner = null;
			mTrans.SetTransform(x, 0, 0, y, tx, ty);
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("XTransform constructor.")]
		public XTransform() {
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(am.bkj(1512996729));
			mOwner = null;
		}

		[Category("Settings"),
		Description("Creates a deep copy of the current XColor.")]
		public XTransform Clone() {
			// Copies the native transform and wraps the copy with no owner, so the clone deletes
			// its own handle. AngleUnit is not part of the handle, so the clone starts with the
			// default, Degrees.
			return new XTransform(XUtils.KeepAlive(this, mTrans.Clone()), null);
		}

		[Category("Settings"),
		Description("XTransform destructor.")]
		~XTransform() { Dispose(false); }

		[Category("Settings"),
		Description("Dispose of the XTransform.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[Category("Settings"),
		Description("Dispose of the XTransform.")]
		protected virtual void Dispose(Boolean disposing) {
			// Only an unowned handle is deleted here, because owned handles are left to their
			// owner. In either case the field is replaced with a default value, so this object no
			// longer refers to the old handle.
			if (!mTrans.IsNull) {
				if (mOwner == null) mTrans.Delete();
				mTrans = new NTransform();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		#endregion

		#region Editing
		[Category("Settings"),
		Description("A string representation of the transform.")]
		public override String ToString() { return String; }

		[Category("Settings"),
		Description("A string representation of the transform.")]
		public virtual string String {
			get { return XUtils.KeepAlive(this, mTrans.String); }
			set {
				mTrans.String = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),
		Description("The x translation.")]
		public virtual Double OffsetX {
			get { return XUtils.KeepAlive(this, mTrans.GetElement(2, 0)); }
		}
		[Category("Settings"),
		Description("The y translation.")]
		public virtual Double OffsetY {
			get { return XUtils.KeepAlive(this, mTrans.GetElement(2, 1)); }
		}

		[Category("Settings"),
		Description("Reset to the identity.")]
		public virtual void Reset() {
			mTrans.Reset();
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("Invert the transform.")]
		public virtual void Invert() {
			mTrans.Invert();
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("Translate horizontally and vertically.")]
		public virtual void Translate(Double x, Double y) {
			mTrans.Translate(x, y);
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("Rotate about a locked anchor point (angle according to AngleUnit property).")]
		public virtual void Rotate(Double angle, Double anchorX, Double anchorY) {
			// Only Radians goes to RotateRadians; every other AngleUnit value, including the
			// default Degrees, uses Rotate.
			if (AngleUnit == AngleUnitType.Radians) mTrans.RotateRadians(angle, anchorX, anchorY);
			else mTrans.Rotate(angle, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("Scale about a locked anchor point.")]
		public virtual void Magnify(Double scaleX, Double scaleY, Double anchorX, Double anchorY) {
			mTrans.Magnify(scaleX, scaleY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("Skew horizontally and vertically about a locked anchor point.")]
		public virtual void Skew(Double skewX, Double skewY, Double anchorX, Double anchorY) {
			mTrans.Skew(skewX, skewY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("Set the transform.")]
		public virtual void SetTransform(Double m11, Double m12, Double m21, Double m22, Double tx, Double ty) {
			mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("Set the transform.")]
		public virtual void SetTransform(XTransform transform) {
			// The source's six element values are copied rather than its handle, so later edits to
			// transform do not affect this one.
			double m11, m12, m21, m22, tx, ty;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			tx = 0;
			ty = 0;
			transform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(transform);
			mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("Pre-multiplies this tranformation matrix by the supplied transform, by prepending the specified transform matrix.")]
		public virtual void PreMultiply(XTransform transform) {
			// Delegates to PreCombine, so the given transform is applied to points before this
			// one.
			PreCombine(transform);
		}

		[Category("Settings"),
		Description("Multiplies this tranformation matrix by the supplied transform, by appending the specified transform matrix.")]
		public virtual void PostMultiply(XTransform transform) {
			// Delegates to Multiply, so the given transform is applied to points after this one.
			Multiply(transform);
		}

		[Category("Settings"),
		Description("Determines if two matrices are effectively the same.")]
		public virtual bool Equals(XTransform transform, Double epsilon) {
			double m11, m12, m21, m22, dx, dy;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
			transform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(transform);
			return IsNear(epsilon, m11, m12, m21, m22, dx, dy);
		}

		/// <summary>
		/// Reads this transform's elements and checks each difference against epsilon; AngleUnit
		/// takes no part in the comparison.
		/// </summary>
		private bool IsNear(double epsilon, double n11, double n12, double n21, double n22, double ndx, double ndy) {
			double m11, m12, m21, m22, dx, dy;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(this);
			return Math.Abs(n11 - m11) <= epsilon && Math.Abs(n12 - m12) <= epsilon && Math.Abs(n21 - m21) <= epsilon && Math.Abs(n22 - m22) <= epsilon && Math.Abs(ndx - dx) <= epsilon && Math.Abs(ndy - dy) <= epsilon;
		}
		#endregion

		#region Matrix like operations.
		[Category("Settings"),
		Description("Applies this transform to a specified array of points.")]
		public virtual Point[] TransformPoints(Point[] points) {
			int i, n, x, y;
			double m11, m12, m21, m22, dx, dy;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(this);
			// Maps each point in place and returns the same array, so the caller's array is
			// modified; an empty array comes back unchanged.
			for (i = 0, n = points.Length; i < n; i++) {
				x = points[i].X;
				y = points[i].Y;
				// Results go through Math.Round, which rounds halves to even, before the cast: a
				// mapped x of 2.5 becomes 2 and 3.5 becomes 4.
				points[i].X = (Int32)Math.Round(m11 * x + m21 * y + dx);
				points[i].Y = (Int32)Math.Round(m12 * x + m22 * y + dy);
			}
			return points;
		}

		[Category("Settings"),
		Description("Applies this transform to a specified array of points.")]
		public virtual PointF[] TransformPoints(PointF[] points) {
			int i, n;
			float x, y;
			double m11, m12, m21, m22, dx, dy;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(this);
			for (i = 0, n = points.Length; i < n; i++) {
				x = points[i].X;
				y = points[i].Y;
				// The sum is computed in double and narrowed to float only when it is stored.
				points[i].X = (float)(m11 * x + m21 * y + dx);
				points[i].Y = (float)(m12 * x + m22 * y + dy);
			}
			return points;
		}

		[Category("Settings"),
		Description("Applies this transform to a specified array of points.")]
		public virtual XPoint[] TransformPoints(XPoint[] points) {
			int i, n;
			double x, y;
			double m11, m12, m21, m22, dx, dy;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(this);
			for (i = 0, n = points.Length; i < n; i++) {
				x = points[i].X;
				y = points[i].Y;
				points[i].X = m11 * x + m21 * y + dx;
				points[i].Y = m12 * x + m22 * y + dy;
			}
			return points;
		}

		[Category("Settings"),
		Description("Applies this transform to a specified point.")]
		public virtual Point TransformPoint(Point point) {
			// Uses a one-element array so that the array overload does the mapping, then reads the
			// mapped value back from the array.
			Point[] tmp = new Point[1] { point };
			TransformPoints(tmp);
			return tmp[0];
		}

		[Category("Settings"),
		Description("Applies this transform to a specified point.")]
		public virtual PointF TransformPoint(PointF point) {
			PointF[] tmp = new PointF[1] { point };
			TransformPoints(tmp);
			return tmp[0];
		}

		[Category("Settings"),
		Description("Applies this transform to a specified point.")]
		public virtual XPoint TransformPoint(XPoint point) {
			XPoint[] tmp = new XPoint[1] { point };
			TransformPoints(tmp);
			return point;
		}

		[Category("Settings"),
		Description("Applies this transform to a specified point.")]
		public virtual void TransformPoint(ref Double x, ref Double y) {
			Double dx;
			double m11, m12, m21, m22;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			double dy = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(this);
			// dx serves here as a temporary for the new x, because the y formula on the next line
			// still needs the original x.
			dx = m11 * x + m21 * y + dx;
			y = m12 * x + m22 * y + dy;
			x = dx;
		}

		[Category("Settings"),
		Description("The transform as an array of floating-point values.")]
		public virtual Double[] Elements {
			get {
				double[] mat = new Double[6];
				// Elements come out in the order m11, m12, m21, m22, tx, ty, the same order
				// SetTransform takes.
				mTrans.GetTransform(ref mat[0], ref mat[1], ref mat[2], ref mat[3], ref mat[4], ref mat[5]);
				GC.KeepAlive(this);
				return mat;
			}
			set {
				// Missing entries become 0, not identity values: {2} sets (2,0,0,0,0,0), which
				// sends every point onto the x axis, and an empty array sets all six to zero.
				// Entries beyond the sixth are ignored.
				mTrans.SetTransform(value.Length == 0 ? 0 : value[0], value.Length <= 1 ? 0 : value[1], value.Length <= 2 ? 0 : value[2], value.Length <= 3 ? 0 : value[3], value.Length <= 4 ? 0 : value[4], value.Length <= 5 ? 0 : value[5]);
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),
		Description("The transform as a System.Drawing Matrix.")]
		public virtual Matrix Matrix {
			get {
				Single e0, e1, e2, e3, e4, e5;
				double m11, m12, m21, m22, dx, dy;
				m11 = 0;
				m12 = 0;
				m21 = 0;
				m22 = 0;
				dx = 0;
				dy = 0;
				// Elements are narrowed to Single, so reading the matrix out and writing it back
				// can change values that need more than float precision.
				mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
				GC.KeepAlive(this);
				e0 = (Single)m11;
				e1 = (Single)m12;
				e2 = (Single)m21;
				e3 = (Single)m22;
				e4 = (Single)dx;
				e5 = (Single)dy;
				return new Matrix(e0, e1, e2, e3, e4, e5);
			}
			set {
				// Matrix.Elements returns the six floats in m11, m12, m21, m22, dx, dy order,
				// which matches SetTransform.
				Single[] mat = value.Elements;
				mTrans.SetTransform(mat[0], mat[1], mat[2], mat[3], mat[4], mat[5]);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Held only in managed state: it selects how Rotate reads its angle and has no effect on
		/// the stored matrix, on equality or on hashing.
		/// </summary>
		public enum AngleUnitType { Degrees, Radians }
		[Category("Settings"),
		Description("The angle units, degrees or radians.")]
		public AngleUnitType AngleUnit {
			get { return mAngleUnit; }
			set { mAngleUnit = value; }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AngleUnitType mAngleUnit;
		#endregion
		#region Internals 2
		/// <summary>
		/// Maps the vector (x, y) through the linear part only, ignoring translation, and returns
		/// its length. With m11 = 2 and m22 = 1, (3, 4) becomes (6, 4) and the result is sqrt(52),
		/// about 7.21.
		/// </summary>
		internal Double MappedDistance(Double x, Double y) {
			Double dy;
			double m11, m12, m21, m22, dx;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(this);
			dx = m11 * x + m21 * y;
			dy = m12 * x + m22 * y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Uses the same formula as TransformPoint(ref x, ref y), but with separate outputs, so the
		/// inputs need no temporary.
		/// </summary>
		internal void Map(Double x, Double y, out Double rx, out Double ry) {
			double m11, m12, m21, m22, dx, dy;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(this);
			rx = m11 * x + m21 * y + dx;
			ry = m12 * x + m22 * y + dy;
		}

		/// <summary>
		/// Reads the given transform's elements and combines them so that they act first: in the
		/// row-vector convention the result is given times this.
		/// </summary>
		internal void PreCombine(XTransform inTransform) {
			double m11, m12, m21, m22, dx, dy;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
			inTransform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(inTransform);
			PreCombine(m11, m12, m21, m22, dx, dy);
		}

		internal void PreCombine(Double n00, Double n01, Double n10, Double n11, Double n20, Double n21) {
			Double t00, t01, t10, t11, t20, t21;
			double m11, m12, m21, m22, tx, ty;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			tx = 0;
			ty = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			// Computes N times this matrix. For this = translate (10,0) and N = scale 2, t00 = t11
			// = 2 and t20 = 0 + 0 + 10 = 10, so the point (1,1) is scaled to (2,2) and then moved
			// to (12,2).
			t00 = m11 * n00 + m21 * n01;
			t01 = m12 * n00 + m22 * n01;
			t10 = m11 * n10 + m21 * n11;
			t11 = m12 * n10 + m22 * n11;
			t20 = n20 * m11 + n21 * m21 + tx;
			t21 = n20 * m12 + n21 * m22 + ty;
			mTrans.SetTransform(t00, t01, t10, t11, t20, t21);
			GC.KeepAlive(this);
		}

		internal void Multiply(XTransform inTransform) {
			double m11, m12, m21, m22, dx, dy;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
			inTransform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
			GC.KeepAlive(inTransform);
			Multiply(m11, m12, m21, m22, dx, dy);
		}

		internal void Multiply(Double n00, Double n01, Double n10, Double n11, Double n20, Double n21) {
			Double t00, t01, t10, t11, t20, t21;
			double m11, m12, m21, m22, tx, ty;
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			tx = 0;
			ty = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			// Computes this matrix times N, so this transform acts first. For this = translate
			// (10,0) and N = scale 2, t20 = 10*2 = 20, so the point (1,1) is moved to (11,1) and
			// then scaled to (22,2).
			t00 = m11 * n00 + m12 * n10;
			t01 = m11 * n01 + m12 * n11;
			t10 = m21 * n00 + m22 * n10;
			t11 = m21 * n01 + m22 * n11;
			t20 = tx * n00 + ty * n10 + n20;
			t21 = tx * n01 + ty * n11 + n21;
			mTrans.SetTransform(t00, t01, t10, t11, t20, t21);
			GC.KeepAlive(this);
		}
		#endregion
		#region Equality and Hashing
		[Category("Settings"),
		Description("Test whether the two transforms are the same.")]
		public bool Equals(XTransform other) {
			// Equality is the native value comparison of the two handles; null is never equal, and
			// AngleUnit is not compared.
			bool same = other != null && mTrans.ValueEquals(other.mTrans);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return same;
		}

		[Category("Settings"),
		Description("Test whether the two transforms are the same.")]
		public override bool Equals(Object obj) {
			return Equals(obj as XTransform);
		}

		[Category("Settings"),
		Description("A hash code for the XTransform.")]
		public override int GetHashCode() {
			// The hash comes from the native value and not from AngleUnit, in line with what
			// Equals compares.
			return XUtils.KeepAlive(this, mTrans.GetValueHash());
		}
		#endregion
		#region IComparable<XTransform>
		public int CompareTo(XTransform other) {
			// A null other orders before this instance, giving 1; otherwise the order comes from
			// the native comparison.
			int rtn = other == null ? 1 : mTrans.Compare(other.mTrans);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return rtn;
		}
		#endregion
	}
}
