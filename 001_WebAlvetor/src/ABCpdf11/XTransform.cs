/*
 * Wraps a native affine transform handle in a managed object. It keeps the six-value matrix m11,
 * m12, m21, m22, tx, ty and maps a point (x, y) to (m11*x + m21*y + tx, m12*x + m22*y + ty).
 * Public constructors create a fresh native transform with no owner, while the internal
 * constructor adopts a handle with a given owner, and that owner decides whether Dispose deletes
 * it. Most methods read or write the native matrix and then call GC.KeepAlive, so the finalizer
 * can't run while a native call is still using the handle. Point mapping, tolerant comparison and
 * matrix composition read the six values back and do the arithmetic in managed code.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using ns = WebAlvetor.ABCpdf14.Internal;
using nex = WebAlvetor.ABCpdf14.PDFException;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11.Atoms;


namespace WebAlvetor.ABCpdf11
{
	/// <summary>XTransform is the affine transform of ABCpdf. </summary>
	[Category("Component"), Description("XTransform class.")]
	public class XTransform: IDisposable, IEquatable<XTransform>, IComparable<XTransform>
	{
		/// <summary>
		/// Native transform handle; every read and write of the matrix goes through it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ns.NTransform mTrans;
		/// <summary>
		/// When non-null, Dispose leaves the native transform undeleted.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;
		/// <summary>
		/// Chooses whether Rotate treats its angle as degrees or radians; new instances start in
		/// degrees.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AngleUnitType mAngleUnit = AngleUnitType.Degrees;

		/// <summary>
		/// Adopts an existing handle without copying it; with a non-null owner this instance never
		/// deletes the handle, with null it deletes it on Dispose or finalization.
		/// </summary>
		internal XTransform (ns.NTransform inTrans, object inOwner)
		{
			mTrans = inTrans;
			mOwner = inOwner;
		}

		/// <summary>XTransform constructor.</summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform (double m11, double m12, double m21, double m22, double tx, double ty)
		{
			mTrans = ns.NTransform.New ();
			// A null handle from New stops construction with an exception instead of leaving an
			// unusable object.
			if (mTrans.IsNull) throw nex.Create ("PDF_ERROR_NO_MEMORY");
			mOwner = null;
			mTrans.SetTransform (m11, m12, m21, m22, tx, ty);
			GC.KeepAlive (this);
		}

		/// <summary>XTransform constructor.</summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform (double[] inVals)
		{
			mTrans = ns.NTransform.New ();
			if (mTrans.IsNull) throw nex.Create ("PDF_ERROR_NO_MEMORY");
			mOwner = null;
			// Reads exactly the first six entries in m11, m12, m21, m22, tx, ty order; a shorter
			// array throws IndexOutOfRangeException and extra entries are ignored.
			mTrans.SetTransform (inVals[0], inVals[1], inVals[2], inVals[3], inVals[4], inVals[5]);
			GC.KeepAlive (this);
		}

		/// <summary>XTransform constructor.</summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform (string s)
		{
			mTrans = ns.NTransform.New ();
			if (mTrans.IsNull) throw nex.Create ("PDF_ERROR_NO_MEMORY");
			mOwner = null;
			// Parsing of the text is left to the String setter, which hands it to the native
			// transform.
			String = s;
		}		
		
		/// <summary>XTransform constructor.</summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform (System.Drawing.Drawing2D.Matrix matrix)
		{
			mTrans = ns.NTransform.New ();
			if (mTrans.IsNull) throw nex.Create ("PDF_ERROR_NO_MEMORY");
			mOwner = null;
			// Copies the six float values through the Matrix setter; the passed Matrix itself is
			// not kept.
			Matrix = matrix;
		}

		/// <summary>XTransform constructor.</summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform (XRect src, XRect dst)
		{
			// Builds a scale-plus-translate mapping of src onto dst, with no rotation or skew.
			// Example: src from (0,0) to (100,50) and dst from (10,20) to (210,120) give s00 = 2,
			// s11 = 2, tx = 10, ty = 20, so (100,50) maps to (210,120). A src of zero width or
			// height divides by zero and yields an infinite or NaN scale.
			double s00 = dst.Width / src.Width;
			double s11 = dst.Height / src.Height;
			double tx = dst.Left - src.Left * s00;
			double ty = dst.Bottom - src.Bottom * s11;

			mTrans = ns.NTransform.New();
			if (mTrans.IsNull)
				throw nex.Create("PDF_ERROR_NO_MEMORY");
			mOwner = null;
			mTrans.SetTransform(s00, 0, 0, s11, tx, ty);

			GC.KeepAlive(this);
		}

		/// <summary>XTransform constructor.</summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform ()
		{
			mTrans = ns.NTransform.New ();
			if (mTrans.IsNull) throw nex.Create ("PDF_ERROR_NO_MEMORY");
			mOwner = null;
		}

		/// <summary>Creates a deep copy of the current XTransform.</summary>
		[Category("Settings"), Description("Creates a deep copy of the current XColor.")]
		public XTransform Clone()
		{
			// The clone gets a null owner, so it deletes its own copy on disposal whatever the
			// source's owner is.
			return new XTransform(ns.XUtils.KeepAlive(this, mTrans.Clone()), null);
		}		
		
		/// <summary>XTransform destructor.</summary>
		[Category("Settings"), Description("XTransform destructor.")]
		~XTransform()
		{
			Dispose(false);
		}

		/// <summary>Dispose of the XTransform.</summary>
		[Category("Settings"), Description("Dispose of the XTransform.")]
		public void Dispose()
		{
			Dispose(true);
			// Stops the finalizer from running Dispose a second time after an explicit Dispose.
			GC.SuppressFinalize(this);
		}

		/// <summary>Dispose of the XTransform.</summary>
		[Category("Settings"), Description("Dispose of the XTransform.")]
		protected virtual void Dispose (bool disposing)
		{
			// Only instances with no owner delete the native transform, so a handle adopted with
			// an owner is not deleted by this wrapper.
			if (!mTrans.IsNull)
			{
				if (mOwner == null) mTrans.Delete ();
				mTrans = default(ns.NTransform);
			}
			mOwner = null;

			GC.KeepAlive(this);
		}

		/// <summary>A string representation of the transform.</summary>
		[Category("Settings"), Description("A string representation of the transform.")]
		public override string ToString()
		{
			return String;
		}		
		
		/// <summary>A string representation of the transform.</summary>
		[Category("Settings"), Description("A string representation of the transform.")]
		public virtual string String
		{
			get
			{
				return ns.XUtils.KeepAlive(this, mTrans.String);
			}
			set
			{
				mTrans.String = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>The x translation.</summary>
		[Category("Settings"), Description("The x translation.")]
		public virtual double OffsetX
		{
			get
			{
				// Read-only; the offsets change only through Translate, SetTransform or the other
				// setters.
				return ns.XUtils.KeepAlive(this, mTrans.GetElement(2, 0));
			}
		}

		/// <summary>The y translation.</summary>
		[Category("Settings"), Description("The y translation.")]
		public virtual double OffsetY
		{
			get
			{
				return ns.XUtils.KeepAlive(this, mTrans.GetElement(2, 1));
			}
		}

		/// <summary>Reset to the identity.</summary>
		[Category("Settings"), Description("Reset to the identity.")]
		public virtual void Reset ()
		{
			mTrans.Reset ();
			GC.KeepAlive (this);
		}

		/// <summary>Invert the transform.</summary>
		[Category("Settings"), Description("Invert the transform.")]
		public virtual void Invert ()
		{
			mTrans.Invert ();
			GC.KeepAlive (this);
		}

		/// <summary>Translate horizontally and vertically.</summary>
		[Category("Settings"), Description("Translate horizontally and vertically.")]
		public virtual void Translate (double x, double y)
		{
			mTrans.Translate (x, y);
			GC.KeepAlive (this);
		}

		/// <summary>Rotate about a locked anchor point (angle according to AngleUnit property).</summary>
		[Category("Settings"), Description("Rotate about a locked anchor point (angle according to AngleUnit property).")]
		public virtual void Rotate (double angle, double anchorX, double anchorY)
		{
			// Only the Radians setting picks the radian call; any other AngleUnit value, including
			// the default Degrees, uses the degree call.
			if (AngleUnit == AngleUnitType.Radians)
			{
				mTrans.RotateRadians (angle, anchorX, anchorY);
			}
			else
			{
				mTrans.Rotate (angle, anchorX, anchorY);
			}

			GC.KeepAlive (this);
		}

		/// <summary>Scale about a locked anchor point.</summary>
		[Category("Settings"), Description("Scale about a locked anchor point.")]
		public virtual void Magnify (double scaleX, double scaleY, double anchorX, double anchorY)
		{
			mTrans.Magnify (scaleX, scaleY, anchorX, anchorY);
			GC.KeepAlive (this);
		}

		/// <summary>Skew horizontally and vertically about a locked anchor point.</summary>
		[Category("Settings"), Description("Skew horizontally and vertically about a locked anchor point.")]
		public virtual void Skew (double skewX, double skewY, double anchorX, double anchorY)
		{
			mTrans.Skew (skewX, skewY, anchorX, anchorY);
			GC.KeepAlive (this);
		}

		/// <summary>Set the transform.</summary>
		[Category("Settings"), Description("Set the transform.")]
		public virtual void SetTransform (double m11, double m12, double m21, double m22, double tx, double ty)
		{
			mTrans.SetTransform (m11, m12, m21, m22, tx, ty);
			GC.KeepAlive (this);
		}

		/// <summary>Set the transform.</summary>
		[Category("Settings"), Description("Set the transform.")]
		public virtual void SetTransform (XTransform transform)
		{
			// The identity starting values are overwritten by GetTransform; values are copied, so
			// later changes to transform don't affect this instance.
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			transform.mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive (transform);

			mTrans.SetTransform (m11, m12, m21, m22, tx, ty);
			GC.KeepAlive (this);
		}

		/// <summary>Pre-multiplies this transformation matrix by the supplied transform.</summary>
		[Category("Settings"), Description("Pre-multiplies this tranformation matrix by the supplied transform, by prepending the specified transform matrix.")]
		public virtual void PreMultiply (XTransform transform)
		{
			// Points are mapped by transform first and then by the current matrix (see
			// PreCombine).
			PreCombine (transform);
		}

		/// <summary>Multiplies this transformation matrix by the supplied transform.</summary>
		[Category("Settings"), Description("Multiplies this tranformation matrix by the supplied transform, by appending the specified transform matrix.")]
		public virtual void PostMultiply (XTransform transform)
		{
			// Points are mapped by the current matrix first and then by transform (see Multiply).
			Multiply (transform);
		}

		/// <summary>Determines if two matrices are effectively the same.</summary>
		[Category("Settings"), Description("Determines if two matrices are effectively the same.")]
		public virtual bool Equals (XTransform transform, double epsilon)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			transform.mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive (transform);

			return Equals (epsilon, m11, m12, m21, m22, tx, ty);
		}

		private bool Equals (double epsilon, double db11, double db12, double db21, double db22, double dtx, double dty)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive (this);

			// Each of the six values must differ by strictly less than epsilon; an epsilon of zero
			// or less makes every comparison fail, even against an identical matrix.
			return (Math.Abs (db11 - m11) < epsilon
				&& Math.Abs (db12 - m12) < epsilon
				&& Math.Abs (db21 - m21) < epsilon
				&& Math.Abs (db22 - m22) < epsilon
				&& Math.Abs (dtx - tx) < epsilon
				&& Math.Abs (dty - ty) < epsilon);
		}

		/// <summary>Applies this transform to a specified array of points.</summary>
		[Category("Settings"), Description("Applies this transform to a specified array of points.")]
		public virtual System.Drawing.Point[] TransformPoints (System.Drawing.Point[] points)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive (this);

			for (int i = 0, i_max = points.Length; i < i_max; i++)
			{
				int x = points[i].X;
				int y = points[i].Y;
				// Math.Round uses banker's rounding by default, so a result of 2.5 becomes 2 and
				// 3.5 becomes 4 before the cast to int.
				points[i].X = (int)Math.Round (m11 * x + m21 * y + tx);
				points[i].Y = (int)Math.Round (m12 * x + m22 * y + ty);
			}

			// The input array is changed in place and the same array is returned, so callers
			// holding it see the mapped points.
			return points;
		}

		/// <summary>Applies this transform to a specified array of points.</summary>
		[Category("Settings"), Description("Applies this transform to a specified array of points.")]
		public virtual System.Drawing.PointF[] TransformPoints (System.Drawing.PointF[] points)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive (this);

			// Computes in double and narrows to float with no rounding step, unlike the Point
			// overload.
			for (int i = 0, i_max = points.Length; i < i_max; i++)
			{
				float x = points[i].X, y = points[i].Y;
				points[i].X = (float)(m11 * x + m21 * y + tx);
				points[i].Y = (float)(m12 * x + m22 * y + ty);
			}

			return points;
		}

		/// <summary>Applies this transform to a specified array of points.</summary>
		[Category("Settings"), Description("Applies this transform to a specified array of points.")]
		public virtual XPoint[] TransformPoints (XPoint[] points)
		{
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			GC.KeepAlive (this);

			for (int i = 0, i_max = points.Length; i < i_max; i++)
			{
				double x = points[i].X, y = points[i].Y;
				points[i].X = m11 * x + m21 * y + tx;
				points[i].Y = m12 * x + m22 * y + ty;
			}

			return points;
		}

		/// <summary>Applies this transform to a specified point.</summary>
		[Category("Settings"), Description("Applies this transform to a specified point.")]
		public virtual System.Drawing.Point TransformPoint (System.Drawing.Point point)
		{
			// Wraps the point in a one-element array so the array overload does the mapping; the
			// caller's own struct value isn't changed.
			System.Drawing.Point[] points = new System.Drawing.Point[1] { point };
			TransformPoints (points);
			return points[0];
		}

		/// <summary>Applies this transform to a specified point.</summary>
		[Category("Settings"), Description("Applies this transform to a specified point.")]
		public virtual System.Drawing.PointF TransformPoint (System.Drawing.PointF point)
		{
			System.Drawing.PointF[] points = new System.Drawing.PointF[1] { point };
			TransformPoints (points);
			return points[0];
		}

		/// <summary>Applies this transform to a specified point.</summary>
		[Category("Settings"), Description("Applies this transform to a specified point.")]
		public virtual XPoint TransformPoint (XPoint point)
		{
			XPoint[] points = new XPoint[1] { point };
			TransformPoints (points);
			return points[0];
		}

		/// <summary>Applies this transform to a specified point.</summary>
		[Category("Settings"), Description("Applies this transform to a specified point.")]
		public virtual void TransformPoint (ref double x, ref double y)
		{
			double t = 0, m11 = 1, m12 = 0, m21 = 0, m22 = 1, ty = 0;
			mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref t, ref ty);
			GC.KeepAlive (this);

			// t first holds tx and then the new x, so the y formula still sees the original x;
			// assigning x directly would map y with the already-mapped x.
			t = m11 * x + m21 * y + t;
			y = m12 * x + m22 * y + ty;
			x = t;
		}

		// Identity tests.
		public bool IsIdentity
		{
			get
			{
				// Uses the tolerant comparison against the identity values, so a matrix within
				// PDFLimits.Epsilon of identity counts as identity.
				return Equals (PDFLimits.Epsilon, 1, 0, 0, 1, 0, 0);
			}
		}
		public bool IsTranslation
		{
			get
			{
				// Looks only at the two offsets; the 2x2 part isn't examined, so a pure rotation
				// with zero offset returns false and a rotation with any offset returns true.
				double epsilon = PDFLimits.Epsilon;
				if (Math.Abs (mTrans.GetElement (2, 0)) > epsilon) return true;
				if (Math.Abs (mTrans.GetElement (2, 1)) >= epsilon) return true;
				return false;
			}
		}

		// Optimized mapping.
		internal double MappedDistance (double x, double y)
		{
			double m11 = 1, m21 = 0, m12 = 0, m22 = 1, mx = 0, my = 0;
			mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref mx, ref my);
			GC.KeepAlive (this);
			// Applies only the 2x2 part and drops translation, so this measures how a vector's
			// length changes. Example: a uniform scale of 2 maps (3,4) to (6,8) and returns 10.
			mx = m11 * x + m21 * y;
			my = m12 * x + m22 * y;

			return Math.Sqrt (mx * mx + my * my);
		}

		internal void Map (double x, double y, out double rx, out double ry)
		{
			double m11 = 1, m21 = 0, m12 = 0, m22 = 1, mx = 0, my = 0;
			mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref mx, ref my);
			GC.KeepAlive (this);

			rx = m11 * x + m21 * y + mx;
			ry = m12 * x + m22 * y + my;
		}

		internal void PreCombine (XTransform inTransform)
		{
			double n_n = 1, n_i = 0, i_n = 0, i_i = 1, n_o = 0, i_o = 0;
			inTransform.mTrans.GetTransform (ref n_n, ref n_i, ref i_n, ref i_i, ref n_o, ref i_o);
			GC.KeepAlive (inTransform);

			PreCombine (n_n, n_i, i_n, i_i, n_o, i_o);
		}

		/// <summary>
		/// Stores supplied × current in row-vector form, so a point is mapped by the supplied
		/// matrix first and the current one second. Example: current translate (5,0) and supplied
		/// scale 2 give m11 = 2 and tx = 5, so (1,0) maps to (7,0).
		/// </summary>
		internal void PreCombine (double n_n, double n_i, double i_n, double i_i, double n_o, double i_o)
		{
			double m_n = 1, m_i = 0, i_m = 0, i_i2 = 1, m_o = 0, i_o2 = 0;
			mTrans.GetTransform (ref m_n, ref m_i, ref i_m, ref i_i2, ref m_o, ref i_o2);
			mTrans.SetTransform
				(
					m_n * n_n + i_m * n_i,
					m_i * n_n + i_i2 * n_i,
					m_n * i_n + i_m * i_i,
					m_i * i_n + i_i2 * i_i,
					n_o * m_n + i_o * i_m + m_o,
					n_o * m_i + i_o * i_i2 + i_o2
				);
			GC.KeepAlive (this);
		}

		internal void Multiply (XTransform inTransform)
		{
			double n_n = 1, n_i = 0, i_n = 0, i_i = 1, n_o = 0, i_o = 0;
			inTransform.mTrans.GetTransform (ref n_n, ref n_i, ref i_n, ref i_i, ref n_o, ref i_o);
			GC.KeepAlive (inTransform);

			Multiply (n_n, n_i, i_n, i_i, n_o, i_o);
		}

		/// <summary>
		/// Stores current × supplied, so a point is mapped by the current matrix first and the
		/// supplied one second. Example: current translate (5,0) and supplied scale 2 give m11 = 2
		/// and tx = 10, so (1,0) maps to (12,0).
		/// </summary>
		internal void Multiply (double n_n, double n_i, double i_n, double i_i, double n_o, double i_o)
		{
			double m_n = 1, m_i = 0, i_m = 0, i_i2 = 1, m_o = 0, i_o2 = 0;
			mTrans.GetTransform (ref m_n, ref m_i, ref i_m, ref i_i2, ref m_o, ref i_o2);
			mTrans.SetTransform
				(
					m_n * n_n + m_i * i_n,
					m_n * n_i + m_i * i_i,
					i_m * n_n + i_i2 * i_n,
					i_m * n_i + i_i2 * i_i,
					m_o * n_n + i_o2 * i_n + n_o,
					m_o * n_i + i_o2 * i_i + i_o
				);
			GC.KeepAlive (this);
		}


		/// <summary>The transform as an array of floating-point values.</summary>
		[Category("Settings"), Description("The transform as an array of floating-point values.")]
		public virtual double[] Elements
		{
			get
			{
				// Returns a new array in m11, m12, m21, m22, tx, ty order on each call; editing it
				// doesn't change the transform until it is assigned back.
				double[] e = new double[6];
				mTrans.GetTransform (ref e[0], ref e[1], ref e[2], ref e[3], ref e[4], ref e[5]);
				GC.KeepAlive (this);
				return e;
			}
			set
			{
				// Missing trailing entries become 0, so a four-value array gives zero translation
				// and an empty array gives an all-zero, non-invertible matrix; entries past the
				// sixth are ignored.
				mTrans.SetTransform
					(
						value.Length > 0 ? value[0] : 0,
						value.Length > 1 ? value[1] : 0,
						value.Length > 2 ? value[2] : 0,
						value.Length > 3 ? value[3] : 0,
						value.Length > 4 ? value[4] : 0,
						value.Length > 5 ? value[5] : 0
					);
				GC.KeepAlive (this);
			}
		}

		/// <summary>The transform as a System.Drawing Matrix.</summary>
		[Category("Settings"), Description("The transform as a System.Drawing Matrix.")]
		public virtual System.Drawing.Drawing2D.Matrix Matrix
		{
			get
			{
				// Returns a new Matrix on each call, which the caller owns and should dispose;
				// values are narrowed to float, so precision beyond float is lost.
				double m11 = 0, m12 = 0, m21 = 0, m22 = 0, mx = 0, my = 0;
				mTrans.GetTransform (ref m11, ref m12, ref m21, ref m22, ref mx, ref my);
				GC.KeepAlive (this);
				return new System.Drawing.Drawing2D.Matrix ((float)m11, (float)m12, (float)m21, (float)m22, (float)mx, (float)my);
			}
			set
			{
				// Matrix.Elements gives six floats in m11, m12, m21, m22, dx, dy order, matching
				// SetTransform's argument order.
				float[] v = value.Elements;
				mTrans.SetTransform (v[0], v[1], v[2], v[3], v[4], v[5]);
				GC.KeepAlive (this);
			}
		}

		/// <summary>The angle units, degrees or radians.</summary>
		[Category("Settings"), Description("The angle units, degrees or radians.")]
		public AngleUnitType AngleUnit
		{
			get { return mAngleUnit; }
			set { mAngleUnit = value; }
		}

		/// <summary>Test whether the two transforms are the same.</summary>
		[Category("Settings"), Description("Test whether the two transforms are the same.")]
		public bool Equals(XTransform other)
		{
			// A null other gives false without touching its handle; the value comparison is done
			// natively, without the epsilon tolerance of the other Equals overload.
			bool result = other != null && mTrans.ValueEquals(other.mTrans);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}

		/// <summary>Test whether the two transforms are the same.</summary>
		[Category("Settings"), Description("Test whether the two transforms are the same.")]
		public override bool Equals(Object obj)
		{
			// A non-XTransform argument becomes null through the as cast, so it compares unequal.
			return Equals(obj as XTransform);
		}

		/// <summary>A hash code for the XTransform.</summary>
		[Category("Settings"), Description("A hash code for the XTransform.")]
		public override int GetHashCode()
		{
			// The hash comes from the native value hash, matching the native ValueEquals used by
			// Equals.
			return ns.XUtils.KeepAlive(this, mTrans.GetValueHash());
		}

		public int CompareTo(XTransform other)
		{
			// Any transform sorts after null, so a null other gives 1; otherwise ordering comes
			// from the native Compare.
			int result = other == null ? 1 : mTrans.Compare(other.mTrans);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}

		/// <summary>The units of angle.</summary>
		public enum AngleUnitType 
		{ 
			Degrees, 
			Radians 
		}
	}
}
