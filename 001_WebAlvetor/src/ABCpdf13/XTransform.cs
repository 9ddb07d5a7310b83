/*
 * Wraps a native 2D affine transform handle (NTransform) stored as six numbers a, b, c, d, tx, ty,
 * which map a point by x' = a·x + c·y + tx and y' = b·x + d·y + ty. The constructors create and
 * fill the handle, and a transform made through the internal constructor may belong to another
 * object. The editing methods, the point mapping and the comparisons all read or write those six
 * values through the handle. After each native call the wrapper is kept reachable, so the
 * finalizer cannot release the handle while the call is still running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13 {
    /// <summary>
    /// Represents an affine transform mapping.
    /// </summary>
    [Category("Component")]
    [Description("XTransform class.")]
    public class XTransform : IDisposable, IEquatable<XTransform>, IComparable<XTransform> {
        /// <summary>
        /// Native transform holding the six matrix values; every read and write goes through it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NTransform mTrans;
        /// <summary>
        /// When non-null, the native transform is not deleted by Dispose; only wrappers built by
        /// the internal constructor can set it, and the public constructors and Clone leave it
        /// null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        object mOwner;

        /// <summary>
        /// Starts as Degrees; only Rotate reads it, to pick the degree or radian native call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        AngleUnitType mAngleUnit = AngleUnitType.Degrees;

        /// <summary>
        /// Wraps an existing handle without copying it; passing an owner stops Dispose from
        /// deleting that handle.
        /// </summary>
        internal XTransform(NTransform inTrans, object inOwner) {
            mTrans = inTrans;
            mOwner = inOwner;
        }

        /// <summary>
        /// Initializes a new instance
        /// of the transform by setting the elements of the matrix.
        /// </summary>
        [Category("Settings")]
        [Description("XTransform constructor.")]
        public XTransform(double m11, double m12, double m21, double m22, double tx, double ty) {
            // Creation may yield a null handle, which is turned into a PDFException before any
            // value is set.
            mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(am.bkj(1512996729));
            }
            mOwner = null;
            mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Initializes a new instance
        /// of the transform by setting the elements of the matrix.
        /// </summary>
        [Category("Settings")]
        [Description("XTransform constructor.")]
        public XTransform(double[] inVals) {
            // The array must hold at least six values in the order m11, m12, m21, m22, tx, ty; a
            // shorter array throws IndexOutOfRangeException on the indexing below, and values past
            // six are ignored.
            mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(am.bkj(1512996729));
            }
            mOwner = null;
            mTrans.SetTransform(inVals[0], inVals[1], inVals[2], inVals[3], inVals[4], inVals[5]);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Initializes a new instance
        /// of the class by calling its set String property.
        /// </summary>
        [Category("Settings")]
        [Description("XTransform constructor.")]
        public XTransform(string s) {
            // Sets the values through the String property setter, which hands the text to the
            // native transform.
            mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(am.bkj(1512996729));
            }
            mOwner = null;
            String = s;
        }

        /// <summary>
        /// Initializes a new instance
        /// of the transform by calling its set Matrix property.
        /// </summary>
        [Category("Settings")]
        [Description("XTransform constructor.")]
        public XTransform(System.Drawing.Drawing2D.Matrix matrix) {
            // Copies the six Matrix elements through the Matrix setter; the new transform does not
            // stay linked to the Matrix.
            mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(am.bkj(1512996729));
            }
            mOwner = null;
            Matrix = matrix;
        }

        /// <summary>
        /// Initializes a new instance
        /// of the transform to be the affine transform that maps the source rectangle to the destination rectangle.
        /// </summary>
        [Category("Settings")]
        [Description("XTransform constructor.")]
        public XTransform(XRect src, XRect dst) {
            // Builds a scale-plus-offset with no rotation or skew that sends src's left and bottom
            // edges to dst's. Example: src (0,0) size 100×50 and dst left 10, bottom 20, size
            // 200×100 give sx = 2, sy = 2, tx = 10, ty = 20. A zero src width or height gives an
            // infinite or NaN scale, since these are double divisions.
            double sx = dst.Width / src.Width;
            double sy = dst.Height / src.Height;
            double tx = dst.Left - src.Left * sx;
            double ty = dst.Bottom - src.Bottom * sy;
            mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(am.bkj(1512996729));
            }
            mOwner = null;
            mTrans.SetTransform(sx, 0.0, 0.0, sy, tx, ty);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        [Category("Settings")]
        [Description("XTransform constructor.")]
        public XTransform() {
            mTrans = NTransform.New();
            if (mTrans.IsNull) {
                throw PDFException.Create(am.bkj(1512996729));
            }
            mOwner = null;
        }

        /// <summary>
        /// Creates a deep copy of the current XTransform.
        /// </summary>
        [Category("Settings")]
        [Description("Creates a deep copy of the current XColor.")]
        public XTransform Clone() {
            // The clone gets its own native copy and a null owner, so it deletes that copy when
            // disposed, whatever owns this one.
            return new XTransform(XUtils.KeepAlive(this, mTrans.Clone()), null);
        }

        /// <summary>
        /// XTransform destructor.
        /// </summary>
        [Category("Settings")]
        [Description("XTransform destructor.")]
        ~XTransform() {
            // Passes false: the finalizer releases only the native handle.
            Dispose(false);
        }

        /// <summary>
        /// Manually dispose of this object. 
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the XTransform.")]
        public void Dispose() {
            Dispose(true);
            // The handle is already released, so finalization is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Manually dispose of this object.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the XTransform.")]
        protected virtual void Dispose(bool disposing) {
            // Only a handle with no owner is deleted. The field is then set to its default value
            // and the owner dropped, so the release step is not repeated on a later Dispose or on
            // finalization.
            if (!mTrans.IsNull) {
                if (mOwner == null) {
                    mTrans.Delete();
                }
                mTrans = default(NTransform);
            }
            mOwner = null;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// A string representation of the transform.
        /// </summary>
        [Category("Settings")]
        [Description("A string representation of the transform.")]
        public override string ToString() {
            return String;
        }

        /// <summary>
        /// A string representation of the transform.
        /// </summary>
        [Category("Settings")]
        [Description("A string representation of the transform.")]
        public virtual string String {
            // Text form produced and parsed by the native transform; the string constructor and
            // ToString both go through this property.
            get { return XUtils.KeepAlive(this, mTrans.String); }
            set { mTrans.String = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// The x translation.
        /// </summary>
        [Category("Settings")]
        [Description("The x translation.")]
        public virtual double OffsetX {
            // Element (2,0) is the tx of the row-vector layout.
            get { return XUtils.KeepAlive(this, mTrans.GetElement(2, 0)); }
        }

        /// <summary>
        /// The y translation.
        /// </summary>
        [Category("Settings")]
        [Description("The y translation.")]
        public virtual double OffsetY {
            // Element (2,1) is the ty.
            get { return XUtils.KeepAlive(this, mTrans.GetElement(2, 1)); }
        }

        /// <summary>
        /// Reset to the identity.
        /// </summary>
        [Category("Settings")]
        [Description("Reset to the identity.")]
        public virtual void Reset() {
            mTrans.Reset();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Invert the transform.
        /// </summary>
        [Category("Settings")]
        [Description("Invert the transform.")]
        public virtual void Invert() {
            mTrans.Invert();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Translate horizontally and vertically.
        /// </summary>
        [Category("Settings")]
        [Description("Translate horizontally and vertically.")]
        public virtual void Translate(double x, double y) {
            mTrans.Translate(x, y);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Rotate about a locked anchor point (angle according to AngleUnit property).
        /// </summary>
        [Category("Settings")]
        [Description("Rotate about a locked anchor point (angle according to AngleUnit property).")]
        public virtual void Rotate(double angle, double anchorX, double anchorY) {
            // Any unit other than Radians, including the default, is taken as degrees.
            if (AngleUnit == AngleUnitType.Radians) {
                mTrans.RotateRadians(angle, anchorX, anchorY);
            }
            else {
                mTrans.Rotate(angle, anchorX, anchorY);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Scale about a locked anchor point.
        /// </summary>
        [Category("Settings")]
        [Description("Scale about a locked anchor point.")]
        public virtual void Magnify(double scaleX, double scaleY, double anchorX, double anchorY) {
            mTrans.Magnify(scaleX, scaleY, anchorX, anchorY);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Skew horizontally and vertically about a locked anchor point.
        /// </summary>
        [Category("Settings")]
        [Description("Skew horizontally and vertically about a locked anchor point.")]
        public virtual void Skew(double skewX, double skewY, double anchorX, double anchorY) {
            mTrans.Skew(skewX, skewY, anchorX, anchorY);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Set the transform.
        /// </summary>
        [Category("Settings")]
        [Description("Set the transform.")]
        public virtual void SetTransform(double m11, double m12, double m21, double m22, double tx, double ty) {
            mTrans.SetTransform(m11, m12, m21, m22, tx, ty);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Set the transform.
        /// </summary>
        [Category("Settings")]
        [Description("Set the transform.")]
        public virtual void SetTransform(XTransform transform) {
            // A ref argument must be definitely assigned, so the locals start at identity values,
            // which the native read overwrites. The values are copied, so later changes to
            // transform do not affect this one.
            double a1 = 1, b1 = 0, c1 = 0, d1 = 1, tx1 = 0, ty1 = 0;
            transform.mTrans.GetTransform(ref a1, ref b1, ref c1, ref d1, ref tx1, ref ty1);
            GC.KeepAlive(transform);
            mTrans.SetTransform(a1, b1, c1, d1, tx1, ty1);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Pre-multiplies this tranformation matrix by the supplied transform, by prepending the specified transform matrix.
        /// </summary>
        [Category("Settings")]
        [Description("Pre-multiplies this tranformation matrix by the supplied transform, by prepending the specified transform matrix.")]
        public virtual void PreMultiply(XTransform transform) {
            // The supplied transform is applied to points first, then this one.
            PreCombine(transform);
        }

        /// <summary>
        /// Multiplies this tranformation matrix by the supplied transform, by appending the specified transform matrix.
        /// </summary>
        [Category("Settings")]
        [Description("Multiplies this tranformation matrix by the supplied transform, by appending the specified transform matrix.")]
        public virtual void PostMultiply(XTransform transform) {
            // This transform is applied to points first, then the supplied one.
            Multiply(transform);
        }

        /// <summary>
        /// Determines if two matrices are effectively the same.
        /// </summary>
        [Category("Settings")]
        [Description("Determines if two matrices are effectively the same.")]
        public virtual bool Equals(XTransform transform, double epsilon) {
            // Compares values within a tolerance; see eq for the rule.
            double a1 = 1, b1 = 0, c1 = 0, d1 = 1, tx1 = 0, ty1 = 0;
            transform.mTrans.GetTransform(ref a1, ref b1, ref c1, ref d1, ref tx1, ref ty1);
            GC.KeepAlive(transform);
            return eq(epsilon, a1, b1, c1, d1, tx1, ty1);
        }

        /// <summary>
        /// True only if each of the six values differs by strictly less than epsilon. Example:
        /// epsilon 0.001 and a values 1 and 1.0005 pass; an epsilon of 0 never returns true.
        /// </summary>
        bool eq(double epsilon, double a1, double b1, double c1, double d1, double tx1, double ty1) {
            double a = 1, b = 0, c = 0, d = 1, tx = 0, ty = 0;
            mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            GC.KeepAlive(this);
            return Math.Abs(a1 - a) < epsilon &&
                Math.Abs(b1 - b) < epsilon &&
                Math.Abs(c1 - c) < epsilon &&
                Math.Abs(d1 - d) < epsilon &&
                Math.Abs(tx1 - tx) < epsilon &&
                Math.Abs(ty1 - ty) < epsilon;
        }

        /// <summary>
        /// Applies this transform to a specified array of points.
        /// </summary>
        [Category("Settings")]
        [Description("Applies this transform to a specified array of points.")]
        public virtual System.Drawing.Point[] TransformPoints(System.Drawing.Point[] points) {
            // Changes the caller's array in place and returns that same array. Each result is
            // rounded with Math.Round, which rounds halves to the even integer, so 2.5 becomes 2
            // and 3.5 becomes 4, before the cast to int.
            double a = 1, b = 0,
                c = 0, d = 1,
                tx = 0, ty = 0;
            mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            GC.KeepAlive(this);
            int lim = points.Length;
            for (int i = 0; i < lim; i++) {
                int x = points[i].X, y = points[i].Y;
                points[i].X = (int)Math.Round(a * x + c * y + tx);
                points[i].Y = (int)Math.Round(b * x + d * y + ty);
            }
            return points;
        }

        /// <summary>
        /// Applies this transform to a specified array of points.
        /// </summary>
        [Category("Settings")]
        [Description("Applies this transform to a specified array of points.")]
        public virtual System.Drawing.PointF[] TransformPoints(System.Drawing.PointF[] points) {
            // In place, like the Point overload, but the double result is narrowed to float
            // without rounding.
            double a = 1, b = 0,
                c = 0, d = 1,
                tx = 0, ty = 0;
            mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            GC.KeepAlive(this);
            int lim = points.Length;
            for (int i = 0; i < lim; i++) {
                float x = points[i].X, y = points[i].Y;
                points[i].X = (float)(a * x + c * y + tx);
                points[i].Y = (float)(b * x + d * y + ty);
            }
            return points;
        }

        /// <summary>
        /// Applies this transform to a specified array of points.
        /// </summary>
        [Category("Settings")]
        [Description("Applies this transform to a specified array of points.")]
        public virtual XPoint[] TransformPoints(XPoint[] points) {
            // In place on the caller's array, keeping full double precision.
            double a = 1, b = 0,
                c = 0, d = 1,
                tx = 0, ty = 0;
            mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            GC.KeepAlive(this);
            int lim = points.Length;
            for (int i = 0; i < lim; i++) {
                double x = points[i].X, y = points[i].Y;
                points[i].X = a * x + c * y + tx;
                points[i].Y = b * x + d * y + ty;
            }
            return points;
        }

        /// <summary>
        /// Applies this transform to a specified point.
        /// </summary>
        [Category("Settings")]
        [Description("Applies this transform to a specified point.")]
        public virtual System.Drawing.Point TransformPoint(System.Drawing.Point point) {
            // The single point goes through a one-element array so the array overload does the
            // mapping.
            System.Drawing.Point[] dPoint = new System.Drawing.Point[] { point };
            TransformPoints(dPoint);
            return dPoint[0];
        }

        /// <summary>
        /// Applies this transform to a specified point.
        /// </summary>
        [Category("Settings")]
        [Description("Applies this transform to a specified point.")]
        public virtual System.Drawing.PointF TransformPoint(System.Drawing.PointF point) {
            System.Drawing.PointF[] dPoint = new System.Drawing.PointF[] { point };
            TransformPoints(dPoint);
            return dPoint[0];
        }

        /// <summary>
        /// Applies this transform to a specified point.
        /// </summary>
        [Category("Settings")]
        [Description("Applies this transform to a specified point.")]
        public virtual XPoint TransformPoint(XPoint point) {
            // Maps the point through a one-element array and returns point.
            TransformPoints(new XPoint[] { point });
            return point;
        }

        /// <summary>
        /// Applies this transform to a specified point.
        /// </summary>
        [Category("Settings")]
        [Description("Applies this transform to a specified point.")]
        public virtual void TransformPoint(ref double x, ref double y) {
            double a = 1, b = 0,
                c = 0, d = 1,
                tx = 0, ty = 0;
            mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            GC.KeepAlive(this);
            // The new x is held in a temporary because the y formula still needs the original x.
            double newx = a * x + c * y + tx;
            y = b * x + d * y + ty;
            x = newx;
        }

        /// <summary>
        /// Is this transform the identity.
        /// </summary>
        public bool IsIdentity
        {
            // Compared against (1,0,0,1,0,0) with the PDFLimits.Epsilon tolerance.
            get { return eq(PDFLimits.Epsilon, 1, 0, 0, 1, 0, 0); }
        }

        /// <summary>
        /// Is this transform a translation.
        /// </summary>
        public bool IsTranslation
        {
            get {
                // One native call returns ty and fills tx. The result is true when either offset
                // reaches Epsilon in size; the a, b, c, d values are not checked.
                double e = PDFLimits.Epsilon;
                double tx = 0;
                double ty = mTrans.GetElement(2, 0, 2, 1, ref tx);
                GC.KeepAlive(this);
                return Math.Abs(ty) >= e || Math.Abs(tx) >= e;
            }
        }

        /// <summary>
        /// Length of the vector (x, y) after applying only the linear part; translation is left out
        /// because this maps a distance, not a position. Example: a uniform scale of 2 maps (3,4)
        /// to (6,8), giving 10.
        /// </summary>
        internal double MappedDistance(double x, double y) {
            double a = 1, b = 0,
                c = 0, d = 1,
                tx = 0, ty = 0;
            mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            GC.KeepAlive(this);
            tx = a * x + c * y;
            ty = b * x + d * y;
            return Math.Sqrt(tx * tx + ty * ty);
        }
        /// <summary>
        /// Same mapping as TransformPoint, returned through out parameters.
        /// </summary>
        internal void Map(double x, double y, out double rx, out double ry) {
            double a = 1, b = 0,
                c = 0, d = 1,
                tx = 0, ty = 0;
            mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            GC.KeepAlive(this);
            rx = a * x + c * y + tx;
            ry = b * x + d * y + ty;
        }
        /// <summary>
        /// Reads the supplied transform's values, then combines them through the numeric overload
        /// below.
        /// </summary>
        internal void PreCombine(XTransform inTransform) {
            double n00 = 1, n01 = 0,
                n10 = 0, n11 = 1,
                n20 = 0, n21 = 0;
            inTransform.mTrans.GetTransform(ref n00, ref n01, ref n10, ref n11, ref n20, ref n21);
            GC.KeepAlive(inTransform);
            PreCombine(n00,n01,n10,n11,n20,n21);
        }
        /// <summary>
        /// Sets this = N × this in the row-vector convention, so N acts on points first. Example:
        /// if this translates by (5,0) and N scales by 2, the point (1,0) goes to (2,0) and then to
        /// (7,0).
        /// </summary>
        internal void PreCombine(double n00, double n01, double n10, double n11, double n20, double n21) {
            double a = 1, b = 0,
                c = 0, d = 1,
                tx = 0, ty = 0;
            mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            mTrans.SetTransform(a * n00 + c * n01, b * n00 + d * n01,
                a * n10 + c * n11, b * n10 + d * n11,
                n20 * a + n21 * c + tx, n20 * b + n21 * d + ty);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Sets this = this × N, so this acts first and N second. With the same translate-by-5 and
        /// scale-by-2 example, the point (1,0) goes to (6,0) and then to (12,0).
        /// </summary>
        internal void Multiply(double n00, double n01, double n10, double n11, double n20, double n21) {
            double a = 1, b = 0,
                c = 0, d = 1,
                tx = 0, ty = 0;
            mTrans.GetTransform(ref a, ref b, ref c, ref d, ref tx, ref ty);
            mTrans.SetTransform(a * n00 + b * n10, a * n01 + b * n11,
                c * n00 + d * n10, c * n01 + d * n11,
                tx * n00 + ty * n10 + n20,
                tx * n01 + ty * n11 + n21);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reads the supplied transform's values, then combines them through the numeric overload
        /// above.
        /// </summary>
        internal void Multiply(XTransform inTransform) {
            double n00 = 1, n01 = 0,
                n10 = 0, n11 = 1,
                n20 = 0, n21 = 0;
            inTransform.mTrans.GetTransform(ref n00, ref n01, ref n10, ref n11, ref n20, ref n21);
            GC.KeepAlive(inTransform);
            Multiply(n00, n01, n10, n11, n20, n21);
        }

        /// <summary>
        /// The transform as an array of floating-point values.
        /// </summary>
        [Category("Settings")]
        [Description("The transform as an array of floating-point values.")]
        public virtual double[] Elements
        {
            get {
                // The array is a fresh copy in the order a, b, c, d, tx, ty, so editing it does
                // not change the transform.
                double[] a = new double[6];
                mTrans.GetTransform(ref a[0], ref a[1], ref a[2], ref a[3], ref a[4], ref a[5]);
                GC.KeepAlive(this);
                return a;
            }
            set {
                // A short array is padded with 0.0 rather than rejected. Example: [2] sets
                // (2,0,0,0,0,0), a matrix that flattens every point onto a line. Values past six
                // are ignored.
                mTrans.SetTransform(
                    value.Length > 0 ? value[0] : 0.0,
                    value.Length > 1 ? value[1] : 0.0,
                    value.Length > 2 ? value[2] : 0.0,
                    value.Length > 3 ? value[3] : 0.0,
                    value.Length > 4 ? value[4] : 0.0,
                    value.Length > 5 ? value[5] : 0.0);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The transform as a System.Drawing Matrix.
        /// </summary>
        [Category("Settings")]
        [Description("The transform as a System.Drawing Matrix.")]
        public virtual System.Drawing.Drawing2D.Matrix Matrix
        {
            get {
                double m11 = 0, m12 = 0,
                    m21 = 0, m22 = 0,
                    dx = 0, dy = 0;
                mTrans.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
                GC.KeepAlive(this);
                // Each value is narrowed to float for System.Drawing, so precision can be lost.
                return new System.Drawing.Drawing2D.Matrix((float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy);
            }
            set {
                // Matrix.Elements returns m11, m12, m21, m22, dx, dy, the same order as
                // SetTransform.
                float[] elements = value.Elements;
                mTrans.SetTransform(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Makes a new transform with its own native handle and copies the Matrix values into it.
        /// </summary>
        public static implicit operator XTransform(System.Drawing.Drawing2D.Matrix source) {
            return new XTransform() { Matrix = source };
        }


        /// <summary>
        /// The units in which angles are given.
        /// </summary>
        public enum AngleUnitType { 
            Degrees, 
            Radians
        }

        /// <summary>
        /// The angle units, degrees or radians.
        /// </summary>
        [Category("Settings")]
        [Description("The angle units, degrees or radians.")]
        public AngleUnitType AngleUnit{
            get { return mAngleUnit; }
            set { mAngleUnit = value; }
        }
#region IEquatable
        /// <summary>
        /// Test whether the two transforms are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two transforms are the same.")]
        public bool Equals(XTransform other) {
            // A null other gives false; otherwise the native handles compare the values exactly,
            // with no epsilon.
            bool ret = (other != null) && mTrans.ValueEquals(other.mTrans);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return ret;
        }

        /// <summary>
        /// Test whether the two transforms are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two transforms are the same.")]
        public override bool Equals(object obj) {
            // An object that is not an XTransform becomes null through the as cast, so the result
            // is false.
            return Equals(obj as XTransform);
        }

        /// <summary>
        /// A hash code for the XTransform.
        /// </summary>
        [Category("Settings")]
        [Description("A hash code for the XTransform.")]
        public override int GetHashCode() {
            // The hash comes from the native value hash, in step with the value-based Equals.
            return XUtils.KeepAlive(this, mTrans.GetValueHash());
        }

        public int CompareTo(XTransform other) {
            // A null other compares as smaller, so non-null transforms sort after null.
            int ret = (other == null) ? 1 : mTrans.Compare(other.mTrans);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return ret;
        }
#endregion
    }
}
