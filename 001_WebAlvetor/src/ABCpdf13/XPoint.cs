using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using Internal = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13
{
	/// <summary>
	/// The XPoint class is a representation of a point.
	/// </summary>
	[Category("Component"), Description("XPoint class.")]
	[DebuggerDisplay(@"\{ X = {X} Y = {Y} \}")]
	public class XPoint : IDisposable, IEquatable<XPoint>, IComparable<XPoint>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Internal.NPoint mPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object mOwner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XRect mContainer;

		/// <summary>
		/// With a non-null owner this wrapper never deletes the native point. It only drops its
		/// handle on dispose.
		/// </summary>
		internal XPoint(Internal.NPoint point, XRect inContainer, object inOwner)
		{
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}

		/// <summary>
		/// XPoint constructor.
		/// </summary>
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint()
		{
			mPoint = Internal.NPoint.New();
			// A null handle means the native point could not be created.
			if (mPoint.IsNull) throw PDFException.Create(am.bkj(1512995506));
			mOwner = null;
			mContainer = null;
		}

		/// <summary>
		/// XPoint constructor.
		/// </summary>
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint(string value)
		{
			mPoint = Internal.NPoint.New();
			if (mPoint.IsNull) throw PDFException.Create(am.bkj(1512995506));
			mOwner = null;
			mContainer = null;
			mPoint.String = value;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// XPoint constructor.
		/// </summary>
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint(double x, double y)
		{
			mPoint = Internal.NPoint.New();
			if (mPoint.IsNull) throw PDFException.Create(am.bkj(1512995506));
			mOwner = null;
			mContainer = null;
			mPoint.X = x;
			mPoint.Y = y;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Creates a deep copy of the current XPoint.
		/// </summary>
		[Category("Settings"), Description("Creates a deep copy of the current XPoint.")]
		public XPoint Clone()
		{
			// The clone has no owner, so it deletes its own native copy. It also has no container,
			// so Point is not flipped.
			return new XPoint(Internal.XUtils.KeepAlive(this, mPoint.Clone()), null, null);
		}

		/// <summary>
		/// XPoint destructor.
		/// </summary>
		[Category("Settings"), Description("XPoint destructor.")]
		~XPoint()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XPoint.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XPoint.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XPoint.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XPoint.")]
		protected virtual void Dispose(bool disposing)
		{
			// Resetting to an empty handle makes a second Dispose, or the finalizer after Dispose,
			// do nothing. The native point is deleted only when no owner was given, because an
			// owned point is left to its owner.
			if (!mPoint.IsNull)
			{
				if (mOwner == null) mPoint.Delete();
				mPoint = new Internal.NPoint();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}

		internal void SetContext(UnitType units, bool topDown, XRect container, bool updateCoordinates)
		{
			// KeepAlive stops the finalizer from deleting the native point while a native call is
			// still using it. The same pattern appears after each native access.
			mPoint.SetContext(units.ToString(), topDown, container.mRect.P, updateCoordinates);
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the point.
		/// </summary>
		[Category("Settings"), Description("A string representation of the point.")]
		public override string ToString()
		{
			return String;
		}

		/// <summary>
		/// A string representation of the point.
		/// </summary>
		[Category("Settings"), Description("A string representation of the point.")]
		public virtual string String
		{
			get { return Internal.XUtils.KeepAlive(this, mPoint.String); }
			set { mPoint.String = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The horizontal offset of the point from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The horizontal offset of the point from the bottom left.")]
		public virtual double X
		{
			get { return Internal.XUtils.KeepAlive(this, mPoint.X); }
			set { mPoint.X = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The vertical offset of the point from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The vertical offset of the point from the bottom left.")]
		public virtual double Y
		{
			get { return Internal.XUtils.KeepAlive(this, mPoint.Y); }
			set { mPoint.Y = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The point as a System.Drawing Point.
		/// </summary>
		[Category("Settings"), Description("The point as a System.Drawing Point.")]
		public virtual Point Point
		{
			get
			{
				// With a container, Y is flipped to a top-down value. For example, height 792 and
				// Y 700 give 92. Convert.ToInt32 rounds halves to even, so 2.5 becomes 2.
				double y = mContainer != null ? mContainer.Height - Y : Y;
				return new Point(Convert.ToInt32(X), Convert.ToInt32(y));
			}
			set
			{
				X = value.X;
				// The setter flips Y the same way as the getter, so a round trip keeps
				// whole-number values.
				Y = mContainer != null ? (mContainer.Height - value.Y) : value.Y;
			}
		}

		/// <summary>
		/// Cast point to a XPoint.
		/// </summary>
		public static implicit operator XPoint(Point source)
		{
			XPoint ret = new XPoint();
			// The new point has no container, so Y is taken as it is.
			ret.Point = source;
			return ret;
		}

		/// <summary>
		/// Deep copy from another XPoint.
		/// </summary>
		[Category("Settings"), Description("Set the point.")]
		public virtual void SetPoint(XPoint point)
		{
			Internal.NPoint.CopyPoint(mPoint, point.mPoint);
			GC.KeepAlive(this);
			GC.KeepAlive(point);
		}

		/// <summary>
		/// XPoint equality.
		/// </summary>
		[Category("Settings"), Description("Test whether the two points are the same.")]
		public bool Equals(XPoint other)
		{
			bool ret = other != null && mPoint.ValueEquals(other.mPoint);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return ret;
		}

		/// <summary>
		/// XPoint equality.
		/// </summary>
		[Category("Settings"), Description("Test whether the two points are the same.")]
		public override bool Equals(object obj)
		{
			// An object that is not an XPoint becomes null and so compares unequal.
			return Equals(obj as XPoint);
		}

		/// <summary>
		/// XPoint fuzzy equality.
		/// </summary>
		[Category("Settings"), Description("Determines if two points are effectively the same.")]
		public virtual bool Equals(XPoint other, double epsilon)
		{
			// The tolerance is inclusive, so a difference of exactly epsilon still counts as
			// equal.
			return (Math.Abs(X - other.X) <= epsilon) && (Math.Abs(Y - other.Y) <= epsilon);
		}

		/// <summary>
		/// XPoint hash code.
		/// </summary>
		[Category("Settings"), Description("A hash code for the XPoint.")]
		public override int GetHashCode()
		{
			return Internal.XUtils.KeepAlive(this, mPoint.GetValueHash());
		}

		/// <summary>
		/// Compare two XPoints for ordering.
		/// </summary>
		public int CompareTo(XPoint other)
		{
			// A null point orders before any point.
			int ret = other == null ? 1 : mPoint.Compare(other.mPoint);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return ret;
		}

		/// <summary>
		/// Convert between XPoints and compact point forms.
		/// </summary>
		public static void Copy(XPoint[] sourceArray, double[] destinationArray, int pointLength)
		{
			Copy(sourceArray, 0, destinationArray, 0, pointLength);
		}

		/// <summary>
		/// Convert between XPoints and compact point forms.
		/// </summary>
		public static void Copy(XPoint[] sourceArray, int sourceIndex, double[] destinationArray, int destinationIndex, int pointLength)
		{
			if (sourceIndex < 0 || destinationIndex < 0 || pointLength < 0) throw new ArgumentOutOfRangeException();
			if (sourceIndex + pointLength > sourceArray.Length) throw new ArgumentException();
			// Each point takes two doubles. Three points written from index 1 need a length of at
			// least 7.
			if (destinationIndex + pointLength * 2 > destinationArray.Length) throw new ArgumentException();
			for (int i = 0; i < pointLength; i++)
			{
				XPoint point = sourceArray[sourceIndex++];
				// A null point is written as 0, 0.
				destinationArray[destinationIndex++] = point != null ? point.X : 0.0;
				destinationArray[destinationIndex++] = point != null ? point.Y : 0.0;
			}
		}

		/// <summary>
		/// Convert between XPoints and compact point forms.
		/// </summary>
		public static void Copy(double[] sourceArray, XPoint[] destinationArray, int pointLength)
		{
			Copy(sourceArray, 0, destinationArray, 0, pointLength);
		}

		/// <summary>
		/// Convert between XPoints and compact point forms.
		/// </summary>
		public static void Copy(double[] sourceArray, int sourceIndex, XPoint[] destinationArray, int destinationIndex, int pointLength)
		{
			if (sourceIndex < 0 || destinationIndex < 0 || pointLength < 0) throw new ArgumentOutOfRangeException();
			// Two doubles are read per point. Three points from index 1 need a length of at least
			// 7.
			if (sourceIndex + pointLength * 2 > sourceArray.Length) throw new ArgumentException();
			if (destinationIndex + pointLength > destinationArray.Length) throw new ArgumentException();
			for (int i = 0; i < pointLength; i++)
			{
				// C# evaluates arguments left to right, so the first double becomes X and the
				// second becomes Y. Each slot gets a new point and its old entry is overwritten.
				XPoint point = new XPoint(sourceArray[sourceIndex++], sourceArray[sourceIndex++]);
				destinationArray[destinationIndex++] = point;
			}
		}
	}
}
