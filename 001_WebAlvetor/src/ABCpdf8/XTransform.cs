using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf8 {
	/// <summary>
	/// XTransform class.
	/// </summary>
	[Category("Component"), Description("XTransform class.")]
	public class XTransform : IDisposable {
		/// <summary>
		/// Native transform handle; it is only deleted by Dispose when this instance owns it.
		/// </summary>
		private NTransform mTrans;
		/// <summary>
		/// Whether the parent has ownership.</summary>
		private object mOwner;
		/// <summary>
		/// Angle measurement units.</summary>
        private AngleUnitType mUnit;

		/// <summary>
		/// Wraps a borrowed transform; the owner reference keeps it alive and stops Dispose from
		/// deleting the handle.
		/// </summary>
		internal XTransform(NTransform inTrans, object inOwner) {
			mTrans=inTrans;
			mOwner=inOwner;
		}

		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform (Double m11, Double m12, Double m21, Double m22, Double tx, Double ty) {
			mTrans=NTransform.New();
			// Native allocation can return a null handle; throwing here means a live instance
			// always has a usable handle.
			if (mTrans.IsNull) throw ABCpdf14.PDFException.Create(M_core.M_String(1512996729));
			mOwner=null;
			mTrans.SetTransform(m11,m12,m21,m22,tx,ty);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform (Double[] inVals) {
			mTrans=NTransform.New();
			if (mTrans.IsNull) throw ABCpdf14.PDFException.Create(M_core.M_String(1512996729));
			mOwner=null;
			// Needs at least six values; a shorter array throws IndexOutOfRangeException after the
			// native transform has already been allocated.
			mTrans.SetTransform(inVals[0],inVals[1],inVals[2],inVals[3],inVals[4],inVals[5]);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// XTransform constructor.
		/// </summary>
		/// <param name="s">A string which is the textual representation of the transform.</param>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform(string s) {
			mTrans=NTransform.New();
			if (mTrans.IsNull) throw ABCpdf14.PDFException.Create(ABCpdf8.M_core.M_String(1512996729));
			mOwner=null;
			// Parsing is left to the String setter, so the text format is the one described on
			// that property.
			String=s;
		}

		/// <summary>
		/// XTransform constructor.
		/// </summary>
		[Category("Settings"), Description("XTransform constructor.")]
		public XTransform () {
			mTrans=NTransform.New();
			if (mTrans.IsNull) throw ABCpdf14.PDFException.Create(ABCpdf8.M_core.M_String(1512996729));
			mOwner=null;
		}
		/// <summary>
		/// XTransform destructor.
		/// </summary>
		[Category("Settings"), Description("XTransform destructor.")]
		~XTransform()	{
			Dispose(false);
		}
		/// <summary>
		/// Dispose of the XTransform.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTransform.")]
		public void Dispose()	{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the XTransform.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTransform.")]
		protected virtual void Dispose(bool disposing)	{
			// The null check makes repeated Dispose calls, and the finalizer after Dispose, do
			// nothing.
			if (!mTrans.IsNull) {
				// Only owned handles are deleted; borrowed ones belong to the owner.
				if (mOwner==null) mTrans.Delete();
				// Replacing the handle with a default one makes IsNull true, so the handle is
				// never deleted twice.
				mTrans=new NTransform();
			}
			mOwner=null;
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		[Category("Settings"), Description("A string representation of the transform.")]
		public override string ToString() {
			return String;
		}
		
		/// <summary>
		/// A string representation of the transform.
		/// </summary>
		/// <remarks>A transform can be represented as a sequence of floating-point numbers, separated by commans. For instance, "1.0, 3.5, 12, 5.2, 100, 200" is a valid transform.</remarks>
		[Category("Settings"), Description("A string representation of the transform.")]
		public virtual string String {
			get { return XUtils.KeepAlive(this,mTrans.String); }
			set { mTrans.String=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The x translation.
		/// </summary>
		[Category("Settings"), Description("The x translation.")]
		public virtual double OffsetX {
			// Element (2,0) is the x translation, the fifth value, tx, of the six that
			// SetTransform takes.
			get { return XUtils.KeepAlive(this,mTrans.GetElement(2,0)); }
		}
		
		/// <summary>
		/// The y translation.
		/// </summary>
		[Category("Settings"), Description("The y translation.")]
		public virtual double OffsetY {
			// Element (2,1) is the y translation, ty.
			get { return XUtils.KeepAlive(this,mTrans.GetElement(2,1)); }
		}
		
		/// <summary>
		/// The angle units, degrees or radians.
		/// </summary>
		[Category("Settings"), Description("The angle units, degrees or radians.")]
		public AngleUnitType AngleUnit {
			get { return mUnit; }
			set { mUnit=value; }
		}
		
		/// <summary>
		/// Reset to the identity.
		/// </summary>
		/// <remarks>Reset makes the current transform the identity.</remarks>
		[Category("Settings"), Description("Reset to the identity.")]
		public virtual void Reset() {
			mTrans.Reset();
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Invert the transform.
		/// </summary>
		/// <remarks>Invert ready the matrix so that any mappings through it are reversed. For instance, if the transform is a rotation of x degrees clockwise, Invert will convert it into a rotation of x degrees anticlockwise.</remarks>
		[Category("Settings"), Description("Invert the transform.")]
		public virtual void Invert() {
			mTrans.Invert();
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Translate horizontally and vertically.
		/// </summary>
		/// <remarks>Translates a transform by x horizontal points and y vertical points.</remarks>
		[Category("Settings"), Description("Translate horizontally and vertically.")]
		public virtual void Translate(double x, double y) {
			mTrans.Translate(x,y);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Rotate about a locked anchor point (angle according to AngleUnit property).
		/// </summary>
		/// <remarks>Rotate about the point (anchorX, anchorY), an angle which is either expressed in degrees or radians according to the angle units property.</remarks>
		[Category("Settings"), Description("Rotate about a locked anchor point (angle according to AngleUnit property).")]
		public virtual void Rotate(double angle, double anchorX, double anchorY) {
			// Any value other than Radians, including an undefined enum value, is treated as
			// degrees.
			if (AngleUnit==AngleUnitType.Radians) mTrans.RotateRadians(angle, anchorX, anchorY);
			else mTrans.Rotate(angle, anchorX, anchorY);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Scale about a locked anchor point.
		/// </summary>
		/// <remarks>Scale horizontally by a factor scaleX and vertically by a factor scaleY about the point (anchorX, anchorY).</remarks>
		[Category("Settings"), Description("Scale about a locked anchor point.")]
		public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY) {
			mTrans.Magnify(scaleX,scaleY,anchorX,anchorY);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Skew horizontally and vertically about a locked anchor point.
		/// </summary>
		/// <remarks>Skews horizontally by a factor skewX and vertically by a factor skewY about the point (anchorX, anchorY) stationary.</remarks>
		[Category("Settings"), Description("Skew horizontally and vertically about a locked anchor point.")]
		public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY) {
			mTrans.Skew(skewX, skewY, anchorX, anchorY);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Set the transform.
		/// </summary>
		/// <remarks>For more information on transform coefficients, please see the <a href="transform.aspx">transform command</a> page.</remarks>
		[Category("Settings"), Description("Set the transform.")]
		public virtual void SetTransform(double m11, double m12, double m21, double m22, double tx, double ty) {
			mTrans.SetTransform(m11,m12,m21,m22,tx,ty);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Set the transform.
		/// </summary>
		[Category("Settings"), Description("Set the transform.")]
		public virtual void SetTransform(XTransform transform) {
			// Starting values are the identity, used if the native read leaves any of them unset.
			double m11=1.0,m12=0.0,m21=0.0,m22=1.0,tx=0.0,ty=0.0;
			transform.mTrans.GetTransform(ref m11,ref m12,ref m21,ref m22,ref tx,ref ty);
			// The source is kept alive only until its values have been copied out; after that it
			// is no longer needed.
			GC.KeepAlive(transform);
			mTrans.SetTransform(m11,m12,m21,m22,tx,ty);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The transform as an array of floating-point values.
		/// </summary>
		[Category("Settings"), Description("The transform as an array of floating-point values.")]
		public virtual double[] Elements {
			get{
				double[] vals=new double[6];
				mTrans.GetTransform(ref vals[0],ref vals[1],ref vals[2],ref vals[3],ref vals[4],ref vals[5]);
				GC.KeepAlive(this);
				return vals;
			}
			set{
				// Missing trailing values become 0, so an empty array gives an all-zero matrix,
				// not the identity; values past the sixth are ignored.
				mTrans.SetTransform(value.Length==0?0.0:value[0],value.Length<=1?0.0:value[1],value.Length<=2?0.0:value[2],value.Length<=3?0.0:value[3],value.Length<=4?0.0:value[4],value.Length<=5?0.0:value[5]);
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The transform as a System.Drawing Matrix.
		/// </summary>
		[Category("Settings"), Description("The transform as a System.Drawing Matrix.")]
		public virtual System.Drawing.Drawing2D.Matrix Matrix {
			get {
				double m11=0.0,m12=0.0,m21=0.0,m22=0.0,tx=0.0,ty=0.0;
				mTrans.GetTransform(ref m11,ref m12,ref m21,ref m22,ref tx,ref ty);
				GC.KeepAlive(this);
				// Values are narrowed to float, so precision beyond float is lost, for example 0.1
				// becomes 0.100000001. The Matrix is a new IDisposable object that the caller must
				// dispose.
				return new System.Drawing.Drawing2D.Matrix((float)m11,(float)m12,(float)m21,(float)m22,(float)tx,(float)ty);
			}
			set {
				// Matrix.Elements returns a copy in the same m11, m12, m21, m22, dx, dy order that
				// SetTransform uses.
				float[] elements=value.Elements;
				mTrans.SetTransform(elements[0],elements[1],elements[2],elements[3],elements[4],elements[5]);
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The type of angle.</summary>
		public enum AngleUnitType { 
			/// <summary>
			/// Degrees.</summary>
			Degrees=0, 
			/// <summary>
			/// Radians.</summary>
			Radians=1 
		}
	}
}
