using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf4
{
	/// <summary>
	/// Summary description for XTransform.
	/// </summary>
	[Category("Component")]
	[Description("XTransform class.")]
	public class XTransform : IDisposable
	{
		/// <summary>
		/// Wraps a transform owned by inOwner. Dispose will not delete it while an owner is set.
		/// </summary>
		internal XTransform(NTransform inTrans, object inOwner)
		{
			mTransform = inTrans;
			mOwner = inOwner;
		}
		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XTransform constructor.")]
		public XTransform()
		{
			// Unowned transform, which this wrapper deletes on Dispose or finalization.
			mTransform = NTransform.New();
			mOwner = null;
		}
		/// <summary>
		/// XTransform destructor.
		/// </summary>
		[Category("Settings")]
		[Description("XTransform destructor.")]
		~XTransform()
		{
			Dispose(false);
		}
		/// <summary>
		/// Dispose of the XTransform.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XTransform.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the XTransform.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XTransform.")]
		protected virtual void Dispose(bool disposing)
		{
			// The handle becomes default after the first call, so disposing twice is harmless.
			if (mTransform.IsNull == false)
			{
				// A transform borrowed from an owner is left alive for that owner. Only
				// self-created transforms are deleted.
				if (mOwner == null)
					mTransform.Delete();
				mTransform = default(NTransform);
			}
			mOwner = null;
			// Keeps the wrapper reachable through the native calls above.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the transform.")]
		public override String ToString()
		{
			return String;
		}
		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the transform.")]
		public virtual String String
		{
			get
			{
				return XUtils.KeepAlive(this, mTransform.String);
			}
			set { mTransform.String = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Reset to the identity.
		/// </summary>
		[Category("Settings")]
		[Description("Reset to the identity.")]
		public virtual void Reset()
		{
			mTransform.Reset();
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Invert the transform.
		/// </summary>
		[Category("Settings")]
		[Description("Invert the transform.")]
		public virtual void Invert()
		{
			mTransform.Invert();
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Translate horizontally and vertically.
		/// </summary>
		[Category("Settings")]
		[Description("Translate horizontally and vertically.")]
		public virtual void Translate(Double x, Double y)
		{
			mTransform.Translate(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Rotate about a locked anchor point (angle in degrees).
		/// </summary>
		[Category("Settings")]
		[Description("Rotate about a locked anchor point (angle in degrees).")]
		public virtual void Rotate(Double degrees, Double anchorX, Double anchorY)
		{
			mTransform.Rotate(degrees, anchorX, anchorY);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Scale about a locked anchor point.
		/// </summary>
		[Category("Settings")]
		[Description("Scale about a locked anchor point.")]
		public virtual void Magnify(Double scaleX, Double scaleY, Double anchorX, Double anchorY)
		{
			mTransform.Magnify(scaleX, scaleY, anchorX, anchorY);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Skew horizontally and vertically about a locked anchor point.
		/// </summary>
		[Category("Settings")]
		[Description("Skew horizontally and vertically about a locked anchor point.")]
		public virtual void Skew(Double skewX, Double skewY, Double anchorX, Double anchorY)
		{
			mTransform.Skew(skewX, skewY, anchorX, anchorY);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The transform as a System.Drawing Matrix.
		/// </summary>
		[Category("Settings")]
		[Description("The transform as a System.Drawing Matrix.")]
		public virtual Matrix Matrix
		{
			get
			{
				double a2 = 0;
				double b2 = 0;
				double c2 = 0;
				double d2 = 0;
				double e2 = 0;
				double f2 = 0;
				// Fills the six affine coefficients in the same a, b, c, d, e, f order that the
				// Matrix constructor takes.
				mTransform.GetTransform(ref a2, ref b2, ref c2, ref d2, ref e2, ref f2);
				GC.KeepAlive(this);
				// Narrowing to float loses precision. A double that float cannot represent
				// exactly, such as 0.1, comes back slightly different.
				return new System.Drawing.Drawing2D.Matrix((float)a2, (float)b2, (float)c2, (float)d2, (float)e2, (float)f2);
			}
			set
			{
				// Elements returns the six values in the same a, b, c, d, e, f order that
				// GetTransform fills. A null value throws here before the native transform is
				// touched.
				float[] elems = value.Elements;
				mTransform.SetTransform(elems[0], elems[1], elems[2], elems[3], elems[4], elems[5]);
				GC.KeepAlive(this);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NTransform mTransform;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Object mOwner;
	}
}
