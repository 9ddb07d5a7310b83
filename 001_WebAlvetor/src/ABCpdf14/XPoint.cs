/*
 * Wraps a native point handle (NPoint) as a managed, COM-visible X/Y point that can be compared,
 * hashed, converted to a System.Drawing point and bulk-copied to and from flat double arrays. Most
 * members forward to mPoint and then call GC.KeepAlive, so the wrapper, whose finalizer may delete
 * the handle, stays reachable until the native call returns. Points made by the public
 * constructors own their handle; points built by the internal constructor with an owner leave
 * deletion to that owner. An optional container rect lets Point flip Y between bottom-up and
 * top-down coordinates.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14
{
	[
		Guid("C4BE56AC-B846-4AE6-9D3A-A3B88161A62B"),
		ComVisible(true),
		ClassInterface(ClassInterfaceType.None),
		ComDefaultInterface(typeof(IXPoint)),
		ProgId("ABCpdf14.XPoint"),
		Category("Component"),
		Description("XPoint class."),
		DebuggerDisplay(@"\{ X = {X} Y = {Y} \}"),
	]
	public class XPoint : IXPoint, IDisposable, IEquatable<XPoint>, IComparable<XPoint>
	{
		/// <summary>
		/// Native point handle; after disposal it is reset to default(NPoint), which IsNull
		/// detects.
		/// </summary>
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		internal NPoint mPoint;
		/// <summary>
		/// When non-null, Dispose leaves mPoint undeleted because the handle belongs to this owner.
		/// </summary>
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private object mOwner;
		/// <summary>
		/// Rect whose Height Point uses to flip Y; null means the System.Drawing point uses Y
		/// unchanged.
		/// </summary>
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private XRect mContainer;
		/// <summary>
		/// Wraps an existing handle without allocating, so ownership and container come from the
		/// caller.
		/// </summary>
		internal XPoint(NPoint point, XRect inContainer, object inOwner)
		{
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}
		[
			Category("Settings"),
			Description("XPoint constructor."),
		]
		public XPoint()
		{
			mPoint = NPoint.New();
			// A failed native allocation surfaces here as a PDFException rather than leaving a
			// null handle in use.
			if (mPoint.IsNull) throw PDFException.Create(am.bkj(1512995506));
			mOwner = null;
			mContainer = null;
		}
		[
			Category("Settings"),
			Description("XPoint constructor."),
		]
		public XPoint(string value)
		{
			mPoint = NPoint.New();
			if (mPoint.IsNull) throw PDFException.Create(am.bkj(1512995506));
			mOwner = null;
			mContainer = null;
			mPoint.String = value;
			// Keeps this object reachable until the native setter returns, so the finalizer cannot
			// delete mPoint mid-call.
			GC.KeepAlive(this);
		}
		[
			Category("Settings"),
			Description("XPoint constructor."),
		]
		public XPoint(double x, double y)
		{
			mPoint = NPoint.New();
			if (mPoint.IsNull) throw PDFException.Create(am.bkj(1512995506));
			mOwner = null;
			mContainer = null;
			mPoint.X = x;
			mPoint.Y = y;
			GC.KeepAlive(this);
		}
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		IComFactory IXPoint.ComFactory { get { return ComFactory.Instance; } }
		/// <summary>
		/// The clone has no owner and no container, so it owns and deletes its copied handle, and
		/// its Point does no Y flip.
		/// </summary>
		[
			Category("Settings"),
			Description("Creates a deep copy of the current XPoint."),
		]
		public XPoint Clone() { return new XPoint(XUtils.KeepAlive(this, mPoint.Clone()), null, null); }
		[
			Category("Settings"),
			Description("XPoint destructor."),
		]
		~XPoint() { Dispose(false); }
		[
			Category("Settings"),
			Description("Dispose of the XPoint."),
		]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		[
			Category("Settings"),
			Description("Dispose of the XPoint."),
		]
		protected virtual void Dispose(bool disposing)
		{
			// The IsNull check makes a second Dispose, or Dispose followed by finalization, do
			// nothing to the handle.
			if (!mPoint.IsNull)
			{
				if (mOwner == null) mPoint.Delete();
				mPoint = default(NPoint);
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Units are passed to the native side by their enum name, and the container's native rect
		/// is passed with it.
		/// </summary>
		internal void SetContext(UnitType units, bool topDown, XRect container, bool updateCoordinates)
		{
			mPoint.SetContext(units.ToString(), topDown, container.mRect.P, updateCoordinates);
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}
		[
			Category("Settings"),
			Description("A string representation of the point."),
		]
		public override string ToString() { return this.String; }
		[
			Category("Settings"),
			Description("A string representation of the point."),
		]
		public virtual string String
		{
			get { return XUtils.KeepAlive(this, mPoint.String); }
			set
			{
				mPoint.String = value; GC.KeepAlive(this);
			}
		}
		[
			Category("Settings"),
			Description("The horizontal offset of the point from the bottom left."),
		]
		public virtual double X
		{
			get { return XUtils.KeepAlive(this, mPoint.X); }
			set
			{
				mPoint.X = value; GC.KeepAlive(this);
			}
		}
		[
			Category("Settings"),
			Description("The vertical offset of the point from the bottom left."),
		]
		public virtual double Y
		{
			get { return XUtils.KeepAlive(this, mPoint.Y); }
			set
			{
				mPoint.Y = value; GC.KeepAlive(this);
			}
		}
		[
			Category("Settings"),
			Description("The point as a System.Drawing Point."),
		]
		public virtual System.Drawing.Point Point
		{
			get
			{
				// Flips Y when there is a container: Height 792 and Y 700 give y 92.
				// Convert.ToInt32 rounds to even, so 92.5 becomes 92.
				double y = mContainer != null ? mContainer.Height - Y : Y;
				Point p = new Point(Convert.ToInt32(X), Convert.ToInt32(y));
				return p;
			}
			set
			{
				X = value.X;
				// Applies the inverse flip: with Height 792, value.Y 92 stores Y 700.
				Y = mContainer != null ? mContainer.Height - value.Y : value.Y;
			}
		}
		/// <summary>
		/// Converts a Point into an XPoint.
		/// </summary>
		public static implicit operator XPoint(System.Drawing.Point source)
		{
			// The new point has no container, so the source Y is stored as given.
			XPoint result = new XPoint();
			result.Point = source;
			return result;
		}
		[
			Category("Settings"),
			Description("Set the point."),
		]
		public virtual void SetPoint(XPoint point)
		{
			// Copies values into this point's own handle rather than sharing the other handle; a
			// null point throws NullReferenceException.
			NPoint.CopyPoint(mPoint, point.mPoint);
			GC.KeepAlive(this);
			GC.KeepAlive(point);
		}
		[
			Category("Settings"),
			Description("Test whether the two points are the same."),
		]
		public bool Equals(XPoint other)
		{
			// Compares values natively rather than by reference; a null other gives false.
			bool result = other != null && mPoint.ValueEquals(other.mPoint);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}
		[
			Category("Settings"),
			Description("Test whether the two points are the same."),
		]
		public override bool Equals(object obj) { return Equals(obj as XPoint); }
		[
			Category("Settings"),
			Description("Determines if two points are effectively the same."),
		]
		public virtual bool Equals(XPoint other, double epsilon)
		{
			// The tolerance is inclusive on each axis: (1, 1) and (1.05, 0.98) with epsilon 0.05
			// are equal.
			return Math.Abs(X - other.X) <= epsilon && Math.Abs(Y - other.Y) <= epsilon;
		}
		[
			Category("Settings"),
			Description("A hash code for the XPoint."),
		]
		public override int GetHashCode() { return XUtils.KeepAlive(this, mPoint.GetValueHash()); }
		public int CompareTo(XPoint other)
		{
			// Any point sorts after null.
			int result = other == null ? +1 : mPoint.Compare(other.mPoint);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}
		public static void Copy(XPoint[] sourceArray, double[] destinationArray, int pointLength)
		{
			Copy(sourceArray, 0, destinationArray, 0, pointLength);
		}
		public static void Copy(XPoint[] sourceArray, int sourceIndex, double[] destinationArray, int destinationIndex, int pointLength)
		{
			if (sourceIndex < 0 || destinationIndex < 0 || pointLength < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (sourceIndex + pointLength > sourceArray.Length)
			{
				throw new ArgumentException();
			}
			// Each point takes two doubles, so 3 points written at destinationIndex 1 need a
			// destination length of at least 7.
			if (destinationIndex + pointLength * 2 > destinationArray.Length)
			{
				throw new ArgumentException();
			}

			for (int i = 0; i < pointLength; i++)
			{
				XPoint point = sourceArray[sourceIndex++];
				// Null entries are written as 0, 0 so the X/Y pairing of later points stays
				// aligned.
				destinationArray[destinationIndex++] = point != null ? point.X : 0.0;
				destinationArray[destinationIndex++] = point != null ? point.Y : 0.0;
			}
		}
		public static void Copy(double[] sourceArray, XPoint[] destinationArray, int pointLength)
		{
			Copy(sourceArray, 0, destinationArray, 0, pointLength);
		}
		public static void Copy(double[] sourceArray, int sourceIndex, XPoint[] destinationArray, int destinationIndex, int pointLength)
		{
			if (sourceIndex < 0 || destinationIndex < 0 || pointLength < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (sourceIndex + pointLength * 2 > sourceArray.Length)
			{
				throw new ArgumentException();
			}
			if (destinationIndex + pointLength > destinationArray.Length)
			{
				throw new ArgumentException();
			}

			for (int i = 0; i < pointLength; i++)
			{
				// Arguments are evaluated left to right, so X is read before Y. Each entry is a
				// new, unowned XPoint that needs its own disposal.
				XPoint point = new XPoint(sourceArray[sourceIndex++], sourceArray[sourceIndex++]);
				destinationArray[destinationIndex++] = point;
			}
		}
	}
}
