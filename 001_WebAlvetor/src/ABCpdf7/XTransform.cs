using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf7
{
	/// <summary>
	/// A geometric transformation.
	/// </summary>
	[Category("Component")]
	[Description("XTransform class.")]
	public class XTransform : IDisposable
	{
		/// <summary>
		/// Angle measurement unit.
		/// </summary>
		public enum AngleUnitType { 
			/// <summary>
			/// Degrees.
			/// </summary>
			Degrees,
			/// <summary>
			/// Radians.
			/// </summary>
			Radians
		};

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NTransform mTransform;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AngleUnitType mAngleUnit;

		/// <summary>
		/// An owned transform is released by its owner; Dispose only drops the handle in that case.
		/// </summary>
		internal XTransform(NTransform inTrans, object inOwner)
		{
			mTransform = inTrans;
			mOwner = inOwner;
		}

		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform()
		{
			mTransform = NTransform.New();
			// Creation failure surfaces as an exception, so a public instance never starts with a
			// null handle.
			if (mTransform.IsNull)
				throw PDFException.Create(am.bkj(1512996729));
			mOwner = null;
		}

		/// <summary>
		/// XTransform destructor.
		/// </summary>
		[Category("Settings"), Description("XTransform destructor.")]
		~XTransform()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XTransform.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTransform.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XTransform.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTransform.")]
		protected virtual void Dispose(bool disposing)
		{
			if (!mTransform.IsNull)
			{
				if (mOwner == null)
					mTransform.Delete();
				// Nulling the handle makes repeated disposal safe; the owner reference is cleared
				// either way.
				mTransform = new NTransform();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[Category("Settings"), Description("A string representation of the transform.")]
		public override string ToString()
		{
			return String;
		}

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[Category("Settings"), Description("A string representation of the transform.")]
		public virtual string String
		{
			get { return XUtils.KeepAlive(this, mTransform.String); }
			set { mTransform.String = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The angle unit used, currently only used with Rotate.
		/// </summary>
		[Category("Settings"), Description("The angle units, degrees or radians.")]
		public AngleUnitType AngleUnit {
			// Held only on this wrapper, not on the native transform, so it defaults to Degrees
			// and is not carried by String or SetTransform.
			get { return mAngleUnit; }
			set { mAngleUnit = value; }
		}

		/// <summary>
		/// The x translation.
		/// </summary>
		[Category("Settings"), Description("The x translation.")]
		public virtual double OffsetX {
			// Element (2,0) is the x translation in a 3x2 affine layout, matching tx in
			// SetTransform.
			get { return XUtils.KeepAlive(this, mTransform.GetElement(2, 0)); }
		}

		/// <summary>
		/// The y translation.
		/// </summary>
		[Category("Settings"), Description("The y translation.")]
		public virtual double OffsetY {
			get { return XUtils.KeepAlive(this, mTransform.GetElement(2, 1)); }
		}

		/// <summary>
		/// Reset to the identity.
		/// </summary>
		[Category("Settings"), Description("Reset to the identity.")]
		public virtual void Reset()
		{
			mTransform.Reset();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Invert the transform.
		/// </summary>
		[Category("Settings"), Description("Invert the transform.")]
		public virtual void Invert()
		{
			mTransform.Invert();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Translate horizontally and vertically.
		/// </summary>
		[Category("Settings"), Description("Translate horizontally and vertically.")]
		public virtual void Translate(double x, double y)
		{
			mTransform.Translate(x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Rotate about a locked anchor point (angle according to AngleUnit property).
		/// </summary>
		[Category("Settings"), Description("Rotate about a locked anchor point (angle according to AngleUnit property).")]
		public virtual void Rotate(double angle, double anchorX, double anchorY)
		{
			// Any value other than Radians is treated as degrees.
			if (this.AngleUnit == AngleUnitType.Radians)
				mTransform.RotateRadians(angle, anchorX, anchorY);
			else
				mTransform.Rotate(angle, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Scale about a locked anchor point.
		/// </summary>
		[Category("Settings"), Description("Scale about a locked anchor point.")]
		public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY)
		{
			mTransform.Magnify(scaleX, scaleY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Skew horizontally and vertically about a locked anchor point.
		/// </summary>
		[Category("Settings"), Description("Skew horizontally and vertically about a locked anchor point.")]
		public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY)
		{
			mTransform.Skew(skewX, skewY, anchorX, anchorY);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the transform.
		/// </summary>
		[Category("Settings"), Description("Set the transform.")]
		public virtual void SetTransform(double m11, double m12, double m21, double m22, double tx, double ty)
		{
			mTransform.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set the transform.
		/// </summary>
		[Category("Settings"), Description("Set the transform.")]
		public virtual void SetTransform(XTransform transform)
		{
			// Identity defaults stand in if GetTransform leaves any value unset.
			double m11 = 1, m12 = 0, m21 = 0, m22 = 1, tx = 0, ty = 0;
			transform.mTransform.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
			// The source must stay alive until its values have been read out of its native
			// transform.
			GC.KeepAlive(transform);
			mTransform.SetTransform(m11, m12, m21, m22, tx, ty);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The transform as an array of floating-point values.
		/// </summary>
		[Category("Settings"), Description("The transform as an array of floating-point values.")]
		public virtual double[] Elements {
			get {
				double[] e = new double[6];
				// Order is m11, m12, m21, m22, tx, ty, the same order SetTransform takes.
				mTransform.GetTransform(ref e[0], ref e[1], ref e[2], ref e[3], ref e[4], ref e[5]);
				GC.KeepAlive(this);
				return e;
			}
			set {
				// Missing entries become 0, not identity values; an empty array sets an all-zero,
				// non-invertible matrix. A null array throws.
				mTransform.SetTransform(value.Length == 0 ? 0 : value[0], value.Length <= 1 ? 0 : value[1], value.Length <= 2 ? 0 : value[2],
					value.Length <= 3 ? 0 : value[3], value.Length <= 4 ? 0 : value[4], value.Length <= 5 ? 0 : value[5]);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The transform as a System.Drawing Matrix.
		/// </summary>
		[Category("Settings"), Description("The transform as a System.Drawing Matrix.")]
		public virtual Matrix Matrix {
			get {
				double m11 = 0, m12 = 0, m21 = 0, m22 = 0, tx = 0, ty = 0;
				mTransform.GetTransform(ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
				GC.KeepAlive(this);
				// Narrowing to float loses precision; for example 0.1 becomes 0.100000001.
				return new Matrix((float)m11, (float)m12, (float)m21, (float)m22, (float)tx, (float)ty);
			}
			set {
				// Matrix.Elements returns six floats in the same m11..ty order, widened back to
				// double here.
				float[] f = value.Elements;
				mTransform.SetTransform(f[0], f[1], f[2], f[3], f[4], f[5]);
				GC.KeepAlive(this);
			}
		}
	}
}
