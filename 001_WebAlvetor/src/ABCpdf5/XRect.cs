using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

namespace WebAlvetor.ABCpdf5
{
    /// <summary>
    /// XRect class.
    /// </summary>
	[Category("Component")]
	[Description("XRect class.")]
    public class XRect : IDisposable
    {	
		/// <summary>
		/// Native rectangle handle. It is deleted on dispose only when mOwner is null; otherwise
		/// the owner controls its lifetime.
		/// </summary>
		internal WebAlvetor.ABCpdf14.Internal.NRect mRect;
		
		/// <summary>
		/// When non-null, another object owns mRect. Dispose then leaves the native rectangle in
		/// place and only drops the reference.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;
		
		/// <summary>
		/// Supplies the height that Rectangle uses to flip between bottom-up edges and top-down
		/// System.Drawing coordinates. The public constructors leave it null, so Rectangle then
		/// falls back on this rectangle's own Height.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mContainer = null;
		
		/// <summary>
		/// Wraps an existing native rectangle. A null container makes the rectangle its own
		/// container, so the Y flip uses its own Height.
		/// </summary>
		internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, XRect inContainer, object inOwner)
		{
			mRect = rect;
			mOwner = inOwner;
			mContainer = inContainer == null ? this : inContainer;
		}
		
		/// <summary>
		/// Wraps an existing native rectangle and gives it a fresh standalone XRect as container.
		/// Only that container's Height is set, so Rectangle can flip Y against a fixed height such
		/// as a page height.
		/// </summary>
		internal XRect(WebAlvetor.ABCpdf14.Internal.NRect rect, Int32 inContainerHeight, object inOwner)
		{
			mRect = rect;
			mOwner = inOwner;
			mContainer = new XRect();
			mContainer.Height = inContainerHeight;
		}

