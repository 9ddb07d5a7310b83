using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using ComponentModel = System.ComponentModel;

namespace WebAlvetor.ABCpdf
{
	/// <summary>
	/// XTransform class.
	/// </summary>
	/// <remarks>
	/// This object wraps the underlying engine object <see cref="NTransform"/>, which is not normally exposed to application code. 
	/// It provides access to transform properties and methods.
	/// </remarks>
	[ComponentModel.Category("Component"),
	ComponentModel.Description("XTransform class.")]
	public class XTransform
	{
		#region Weak Native Wrapper

		/// <summary>
		/// The wrapped engine transform. Each member ends with GC.KeepAlive(this) so the finalizer
		/// cannot delete it mid-call.
		/// </summary>
		[ System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never) ]
		private NTransform trans = new NTransform();
		/// <summary>
		/// When non-null, another object owns the engine transform, and the finalizer leaves it
		/// alone.
		/// </summary>
		[ System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never) ]
		private object inOwner = null;

		/// <summary>
		/// Borrows an engine transform owned by inOwner; this wrapper never deletes it.
		/// </summary>
		internal XTransform(NTransform inTrans, object inOwner)
		{
			this.trans = inTrans;
			this.inOwner = inOwner;
		}

		#endregion

		/// <summary>
		/// Create an XTransform object.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("XTransform constructor.")]
		public XTransform()
		{
			// Allocates a fresh engine transform that this wrapper owns, so a null owner lets the
			// finalizer delete it.
			this.trans = NTransform.New();
			this.inOwner = null;
		}
		/// <summary>
		/// Destructor.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("XTransform destructor.")]
		~XTransform()
		{
			// Deletes only a transform this wrapper owns, then replaces the handle with an empty
			// one so it cannot be deleted twice.
			if (! this.trans.IsNull && inOwner == null)
			{
				this.trans.Delete();
				this.trans = new NTransform();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Format as plain text string.
		/// </summary>
		/// <returns></returns>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("A string representation of the transform.")]
		public override string ToString()
		{
			return this.String;
		}
		/// <summary>
		/// The transformation in plain text format.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("A string representation of the transform.")]
		public virtual string String
		{
			get 
			{
				string result = (string) trans.String;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				trans.String = value;
				GC.KeepAlive(this);
			}
		} 
		/// <summary>
		/// Restore the transform to its default identity state.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Reset to the identity.")]
		public virtual void Reset()
		{
			trans.Reset();
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Invert the transform.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Invert the transform.")]
		public virtual void Invert()
		{
			trans.Invert();
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Translate the transform horizontally and vertically.
		/// </summary>
		/// <param name="x">Horizontal translation amount.</param>
		/// <param name="y">Vertical translation amount.</param>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Translate horizontally and vertically.")]
		public virtual void Translate(double x, double y)
		{
			trans.Translate(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Rotate the transform about a locked anchor point.
		/// </summary>
		/// <param name="degrees">Rotation angle (degrees).</param>
		/// <param name="anchorX">Horizontal rotation anchor.</param>
		/// <param name="anchorY">Vertical rotation anchor.</param>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Rotate about a locked anchor point (angle in degrees).")]
		public virtual void Rotate(double degrees, double anchorX, double anchorY)
		{
			trans.Rotate(degrees, anchorX, anchorY);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Scale the transform about a locked anchor point.
		/// </summary>
		/// <param name="scaleX">Horizontal scaling factor.</param>
		/// <param name="scaleY">Vertical scaling factor.</param>
		/// <param name="anchorX">Horizontal scaling anchor.</param>
		/// <param name="anchorY">Vertical scaling anchor.</param>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Scale about a locked anchor point.")]
		public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY)
		{
			trans.Magnify(scaleX, scaleY, anchorX, anchorY);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Skew the transform horizontally and vertically about a locked anchor point.
		/// </summary>
		/// <param name="skewX">Horizontal skewing factor.</param>
		/// <param name="skewY">Vertical skewing factor.</param>
		/// <param name="anchorX">Horizontal skewing anchor.</param>
		/// <param name="anchorY">Vertical skewing anchor.</param>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Skew horizontally and vertically about a locked anchor point.")]
		public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY)
		{
			trans.Skew(skewX, skewY, anchorX, anchorY);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Get or set the System.Drawing.Drawing2D.Matrix object equivalent to this XTransform object.
		/// </summary>
		/// <returns>System.Drawing.Drawing2D.Matrix equivalent.</returns>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The transform as a System.Drawing Matrix.")]
		public virtual System.Drawing.Drawing2D.Matrix Matrix
		{
			get
			{
				// The six values are filled by the engine in the order a, b, c, d, e, f, which
				// matches the Matrix constructor's order (m11, m12, m21, m22, dx, dy).
				double a = 0, b = 0, c = 0, d = 0, e = 0, f = 0;
				trans.GetTransform(ref a, ref b, ref c, ref d, ref e, ref f);
				GC.KeepAlive(this);
				// Narrowing to float loses precision. For example, an offset of 123456789.0
				// becomes 123456792.
				return new System.Drawing.Drawing2D.Matrix((float)a, (float)b, 
					(float)c, (float)d, (float)e, (float)f);
			}

			set
			{
				// Elements returns a copy in the order m11, m12, m21, m22, dx, dy, the same order
				// the getter reads, so the two round-trip. A null value throws here before the
				// engine is touched.
				float[] aMatrix = value.Elements;
				trans.SetTransform(aMatrix[0], aMatrix[1], aMatrix[2], aMatrix[3], aMatrix[4], aMatrix[5]);
				GC.KeepAlive(this);
			}
		}
	}
}
