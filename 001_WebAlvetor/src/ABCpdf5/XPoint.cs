using System;
#if CF || CF_COMPACT
#elif SILVERLIGHT
#else
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using System.ComponentModel;
#endif

namespace WebAlvetor.ABCpdf5 {
#if CF || CF_COMPACT
#elif SILVERLIGHT
#else
	/// <summary>
	/// XPoint class.
	/// </summary>
	[Category("Component"), Description("XPoint class.")]
	public class XPoint : System.IDisposable	{
		internal NPoint mPoint;
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )] object mOwner;
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )] readonly XRect mContainer;
		internal XPoint(NPoint point, XRect inContainer, object inOwner) {
			this.mPoint = point;
			this.mOwner = inOwner;
			this.mContainer = inContainer;
		}

		/// <summary>
		/// XPoint constructor.
		/// </summary>
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint() {
			mPoint = NPoint.New();
			if(mPoint.IsNull) {
				throw PDFException.Create(am.bkj(1512995506));
			}
			this.mOwner = null;
			this.mContainer = null;
		}

		/// <summary>
		/// XPoint constructor.
		/// </summary>
		[Category("Settings"), Description("XPoint constructor.")]
		public XPoint(string value) {
			mPoint = NPoint.New();
			if(mPoint.IsNull) {
				throw PDFException.Create(am.bkj(1512995506));
			}
			this.mOwner = null;
			this.mContainer = null;
			mPoint.String = value;
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// XPoint destructor.
		/// </summary>
		[Category("Settings"), Description("XPoint destructor.")]
		~XPoint() {
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XPoint.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XPoint.")]
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XPoint.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XPoint.")]
		protected virtual void Dispose(bool disposing) {
			if(!mPoint.IsNull) {
				if(this.mOwner == null) {
					mPoint.Delete();
				}
				mPoint = new NPoint();
			}
			this.mOwner = null;
			System.GC.KeepAlive(this);
		}

		internal void SetContext(string units, bool topDown, XRect container, bool updateCoordinates) {
			mPoint.SetContext(units, topDown,container.mRect.P, updateCoordinates);
			System.GC.KeepAlive(container);
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the point.
		/// </summary>
		[Category("Settings"), Description("A string representation of the point.")]
		public override string ToString() {
			return String;
		}

		/// <summary>
		/// A string representation of the point.
		/// </summary>
		[Category("Settings"), Description("A string representation of the point.")]
		public virtual string String {
			get { return XUtils.KeepAlive<string>(this,mPoint.String); }
			set { mPoint.String = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// The horizontal offset of the point from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The horizontal offset of the point from the bottom left.")]
		public virtual double X {
			get { return XUtils.KeepAlive<double>(this,mPoint.X); }
			set { mPoint.X = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// The vertical offset of the point from the bottom left.
		/// </summary>
		[Category("Settings"), Description("The vertical offset of the point from the bottom left.")]
		public virtual double Y {
			get { return XUtils.KeepAlive<double>(this,mPoint.Y); }
			set { mPoint.Y = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// The point as a System.Drawing Point.
		/// </summary>
		[Category("Settings"), Description("The point as a System.Drawing Point.")]
		public virtual System.Drawing.Point Point {
			get { double y = (mContainer != null ? mContainer.Height - Y : Y); return new System.Drawing.Point((int)Convert.ToInt32(X), (int) Convert.ToInt32(y)); }
			set { X = value.X; Y = (mContainer != null ? mContainer.Height - value.Y : value.Y); }
		}
	}
#endif
}
