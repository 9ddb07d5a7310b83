using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// XTextStyle Class.
	/// </summary>
    [Guid("20BC94E6-7375-41AC-B103-90B1F27D8285"), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IXTextStyle)), ProgId("ABCpdf14.XTextStyle"), ComVisible(true)]
    [Category("Component"), Description("XTextStyle class.")]
    public class XTextStyle : IXTextStyle, IDisposable
    {

	#region XTextStyle.Constructor
		/// <summary>
		/// Native handle for the style. Every property reads or writes straight through it, so
		/// after Dispose it is an empty handle and the properties act on nothing. Each accessor
		/// ends with GC.KeepAlive(this) so the wrapper cannot be finalized, and the handle deleted,
		/// partway through a native call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NTextStyle mStyle;
		/// <summary>
		/// Wraps an existing native style without copying it. A non-null owner marks the style as
		/// owned elsewhere, so Dispose will leave it alive; holding the owner here also keeps it
		/// from being collected while this wrapper can still reach its style.
		/// </summary>
		internal XTextStyle(NTextStyle ts, object inOwner) { mStyle = ts; mOwner = inOwner; }
        /// <summary>
        /// XTextStyle constructor.
        /// </summary>
        [Category("Settings"), Description("XTextStyle constructor.")]
        public XTextStyle() { mStyle = NTextStyle.New(); if (mStyle.IsNull) throw PDFException.Create(am.bkj(1512996739)); mOwner = null; }
		/// <summary>
		/// Gives COM clients the shared factory through the interface only, so it stays out of the
		/// public .NET surface.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] IComFactory IXTextStyle.ComFactory { get { return ComFactory.Instance; } }
	#endregion

	#region XTextStyle.Destructor
        /// <summary>
        /// Non-null only for styles created through the internal constructor. It serves both as the
        /// ownership flag checked in Dispose and as a reference that keeps the owner alive.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private object mOwner;
        /// <summary>
        /// XTextStyle destructor.
        /// </summary>
        [Category("Settings"), Description("XTextStyle destructor.")]
        ~XTextStyle() { Dispose(false); }
        /// <summary>
        /// Dispose of the XTextStyle.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XTextStyle.")]
        public void Dispose() { Dispose(true); System.GC.SuppressFinalize(this); }
        /// <summary>
        /// Dispose of the XTextStyle.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XTextStyle.")]
        protected virtual void Dispose(bool disposing) {
			// The native style is deleted only when no owner was supplied; a style handed in with
			// an owner belongs to that owner and is just detached here. Replacing it with an empty
			// handle makes a second Dispose, or the finalizer after an explicit Dispose, skip the
			// delete, so the native style is never released twice.
			if (!mStyle.IsNull) { if (mOwner == null) mStyle.Delete(); mStyle = new NTextStyle(); }
			// Clearing the owner reference lets the owner be collected once this wrapper no longer
			// needs it. KeepAlive stops the collector from treating this object as dead while the
			// native call above is still running, which could otherwise let the finalizer run
			// concurrently with Dispose.
			mOwner = null; System.GC.KeepAlive(this);
        }
	#endregion

	#region XTextStyle.ToString
        /// <summary>
        /// A string representation of the style.
        /// </summary>
        [Category("Settings"), Description("A string representation of the style.")]
        public override String ToString() { return String; }
	#endregion
		
        /// <summary>
        /// A string representation of the style.
        /// </summary>
        [Category("Settings"), Description("A string representation of the style.")]
        public virtual String String { get { String rr = mStyle.String; System.GC.KeepAlive(this); return rr; } set { mStyle.String = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The text size (points).
        /// </summary>
        [Category("Settings"), Description("The text size (points).")]
        public virtual Double Size { get { Double rr = mStyle.Size; System.GC.KeepAlive(this); return rr; } set { mStyle.Size = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The first line of paragraph indent (points).
        /// </summary>
        [Category("Settings"), Description("The first line of paragraph indent (points).")]
        public virtual Double Indent { get { Double rr = mStyle.Indent; System.GC.KeepAlive(this); return rr; } set { mStyle.Indent = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The inter-character spacing (points).
        /// </summary>
        [Category("Settings"), Description("The inter-character spacing (points).")]
        public virtual Double CharSpacing { get { Double rr = mStyle.CharSpacing; System.GC.KeepAlive(this); return rr; } set { mStyle.CharSpacing = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The inter-word spacing (points).
        /// </summary>
        [Category("Settings"), Description("The inter-word spacing (points).")]
        public virtual Double WordSpacing { get { Double rr = mStyle.WordSpacing; System.GC.KeepAlive(this); return rr; } set { mStyle.WordSpacing = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The inter-line spacing (points).
        /// </summary>
        [Category("Settings"), Description("The inter-line spacing (points).")]
        public virtual Double LineSpacing { get { Double rr = mStyle.LineSpacing; System.GC.KeepAlive(this); return rr; } set { mStyle.LineSpacing = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The inter-paragraph spacing (points).
        /// </summary>
        [Category("Settings"), Description("The inter-paragraph spacing (points).")]
        public virtual Double ParaSpacing { get { Double rr = mStyle.ParaSpacing; System.GC.KeepAlive(this); return rr; } set { mStyle.ParaSpacing = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).
        /// </summary>
        [Category("Settings"), Description("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).")]
        public virtual Int32 Ascender { get { Int32 rr = mStyle.Ascender; System.GC.KeepAlive(this); return rr; } set { mStyle.Ascender = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The horizontal justification factor (0 to 1).
        /// </summary>
        [Category("Settings"), Description("The horizontal justification factor (0 to 1).")]
        public virtual Double Justification { get { Double rr = mStyle.Justification; System.GC.KeepAlive(this); return rr; } set { mStyle.Justification = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// Whether to apply an underline.
        /// </summary>
        [Category("Settings"), Description("Whether to apply an underline.")]
        public virtual Boolean Underline { get { Boolean rr = mStyle.Underline; System.GC.KeepAlive(this); return rr; } set { mStyle.Underline = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// Whether to apply a strikethrough.
        /// </summary>
        [Category("Settings"), Description("Whether to apply a strikethrough.")]
        public virtual Boolean Strike { get { Boolean rr = mStyle.Strike; System.GC.KeepAlive(this); return rr; } set { mStyle.Strike = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// Whether to apply a double strikethrough.
        /// </summary>
        [Category("Settings"), Description("Whether to apply a double strikethrough.")]
        public virtual Boolean Strike2 { get { Boolean rr = mStyle.Strike2; System.GC.KeepAlive(this); return rr; } set { mStyle.Strike2 = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The width of outline to use.
        /// </summary>
        [Category("Settings"), Description("The width of outline to use.")]
        public virtual Double Outline { get { Double rr = mStyle.Outline; System.GC.KeepAlive(this); return rr; } set { mStyle.Outline = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// Whether to synthesize and apply an italic style.
        /// </summary>
        [Category("Settings"), Description("Whether to synthesize and apply an italic style.")]
        public virtual Boolean Italic { get { Boolean rr = mStyle.Italic; System.GC.KeepAlive(this); return rr; } set { mStyle.Italic = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// Whether to synthesize and apply a bold style.
        /// </summary>
        [Category("Settings"), Description("Whether to synthesize and apply a bold style.")]
        public virtual Boolean Bold { get { Boolean rr = mStyle.Bold; System.GC.KeepAlive(this); return rr; } set { mStyle.Bold = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// Whether to preserve white space characters for plain text.
        /// </summary>
        [Category("Settings"), Description("Whether to preserve white space characters for plain text.")]
        public virtual Boolean PreserveSpace { get { Boolean rr = mStyle.PreserveSpace; System.GC.KeepAlive(this); return rr; } set { mStyle.PreserveSpace = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// KerningType Enumeration.
        /// </summary>
        [Category("Settings"), Description("KerningType Enumeration.")]
        [System.Flags]
        public enum KerningType
        {
	        /// <summary>No kerning.</summary>
	        [Category("Settings"), Description("No kerning.")] None=0,
	        /// <summary>Use the default kerning.</summary>
	        [Category("Settings"), Description("Use the default kerning.")] Default=1,
	        /// <summary>Uses the default kerning including kerning involving white space characters.</summary>
	        [Category("Settings"), Description("Uses the default kerning including kerning involving white space characters.")] DefaultWithWhiteSpace=257
        }
        
        /// <summary>
        /// The kerning of type.
        /// </summary>
        [Category("Settings"), Description("The kerning of type.")]
        public virtual KerningType Kerning { get { KerningType rr = (KerningType)mStyle.Kerning; System.GC.KeepAlive(this); return rr; } set { mStyle.Kerning = (Int32)value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The usage of characters.
        /// </summary>
        [Category("Settings"), Description("The usage of characters.")]
        public virtual CharUsageType CharUsage { get { CharUsageType rr = (CharUsageType)mStyle.CharUsage; System.GC.KeepAlive(this); return rr; } set { mStyle.CharUsage = (Int32)value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The paragraph indent (points).
        /// </summary>
        [Category("Settings"), Description("The paragraph indent (points).")]
        public virtual Double LeftMargin { get { Double rr = mStyle.LeftMargin; System.GC.KeepAlive(this); return rr; } set { mStyle.LeftMargin = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// DirectionType Enumeration.
        /// </summary>
        [Category("Settings"), Description("DirectionType Enumeration.")]
        [System.Flags]
        public enum DirectionType
        {
	        /// <summary>No preferred reading direction.</summary>
	        [Category("Settings"), Description("No preferred reading direction.")] Default=0,
	        /// <summary>Prefer left to right reading direction (eg English).</summary>
	        [Category("Settings"), Description("Prefer left to right reading direction (eg English).")] LeftToRight=1,
	        /// <summary>Prefer right to left reading direction (eg Hebrew).</summary>
	        [Category("Settings"), Description("Prefer right to left reading direction (eg Hebrew).")] RightToLeft=2
        }
        
        /// <summary>
        /// The default text direction.
        /// </summary>
        [Category("Settings"), Description("The default text direction.")]
        public virtual DirectionType Direction { get { DirectionType rr = (DirectionType)mStyle.Direction; System.GC.KeepAlive(this); return rr; } set { mStyle.Direction = (Int32)value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// TextShaping Enumeration.
        /// </summary>
        [Category("Settings"), Description("TextShaping Enumeration.")]
        public enum TextShaping
        {
	        /// <summary>Uses text shaping under the default conditions.</summary>
	        [Category("Settings"), Description("Uses text shaping under the default conditions.")] Default=0,
	        /// <summary>Uses text shaping whenever possible.</summary>
	        [Category("Settings"), Description("Uses text shaping whenever possible.")] On=1,
	        /// <summary>Does not use text shaping.</summary>
	        [Category("Settings"), Description("Does not use text shaping.")] Off=2
        }
        
        /// <summary>
        /// The text shaping.
        /// </summary>
        [Category("Settings"), Description("The text shaping.")]
        public virtual TextShaping Shaping { get { TextShaping rr = (TextShaping)mStyle.Shaping; System.GC.KeepAlive(this); return rr; } set { mStyle.Shaping = (Int32)value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// The ID of the current font.
        /// </summary>
        [Category("Settings"), Description("The ID of the current font.")]
        public virtual int Font { get { int rr = mStyle.Font; System.GC.KeepAlive(this); return rr; } set { mStyle.Font = value; System.GC.KeepAlive(this); } }
		/// <summary>
		/// The horizontal positioning factor (0 to 1).
		/// </summary>
        [Category("Settings"), Description("The horizontal positioning factor (0 to 1).")]
		public virtual Double HPos { get { Double rr = mStyle.HPos; System.GC.KeepAlive(this); return rr; } set { mStyle.HPos = value; System.GC.KeepAlive(this); } }
		/// <summary>
		/// The vertical positioning factor (0 to 1).
		/// </summary>
        [Category("Settings"), Description("The vertical positioning factor (0 to 1).")]
		public virtual Double VPos { get { Double rr = mStyle.VPos; System.GC.KeepAlive(this); return rr; } set { mStyle.VPos = value; System.GC.KeepAlive(this); } }
		/// <summary>
		/// Whether to show pilcrows or not. This is equivalent to the pilcrows stylerun attribute.
		/// </summary>
		[Category("Settings"), Description("Whether to show pilcrows or not. This is equivalent to the pilcrows stylerun attribute.")]
		public virtual Boolean Pilcrows { get { Boolean rr = mStyle.Pilcrows; System.GC.KeepAlive(this); return rr; } set { mStyle.Pilcrows = value; System.GC.KeepAlive(this); } }
		/// <summary>
		/// Whether to automatically add accessibility tags or not. This is equivalent to the autotag stylerun attribute.
		/// </summary>
		[Category("Settings"), Description("Whether to automatically add accessibility tags or not. This is equivalent to the autotag stylerun attribute.")]
		public virtual Boolean AutoTag { get { Boolean rr = mStyle.AutoTag; System.GC.KeepAlive(this); return rr; } set { mStyle.AutoTag = value; System.GC.KeepAlive(this); } }
        /// <summary>
        /// SyntheticBoldMethod Enumeration.
        /// </summary>
        [Category("Settings"), Description("SyntheticBoldMethod Enumeration.")]
        public enum SyntheticBoldMethod
        {
	        /// <summary>Prefer a text overlay based synthetic bold.</summary>
	        [Category("Settings"), Description("Prefer a text overlay based synthetic bold.")] PreferOverlay=0,
	        /// <summary>Prefer an outline based synthetic bold.</summary>
	        [Category("Settings"), Description("Prefer an outline based synthetic bold.")] PreferOutline=1
        }
        
        /// <summary>
        /// Determines what method to use when applying a synthetic bold.
        /// </summary>
        [Category("Settings"), Description("Determines what method to use when applying a synthetic bold.")]
        public virtual SyntheticBoldMethod BoldMethod { get { int r = (mStyle.PreferBoldOutline ? 1 : 0); System.GC.KeepAlive(this); return (SyntheticBoldMethod)r; } set { mStyle.PreferBoldOutline = value==SyntheticBoldMethod.PreferOutline; System.GC.KeepAlive(this); } }
    }
}
