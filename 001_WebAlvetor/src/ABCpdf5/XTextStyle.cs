using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf5
{
    /// <summary>
    /// XTextStyle class.
    /// </summary>
	[Category("Component")]
	[Description("XTextStyle class.")]
    public class XTextStyle : IDisposable
    {	
		/// <summary>
		/// Native text style handle. It is deleted on dispose only when mOwner is null.
		/// </summary>
		internal WebAlvetor.ABCpdf14.Internal.NTextStyle mStyle;
		
		/// <summary>
		/// A non-null owner controls the handle's lifetime, so Dispose will not delete it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;
		
		/// <summary>
		/// Wraps a style owned by another object. When inOwner is non-null, disposing this wrapper
		/// leaves the native style intact.
		/// </summary>
		internal XTextStyle(WebAlvetor.ABCpdf14.Internal.NTextStyle ts, object inOwner)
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
			// Creates a standalone native style owned by this object. A null handle means
			// allocation failed, so the constructor throws.
			mStyle = WebAlvetor.ABCpdf14.Internal.NTextStyle.New();
			if(mStyle.IsNull)
				throw WebAlvetor.ABCpdf14.PDFException.Create(am.bkj(1512996739));
			mOwner = null;
		}

        /// <summary>
        /// XTextStyle destructor.
        /// </summary>
        [Category("Settings")]
		[Description("XTextStyle destructor.")]
        ~XTextStyle()
		{
			// Finalizer path, which deletes an owned style that was never disposed.
			Dispose(false);
		}
        /// <summary>
        /// Dispose of the XTextStyle.
        /// </summary>
        [Category("Settings")]
		[Description("Dispose of the XTextStyle.")]
        public void Dispose()
		{
			// Suppressing finalization afterwards stops a second delete attempt.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
        /// <summary>
        /// Dispose of the XTextStyle.
        /// </summary>
        [Category("Settings")]
		[Description("Dispose of the XTextStyle.")]
        protected virtual void Dispose(bool disposing)
		{
			// A null handle means it was already disposed, so nothing is deleted.
			if(!mStyle.IsNull)
			{
				// Borrowed styles are left for their owner to free.
				if(mOwner == null)
					mStyle.Delete();
					
				// The reset makes repeated Dispose calls no-ops.
				mStyle = new WebAlvetor.ABCpdf14.Internal.NTextStyle();
			}
			mOwner = null;
			GC.KeepAlive(this);
		}
        /// <summary>
        /// A string representation of the style.
        /// </summary>
        [Category("Settings")]
        [Description("A string representation of the style.")]
        public override String ToString()
		{
		    // ToString is the same text as the String property.
		    return String;
		}
        /// <summary>
        /// A string representation of the style.
        /// </summary>
        [Category("Settings")]
		[Description("A string representation of the style.")]
		public virtual String String
		{
			// Each accessor keeps this object reachable until the native call completes, so the
			// finalizer cannot delete mStyle mid-call.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.String); }
			set { mStyle.String = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The text size (points).
        /// </summary>
        [Category("Settings")]
		[Description("The text size (points).")]
		public virtual Double Size
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.Size); }
			set { mStyle.Size = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The first line of paragraph indent (points).
        /// </summary>
        [Category("Settings")]
		[Description("The first line of paragraph indent (points).")]
		public virtual Double Indent
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.Indent); }
			set { mStyle.Indent = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The inter-character spacing (points).
        /// </summary>
        [Category("Settings")]
		[Description("The inter-character spacing (points).")]
		public virtual Double CharSpacing
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.CharSpacing); }
			set { mStyle.CharSpacing = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The inter-word spacing (points).
        /// </summary>
        [Category("Settings")]
		[Description("The inter-word spacing (points).")]
		public virtual Double WordSpacing
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.WordSpacing); }
			set { mStyle.WordSpacing = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The inter-line spacing (points).
        /// </summary>
        [Category("Settings")]
		[Description("The inter-line spacing (points).")]
		public virtual Double LineSpacing
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.LineSpacing); }
			set { mStyle.LineSpacing = value; GC.KeepAlive(this); }
		}
		/// <summary>
		///The inter-paragraph spacing (points).
		/// </summary>
		 [Category("Settings")]
		[Description("The inter-paragraph spacing (points).")]
		public virtual Double ParaSpacing
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.ParaSpacing); }
			set { mStyle.ParaSpacing = value; GC.KeepAlive(this); }
		}
		/// <summary>
		///The horizontal justification factor (0 to 1).
		/// </summary>
		 [Category("Settings")]
		[Description("The horizontal justification factor (0 to 1).")]
		public virtual Double Justification
		{
			// The documented range is 0 to 1. Values are passed through unchecked.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.Justification); }
			set { mStyle.Justification = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// Whether to apply an underline.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to apply an underline.")]
		public virtual Boolean Underline
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.Underline); }
			set { mStyle.Underline = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// Whether to apply a strikethrough.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to apply a strikethrough.")]
		public virtual Boolean Strike
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.Strike); }
			set { mStyle.Strike = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// Whether to apply a double strikethrough.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to apply a double strikethrough.")]
		public virtual Boolean Strike2
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.Strike2); }
			set { mStyle.Strike2 = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// The width of outline to use.
        /// </summary>
        [Category("Settings")]
		[Description("The width of outline to use.")]
		public virtual Double Outline
		{
			// Outline is a width, not a flag.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.Outline); }
			set { mStyle.Outline = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// Whether to synthesize and apply an italic style.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to synthesize and apply an italic style.")]
		public virtual Boolean Italic
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.Italic); }
			set { mStyle.Italic = value; GC.KeepAlive(this); }
		}
        /// <summary>
        /// Whether to synthesize and apply a bold style.
        /// </summary>
        [Category("Settings")]
		[Description("Whether to synthesize and apply a bold style.")]
		public virtual Boolean Bold
		{
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.Bold); }
			set { mStyle.Bold = value; GC.KeepAlive(this); }
		}
		/// <summary>
		///The paragraph indent (points).
		/// </summary>
		 [Category("Settings")]
		[Description("The paragraph indent (points).")]
		public virtual Double LeftMargin
		{
			// LeftMargin is the indent for the whole paragraph, while Indent applies only to the
			// first line.
			get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mStyle.LeftMargin); }
			set { mStyle.LeftMargin = value; GC.KeepAlive(this); }
		}
    }
}
