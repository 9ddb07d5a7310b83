using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System.Drawing;

namespace WebAlvetor.ABCpdf13
{
    [Category("Component")]
    [Description("XRect class.")]
#if !ABCPDF_NONET
    [DebuggerDisplay("\\{ Left = {Left} Bottom = {Bottom} Width = {Width} Height = {Height} \\}")]
#endif
    public class XRect : IDisposable, IEquatable<XRect>, IComparable<XRect>
    {
#if !ABCPDF_NONET
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
        internal WebAlvetor.ABCpdf14.Internal.NRect mRect;

#if !ABCPDF_NONET
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
        private object mOwner;

#if !ABCPDF_NONET
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
        private XRect mContainer;

#if !ABCPDF_NONET
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
        private DocToXRectSynchonizer mSync;

        internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, XRect inContainer, object inOwner)
        {
            mRect = rect;
            mOwner = inOwner;
            mContainer = inContainer == null ? this : inContainer;
            mSync = null;
        }

        internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, int inContainerHeight, object inOwner)
        {
            mRect = rect;
            mOwner = inOwner;
            mContainer = new XRect();
            mContainer.Height = inContainerHeight;
            mSync = null;
        }

        internal XRect(DocToXRectSynchonizer sync)
        {
            mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
            if (mRect.IsNull)
                throw PDFException.Create(InternalResourceManager.TextValueVectorOutOfMemory);
            mOwner = null;
            mContainer = null;
            mSync = sync;
        }

        [Category("Settings")]
        [Description("XRect constructor.")]
        public XRect()
        {
            mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
            if (mRect.IsNull)
                throw PDFException.Create(InternalResourceManager.TextValueVectorOutOfMemory);

            mOwner = null;
            mContainer = null;
            mSync = null;
        }

        [Category("Settings")]
        [Description("XRect constructor.")]
        public XRect(string value)
        {
            mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
            if (mRect.IsNull)
                throw PDFException.Create(InternalResourceManager.TextValueVectorOutOfMemory);

            mOwner = null;
            mContainer = null;
            mRect.String = value;
            mSync = null;
            System.GC.KeepAlive(this);
        }

        private static void NotFinite(double value, string parameter)
        {
            if (Double.IsInfinity(value) || Double.IsNaN(value))
                throw PDFException.Create(value + InternalResourceManager.TextValueVectorIsNotFinite + parameter + InternalResourceManager.TextValueVectorIsNotFiniteEnd, new NotFiniteNumberException(value));
        }

        [Category("Settings")]
        [Description("Create an XRect from the coordinates of two diagonally opposite corners.")]
        public static XRect FromSides(double xMin, double yMin, double xMax, double yMax)
        {
            XRect newObj = new XRect();
            newObj.SetSides(xMin, yMin, xMax, yMax);
            return newObj;
        }

        [Category("Settings")]
        [Description("Create an XRect from a bottom left corner, a width and a height.")]
        public static XRect FromLbwh(double left, double bottom, double width, double height)
        {
            XRect newObj = new XRect();
            newObj.SetRect(left, bottom, width, height);
            return newObj;
        }

        [Category("Settings")]
        [Description("Create an XRect from a top left corner, a width and a height.")]
        public static XRect FromLtwh(double left, double top, double width, double height)
        {
            XRect newObj = new XRect();
            newObj.Pin = Corner.TopLeft;
            newObj.SetRect(left, top, width, height);
            return newObj;
        }

        [Category("Settings")]
        [Description("Create the smallest XRect that encloses all the XPoints supplied. If no points or null is supplied then the return value is null.")]
        public static XRect FromPoints(XPoint[] points)
        {
            if (points == null)
                return null;

            if (points.Length == 0)
                return null;

            int i;
            double left = Double.MaxValue;
            double bottom = Double.MaxValue;
            double right = Double.MinValue;
            double top = Double.MinValue;

            for (i = 0; i < points.Length; i++)
            {
                left = System.Math.Min(points[i].X, left);
                right = System.Math.Max(points[i].X, right);
                bottom = System.Math.Min(points[i].Y, bottom);
                top = System.Math.Max(points[i].Y, top);
            }

            XRect newObj = new XRect();
            newObj.SetSides(left, bottom, right, top);
            return newObj;
        }

        [Category("Settings")]
        [Description("Create an XRect from a standard PDF Rectangle ArrayAtom. Such arrays typically contain four numbers - lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or the entries do not resolve to four NumAtoms then the return value will be null.")]
        public static XRect FromAtom(IndirectObject io, ArrayAtom array)
        {
            if (array == null)
                return null;

            if (array.Count != 4)
                return null;

            NumAtom aElem = io.Resolve(array[0]) as NumAtom;
            if (aElem == null)
                return null;

            NumAtom bElem = io.Resolve(array[1]) as NumAtom;
            if (bElem == null)
                return null;

            NumAtom cElem = io.Resolve(array[2]) as NumAtom;
            if (cElem == null)
                return null;

            NumAtom dElem = io.Resolve(array[3]) as NumAtom;
            if (dElem == null)
                return null;

            return FromSides(aElem.Real, bElem.Real, cElem.Real, dElem.Real);
        }

        [Category("Settings")]
        [Description("Create  an XRect from a list of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.")]
        public static XRect FromNums(IList<double> list)
        {
            if (list == null)
                return null;

            if (list.Count != 4)
                return null;

            return FromSides(list[0], list[1], list[2], list[3]);
        }

        [Category("Settings")]
        [Description("Create  an XRect from an array of four doubles. Such arrays typically contain lower left x and y coordinates followed by upper right x and y. However this is a convention and any two diagonally opposite points are acceptable. If the array is null or does not contain four items then the return will be null.")]
        public static XRect FromNums(double[] array)
        {
            if (array == null)
                return null;

            if (array.Length != 4)
                return null;

            return FromSides(array[0], array[1], array[2], array[3]);
        }

        [Category("Settings")]
        [Description("Creates a deep copy of the current XRect.")]
        public XRect Clone()
        {
            return new XRect(XUtils.KeepAlive(this, mRect.Clone()), null, null);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        [Category("Settings")]
        [Description("XRect destructor.")]
        ~XRect()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the XRect.")]
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the XRect.")]
        protected virtual void Dispose(bool disposing)
        {
            if (!mRect.IsNull)
            {
                if (mOwner == null)
                    mRect.Delete();
                mRect = default(WebAlvetor.ABCpdf14.Internal.NRect);
            }

            mOwner = null;
            System.GC.KeepAlive(this);
        }

        internal void SetContext(UnitType units, bool topDown, XRect container, bool updateCoordinates, Doc doc)
        {
            mRect.SetContext(units.ToString(), topDown, container != null ? container.mRect.P : IntPtr.Zero, updateCoordinates, doc.Pos != null ? doc.Pos.mPoint.P : IntPtr.Zero);
            System.GC.KeepAlive(container);
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("A string representation of the rectangle.")]
        public override string ToString()
        {
            return String;
        }

#if !ABCPDF_NONET
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
        internal DirectRect DirectRect { get { return new DirectRect(this, mRect); } }

        [Category("Settings")]
        [Description("A string representation of the rectangle.")]
        public virtual string String
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.String);
            }
            set
            {
                mRect.String = value;
                this.UpdateDocFromXRect();
                System.GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("The offset of the top edge from the bottom left.")]
        public virtual double Top
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Top);
            }

            set
            {
                XRect.NotFinite(value, "Top");
                mRect.Top = value;
                this.UpdateDocFromXRect();
                System.GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("The offset of the left edge from the bottom left.")]
        public virtual double Left
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Left);
            }

            set
            {
                XRect.NotFinite(value, "Left");
                mRect.Left = value;
                this.UpdateDocFromXRect();
                System.GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("The offset of the bottom edge from the bottom left.")]
        public virtual double Bottom
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Bottom);
            }

            set
            {
                XRect.NotFinite(value, "Bottom");
                mRect.Bottom = value;
                this.UpdateDocFromXRect();
                System.GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("The offset of the right edge from the bottom left.")]
        public virtual double Right
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Right);
            }

            set
            {
                XRect.NotFinite(value, "Right");
                mRect.Right = value;
                this.UpdateDocFromXRect();
                System.GC.KeepAlive(this);
            }
        }

