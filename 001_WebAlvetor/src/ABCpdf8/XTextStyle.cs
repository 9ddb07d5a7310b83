using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf8 {
	
	/// <summary>
	/// XTextStyle class.
	/// </summary>
	[Category("Component"), Description("XTextStyle class.")]
	public class XTextStyle : IDisposable	{
		/// <summary>
		/// Native style handle; after disposal it is replaced by a default handle whose IsNull is
		/// true.
		/// </summary>
		internal ABCpdf14.Internal.NTextStyle mStyle;
		/// <summary>
		/// Whether the parent has ownership.</summary>
		object mOwner;
		/// <summary>
		/// Wraps a style owned by another object; keeping a reference to the owner keeps it alive
		/// and stops Dispose from deleting the shared handle.
		/// </summary>
		internal XTextStyle(ABCpdf14.Internal.NTextStyle ts, object inOwner) {
			mStyle=ts;
			mOwner=inOwner;
		}

		/// <summary>
		/// XTextStyle constructor.
		/// </summary>
		[Category("Settings"), Description("XTextStyle constructor.")]
		public XTextStyle () {
			mStyle=NTextStyle.New();
			// Native allocation can fail and return a null handle; throwing here means a live
			// instance always starts with a usable handle.
			if (mStyle.IsNull) throw ABCpdf14.PDFException.Create(M_core.M_String(1512996739));
			// A null owner marks this instance as owning the handle, so Dispose deletes it.
			mOwner=null;
		}
		/// <summary>
		/// XTextStyle destructor.
		/// </summary>
		[Category("Settings"), Description("XTextStyle destructor.")]
		~XTextStyle()	{
			Dispose(false);
		}
		/// <summary>
		/// Dispose of the XTextStyle.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTextStyle.")]
		public void Dispose()	{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Dispose of the XTextStyle.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XTextStyle.")]
		protected virtual void Dispose(bool disposing)	{
			// The null check makes a second Dispose, or the finalizer after Dispose, do nothing.
			if (!mStyle.IsNull) {
				// Only owned handles are deleted; borrowed ones belong to the owner and are just
				// dropped.
				if (mOwner==null) mStyle.Delete();
				// Replacing the handle with a default one makes later IsNull checks true, so the
				// handle is never deleted twice.
				mStyle=new NTextStyle();
			}
			mOwner=null;
			// Keeps this object reachable until cleanup has finished, so the finalizer cannot run
			// at the same time.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the style.
		/// </summary>
		[Category("Settings"), Description("A string representation of the style.")]
		public override string ToString() {
			return String;
		}
		
		/// <summary>
		/// A string representation of the style.
		/// </summary>
		[Category("Settings"), Description("A string representation of the style.")]
		public virtual string String {
			// XUtils.KeepAlive(this, ...) keeps this wrapper, and so its handle, reachable until
			// the native read returns; the accessors below do the same.
			get { return XUtils.KeepAlive(this,mStyle.String); }
			set { mStyle.String=value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The text size (points).
		/// </summary>
		/// <remarks>Size represents the size of the text in points.</remarks>
		[Category("Settings"), Description("The text size (points).")]
		public virtual double Size {
			get { return XUtils.KeepAlive(this,mStyle.Size); }
			set { mStyle.Size=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The first line of paragraph indent (points).
		/// </summary>
		/// <remarks>The number of points which the first text line of each paragraph will be indented by.</remarks>
		[Category("Settings"), Description("The first line of paragraph indent (points).")]
		public virtual double Indent {
			get { return XUtils.KeepAlive(this,mStyle.Indent); }
			set { mStyle.Indent=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The inter-character spacing (points).
		/// </summary>
		/// <remarks>The number of points which will be placed after each character when rendering the text. This can be negative. The addition is performed after the text has been rendered, and the value adjusts the X-coordinate of the text pen.</remarks>
		[Category("Settings"), Description("The inter-character spacing (points).")]
		public virtual double CharSpacing {
			get { return XUtils.KeepAlive(this,mStyle.CharSpacing); }
			set { mStyle.CharSpacing=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The inter-word spacing (points).
		/// </summary>
		/// <remarks>The number of points which will be added after a space is rendered. It can be negative. The addition is performed after the text has been rendered, and the value adjusts the X-coordinate of the text pen.</remarks>
		[Category("Settings"), Description("The inter-word spacing (points).")]
		public virtual double WordSpacing {
			get { return XUtils.KeepAlive(this,mStyle.WordSpacing); }
			set { mStyle.WordSpacing=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The inter-line spacing (points).
		/// </summary>
		/// <remarks>The number of points which will be added after a line of text is rendered if we are using a text tranformation method that is capable of detecting new lines (e.g. PDFlib.Page.AddTransText).</remarks>
		[Category("Settings"), Description("The inter-line spacing (points).")]
		public virtual double LineSpacing {
			get {
				return XUtils.KeepAlive(this,mStyle.LineSpacing);
			}
			set {
				mStyle.LineSpacing = value;
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>
		/// The inter-paragraph spacing (points).
		/// </summary>
		/// <remarks>The number of points which will be added after a new line is rendered if we are using a text transformation method that is capable of detecting new lines (e.g. PDFlib.Page.AddTransText).</remarks>
		[Category("Settings"), Description("The inter-paragraph spacing (points).")]
		public virtual double ParaSpacing {
			get { return XUtils.KeepAlive(this,mStyle.ParaSpacing); }
			set { mStyle.ParaSpacing=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).
		/// </summary>
		/// <remarks>If Ascender is 1000/1000, the default, then the first text line will be placed so that it is wholly within the page bounds. If Ascender is 0/1000, then the first text line will be placed so that its baseline falls at the bottom of the page. The value is generally measured as a fraction, in thousandths, which the first line of text is shifted downwards by before rendering starts.</remarks>
		[Category("Settings"), Description("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).")]
		public virtual int Ascender {
			// Measured in thousandths of an em: 1000 puts the first line wholly inside the frame,
			// and 0 puts its baseline on the frame edge.
			get { return XUtils.KeepAlive(this,mStyle.Ascender); }
			set { mStyle.Ascender=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The horizontal justification factor (0 to 1).
		/// </summary>
		/// <remarks>The horizontal justification factor can be between 0 (left), 0.5 (centred) and 1 (right justified), but this property is legacy because it is more logical to use Page.TextStyle.HPos.</remarks>
		[Category("Settings"), Description("The horizontal justification factor (0 to 1).")]
		public virtual double Justification {
			get { return XUtils.KeepAlive(this,mStyle.Justification); }
			set { mStyle.Justification=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// Whether to apply an underline.
		/// </summary>
		/// <remarks>Setting Underline to true will cause subsequent text to be underlined.</remarks>
		[Category("Settings"), Description("Whether to apply an underline.")]
		public virtual bool Underline {
			get { return XUtils.KeepAlive(this,mStyle.Underline); }
			set { mStyle.Underline=value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to apply a strikethrough.
		/// </summary>
		/// <remarks>Setting Strike to true will cause subsequent text to be struck out.</remarks>
		[Category("Settings"), Description("Whether to apply a strikethrough.")]
		public virtual bool Strike {
			get { return XUtils.KeepAlive(this,mStyle.Strike); }
			set { mStyle.Strike=value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// Whether to apply a double strikethrough.
		/// </summary>
		/// <remarks>Setting Strike2 to true will cause subsequent text to be drawn with a double strikethrough.</remarks>
		[Category("Settings"), Description("Whether to apply a double strikethrough.")]
		public virtual bool Strike2 {
			get { return XUtils.KeepAlive(this,mStyle.Strike2); }
			set { mStyle.Strike2=value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The width of outline to use.
		/// </summary>
		/// <remarks>Setting Outline to a positive value will cause subsequent text to be drawn with an outline. Normally you will use Page.Render with the ptFillStroke parameter automatically to create outline text.</remarks>
		[Category("Settings"), Description("The width of outline to use.")]
		public virtual double Outline {
			get { return XUtils.KeepAlive(this,mStyle.Outline); }
			set { mStyle.Outline=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// Whether to synthesize and apply an italic style.
		/// </summary>
		/// <remarks>Setting Italic to true will cause subsequent text to be italicized.</remarks>
		[Category("Settings"), Description("Whether to synthesize and apply an italic style.")]
		public virtual bool Italic {
			get { return XUtils.KeepAlive(this,mStyle.Italic); }
			set { mStyle.Italic=value;	GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// Whether to synthesize and apply a bold style.
		/// </summary>
		/// <remarks>Setting Bold to true, will cause subsequent text to be synthesized to bold (if the font is not marked internally as bold).</remarks>
		[Category("Settings"), Description("Whether to synthesize and apply a bold style.")]
		public virtual bool Bold {
			get { return XUtils.KeepAlive(this,mStyle.Bold); }
			set { mStyle.Bold=value; GC.KeepAlive(this); }
		}
		
		/// <summary>
		/// The paragraph indent (points).
		/// </summary>
		/// <remarks>The amount of space on the left side of the text frame which will not be occupied by text. This has the effect of indenting every text line by this many points.</remarks>
		[Category("Settings"), Description("The paragraph indent (points).")]
		public virtual double LeftMargin {
			get { return XUtils.KeepAlive(this,mStyle.LeftMargin); }
			set { mStyle.LeftMargin=value; GC.KeepAlive(this); }
		}
	}
}
