using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf4
{
	/// <summary>
	/// Summary description for XTextStyle.
	/// </summary>
	[Category("Component")]
	[Description("XTextStyle class.")]
	public class XTextStyle : IDisposable
	{
		/// <summary>
		/// Native style handle. It becomes the default (null) value once disposed, and Dispose uses
		/// that state to tell whether it already ran.
		/// </summary>
		internal NTextStyle mStyle;
		/// <summary>
		/// Wraps a handle that belongs to inOwner. With a non-null owner, Dispose only drops the
		/// reference and never deletes the native style, so a wrapper cannot free its owner's data.
		/// </summary>
		internal XTextStyle(NTextStyle ts, object inOwner)
		{
			mStyle = ts;
			mOwner = inOwner;
		}
		/// <summary>
		/// XTextStyle constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XTextStyle constructor.")]
		public XTextStyle()
		{
			// A style made here has no owner, so this wrapper holds the only responsibility for
			// deleting the native style.
			mStyle = NTextStyle.New();
			mOwner = null;
		}
		/// <summary>
		/// XTextStyle destructor.
		/// </summary>
		[Category("Settings")]
		[Description("XTextStyle destructor.")]
		~XTextStyle()
		{
			// Finalizer path. It still deletes an unowned native style, because the native memory
			// is not tracked by the garbage collector.
			Dispose(false);
		}
		/// <summary>
		/// Dispose of the XTextStyle.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XTextStyle.")]
		public void Dispose()
		{
			Dispose(true);
			// The native style is already released or detached, so running the finalizer as well
			// would only repeat the work.
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the XTextStyle.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XTextStyle.")]
		protected virtual void Dispose(bool disposing)
		{
			// Guards against a second call. After the first call the handle is default, so
			// repeated Dispose calls, or Dispose followed by the finalizer, do nothing.
			if (mStyle.IsNull == false)
			{
				// Only an unowned style is deleted. A style taken from an owner stays valid for
				// that owner after this wrapper is disposed.
				if (mOwner == null)
					mStyle.Delete();
				// Clearing the handle means later property access goes through a null handle
				// rather than a freed one.
				mStyle = default(NTextStyle);
			}
			mOwner = null;
			// Keeps this wrapper reachable until the native calls above finish, so the finalizer
			// cannot run while the handle is still in use.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the style.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the style.")]
		public override String ToString()
		{
			return String;
		}
		/// <summary>
		/// A string representation of the style.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the style.")]
		public virtual String String
		{
			get
			{
				// Reads the value first and then keeps this alive past the native read. This stops
				// the finalizer from deleting the style while the call is still running. Every
				// accessor below follows the same pattern.
				return XUtils.KeepAlive(this, mStyle.String);
			}
			// The KeepAlive comes after the native write for the same reason. Moving it before the
			// write would leave the handle open to finalization during the call.
			set { mStyle.String = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The text size (points).
		/// </summary>
		[Category("Settings")]
		[Description("The text size (points).")]
		public virtual Double Size
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.Size);
			}
			set { mStyle.Size = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The first line of paragraph indent (points).
		/// </summary>
		[Category("Settings")]
		[Description("The first line of paragraph indent (points).")]
		public virtual Double Indent
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.Indent);
			}
			set { mStyle.Indent = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The inter-character spacing (points).
		/// </summary>
		[Category("Settings")]
		[Description("The inter-character spacing (points).")]
		public virtual Double CharSpacing
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.CharSpacing);
			}
			set { mStyle.CharSpacing = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The inter-word spacing (points).
		/// </summary>
		[Category("Settings")]
		[Description("The inter-word spacing (points).")]
		public virtual Double WordSpacing
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.WordSpacing);
			}
			set { mStyle.WordSpacing = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The inter-line spacing (points).
		/// </summary>
		[Category("Settings")]
		[Description("The inter-line spacing (points).")]
		public virtual Double LineSpacing
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.LineSpacing);
			}
			set { mStyle.LineSpacing = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The inter-paragraph spacing (points).
		/// </summary>
		[Category("Settings")]
		[Description("The inter-paragraph spacing (points).")]
		public virtual Double ParaSpacing
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.ParaSpacing);
			}
			set { mStyle.ParaSpacing = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The horizontal justification factor (0 to 1).
		/// </summary>
		[Category("Settings")]
		[Description("The horizontal justification factor (0 to 1).")]
		public virtual Double Justification
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.Justification);
			}
			set { mStyle.Justification = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to apply an underline.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply an underline.")]
		public virtual Boolean Underline
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.Underline);
			}
			set { mStyle.Underline = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to apply a strikethrough.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply a strikethrough.")]
		public virtual Boolean Strike
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.Strike);
			}
			set { mStyle.Strike = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to apply a double strikethrough.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply a double strikethrough.")]
		public virtual Boolean Strike2
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.Strike2);
			}
			set { mStyle.Strike2 = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The width of outline to use.
		/// </summary>
		[Category("Settings")]
		[Description("The width of outline to use.")]
		public virtual Double Outline
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.Outline);
			}
			set { mStyle.Outline = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to synthesize and apply an italic style.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to synthesize and apply an italic style.")]
		public virtual Boolean Italic
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.Italic);
			}
			set { mStyle.Italic = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to synthesize and apply a bold style.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to synthesize and apply a bold style.")]
		public virtual Boolean Bold
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.Bold);
			}
			set { mStyle.Bold = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The paragraph indent (points).
		/// </summary>
		[Category("Settings")]
		[Description("The paragraph indent (points).")]
		public virtual Double LeftMargin
		{
			get
			{
				return XUtils.KeepAlive(this, mStyle.LeftMargin);
			}
			set { mStyle.LeftMargin = value; GC.KeepAlive(this); }
		}
		/// <summary>
		/// Hidden from the debugger. A null value marks a style this wrapper owns and must delete.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Object mOwner;
	}
}