#if !ABCPDF_NONET
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
        internal virtual double MinX
        {
            get { return System.Math.Min(this.Left, this.Right); }
        }
#if !ABCPDF_NONET
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
        internal virtual double MaxX
        {
            get { return System.Math.Max(this.Left, this.Right); }
        }

#if !ABCPDF_NONET
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
        internal virtual double MinY
        {
            get { return System.Math.Min(this.Top, this.Bottom); }
        }
#if !ABCPDF_NONET
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
        internal virtual double MaxY
        {
            get { return System.Math.Max(this.Top, this.Bottom); }
        }

        [Category("Settings")]
        [Description("The width of the rectangle.")]
        public virtual double Width
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Width);
            }

            set
            {
                mRect.Width = value;
                this.UpdateDocFromXRect();
                System.GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("The height of the rectangle.")]
        public virtual double Height
        {
            get
            {
                return XUtils.KeepAlive(this, mRect.Height);
            }

            set
            {
                mRect.Height = value;
                this.UpdateDocFromXRect();
                System.GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("Translate the rectangle up and right.")]
        public virtual void Move(double x, double y)
        {
            mRect.Move(x, y);
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Scale the rectangle preserving position.")]
        public virtual void Magnify(double x, double y)
        {
            mRect.Magnify(x, y);
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Move the rectangle preserving width and height.")]
        public virtual void Position(double x, double y)
        {
            mRect.Position(x, y);
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Move the specified corner of the rectangle to a position, preserving width and height.")]
        public virtual void Position(double x, double y, Corner pin)
        {
            Corner origPin = this.Pin;
            if (pin != origPin)
                this.Pin = pin;
            mRect.Position(x, y);
            if (pin != origPin)
                this.Pin = origPin;
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Inset the rectangle horizontally and vertically.")]
        public virtual void Inset(double x, double y)
        {
            mRect.Inset(x, y);
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Get the four corners of the rectangle from the bottom left going clockwise.")]
        public virtual XPoint[] GetCorners()
        {
            double a, b, c, d;
            a = this.Left;
            b = this.Bottom;
            c = this.Right;
            d = this.Top;
            return new XPoint[4] { new XPoint(a, b), new XPoint(a, d), new XPoint(c, d), new XPoint(c, b) };
        }

        [Category("Settings")]
        [Description("The rectangle as a System.Drawing Rectangle.")]
        public virtual Rectangle Rectangle
        {
            get
            {
                XRectContext context = mRect.GetContext();
                bool topDown = true;
                int a, b, c, d;
                a = Convert.ToInt32(Left);
                b = topDown ? Convert.ToInt32(Top) : Convert.ToInt32(Bottom);
                c = Convert.ToInt32(Width);
                d = Convert.ToInt32(Height);
                return new Rectangle(a, topDown ? mContainer != null ? Convert.ToInt32(context.ContainerTop) - b : d - b : b, c, d);
            }

            set
            {
                XRectContext context = mRect.GetContext();
                bool topDown = true;
                bool cannonical = true;
                this.SetSides(cannonical ? value.Left : context.ContainerRight - value.Left, topDown ? context.ContainerTop - value.Bottom : value.Bottom, cannonical ? value.Right : context.ContainerRight - value.Right, topDown ? context.ContainerTop - value.Top : value.Top);
                this.UpdateDocFromXRect();
            }
        }

        public static implicit operator XRect(Rectangle source)
        {
            XRect ret = new XRect();
            ret.Rectangle = source;
            return ret;
        }

        [Category("Settings")]
        [Description("The corner of the rectangle to pin.")]
        public virtual Corner Pin
        {
            get
            {
                return (Corner)XUtils.KeepAlive(this, mRect.Pin);
            }
            set
            {
                mRect.Pin = (int)value;
                System.GC.KeepAlive(this);
            }
        }

        [Category("Settings")]
        [Description("Resize the rectangle preserving position.")]
        public virtual void Resize(double w, double h)
        {
            mRect.Resize(w, h);
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Resize the rectangle preserving the position of the specified corner.")]
        public virtual void Resize(double w, double h, Corner pin)
        {
            Corner origPin = this.Pin;
            if (pin != origPin)
                this.Pin = pin;
            mRect.Resize(w, h);
            if (pin != origPin)
                this.Pin = origPin;
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Set the position and size of the rectangle.")]
        public virtual void SetRect(double x, double y, double w, double h)
        {
            mRect.ResizeAndPosition(x, y, w, h);
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Set the position and size of the rectangle.")]
        public virtual void SetRect(XRect rect)
        {
            DirectRect.SetRect(rect.DirectRect);
            UpdateDocFromXRect();
        }

        [Category("Settings")]
        [Description("Set the sides of the rectangle.")]
        public virtual void SetSides(double x1, double y1, double x2, double y2)
        {
            mRect.SetSides(x1, y1, x2, y2);
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Intersect this rectangle with another rectangle.")]
        public virtual void Intersect(XRect rect)
        {
            if (rect == null)
                return;
            WebAlvetor.ABCpdf14.Internal.NRect.Intersect(mRect, rect.mRect);
            this.UpdateDocFromXRect();
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(rect);
        }

        [Category("Settings")]
        [Description("Determine if this rectangle intersects with another.")]
        public bool IntersectsWith(XRect rect)
        {
            if (rect == null)
                return false;

            return !(this.MinX > rect.MaxX ||
                     this.MaxX < rect.MinX ||
                     this.MaxY < rect.MinY ||
                     this.MinY > rect.MaxY);
        }

        internal bool IntersectsWith(XRect rect, double epsilon)
        {
            if (rect == null)
                return false;

            return !(this.MinX + epsilon > rect.MaxX ||
                     this.MaxX < rect.MinX + epsilon ||
                     this.MaxY < rect.MinY + epsilon ||
                     this.MinY + epsilon > rect.MaxY);
        }

        internal bool IntersectsWith(XPoint start, XPoint end)
        {
            return this.IntersectsWith(start, end, PDFLimits.Epsilon);
        }

        internal bool IntersectsWith(XPoint start, XPoint end, double epsilon)
        {
            if (start == null || end == null)
                return false;

            double left, top, bottom, right;

            left = this.Left;
            top = this.Top;
            bottom = this.Bottom;
            right = this.Right;

            double x, y;
            if (FindIntersection(left, top, right, top, start.X, start.Y, end.X, end.Y, epsilon, out x, out y) ||
                FindIntersection(right, top, right, bottom, start.X, start.Y, end.X, end.Y, epsilon, out x, out y) ||
                FindIntersection(right, bottom, left, bottom, start.X, start.Y, end.X, end.Y, epsilon, out x, out y) ||
                FindIntersection(left, bottom, left, top, start.X, start.Y, end.X, end.Y, epsilon, out x, out y))
                return true;

            return false;
        }

        [Category("Settings")]
        [Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles. Rectangles with no area are ignored.")]
        public virtual void Union(XRect rect)
        {
            this.Union(rect, true);
        }

        internal static bool IsPerfectUnion(XRect rc1, XRect rc2, double epsilon)
        {
            if (rc1.Contains(rc2, epsilon) || rc2.Contains(rc1, epsilon))
                return true;

            if (!rc1.IntersectsWith(rc2, epsilon))
                return false;

            bool bMinX = Math.Abs(rc1.MinX - rc2.MinX) < epsilon;
            bool bMaxX = Math.Abs(rc1.MaxX - rc2.MaxX) < epsilon;
            bool bMaxY = Math.Abs(rc1.MaxY - rc2.MaxY) < epsilon;
            bool bMinY = Math.Abs(rc1.MinY - rc2.MinY) < epsilon;

            return (bMinX && bMaxX) || (bMaxY && bMinY);
        }

        [Category("Settings")]
        [Description("Union the rectangle with another rectangle. This rectangle becomes the smallest rectangle that encloses both rectangles.")]
        public virtual void Union(XRect rect, bool ignoreNoArea)
        {
            if (rect != null)
            {
                if (ignoreNoArea)
                {
                    if (!rect.HasArea)
                        return;

                    if (!this.HasArea)
                    {
                        this.SetRect(rect);
                        return;
                    }
                }

                double maxy = System.Math.Max(this.MaxY, rect.MaxY);
                double miny = System.Math.Min(this.MinY, rect.MinY);
                double minx = System.Math.Min(this.MinX, rect.MinX);
                double maxx = System.Math.Max(this.MaxX, rect.MaxX);
                this.SetSides(minx, miny, maxx, maxy);
                this.UpdateDocFromXRect();
            }

            System.GC.KeepAlive(this);
            System.GC.KeepAlive(rect);
        }

        [Category("Settings")]
        [Description("Determine if the rectangle encloses any area.")]
        public virtual bool HasArea
        {
            get
            {
                return Math.Abs(this.Width) > float.Epsilon && Math.Abs(this.Height) > float.Epsilon;
            }
        }

        [Category("Settings")]
        [Description("Determine if the rectangle contains a point.")]
        public bool Contains(XPoint point)
        {
            if (point == null)
                return false;

            return this.Contains(point.X, point.Y);
        }

        [Category("Settings")]
        [Description("Determine if the rectangle contains a point.")]
        public bool Contains(System.Drawing.PointF point)
        {
            return this.Contains(point.X, point.Y);
        }

        [Category("Settings")]
        [Description("Determine if the rectangle contains a point.")]
        public bool Contains(System.Drawing.Point point)
        {
            return this.Contains((double)point.X, (double)point.Y);
        }

        [Category("Settings")]
        [Description("Determine if the rectangle contains a point.")]
        public bool Contains(float x, float y)
        {
            return this.Contains((double)x, (double)y);
        }

        [Category("Settings")]
        [Description("Determine if the rectangle contains a point.")]
        public bool Contains(double x, double y)
        {
            return x >= Left && x <= Right && y >= this.Bottom && y <= Top;
        }

        [Category("Settings")]
        [Description("Determine if this rectangle fully contains another rectangle.")]
        public bool Contains(XRect rect)
        {
            if (rect == null)
                return false;

            return (rect.MinX >= MinX) && (rect.MaxX <= MaxX) && (rect.MinY >= MinY) && (rect.MaxY <= MaxY);
        }

        internal bool Contains(XRect rect, double epsilon)
        {
            if (rect == null)
                return false;

            return (rect.MinX + epsilon >= MinX) && (rect.MaxX <= MaxX + epsilon) && (rect.MinY + epsilon >= MinY) && (rect.MaxY <= MaxY + epsilon);
        }

        /// <summary>
        /// Simple equality test.
        /// </summary>
        /// <param name="other">The XRect to test against.</param>
        /// <returns>True if the coordinates are equal.</returns>
        [Category("Settings")]
        [Description("Test whether the two rects are the same.")]
        public bool Equals(XRect other)
        {
            bool ret = (other != null) && mRect.ValueEquals(other.mRect);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(other);
            return ret;
        }

        /// <summary>
		/// Same as bool Equals(XRect other) 
		/// </summary>
		/// <param name="obj">The XRect to test against.</param>
		/// <returns>True if the coordinates are equal.</returns>
        [Category("Settings")]
        [Description("Test whether the two rects are the same.")]
        public override bool Equals(object obj)
        {
            return Equals(obj as XRect);
        }

        /// <summary>
		/// Similarity test. Occasionally, rects which <b>Equals</b> would say are not the
		/// same are actually sufficiently close in value for all practical
		/// purposes to be the same.
		/// </summary>
		/// <param name="other">The XRect to test against.</param>
		/// <param name="epsilon">The point precision by which to test.</param>
		/// <returns>True if the rects are similar.</returns>
        [Category("Settings")]
        [Description("Determines if two rects are effectively the same.")]
        public virtual bool Equals(XRect other, double epsilon)
        {
            if (other == null)
                throw new ArgumentNullException(InternalResourceManager.TextValueVectorPassedANonInstantiatedXRect);

            return (
                      (Math.Abs(MinX - other.MinX) <= epsilon) &&
                      (Math.Abs(MaxX - other.MaxX) <= epsilon) &&
                      (Math.Abs(MinY - other.MinY) <= epsilon) &&
                      (Math.Abs(MaxY - other.MaxY) <= epsilon));
        }


        /// <summary>
        /// A hash code.
        /// </summary>
        /// <returns>A hash code.</returns>
        [Category("Settings")]
        [Description("A hash code for the XRect.")]
        public override int GetHashCode()
        {
            return XUtils.KeepAlive(this, mRect.GetValueHash());
        }

        public int CompareTo(XRect other)
        {
            int ret = other == null ? 1 : mRect.Compare(other.mRect);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(other);
            return ret;
        }

        internal XRect UpdateXRectFromDoc()
        {
            if (mSync == null)
                return null;

            return mSync.UpdateXRectFromDoc(this);
        }

        private XRect UpdateDocFromXRect()
        {
            if (mSync == null)
                return null;

            return mSync.UpdateDocFromXRect(this);
        }

        internal XRect UpdateDocFromXRect(XRect rect)
        {
            if (rect != null)
            {
                DirectRect.SetRect(rect.DirectRect);
            }

            if (mSync == null)
                return null;

            return mSync.UpdateDocFromXRect(rect);
        }

        /// <summary>
		/// Corner Enumeration.
		/// </summary>
		[Category("Settings")]
        [Description("Corner Enumeration.")]
        public enum Corner
        {
            /// <summary>
            /// Bottom Left Corner.
            /// </summary>
            [Category("Settings")]
            [Description("Bottom Left Corner.")]
            BottomLeft,
            /// <summary>
            /// Top Left Corner.
            /// </summary>
            [Category("Settings")]
            [Description("Top Left Corner.")]
            TopLeft,
            /// <summary>
            /// Bottom Right Corner.
            /// </summary>
            [Category("Settings")]
            [Description("Bottom Right Corner.")]
            BottomRight,
            /// <summary>
            /// Top Right Corner.
            /// </summary>
            [Category("Settings")]
            [Description("Top Right Corner.")]
            TopRight
        }

        [Category("Settings")]
        [Description("Fit the rectangle as content inside another rectangle.")]
        public virtual void FitIn(XRect rect, ContentAlign align, ContentScaleMode scaleMode)
        {
            DirectRect.FitIn(rect.DirectRect, (WebAlvetor.ABCpdf14.ContentAlign)align, (WebAlvetor.ABCpdf14.ContentScaleMode)scaleMode);
            UpdateDocFromXRect();
        }

        internal static bool IsRectEnclosed(XRect rect, XPoint[] points, double precision)
        {
            int i, j;

            XPoint[] rectPoints = rect.GetCorners();

            rect.Inset(precision, precision);

            for (i = 0; i < points.Length; i++)
            {
                if (rect.Contains(points[i]))
                    return false;
            }

            XPoint intersect;

            for (i = 0; i < points.Length; i++)
            {
                XPoint start1 = i == 0 ? points[points.Length - 1] : points[i - 1];
                XPoint end1 = points[i];

                for (j = 0; j < rectPoints.Length; j++)
                {
                    XPoint start2 = j == 0 ? rectPoints[rectPoints.Length - 1] : rectPoints[j - 1];
                    XPoint end2 = rectPoints[j];

                    intersect = FindIntersection(start1, end1, start2, end2, precision);

                    if (intersect != null && !intersect.Equals(start1, precision)
                        && !intersect.Equals(end1, precision)
                        && !intersect.Equals(start2, precision)
                        && !intersect.Equals(end2, precision))
                        return false;
                }
            }

            return true;
        }

        internal static XPoint FindIntersection(XPoint s0, XPoint e0, XPoint s1, XPoint e1, double precision)
        {
            double x, y;

            if (!FindIntersection(s0.X, s0.Y, e0.X, e0.Y, s1.X, s1.Y, e1.X, e1.Y, precision, out x, out y))
                return null;

            return new XPoint(x, y);
        }

        internal static bool FindIntersection(double s0x, double s0y, double e0x, double e0y,
                                                     double s1x, double s1y, double e1x, double e1y,
                                                     double precision, out double ix, out double iy)
        {
            ix = iy = 0.0f;

            double p0dx, p0dy, p1dx, p1dy, det;
            double t0, t1;

            p0dx = s0x - e0x;
            p0dy = e0y - s0y;
            t0 = p0dy * s0x + p0dx * s0y;

            p1dx = s1x - e1x;
            p1dy = e1y - s1y;
            t1 = p1dy * s1x + p1dx * s1y;

            det = p0dy * p1dx - p1dy * p0dx;

            if (Math.Abs(det) < precision)
                return false; // Lines are parallel

            ix = (p1dx * t0 - p0dx * t1) / det;

            double minx, maxx, miny, maxy;
            minx = Math.Max(Math.Min(s0x, e0x), Math.Min(s1x, e1x));
            maxx = Math.Min(Math.Max(s0x, e0x), Math.Max(s1x, e1x));
            miny = Math.Max(Math.Min(s0y, e0y), Math.Min(s1y, e1y));
            maxy = Math.Min(Math.Max(s0y, e0y), Math.Max(s1y, e1y));

            if (ix + precision < minx) // Intersection outside range of X
                return false;

            if (ix - precision > maxx) // Intersection outside range of X
                return false;

            iy = (p0dy * t1 - p1dy * t0) / det;

            if (iy + precision < miny) // Intersection outside range of Y
                return false;

            if (iy - precision > maxy) // Intersection outside range of Y
                return false;

            return true;
        }
    }
}
