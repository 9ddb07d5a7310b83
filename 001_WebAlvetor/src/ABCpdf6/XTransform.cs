/*
 * Wraps a native 2D transform handle (NTransform) and forwards each operation to it, changing the
 * native transform in place. The String property reads or writes the transform's textual form. The
 * Matrix property converts it to or from a System.Drawing.Drawing2D.Matrix. Ownership follows the
 * same rule as the text style wrapper: a transform made by the public constructor owns its handle
 * and deletes it on disposal, while one made internally with an owner only drops its reference.
 * Each member keeps the wrapper reachable until its native call returns.
 */
namespace WebAlvetor.ABCpdf6 {
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

    ///<summary>XTransform creates a transform.</summary>
    [Description("XTransform class."), Category("Component")]
    public class XTransform : IDisposable {
        /// <summary>
        /// Native transform that all operations act on; it is replaced by a default handle after
        /// disposal.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] NTransform mTrans;
        /// <summary>
        /// Non-null for a borrowed transform, which Dispose must not delete.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] object mOwner;

        /// <summary>
        /// Wraps an existing handle. Passing an owner makes disposal leave the native transform
        /// alone.
        /// </summary>
        internal XTransform(NTransform inTrans, object inOwner) {
            mTrans = inTrans;
            mOwner = inOwner;
        }

        /// <summary>A string representation of the transform.</summary>
        [Description("A string representation of the transform."), Category("Settings")]
        public override string ToString() { return String; }


        /// <summary>XTransform constructor.</summary>
        [Description("XTransform constructor."), Category("Settings")]
        public XTransform() {
            mTrans = NTransform.New();
            // A null handle from NTransform.New means the native transform could not be created,
            // so construction fails with a PDFException.
            if (mTrans.IsNull)
                throw PDFException.Create(am.bkj(1512996729));
            mOwner = null;
        }

        /// <summary>XTransform destructor.</summary>
        [Description("XTransform destructor."), Category("Settings")]
        ~XTransform() {
            Dispose(false);
        }

        /// <summary>Dispose of the XTransform.</summary>
        [Description("Dispose of the XTransform."), Category("Settings")]
        public void Dispose() {
            Dispose(true);
            // Prevents the finalizer from repeating the release once Dispose has run.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>Dispose of the XTransform.</summary>
        [Description("Dispose of the XTransform."), Category("Settings")]
        protected virtual void Dispose(bool disposing) {
            if (!mTrans.IsNull) {
                // Only an owned transform is deleted; a borrowed one stays with its owner.
                if (mOwner == null)
                    mTrans.Delete();
                // Drops the reference to the old native transform by storing a default handle.
                mTrans = new NTransform();
            }
            mOwner = null;
            System.GC.KeepAlive(this);
        }

        /// <summary>A string representation of the transform.</summary>
        [Description("A string representation of the transform."), Category("Settings")]
        public virtual string String {
            get {
                // This object is an argument to XUtils.KeepAlive, so the wrapper stays reachable
                // until the native string has been read.
                return XUtils.KeepAlive(this, mTrans.String);
            }
            set {
                mTrans.String = value;
                System.GC.KeepAlive(this); 
            }
        }

        /// <summary>Reset to the identity.</summary>
        [Description("Reset to the identity."), Category("Settings")]
        public virtual void Reset() {
            mTrans.Reset();
            System.GC.KeepAlive(this);
        }

        /// <summary>Invert the transform.</summary>
        [Description("Invert the transform."), Category("Settings")]
        public virtual void Invert() {
            mTrans.Invert();
            System.GC.KeepAlive(this);
        }

        /// <summary>Translate horizontally and vertically.</summary>
        [Description("Translate horizontally and vertically."), Category("Settings")]
        public virtual void Translate(double x, double y) {
            mTrans.Translate(x, y);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>Rotate about a locked anchor point (angle in degrees).</summary>
        [Description("Rotate about a locked anchor point (angle in degrees)."), Category("Settings")]
        public virtual void Rotate(double degrees, double anchorX, double anchorY) {
            // All three arguments go to the native call unchanged; no normalisation of the angle,
            // such as 450 to 90, is done here.
            mTrans.Rotate(degrees, anchorX, anchorY);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>Scale about a locked anchor point.</summary>
        [Description("Scale about a locked anchor point."), Category("Settings")]
        public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY) {
            // Scale factors pass through unchanged; a zero factor is not rejected here.
            mTrans.Magnify(scaleX, scaleY, anchorX, anchorY);
            System.GC.KeepAlive(this);
        }

        /// <summary>Skew horizontally and vertically about a locked anchor point.</summary>
        [Description("Skew horizontally and vertically about a locked anchor point."), Category("Settings")]
        public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY) {
            mTrans.Skew(skewX, skewY, anchorX, anchorY);
            System.GC.KeepAlive(this);
        }

        /// <summary>The transform as a System.Drawing Matrix.</summary>
        [Description("The transform as a System.Drawing Matrix."), Category("Settings")]
        public virtual System.Drawing.Drawing2D.Matrix Matrix {
            get {
                // Ref arguments must be assigned before the call, so the six coefficients start at
                // zero and GetTransform then fills them.
                double a = 0.0, b = 0.0, c = 0.0, d = 0.0, e = 0.0, f = 0.0;
                mTrans.GetTransform(ref a, ref b, ref c, ref d, ref e, ref f);
                System.GC.KeepAlive(this);
                // Each double is narrowed to float for the Matrix constructor, in the order m11,
                // m12, m21, m22, dx, dy, so any precision beyond float is lost. The result is a
                // new Matrix, and changing it later does not alter this transform.
                return new Matrix((float)a, (float)b, (float)c, (float)d, (float)e, (float)f);
            }
            set {
                // Matrix.Elements yields the six values as a float array in the same order the
                // getter uses. A null value throws before any native call is made.
                float[] a = value.Elements;
                // Floats widen exactly to double, so setting a Matrix and then getting it back
                // returns the same values. A get followed by a set can round coefficients that
                // held more precision natively.
                mTrans.SetTransform(a[0], a[1], a[2], a[3], a[4], a[5]);
                System.GC.KeepAlive(this);
            }
        }

    }
}
