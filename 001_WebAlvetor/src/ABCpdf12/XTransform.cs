using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12
{
#pragma warning disable 1591

	/// <summary>
	/// XTransform is used to describe an affine transformation (a combination of scaling, rotation, skew, translation and reflection).
	/// </summary>
	[Category("Component"), Description("XTransform class.")]
	public class XTransform : IDisposable, IEquatable<XTransform>, IComparable<XTransform>
	{
		/// <summary>
		/// Wrapped native transform. Every member that calls into it follows with GC.KeepAlive so
		/// the finalizer cannot delete it while a native call is still running.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NTransform mTrans;
		/// <summary>
		/// Non-null when the native transform belongs to another object; Dispose then leaves it
		/// alone instead of deleting it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object owner;
		/// <summary>
		/// Read only by Rotate. Clone and SetTransform(XTransform) do not copy it, so a copy starts
		/// in degrees again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AngleUnitType deg_unit = AngleUnitType.Degrees;

		/// <summary>
		/// The angle unit type.
		/// </summary>
		public enum AngleUnitType
		{
			/// <summary>
			/// Degrees.
			/// </summary>
			Degrees,

			/// <summary>
			/// Radians.
			/// </summary>
			Radians
		}

#pragma warning restore 1591

		/// <summary>
		/// Wraps an existing native transform without copying it. A non-null owner means this
		/// wrapper never deletes it.
		/// </summary>
		internal XTransform(NTransform inTrans, object inOwner)
		{
			mTrans = inTrans;
			owner = inOwner;
		}

		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform(double m11, double m12, double m21, double m22, double tx, double ty)
		{
			// Each public constructor allocates its own native transform, so owner stays null and
			// Dispose deletes it.
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(null);
			owner = null;
			mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform(double[] inVals)
		{
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(null);
			owner = null;
			// Needs at least six values; a shorter array throws IndexOutOfRangeException. Entries
			// past the sixth are ignored.
			mTrans.SetTransform(inVals[0], inVals[1], inVals[2], inVals[3], inVals[4], inVals[5]);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform(string s)
		{
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(null);
			owner = null;
			this.String = s;
		}

		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform(System.Drawing.Drawing2D.Matrix matrix)
		{
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(null);
			owner = null;
			Matrix = matrix;
		}

		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform(XRect src, XRect dst)
		{
			// Maps src onto dst with scale and translation only. Example: src (0,0)-(100,50) onto
			// dst (10,20)-(210,120) gives dx = 2, dy = 2, tx = 10, ty = 20. A zero-width or
			// zero-height src divides by zero and gives infinity or NaN rather than an exception.
			double dx = dst.Width / src.Width;
			double dy = dst.Height / src.Height;
			double tx = dst.Left - src.Left * dx;
			double ty = dst.Bottom - src.Bottom * dy;
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(null);
			owner = null;
			mTrans.SetTransform(dx, 0, 0, dy, tx, ty);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform()
		{
			mTrans = NTransform.New();
			if (mTrans.IsNull) throw PDFException.Create(null);
			owner = null;
		}

		/// <summary>
		/// Creates a deep copy of the current XTransform.
		/// </summary>
		[Category("Settings"), Description("Creates a deep copy of the current XColor.")]
		public XTransform Clone() { return new XTransform(XUtils.KeepAlive(this, mTrans.Clone()), null); }

		/// <summary>
		/// XTransform destructor.
		/// </summary>
		[Category("Settings"), Description("XTransform destructor.")]
		~XTransform() { Dispose(false); }

		/// <summary>
		/// Dispose of the XTransform.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTransform.")]
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

		/// <summary>
		/// Dispose of the XTransform.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTransform.")]
		protected virtual void Dispose(bool disposing)
		{
			// Safe to call twice: the handle is cleared after the first call, so a later call
			// skips the delete.
			if (!mTrans.IsNull)
			{
				// Transforms held for an owner are released through that owner, not here.
				if (owner == null)
				{
					mTrans.Delete();
				}
				mTrans = default(NTransform);
			}
			owner = null;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[Category("Settings"), Description("A string representation of the transform.")]
		public override string ToString() => this.String;

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[Category("Settings"), Description("A string representation of the transform.")]
		public virtual string String
		{
			get { return XUtils.KeepAlive(this, mTrans.String); }
			set { mTrans.String = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The x translation.
		/// </summary>
		[Category("Settings"), Description("The x translation.")]
		public virtual double OffsetX { get { return XUtils.KeepAlive(this, mTrans.GetElement(2, 0)); } }

		/// <summary>
		/// The y translation.
		/// </summary>
		[Category("Settings"), Description("The y translation.")]
		public virtual double OffsetY { get { return XUtils.KeepAlive(this, mTrans.GetElement(2, 1)); } }

		/// <summary>
		/// Reset to the identity.
		/// </summary>
		[Category("Settings"), Description("Reset to the identity.")]
		public virtual void Reset() { mTrans.Reset(); GC.KeepAlive(this); }

		/// <summary>
		/// Invert the transform.
		/// </summary>
		[Category("Settings"), Description("Invert the transform.")]
		public virtual void Invert() { mTrans.Invert(); GC.KeepAlive(this); }

		/// <summary>
		/// Translate horizontally and vertically.
		/// </summary>
		[Category("Settings"), Description("Translate horizontally and vertically.")]
		public virtual void Translate(double x, double y) { mTrans.Translate(x, y); GC.KeepAlive(this); }

		/// <summary>
		/// Rotate about a locked anchor point (angle according to AngleUnit property).
		/// </summary>
		[Category("Settings"), Description("Rotate about a locked anchor point (angle according to AngleUnit property).")]
		public virtual void Rotate(double angle, double anchorX, double anchorY)
		{
			// Both branches rotate about the same anchor; only the unit of angle differs.
			if (AngleUnit == AngleUnitType.Radians)
			{
				mTrans.RotateRadians(angle, anchorX, anchorY);
			}
			else
			{
				mTrans.Rotate(angle, anchorX, anchorY);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Scale about a locked anchor point.
		/// </summary>
		[Category("Settings"), Description("Scale about a locked anchor point.")]
		public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY) { mTrans.Magnify(scaleX, scaleY, anchorX, anchorY); GC.KeepAlive(this); }

		/// <summary>
		/// Skew horizontally and vertically about a locked anchor point.
		/// </summary>
		[Category("Settings"), Description("Skew horizontally and vertically about a locked anchor point.")]
		public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY) { mTrans.Skew(skewX, skewY, anchorX, anchorY); GC.KeepAlive(this); }

		/// <summary>
		/// Set the transform.
		/// </summary>
		[Category("Settings"), Description("Set the transform.")]
		public virtual void SetTransform(double m11, double m12, double m21, double m22, double tx, double ty) { mTrans.SetTransform(m11, m12, m21, m22, tx, ty); GC.KeepAlive(this); }

		/// <summary>
		/// Set the transform.
		/// </summary>
		[Category("Settings"), Description("Set the transform.")]
		public virtual void SetTransform(XTransform transform)
		{
			// Copies the six values only. Both objects keep their own native transforms
			// afterwards.
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			transform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(transform);
			mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Pre-multiplies this tranformation matrix by the supplied transform, by prepending the specified transform matrix.
		/// </summary>
		[Category("Settings"), Description("Pre-multiplies this tranformation matrix by the supplied transform, by prepending the specified transform matrix.")]
		public virtual void PreMultiply(XTransform transform) { PreCombine(transform); }

		/// <summary>
		/// Multiplies this tranformation matrix by the supplied transform, by appending the specified transform matrix.
		/// </summary>
		[Category("Settings"), Description("Multiplies this tranformation matrix by the supplied transform, by appending the specified transform matrix.")]
		public virtual void PostMultiply(XTransform transform) { Multiply(transform); }

		/// <summary>
		/// Determines if two matrices are effectively the same.
		/// </summary>
		[Category("Settings"), Description("Determines if two matrices are effectively the same.")]
		public virtual bool Equals(XTransform transform, double epsilon)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			transform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(transform);
			return Equals(epsilon, m11, m12, m21, m22, tx, ty);
		}

		private bool Equals(double e, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			double n11 = 1, n12 = 0, n21 = 0, n22 = 1, ntx = 0, nty = 0;
			mTrans.GetTransform(ref n11, ref n12, ref n21, ref n22, ref ntx, ref nty);
			GC.KeepAlive(this);
			// Each of the six elements must differ by strictly less than e, so when e is zero
			// nothing compares equal.
			return Math.Abs(m11 - n11) < e && Math.Abs(m12 - n12) < e && Math.Abs(m21 - n21) < e && Math.Abs(m22 - n22) < e && Math.Abs(tx - ntx) < e && Math.Abs(ty - nty) < e;
		}

		/// <summary>
		/// Applies this transform to a specified array of points.
		/// </summary>
		[Category("Settings"), Description("Applies this transform to a specified array of points.")]
		public virtual System.Drawing.Point[] TransformPoints(System.Drawing.Point[] points)
		{
			// The array is changed in place and the same array is returned.
			int c; int n; int x, y;
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			for (n = points.Length, c = 0; c < n; c++)
			{
				x = points[c].X;
				y = points[c].Y;
				// Math.Round rounds midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4.
				points[c].X = (int)Math.Round(m11 * x + m21 * y + tx);
				// Uses the original x read above, because points[c].X has already been
				// overwritten.
				points[c].Y = (int)Math.Round(m12 * x + m22 * y + ty);
			}
			return points;
		}

		/// <summary>
		/// Applies this transform to a specified array of points.
		/// </summary>
		[Category("Settings"), Description("Applies this transform to a specified array of points.")]
		public virtual System.Drawing.PointF[] TransformPoints(System.Drawing.PointF[] points)
		{
			int c; int n;
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			float x; float y;
			for (n = points.Length, c = 0; c < n; c++)
			{
				x = points[c].X;
				y = points[c].Y;
				points[c].X = (float)(m11 * x + m21 * y + tx);
				points[c].Y = (float)(m12 * x + m22 * y + ty);
			}
			return points;
		}

		/// <summary>
		/// Applies this transform to a specified array of points.
		/// </summary>
		[Category("Settings"), Description("Applies this transform to a specified array of points.")]
		public virtual XPoint[] TransformPoints(XPoint[] points)
		{
			int c; int n;
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			double x; double y;
			for (n = points.Length, c = 0; c < n; c++)
			{
				x = points[c].X;
				y = points[c].Y;
				points[c].X = m11 * x + m21 * y + tx;
				points[c].Y = m12 * x + m22 * y + ty;
			}
			return points;
		}

		/// <summary>
		/// Applies this transform to a specified point.
		/// </summary>
		[Category("Settings"), Description("Applies this transform to a specified point.")]
		public virtual System.Drawing.Point TransformPoint(System.Drawing.Point point)
		{
			System.Drawing.Point[] points = { point };
			TransformPoints(points);
			return points[0];
		}

		/// <summary>
		/// Applies this transform to a specified point.
		/// </summary>
		[Category("Settings"), Description("Applies this transform to a specified point.")]
		public virtual System.Drawing.PointF TransformPoint(System.Drawing.PointF point)
		{
			System.Drawing.PointF[] points = { point };
			TransformPoints(points);
			return points[0];
		}

		/// <summary>
		/// Applies this transform to a specified point.
		/// </summary>
		[Category("Settings"), Description("Applies this transform to a specified point.")]
		public virtual XPoint TransformPoint(XPoint point) { TransformPoints(new XPoint[] { point }); return point; }

		/// <summary>
		/// Applies this transform to a specified point.
		/// </summary>
		[Category("Settings"), Description("Applies this transform to a specified point.")]
		public virtual void TransformPoint(ref double x, ref double y)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			// tx serves as a temporary so that y is computed from the original x before x is
			// replaced.
			tx = m11 * x + m21 * y + tx; y = m12 * x + m22 * y + ty; x = tx;
		}

		/// <summary>
		/// Checks the identity.
		/// </summary>
		public bool IsIdentity { get { return Equals(PDFLimits.Epsilon, 1, 0, 0, 1, 0, 0); } }

		/// <summary>
		/// Checks the translation.
		/// </summary>
		public bool IsTranslation
		{
			get
			{
				// True whenever the offset is at least Epsilon on either axis, even if the matrix
				// also scales or rotates.
				double eps = PDFLimits.Epsilon;
				double ty = 0;
				double tx = mTrans.GetElement(2, 0, 2, 1, ref ty);
				GC.KeepAlive(this);
				return Math.Abs(tx) >= eps || Math.Abs(ty) >= eps;
			}
		}

		/// <summary>
		/// Maps (x, y) as a vector, so translation is ignored, and returns its length. Example: a
		/// scale of 2 maps (3, 4) to (6, 8), which has length 10.
		/// </summary>
		internal double MappedDistance(double x, double y)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			// Row-vector convention: x' = m11*x + m21*y, y' = m12*x + m22*y. The same convention
			// is used in Map and in the TransformPoints methods.
			tx = m11 * x + m21 * y; ty = m12 * x + m22 * y;
			return Math.Sqrt(tx * tx + ty * ty);
		}

		internal void Map(double x, double y, out double rx, out double ry)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(this);
			rx = m11 * x + m21 * y + tx; ry = m12 * x + m22 * y + ty;
		}

		internal void PreCombine(XTransform inTransform)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			inTransform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(inTransform);
			PreCombine(m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Sets this = n * this, so n is applied to a point before the current transform.
		/// </summary>
		internal void PreCombine(double n00, double n01, double n10, double n11, double n20, double n21)
		{
			double m00 = 1, m01 = 0, m10 = 0, m11 = 1, m20 = 0, m21 = 0;
			mTrans.GetTransform(ref m00, ref m01, ref m10, ref m11, ref m20, ref m21);
			// The translation terms pass n's offset through this transform's linear part and then
			// add this transform's own offset.
			mTrans.SetTransform(m00 * n00 + m10 * n01, m01 * n00 + m11 * n01, m00 * n10 + m10 * n11, m01 * n10 + m11 * n11, n20 * m00 + n21 * m10 + m20, n20 * m01 + n21 * m11 + m21);
			GC.KeepAlive(this);
		}

		internal void Multiply(XTransform inTransform)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			inTransform.mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive(inTransform);
			Multiply(m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Sets this = this * n, so n is applied to a point after the current transform.
		/// </summary>
		internal void Multiply(double n00, double n01, double n10, double n11, double n20, double n21)
		{
			double m00 = 1, m01 = 0, m10 = 0, m11 = 1, m20 = 0, m21 = 0;
			mTrans.GetTransform(ref m00, ref m01, ref m10, ref m11, ref m20, ref m21);
			mTrans.SetTransform(m00 * n00 + m01 * n10, m00 * n01 + m01 * n11, m10 * n00 + m11 * n10, m10 * n01 + m11 * n11, m20 * n00 + m21 * n10 + n20, m20 * n01 + m21 * n11 + n21);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The transform as an array of floating-point values.
		/// </summary>
		[Category("Settings"), Description("The transform as an array of floating-point values.")]
		public virtual double[] Elements
		{
			get
			{
				double[] vals = new double[6];
				mTrans.GetTransform(ref vals[0], ref vals[1], ref vals[2], ref vals[3], ref vals[4], ref vals[5]);
				GC.KeepAlive(this);
				return vals;
			}
			set
			{
				// Missing entries become 0, not identity values. An empty array therefore yields
				// the all-zero matrix, and values past the sixth are ignored.
				mTrans.SetTransform(value.Length == 0 ? 0 : value[0], value.Length <= 1 ? 0 : value[1], value.Length <= 2 ? 0 : value[2], value.Length <= 3 ? 0 : value[3], value.Length <= 4 ? 0 : value[4], value.Length <= 5 ? 0 : value[5]);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The transform as a System.Drawing Matrix.
		/// </summary>
		[Category("Settings"), Description("The transform as a System.Drawing Matrix.")]
		public virtual System.Drawing.Drawing2D.Matrix Matrix
		{
			get
			{
				double mat11 = 0;
				double mat12 = 0;
				double mat21 = 0;
				double mat22 = 0;
				double mat31 = 0;
				double mat32 = 0;
				mTrans.GetTransform(ref mat11, ref mat12, ref mat21, ref mat22, ref mat31, ref mat32);
				GC.KeepAlive(this);
				// Narrowing to float loses precision, so reading and then writing back through
				// Matrix may not reproduce the exact doubles.
				return new System.Drawing.Drawing2D.Matrix((float)mat11, (float)mat12, (float)mat21, (float)mat22, (float)mat31, (float)mat32);
			}
			set
			{
				// Matrix.Elements returns six values in the order m11, m12, m21, m22, dx, dy,
				// matching SetTransform.
				float[] floatvals = value.Elements;
				mTrans.SetTransform(floatvals[0], floatvals[1], floatvals[2], floatvals[3], floatvals[4], floatvals[5]);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The angle units, degrees or radians.
		/// </summary>
		[Category("Settings"), Description("The angle units, degrees or radians.")]
		public AngleUnitType AngleUnit
		{
			get { return deg_unit; }
			set { deg_unit = value; }
		}

		/// <summary>
		/// Test whether the two transforms are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two transforms are the same.")]
		public bool Equals(XTransform other)
		{
			// Null compares unequal. GetHashCode is also computed from the values, which keeps it
			// consistent with this method.
			bool b = other != null && mTrans.ValueEquals(other.mTrans);
			GC.KeepAlive(this); GC.KeepAlive(other);
			return b;
		}

		/// <summary>
		/// Test whether the two transforms are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two transforms are the same.")]
		public override bool Equals(Object obj)
		{
			return Equals(obj as XTransform);
		}

		/// <summary>
		/// A hash code for the XTransform.
		/// </summary>
		[Category("Settings"), Description("A hash code for the XTransform.")]
		public override int GetHashCode() { return XUtils.KeepAlive(this, mTrans.GetValueHash()); }

		public int CompareTo(XTransform other)
		{
			// A null other sorts before any instance.
			int c = other == null ? 1 : mTrans.Compare(other.mTrans);
			GC.KeepAlive(this); GC.KeepAlive(other);
			return c;
		}
	}
}
