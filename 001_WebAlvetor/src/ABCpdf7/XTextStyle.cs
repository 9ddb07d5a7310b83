using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf7
{
	/// <summary>
	/// A style of text.
	/// </summary>
	[Category("Component")]
	[Description("XTextStyle class.")]
	public class XTextStyle : IDisposable
	{
		internal NTextStyle mStyle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;

		/// <summary>
		/// A non-null owner means the native style belongs to that owner; Dispose will then drop
		/// the handle without deleting it.
		/// </summary>
		internal XTextStyle(NTextStyle ts, object inOwner)
		{
			mStyle = ts;
			mOwner = inOwner;
		}

		/// <summary>
		/// XTextStyle constructor.
		/// </summary>
		[Category("Settings"), Description("XTextStyle constructor.")]
		public XTextStyle()
		{
			mStyle = NTextStyle.New();
			// A null native handle means creation failed; throwing here keeps every instance
			// holding a live style.
			if (mStyle.IsNull)
				throw PDFException.Create(am.bkj(1512996739));
			mOwner = null;
		}

		/// <summary>
		/// XTextStyle destructor.
		/// </summary>
		[Category("Settings"), Description("XTextStyle destructor.")]
		~XTextStyle()
		{
			// Runs with disposing false; the cleanup path is the same, so an unowned style is
			// still deleted if Dispose was never called.
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XTextStyle.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTextStyle.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XTextStyle.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTextStyle.")]
		protected virtual void Dispose(bool disposing)
		{
			if (!mStyle.IsNull)
			{
				// Only styles created by the public constructor (no owner) are deleted here, so an
				// owner's style is never freed twice.
				if (mOwner == null)
					mStyle.Delete();
				// Replacing the handle with a null one makes a second Dispose, or the finalizer
				// after Dispose, a no-op.
				mStyle = new NTextStyle();
			}
			mOwner = null;
			// Keeps this object reachable until the native work above has finished, so the
			// finalizer cannot run mid-call.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the style.
		/// </summary>
		[Category("Settings"), Description("A string representation of the style.")]
		public override string ToString()
		{
			return String;
		}

		/// <summary>
		/// A string representation of the style.
		/// </summary>
		[Category("Settings"), Description("A string representation of the style.")]
		public virtual string String
		{
			// Each accessor keeps this object alive across the native call; without it the
			// finalizer could delete the style while the call is still using it.
			get { return XUtils.KeepAlive(this, mStyle.String); }
			set { mStyle.String = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The text size (points).
		/// </summary>
		[Category("Settings"), Description("The text size (points).")]
		public virtual double Size
		{
			get { return XUtils.KeepAlive(this, mStyle.Size); }
			set { mStyle.Size = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The first line of paragraph indent (points).
		/// </summary>
		[Category("Settings"), Description("The first line of paragraph indent (points).")]
		public virtual double Indent
		{
			get { return XUtils.KeepAlive(this, mStyle.Indent); }
			set { mStyle.Indent = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The inter-character spacing (points).
		/// </summary>
		[Category("Settings"), Description("The inter-character spacing (points).")]
		public virtual double CharSpacing
		{
			get { return XUtils.KeepAlive(this, mStyle.CharSpacing); }
			set { mStyle.CharSpacing = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The inter-word spacing (points).
		/// </summary>
		[Category("Settings"), Description("The inter-word spacing (points).")]
		public virtual double WordSpacing
		{
			get { return XUtils.KeepAlive(this, mStyle.WordSpacing); }
			set { mStyle.WordSpacing = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The inter-line spacing (points).
		/// </summary>
		[Category("Settings"), Description("The inter-line spacing (points).")]
		public virtual double LineSpacing
		{
			get { return XUtils.KeepAlive(this, mStyle.LineSpacing); }
			set { mStyle.LineSpacing = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The inter-paragraph spacing (points).
		/// </summary>
		[Category("Settings"), Description("The inter-paragraph spacing (points).")]
		public virtual double ParaSpacing
		{
			get { return XUtils.KeepAlive(this, mStyle.ParaSpacing); }
			set { mStyle.ParaSpacing = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).
		/// </summary>
		[Category("Settings"), Description("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).")]
		public virtual int Ascender
		{
			get { return XUtils.KeepAlive(this, mStyle.Ascender); }
			set { mStyle.Ascender = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The horizontal justification factor (0 to 1).
		/// </summary>
		[Category("Settings"), Description("The horizontal justification factor (0 to 1).")]
		public virtual double Justification
		{
			get { return XUtils.KeepAlive(this, mStyle.Justification); }
			set { mStyle.Justification = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to apply an underline.
		/// </summary>
		[Category("Settings"), Description("Whether to apply an underline.")]
		public virtual bool Underline
		{
			get { return XUtils.KeepAlive(this, mStyle.Underline); }
			set { mStyle.Underline = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to apply a strikethrough.
		/// </summary>
		[Category("Settings"), Description("Whether to apply a strikethrough.")]
		public virtual bool Strike
		{
			get { return XUtils.KeepAlive(this, mStyle.Strike); }
			set { mStyle.Strike = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to apply a double strikethrough.
		/// </summary>
		[Category("Settings"), Description("Whether to apply a double strikethrough.")]
		public virtual bool Strike2
		{
			get { return XUtils.KeepAlive(this, mStyle.Strike2); }
			set { mStyle.Strike2 = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The width of outline to use.
		/// </summary>
		[Category("Settings"), Description("The width of outline to use.")]
		public virtual double Outline
		{
			get { return XUtils.KeepAlive(this, mStyle.Outline); }
			set { mStyle.Outline = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to synthesize and apply an italic style.
		/// </summary>
		[Category("Settings"), Description("Whether to synthesize and apply an italic style.")]
		public virtual bool Italic
		{
			get { return XUtils.KeepAlive(this, mStyle.Italic); }
			set { mStyle.Italic = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to synthesize and apply a bold style.
		/// </summary>
		[Category("Settings"), Description("Whether to synthesize and apply a bold style.")]
		public virtual bool Bold
		{
			get { return XUtils.KeepAlive(this, mStyle.Bold); }
			set { mStyle.Bold = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The paragraph indent (points).
		/// </summary>
		[Category("Settings"), Description("The paragraph indent (points).")]
		public virtual double LeftMargin
		{
			get { return XUtils.KeepAlive(this, mStyle.LeftMargin); }
			set { mStyle.LeftMargin = value; GC.KeepAlive(this); }
		}
	}
}