        /// <summary>
        /// XRect constructor.
        /// </summary>
		[Category("Settings")]
		[Description("XRect constructor.")]
        public XRect()
		{
			// Creates a standalone native rectangle that this object owns and deletes on Dispose.
			// A null handle means the native engine could not allocate one, so the constructor
			// throws rather than return an unusable object.
			mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
			if(mRect.IsNull)
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512996410));
			mOwner = null;
			mContainer = null;
		}
		
        /// <summary>
        /// XRect constructor.
        /// </summary>
		[Category("Settings")]
		[Description("XRect constructor.")]
		public XRect(String value)
		{
			// Same allocation and failure rule as the parameterless constructor. The native side
			// then parses the string form into the new rectangle.
			mRect = WebAlvetor.ABCpdf14.Internal.NRect.New();
			if(mRect.IsNull)
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512996410));
			mOwner = null;
			mContainer = null;
			mRect.String = value;
			// Keeps this object reachable until the native string assignment has returned, so the
			// finalizer cannot delete mRect mid-call.
			GC.KeepAlive(this);
		}

        /// <summary>
        /// XRect destructor.
        /// </summary>
        [Category("Settings")]
		[Description("XRect destructor.")]
        ~XRect()
		{
			// Finalizer path. It deletes an owned native rectangle that was never disposed
			// explicitly.
			Dispose(false);
		}
		/// <summary>
		/// Corner Enumeration.
		/// </summary>
		[Category("Settings")] [Description("Corner Enumeration.")] public enum Corner
		{
			/// <summary>
			/// Bottom Left Corner.
			/// </summary>
			[Category("Settings")] [Description("Bottom Left Corner.")] BottomLeft = 0,
			/// <summary>
			/// Top Left Corner.
			/// </summary>
			[Category("Settings")] [Description("Top Left Corner.")] TopLeft = 1,
			/// <summary>
			/// Bottom Right Corner.
			/// </summary>
			[Category("Settings")] [Description("Bottom Right Corner.")] BottomRight = 2,
			/// <summary>
			/// Top Right Corner.
			/// </summary>
			[Category("Settings")] [Description("Top Right Corner.")] TopRight = 3
		}
        /// <summary>
        /// Dispose of the XRect.
        /// </summary>
        [Category("Settings")]
		[Description("Dispose of the XRect.")]
        public void Dispose()
		{
			// Suppressing finalization afterwards stops a second, finalizer-driven Dispose.
			// Repeated calls are harmless anyway because mRect is reset.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
        /// <summary>
        /// Dispose of the XRect.
        /// </summary>
        [Category("Settings")]
		[Description("Dispose of the XRect.")]
        protected virtual void Dispose(bool disposing)
		{
			// A null handle means it was already disposed, so the delete is skipped.
			if(!mRect.IsNull)
			{
				// Only a rectangle with no owner frees native memory. Deleting a borrowed handle
				// would free memory its owner still uses.
				if(mOwner == null)
					mRect.Delete();
					
				// Resetting to a default handle makes later Dispose calls no-ops.
				mRect = new WebAlvetor.ABCpdf14.Internal.NRect();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
		/// <summary>
		/// doc must be non-null because doc.Pos is read unconditionally. A missing container or
		/// position is passed to native code as IntPtr.Zero.
		/// </summary>
		internal void SetContext(String units, bool topDown, XRect container, bool updateCoordinates, Doc doc)
		{
		    mRect.SetContext(units, topDown, container != null ? container.mRect.P : IntPtr.Zero, updateCoordinates, doc.Pos != null ? doc.Pos.mPoint.P : IntPtr.Zero);
			
			// The container's raw pointer was handed to native code, so the container must stay
			// reachable until the call returns.
			GC.KeepAlive(container);
			GC.KeepAlive(this);
		}
        /// <summary>
        /// A string representation of the rectangle.
        /// </summary>
        [Category("Settings")]
        [Description("A string representation of the rectangle.")]
        public override String ToString()
		{
		    // ToString is the same text as the String property.
		    return String;
		}
		
		/// <summary>
		/// Each access builds a new DirectRect over this wrapper and its native handle.
		/// </summary>
		internal WebAlvetor.ABCpdf14.Internal.DirectRect DirectRect { get { return new WebAlvetor.ABCpdf14.Internal.DirectRect(this, mRect); } }

        /// <summary>
        /// A string representation of the rectangle.
        /// </summary>
        [Category("Settings")]
		[Description("A string representation of the rectangle.")]
		public virtual String String
		{
			// XUtils.KeepAlive keeps this object alive until the native value has been read, then
			// returns that value.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.String); }
			set { mRect.String = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The offset of the top edge from the bottom left.
        /// </summary>
        [Category("Settings")]
		[Description("The offset of the top edge from the bottom left.")]
		public virtual Double Top
		{
			// Edges are offsets measured from the bottom left, so Top is greater than Bottom for a
			// rectangle of positive height.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Top); }
			set { mRect.Top = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The offset of the left edge from the bottom left.
        /// </summary>
        [Category("Settings")]
		[Description("The offset of the left edge from the bottom left.")]
		public virtual Double Left
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Left); }
			set { mRect.Left = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The offset of the bottom edge from the bottom left.
        /// </summary>
        [Category("Settings")]
		[Description("The offset of the bottom edge from the bottom left.")]
		public virtual Double Bottom
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Bottom); }
			set { mRect.Bottom = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The offset of the right edge from the bottom left.
        /// </summary>
        [Category("Settings")]
		[Description("The offset of the right edge from the bottom left.")]
		public virtual Double Right
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Right); }
			set { mRect.Right = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The width of the rectangle.
        /// </summary>
        [Category("Settings")]
		[Description("The width of the rectangle.")]
		public virtual Double Width
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Width); }
			set { mRect.Width = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The height of the rectangle.
        /// </summary>
        [Category("Settings")]
		[Description("The height of the rectangle.")]
		public virtual Double Height
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Height); }
			set { mRect.Height = value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// Translate the rectangle up and right.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		[Category("Settings")]
		[Description("Translate the rectangle up and right.")]
		public virtual void Move(Double x, Double y)
		{
			// Every native call is followed by GC.KeepAlive(this). Without it the finalizer could
			// delete mRect while the call is still running.
			mRect.Move(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Scale the rectangle preserving position.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		[Category("Settings")]
		[Description("Scale the rectangle preserving position.")]
		public virtual void Magnify(Double x, Double y)
		{
			mRect.Magnify(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Move the rectangle preserving width and height.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		[Category("Settings")]
		[Description("Move the rectangle preserving width and height.")]
		public virtual void Position(Double x, Double y)
		{
			// Moves the rectangle while its width and height stay as they are.
			mRect.Position(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Inset the rectangle horizontally and vertically.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		[Category("Settings")]
		[Description("Inset the rectangle horizontally and vertically.")]
		public virtual void Inset(Double x, Double y)
		{
			mRect.Inset(x, y);
			GC.KeepAlive(this);
		}
        /// <summary>
        /// The rectangle as a System.Drawing Rectangle.
        /// </summary>
        [Category("Settings")]
		[Description("The rectangle as a System.Drawing Rectangle.")]
		public virtual Rectangle Rectangle
		{
			get
            {	
				// Converts the bottom-up Top edge to a top-down Y. With a container height of 792
				// and Top 700, Y = 792 - 700 = 92.
				Double h = mContainer != null ? mContainer.Height : Height;
				// Convert.ToInt32 rounds to the nearest integer, sending halves to the even
				// neighbour, and throws OverflowException when a value falls outside Int32.
				return new Rectangle(Convert.ToInt32(Left), Convert.ToInt32(h - Top), Convert.ToInt32(Width), Convert.ToInt32(Height));
			}
			set
            {
				// Without a container, the incoming Rectangle's own Height serves as the flip
				// height, which gives a different result from the getter's fallback.
				Double h = mContainer != null ? mContainer.Height : value.Height;
				// System.Drawing Bottom (Y + Height) is the lower edge, so h - Bottom becomes the
				// bottom-up lower edge. With h 792 and Rectangle(10, 92, 100, 50), the sides are
				// left 10, bottom 650, right 110 and top 700.
				mRect.SetSides(value.Left, h - value.Bottom, value.Right, h - value.Top);
				
				GC.KeepAlive(this);
			}
		}
        /// <summary>
        /// The corner of the rectangle to pin.
        /// </summary>
        [Category("Settings")]
		[Description("The corner of the rectangle to pin.")]
		public virtual Int32 Pin
		{
			// Raw integer passed to and from native code. No range check is made here.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mRect.Pin); }
			set { mRect.Pin = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// Resize the rectangle preserving position.
		/// </summary>
		/// <param name="w"></param>
		/// <param name="h"></param>
		[Category("Settings")]
		[Description("Resize the rectangle preserving position.")]
		public virtual void Resize(Double w, Double h)
		{
			// Resizes the rectangle while keeping its position.
			mRect.Resize(w, h);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Set the position and size of the rectangle.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="w"></param>
		/// <param name="h"></param>
		[Category("Settings")]
		[Description("Set the position and size of the rectangle.")]
		public virtual void SetRect(Double x, Double y, Double w, Double h)
		{
		    // Sets position and size in a single native call rather than through separate Position
		    // and Resize calls.
		    mRect.ResizeAndPosition(x, y, w, h);
			GC.KeepAlive(this);
		}
    }
}
