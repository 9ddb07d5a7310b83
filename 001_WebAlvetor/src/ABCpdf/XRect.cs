using System;
using System.Drawing;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using ComponentModel = System.ComponentModel;

namespace WebAlvetor.ABCpdf
{
	/// <summary>
	/// XRect Class.
	/// </summary>
	/// <remarks>
	/// This object wraps the underlying engine object <see cref="NRect"/>, which is not normally exposed to application code. 
	/// It provides access to rectangle properties and methods. The bottom left corner of the rectangle is always treated as the origin.
	/// </remarks>
	[ComponentModel.Category("Component"),
	ComponentModel.Description("XRect class.")]
	public class XRect
	{
		#region Weak Native Wrapper

		/// <summary>
		/// The wrapped engine rectangle. Every member reads or writes through it, so each accessor
		/// ends with GC.KeepAlive(this) to keep the finalizer from deleting it while a call is
		/// still in progress.
		/// </summary>
		[ System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private NRect rect = new NRect();
		/// <summary>
		/// When non-null, another object owns the engine rectangle and the finalizer leaves it
		/// alone; only a rectangle created by the public constructor is deleted here.
		/// </summary>
		[ System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private object inOwner = null;
		/// <summary>
		/// True when Rectangle should flip vertical coordinates against a fixed container height
		/// instead of this rectangle's own height.
		/// </summary>
		[ System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool hasContainer = false;
		[ System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int containerHeight = 0;

		/// <summary>
		/// Wraps an engine rectangle owned by inOwner, flipping against the given containerHeight,
		/// for example the height of the enclosing page.
		/// </summary>
		internal XRect(NRect inRect, int containerHeight, object inOwner) 
		{
			this.rect = inRect;
			this.inOwner = inOwner;
			this.hasContainer = true;
			this.containerHeight = containerHeight;
		}

		/// <summary>
		/// The container height is taken from the rectangle's height once, at construction, so
		/// later resizing does not change the flip. With a height of 792, a Top of 700 maps to a
		/// screen Y of 92.
		/// </summary>
		internal XRect(NRect inRect, object inOwner) 
		{
			this.rect = inRect;
			this.inOwner = inOwner;
			this.hasContainer = true;
			this.containerHeight = (int)this.rect.Height;
			GC.KeepAlive(this);
		}


		#endregion

		/// <summary>
		/// Create a XRect object.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("XRect constructor.")]
		public XRect()
		{
			// Allocates a fresh engine rectangle that this wrapper owns, so a null owner tells the
			// finalizer to delete it.
			this.rect = NRect.New();
			this.inOwner = null;
			this.hasContainer = false;
			this.containerHeight = 0;
		}	
		/// <summary>
		/// Destructor.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("XRect destructor.")]
		~XRect()
		{
			// Deletes only an engine rectangle this wrapper owns; a borrowed one belongs to
			// inOwner. The handle is then replaced with an empty one so it cannot be deleted
			// twice.
			if (! this.rect.IsNull && inOwner == null)
			{
				this.rect.Delete();
				this.rect = new NRect();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Outputs the rectangle as a plain string.
		/// </summary>
		/// <returns></returns>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("A string representation of the rectangle.")]
		public override string ToString()
		{
			return this.String;
		}
		/// <summary>
		/// Get or set the rectangle as a plain string.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("A string representation of the rectangle.")]
		public virtual string String
		{
			get 
			{
				string result = rect.String;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				rect.String = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The offset in points of the top of the rectangle from the bottom left
		/// point of origin.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The offset of the top edge from the bottom left.")]
		public virtual int Top
		{
			get 
			{
				// The engine value is truncated toward zero, so 10.7 reads as 10. The other edge
				// and size getters truncate the same way.
				int result = (int)rect.Top;
				GC.KeepAlive(this);
				return result;
			}

			set 
			{
				rect.Top = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The offset in points of the left of the rectangle from the bottom left
		/// point of origin.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The offset of the left edge from the bottom left.")]
		public virtual int Left
		{
			get 
			{
				int result = (int)rect.Left;
				GC.KeepAlive(this);
				return result;
			}
			set 
			{
				rect.Left = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The offset in points of the bottom of the rectangle from the bottom left
		/// point of origin.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The offset of the bottom edge from the bottom left.")]
		public virtual int Bottom
		{
			get 
			{
				int result = (int)rect.Bottom;
				GC.KeepAlive(this);
				return result;
			}
			set 
			{
				rect.Bottom = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The offset in points of the right of the rectangle from the bottom left
		/// point of origin.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The offset of the right edge from the bottom left.")]
		public virtual int Right
		{
			get 
			{
				int result = (int)rect.Right;
				GC.KeepAlive(this);
				return result;
			}
			set 
			{
				rect.Right = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The width of the rectangle.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The width of the rectangle.")]
		public virtual int Width
		{
			get 
			{
				int result = (int)rect.Width;
				GC.KeepAlive(this);
				return result;
			}
			set 
			{
				rect.Width = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The height of the rectangle.
		/// </summary>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The height of the rectangle.")]
		public virtual int Height
		{
			get 
			{
				int result = (int)rect.Height;
				GC.KeepAlive(this);
				return result;
			}
			set 
			{
				rect.Height = value;
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Move the rectangle by a horizontal and vertical offset.
		/// </summary>
		/// <param name="x">Horizontal distance to move.</param>
		/// <param name="y">Vertical distance to move.</param>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Translate the rectangle up and right.")]
		public virtual void Move(int x, int y)
		{
			rect.Move(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Scale the rectangle pinning the bottom left corner.
		/// </summary>
		/// <param name="x">Horizontal magnification factor.</param>
		/// <param name="y">Vertical magnification factor.</param>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Scale the rectangle, pinning the bottom left corner.")]
		public virtual void Magnify(double x, double y)
		{
			rect.Magnify(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Move the rectangle to a position specified by bottom left point,
		/// leaving width and height unchanged.
		/// </summary>
		/// <param name="x">Horizontal coordinate of bottom left corner</param>
		/// <param name="y">Vertical coordinate of bottom left corner</param>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Move the bottom left corner to a position, preserving width and height.")]
		public virtual void Position(int x, int y)
		{
			rect.Position(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Inset the rectangle horizontally and vertically.
		/// </summary>
		/// <param name="x">Horizontal inset.</param>
		/// <param name="y">Vertical inset.</param>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Inset the rectangle horizontally and vertically.")]
		public virtual void Inset(int x, int y)
		{
			rect.Inset(x, y);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Get or set the System.Drawing.Rectangle object equivalent to this XRect object.
		/// </summary>
		/// <remarks>
		/// Vertical coordinates are measured down from the top of the containing area.
		/// </remarks>
		/// <returns>System.Drawing.Rectangle equivalent.</returns>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The rectangle as a System.Drawing Rectangle.")]
		public virtual Rectangle Rectangle
		{
			get
			{
				// Without a container, the flip uses the rectangle's own height. For example, Left
				// 10, Bottom 20, Top 70 and Height 50 give a Y of 50 - 70 = -20.
				int height = hasContainer ? containerHeight : Height;
				// A screen rectangle's Y is its top edge measured downward, which is the container
				// height minus Top.
				return new Rectangle(Left, height - Top, Width, Height);
			}

			set
			{
				// Without a container, the flip uses the incoming rectangle's own height. With a
				// container, it uses the same height as the getter, so setting and then getting
				// gives back the same rectangle.
				int height = hasContainer ? containerHeight : value.Height;
				// Screen Bottom becomes the engine's bottom edge and screen Top its top edge. With
				// a height of 100 and Y 10 to 40, the result is bottom 60 and top 90.
				rect.SetSides(value.Left, height - value.Bottom, value.Right, height - value.Top);
				GC.KeepAlive(this);
			}
		}

	}
}
