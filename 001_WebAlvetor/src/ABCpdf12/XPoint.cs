/*
 * Wraps a native point handle in a managed, disposable object that exposes X/Y coordinates and a
 * string form. Equality, ordering and hashing are all handed to the native point. Points made by
 * the public constructors or by Clone own their handle and delete it on disposal; a point built by
 * the internal constructor with an owner leaves deletion to that owner. Members that touch the
 * handle end with GC.KeepAlive or XUtils.KeepAlive, so the finalizer cannot release the handle
 * while a native call is still running. The static Copy helpers flatten points into interleaved
 * x,y double arrays and rebuild new points from such arrays.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12 {
/// <summary>
/// XPoint class.
/// </summary>
    [Description("XPoint class."),
    Category("Component"),
    DebuggerDisplay("\\{ X = {X} Y = {Y} \\}")]
    public class XPoint : IDisposable, IEquatable<XPoint>, IComparable<XPoint>
    {
        /// <summary>
        /// Native handle behind every value this object reports; Dispose replaces it with a fresh
        /// default NPoint.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NPoint mPoint;
        /// <summary>
        /// When non-null, another object is responsible for the native point's lifetime, so Dispose
        /// does not delete it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object mOwner;
        /// <summary>
        /// Optional rectangle whose Height lets Point flip the vertical axis; it stays null for
        /// public constructors and clones.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect mContainer;
        
        /// <summary>
        /// Wraps an existing handle without allocating a new one; passing a non-null owner marks
        /// the handle as borrowed.
        /// </summary>
        internal XPoint(NPoint point, XRect inContainer, object inOwner)
        {
            mPoint = point;
            mOwner = inOwner;
            mContainer = inContainer;
        }
        
/// <summary>
/// XPoint constructor.
/// </summary>
        [Description("XPoint constructor."),
        Category("Settings")]
        public XPoint()
        {
            mPoint = NPoint.New();
            // Throws PDFException when native allocation returns a null handle, so a successfully
            // constructed point always holds a live handle.
            if (mPoint.IsNull) throw PDFException.Create(ResourceStrings.Get(1512995506));
            mOwner = null;
            mContainer = null;
        }
        
/// <summary>
/// XPoint constructor.
/// </summary>
/// <param name="value">A string representation of the point.</param>
        [Description("XPoint constructor."),
        Category("Settings")]
        public XPoint(string value)
        {
            mPoint = NPoint.New();
            if (mPoint.IsNull) throw PDFException.Create(ResourceStrings.Get(1512995506));
            mOwner = null;
            mContainer = null;
            // The text is parsed on the native side, so the accepted format is whatever
            // NPoint.String accepts.
            mPoint.String = value;
            // Keeps this object reachable until the native setter returns, so the finalizer cannot
            // delete the handle mid-call.
            GC.KeepAlive(this);
        }
        
/// <summary>
/// XPoint constructor.
/// </summary>
/// <param name="x">The horizontal offset of the point from the bottom left.</param>
/// <param name="y">The vertical offset of the point from the bottom left.</param>
        [Description("XPoint constructor."),
        Category("Settings")]
        public XPoint(double x, double y)
        {
            mPoint = NPoint.New();
            if (mPoint.IsNull) throw PDFException.Create(ResourceStrings.Get(1512995506));
            mOwner = null;
            mContainer = null;
            mPoint.X = x;
            mPoint.Y = y;
            GC.KeepAlive(this);
        }
        
/// <summary>
/// Creates a deep copy of the current XPoint.
/// </summary>
        [Description("Creates a deep copy of the current XPoint."),
        Category("Settings")]
        public XPoint Clone()
        {
            // The native clone is wrapped with no owner and no container, so the copy deletes its
            // own handle and Point does not flip its Y.
            return new XPoint(XUtils.KeepAlive<NPoint>(this, mPoint.Clone()), null, null);
        }
        
/// <summary>
/// XPoint destructor.
/// </summary>
        [Description("XPoint destructor."),
        Category("Settings")]
        ~XPoint()
        {
            // Finalizer path; the native point is still deleted here because the handle is not
            // reclaimed by the garbage collector.
            Dispose(false);
        }
        
/// <summary>
/// Dispose of the XPoint.
/// </summary>
        [Description("Dispose of the XPoint."),
        Category("Settings")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
/// <summary>
/// Dispose of the XPoint.
/// </summary>
        [Description("Dispose of the XPoint."),
        Category("Settings")]
        protected virtual void Dispose(bool disposing)
        {
            // Only an unowned handle is deleted, and mPoint is then replaced so this wrapper no
            // longer refers to the deleted handle.
            if (!mPoint.IsNull)
            {
                if (mOwner == null) mPoint.Delete();
                mPoint = new NPoint();
            }
            mOwner = null;
            GC.KeepAlive(this);
        }

        internal void SetContext(UnitType units, bool topDown, XRect container, bool updateCoordinates)
        {
            // The units enum is passed by name, and the container's native rect is handed over
            // without being stored in mContainer.
            mPoint.SetContext(units.ToString(), topDown, container.mRect.P, updateCoordinates);
            GC.KeepAlive(container);
            GC.KeepAlive(this);
        }
        
/// <summary>
/// A string representation of the point.
/// </summary>
        [Description("A string representation of the point."),
        Category("Settings")]
        public override string ToString()
        {
            return this.String;
        }
        
/// <summary>
/// A string representation of the point.
/// </summary>
        [Description("A string representation of the point."),
        Category("Settings")]
        public virtual string String
        {
            get { return XUtils.KeepAlive<string>(this, mPoint.String); }
            set { mPoint.String = value; GC.KeepAlive(this); }
        }
        
/// <summary>
/// The horizontal offset of the point from the bottom left.
/// </summary>
        [Description("The horizontal offset of the point from the bottom left."),
        Category("Settings")]
        public virtual double X
        {
            get { return XUtils.KeepAlive<double>(this, mPoint.X); }
            set { mPoint.X = value; GC.KeepAlive(this); }
        }
        
/// <summary>
/// The vertical offset of the point from the bottom left.
/// </summary>
        [Description("The vertical offset of the point from the bottom left."),
        Category("Settings")]
        public virtual double Y
        {
            get { return XUtils.KeepAlive<double>(this, mPoint.Y); }
            set { mPoint.Y = value; GC.KeepAlive(this); }
        }
        
/// <summary>
/// The point as a System.Drawing Point.
/// </summary>
        [Description("The point as a System.Drawing Point."),
        Category("Settings")]
        public virtual System.Drawing.Point Point
        {
            get
            {
                // With a container of Height 792, a Y of 700 gives 92. Convert.ToInt32 rounds
                // halves to even, so an X of 10.5 becomes 10 and 11.5 becomes 12.
                double ny = (mContainer != null) ? (mContainer.Height - Y) : Y;
                return new System.Drawing.Point(Convert.ToInt32(X), Convert.ToInt32(ny));
            }
            set
            {
                X = value.X;
                // Applies the same flip as the getter, so setting and then reading Point returns
                // the same value.
                Y = (mContainer != null) ? (mContainer.Height - value.Y) : value.Y;
            }
        }
        
/// <summary>
/// Set the point.
/// </summary>
        [Description("Set the point."),
        Category("Settings")]
        public virtual void SetPoint(XPoint point)
        {
            // Copies the values of point into this point's own handle; a null point throws when
            // point.mPoint is read.
            NPoint.CopyPoint(mPoint, point.mPoint);
            GC.KeepAlive(this);
            GC.KeepAlive(point);
        }
        
/// <summary>
/// Test whether the two points are the same.
/// </summary>
        [Description("Test whether the two points are the same."),
        Category("Settings")]
        public bool Equals(XPoint other)
        {
            // Compares values on the native side, not references; a null other gives false.
            bool ret = other != null && mPoint.ValueEquals(other.mPoint);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return ret;
        }
        
/// <summary>
/// Test whether the two points are the same.
/// </summary>
        [Description("Test whether the two points are the same."),
        Category("Settings")]
        public override bool Equals(object obj)
        {
            // Any object that is not an XPoint becomes null through the as cast, so the result is
            // false.
            return Equals(obj as XPoint);
        }
        
/// <summary>
/// Determines if two points are effectively the same.
/// </summary>
        [Description("Determines if two points are effectively the same."),
        Category("Settings")]
        public virtual bool Equals(XPoint other, double epsilon)
        {
            // Both axes must lie within an inclusive tolerance. For example, with an epsilon of
            // 0.5, (1, 2) and (1.5, 2) are equal and (1, 2) and (1.6, 2) are not.
            return (Math.Abs(X - other.X) <= epsilon) && (Math.Abs(Y - other.Y) <= epsilon);
        }
        
/// <summary>
/// A hash code for the XPoint.
/// </summary>
        [Description("A hash code for the XPoint."),
        Category("Settings")]
        public override int GetHashCode()
        {
            // The hash is derived from the coordinates, matching the value-based Equals, so
            // changing X or Y changes the hash of a point already stored as a key.
            return XUtils.KeepAlive<int>(this, mPoint.GetValueHash());
        }
        
        public int CompareTo(XPoint other)
        {
            // Ordering comes from the native Compare, and any point sorts after null.
            int ret = other == null ? 1 : mPoint.Compare(other.mPoint);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return ret;
        }
        public static void Copy(XPoint[] sourceArray, double[] destinationArray, int pointLength)
        {
            Copy(sourceArray, 0, destinationArray, 0, pointLength);
        }
        
        public static void Copy(XPoint[] sourceArray, int sourceIndex, double[] destinationArray, int destinationIndex, int pointLength)
        {
            // pointLength counts points, each taking two doubles. Copying 3 points from source
            // index 1 to destination index 2 needs a source length of at least 4 and a destination
            // length of at least 8.
            if (sourceIndex < 0 || destinationIndex < 0 || pointLength < 0) throw new ArgumentOutOfRangeException();
            if (sourceIndex + pointLength > sourceArray.Length) throw new ArgumentException();
            if (destinationIndex + pointLength * 2 > destinationArray.Length) throw new ArgumentException();
            for (int i = 0; i < pointLength; i++)
            {
                XPoint inPoint = sourceArray[sourceIndex++];
                // A null entry writes 0,0 instead of throwing.
                destinationArray[destinationIndex++] = inPoint == null ? (0.0D) : (inPoint.X);
                destinationArray[destinationIndex++] = inPoint == null ? (0.0D) : (inPoint.Y);
            }
        }
        
        public static void Copy(double[] sourceArray, XPoint[] destinationArray, int pointLength)
        {
            Copy(sourceArray, 0, destinationArray, 0, pointLength);
        }
        
        public static void Copy(double[] sourceArray, int sourceIndex, XPoint[] destinationArray, int destinationIndex, int pointLength)
        {
            if (sourceIndex < 0 || destinationIndex < 0 || pointLength < 0) throw new ArgumentOutOfRangeException();
            // Reading pointLength points consumes 2 * pointLength doubles from sourceArray.
            if (sourceIndex + pointLength * 2 > sourceArray.Length) throw new ArgumentException();
            if (destinationIndex + pointLength > destinationArray.Length) throw new ArgumentException();
            for (int i = 0; i < pointLength; i++)
            {
                // Arguments are evaluated left to right, so the first increment supplies x and the
                // second supplies y. Each slot receives a new point that owns its handle, and the
                // previous entry is overwritten without being disposed.
                XPoint inPoint = new XPoint(sourceArray[sourceIndex++], sourceArray[sourceIndex++]);
                destinationArray[destinationIndex++] = inPoint;
            }
        }
    }
}
