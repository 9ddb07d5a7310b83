/*
 * XPoint wraps an NPoint handle and exposes its X, Y and string form, value equality, ordering,
 * and bulk copying to and from flat arrays of doubles. Points made by the public constructors or
 * Clone own their NPoint and delete it on disposal, while points built by the internal constructor
 * with an owner leave deletion to that owner. An optional container rectangle lets Point flip Y
 * between the bottom-up and top-down conventions. The GC.KeepAlive calls after handle access keep
 * the wrapper reachable until the handle call returns, so finalization cannot delete the NPoint
 * while it is still in use.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11 { 
    [Category("Component"), Description("XPoint class.")]
    [System.Diagnostics.DebuggerDisplay("\\{ X = {X} Y = {Y} \\}")]
    public class XPoint : 
    IDisposable, 
    System.IEquatable<XPoint>, 
    System.IComparable<XPoint>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal NPoint mPoint;
            
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Object mOwner = null;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private XRect mContainer = null;

        /// <summary>
        /// Wraps an existing handle without copying it, so changes through this XPoint affect
        /// whatever else holds that NPoint.
        /// </summary>
        internal XPoint(NPoint point, XRect inContainer, Object inOwner) {
            mPoint = point;
            mOwner = inOwner;
            mContainer = inContainer;
        }

        // creating

        [Category("Settings"), Description("XPoint constructor.")]
        public XPoint() {
            mPoint = NPoint.New();
            // A null handle means the point could not be created, so construction fails rather
            // than leaving a wrapper around nothing.
            if (mPoint.IsNull) throw PDFException.Create(am.bkj(1512995506));
        }

        [Category("Settings"), Description("XPoint constructor.")]
        public XPoint(string value) {
            mPoint = NPoint.New();
            if (mPoint.IsNull) throw PDFException.Create(am.bkj(1512995506));
            mPoint.String = value;
            System.GC.KeepAlive(this);
        }

        [Category("Settings"), Description("XPoint constructor.")]
        public XPoint(double x, double y) {
            mPoint = NPoint.New();
            if (mPoint.IsNull) throw PDFException.Create(am.bkj(1512995506));
            mPoint.X = x;
            mPoint.Y = y;
            System.GC.KeepAlive(this);
        }

        [Category("Settings"), Description("Creates a deep copy of the current XPoint.")]
        public XPoint Clone() {
            // The copied handle gets no owner, so the clone deletes it on disposal. It also gets
            // no container, so the clone's Point property does not flip Y.
            return new XPoint(XUtils.KeepAlive(this, mPoint.Clone()), null, null);
        }

        [Category("Settings"), Description("XPoint destructor.")]
        ~XPoint() { Dispose(false); }

        // disposing

        [Category("Settings"), Description("Dispose of the XPoint.")]
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

        [Category("Settings"), Description("Dispose of the XPoint.")]
        protected virtual void Dispose(bool disposing) {
            // Resetting to a default NPoint makes later Dispose calls, including the one from the
            // finalizer, skip this block and avoid a second Delete.
            if (!mPoint.IsNull) {
                if (mOwner == null) mPoint.Delete();
                mPoint = new NPoint();
            }
            mOwner = null;
            GC.KeepAlive(this);
        }

        // other functions

        internal void SetContext(UnitType units, bool topDown, XRect container, bool updateCoordinates) {
            // Units are passed by their enum name, and container must be non-null because its
            // mRect is dereferenced. This does not store container in mContainer.
            mPoint.SetContext(units.ToString(), topDown, container.mRect.P, updateCoordinates);
            GC.KeepAlive(container);
            GC.KeepAlive(this);
        }

        [Category("Settings"), Description("A string representation of the point.")]
        public override string ToString() { return String; }

        [Category("Settings"), Description("A string representation of the point.")]
        public virtual string String {
            get { return XUtils.KeepAlive(this, mPoint.String); }
            set { mPoint.String = value; GC.KeepAlive(this); }
        }

        [Category("Settings"), Description("The horizontal offset of the point from the bottom left.")]
        public virtual double X {
            get { return XUtils.KeepAlive(this, mPoint.X); }
            set { mPoint.X = value; GC.KeepAlive(this); }
        }

        [Category("Settings"), Description("The vertical offset of the point from the bottom left.")]
        public virtual double Y {
            get { return XUtils.KeepAlive(this, mPoint.Y); }
            set { mPoint.Y = value; GC.KeepAlive(this); }
        }

        [Category("Settings"), Description("The point as a System.Drawing Point.")]
        public virtual System.Drawing.Point Point {
            get {
                // With a container height of 100 and Y = 30, Point.Y is 70. Convert.ToInt32 rounds
                // half to even, so 2.5 becomes 2.
                double yy = (mContainer != null) ? mContainer.Height - Y : Y;
                return new System.Drawing.Point(Convert.ToInt32(X), Convert.ToInt32(yy));
            }
            set {
                X = value.X;
                // This applies the inverse flip, so setting Point.Y = 70 against height 100 stores
                // Y = 30.
                Y = (mContainer != null) ? mContainer.Height - value.Y : value.Y;
            }
        }

        [Category("Settings"), Description("Set the point.")]
        public virtual void SetPoint(XPoint point) {
            // Copies the values of point into this instance's own handle rather than sharing the
            // handle, so point must be non-null.
            NPoint.CopyPoint(mPoint, point.mPoint);
            GC.KeepAlive(this); GC.KeepAlive(point);
        }

        [Category("Settings"), Description("Test whether the two points are the same.")]
        public bool Equals(XPoint other)
        {
            // A null other gives false instead of throwing.
            bool result = other != null && mPoint.ValueEquals(other.mPoint);
            GC.KeepAlive(this); GC.KeepAlive(other);
            return result;
        }

        [Category("Settings"), Description("Test whether the two points are the same.")]
        public override bool Equals(object obj) { return Equals(obj as XPoint); }

        [Category("Settings"), Description("Determines if two points are effectively the same.")]
        public virtual bool Equals(XPoint other, double epsilon) 
        { 
            // The bounds are inclusive on both axes. A null other throws, because other.X is read
            // directly.
            return Math.Abs(X - other.X) <= epsilon && Math.Abs(Y - other.Y) <= epsilon;
        }

        [Category("Settings"), Description("A hash code for the XPoint.")]
        public override int GetHashCode() { return XUtils.KeepAlive(this, mPoint.GetValueHash()); }

        public int CompareTo(XPoint other)
        {
            // Any point compares greater than null, so nulls sort first.
            int result = other == null ? 1 : mPoint.Compare(other.mPoint);
            GC.KeepAlive(this); GC.KeepAlive(other);
            return result;
        }

        public static void Copy(XPoint[] sourceArray, double[] destinationArray, int pointLength) { Copy(sourceArray, 0, destinationArray, 0, pointLength); }
        public static void Copy(XPoint[] sourceArray, int sourceIndex, double[] destinationArray, int destinationIndex, int pointLength) {
            // Each XPoint takes two slots, X then Y. For example, 3 points written at destination
            // index 2 need a destination length of at least 8.
            if(sourceIndex < 0 || destinationIndex < 0 || pointLength < 0) throw new ArgumentOutOfRangeException();
            if(sourceIndex + pointLength > sourceArray.Length) throw new ArgumentException();
            if(destinationIndex + (pointLength * 2) > destinationArray.Length) throw new ArgumentException();

            for(int i = 0; i < pointLength; i++) {
                XPoint point = sourceArray[sourceIndex++];
                // A null entry in the source is written as the pair 0, 0.
                destinationArray[destinationIndex++] = point != null ? point.X : 0;
                destinationArray[destinationIndex++] = point != null ? point.Y : 0;
            }
        }

        public static void Copy(double[] sourceArray, XPoint[] destinationArray, int pointLength) { Copy(sourceArray, 0, destinationArray, 0, pointLength); }
        public static void Copy(double[] sourceArray, int sourceIndex, XPoint[] destinationArray, int destinationIndex, int pointLength) {
            if(sourceIndex < 0 || destinationIndex < 0 || pointLength < 0) throw new ArgumentOutOfRangeException();
            // Each XPoint needs two source doubles. For example, 2 points read from index 1 need a
            // source length of at least 5.
            if(sourceIndex + (pointLength * 2) > sourceArray.Length) throw new ArgumentException();
            if(destinationIndex + pointLength > destinationArray.Length) throw new ArgumentException();

            for(int i = 0; i < pointLength; i++) {
                // Arguments are evaluated left to right, so the first value of each pair becomes
                // X. Each new XPoint owns its handle.
                XPoint point = new XPoint(sourceArray[sourceIndex++], sourceArray[sourceIndex++]);
                destinationArray[destinationIndex++] = point;
            }
        }
    }
}
