using System;
using System.Resources;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using Strings = WebAlvetor.ABCpdf14.Internal.als;
namespace WebAlvetor.ABCpdf7
{
	/// <summary>
	/// XPoint class.
	/// </summary>
	[Category("Component")]
	[Description("XPoint class.")]
	public class XPoint : IDisposable
	{
		/// <summary>
		/// Native point handle; deleted on dispose only when the point has no owner.
		/// </summary>
		internal NPoint mPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object mOwner = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XRect mContainer = null;
		/// <summary>
		/// Wraps a point belonging to another object; because inOwner is set, Dispose leaves the
		/// native handle to that owner.
		/// </summary>
		internal XPoint(NPoint point, XRect inContainer, object inOwner)
		{
			mPoint = point;
			mOwner = inOwner;
			mContainer = inContainer;
		}
		#region Setup

		/// <summary>
		/// XPoint constructor.
		/// </summary>
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint()
		{
			mPoint = NPoint.New();
			if (mPoint.IsNull) throw PDFException.Create(Strings.bkj(1512995506));
			mOwner = null;
			mContainer = null;
		}
		/// <summary>
		/// XPoint constructor.
		/// </summary>
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint(String value)
		{
			mPoint = NPoint.New();
			if (mPoint.IsNull) throw PDFException.Create(Strings.bkj(1512995506));
			mOwner = null;
			mContainer = null;
			mPoint.String = value;
			GC.KeepAlive(this);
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
			if (!mPoint.IsNull)
			{
				if (mOwner == null)
					mPoint.Delete();
				// The handle is replaced with an empty one, so repeated disposal never deletes it
				// twice.
				mPoint = new NPoint();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		internal void SetContext(String units, bool topDown, XRect container, bool updateCoordinates)
		{
			// container is kept alive, since only its native rectangle handle is passed down.
			mPoint.SetContext(units, topDown, container.mRect.P, updateCoordinates);
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}
		#endregion
		#region Methods
		/// <summary>
		/// A string representation of the point.
		/// </summary>
		[Category("Settings"), Description("A string representation of the point.")]
		public override String ToString()
		{
			return String;
		}
		/// <summary>
		/// A string representation of the point.
		/// </summary>
		[Category("Settings"), Description("A string representation of the point.")]
		public virtual String String
		{
			get { return XUtils.KeepAlive(this, mPoint.String); }
			set { mPoint.String = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// The horizontal offset of the point from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The horizontal offset of the point from the bottom left.")]
		public virtual double X
		{
			get { return XUtils.KeepAlive(this, mPoint.X); }
			set { mPoint.X = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// The vertical offset of the point from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The vertical offset of the point from the bottom left.")]
		public virtual double Y
		{
			get { return XUtils.KeepAlive(this, mPoint.Y); }
			set { mPoint.Y = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The point as a System.Drawing Point.
		/// </summary>
		[Category("Settings"), Description("The point as a System.Drawing Point.")]
		public virtual System.Drawing.Point Point
		{
			get {
				// With a container, Y is flipped to a top-down value, e.g. container height 792
				// and Y 700 give 92; both coordinates are rounded to whole numbers.
				double y = mContainer != null ? mContainer.Height - Y : Y;
				return new System.Drawing.Point(Convert.ToInt32(X), Convert.ToInt32(y)); }
			set { 
				X = value.X;
				// Reverse of the getter: a top-down Y of 92 in a container 792 high is stored as
				// 700.
				Y = mContainer != null ? mContainer.Height - value.Y : value.Y;
			}
		}

		/// <summary>
		/// Set the point.
		/// </summary>
		[Category("Settings"), Description("Set the point.")]
		public virtual void SetPoint(XPoint point)
		{
			// Copies values between native points; the source object is kept alive until the copy
			// finishes.
			NPoint.CopyPoint(mPoint, point.mPoint);
			GC.KeepAlive(this);
			GC.KeepAlive(point);
		}
		#endregion
	}
}
