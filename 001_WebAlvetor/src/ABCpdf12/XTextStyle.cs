using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using am = WebAlvetor.ABCpdf14.Atom.ModuleStrings;
namespace WebAlvetor.ABCpdf12 {
#region public class XTextStyle ...
[CategoryAttribute("Component"), DescriptionAttribute("XTextStyle class.")]
public class XTextStyle : System.IDisposable
{
	#region protected internal Wrap ...
	#region protected internal Wrap - Constructors ...
	#region protected internal Wrap() - constructor ...
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	internal NTextStyle mStyle;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	object mOwner = null;

	/// <summary>
	/// Wraps a handle the caller already holds. A non-null owner means that object keeps
	/// responsibility for the native style, and Dispose only detaches from it. A null owner means
	/// this wrapper deletes the handle on Dispose.
	/// </summary>
	internal XTextStyle(NTextStyle ts, object inOwner) { 
		mStyle = ts;
		mOwner = inOwner;
	}
	#endregion
	#endregion
	#endregion
	#region public XTextStyle() - constructor ...
	/// <summary>
	/// The constructor.
	/// </summary>	
	[CategoryAttribute("Settings"), DescriptionAttribute("XTextStyle constructor.")]
	public XTextStyle() {
		// A style created here has no owner, so this wrapper alone is responsible for deleting the
		// handle.
		mStyle = NTextStyle.New();
		// A null handle here means the native allocation failed. Throwing now stops a half-built
		// object from reaching callers, whose later property calls would all go through a null
		// handle.
		if (mStyle.IsNull) { throw PDFException.Create(am.bkj(1512996739)); }
		mOwner = null;
	}
	#endregion
	#region public ~XTextStyle() - destructor ...
	/// <summary>
	/// The destructor.
	/// </summary>	
	[CategoryAttribute("Settings"), DescriptionAttribute("XTextStyle destructor.")]
	~XTextStyle() { Dispose(false); }
	#endregion
	#region public void Dispose() - public dispose ...
	/// <summary>
	/// Dispose of object.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the XTextStyle.")]	
	public void Dispose() {
		Dispose(true);
		// After an explicit dispose the native handle is already released, so the finalizer would
		// have nothing left to do.
		System.GC.SuppressFinalize(this);
	}
	#endregion
	#region protected virtual void Dispose(bool) - protected dispose ...
	/// <summary>
	/// Dispose of object.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the XTextStyle.")]		
	protected virtual void Dispose(bool disposing) {
		if (!mStyle.IsNull) {
			// A style with an owner shares its native handle with that owner, so only a style
			// built by the public constructor deletes the handle. Deleting an owned handle would
			// free memory the owner still uses.
			if (mOwner == null) {
				mStyle.Delete();
			}
			// Swapping in an empty handle makes a second Dispose, or the finalizer running after
			// an explicit Dispose, skip the IsNull branch, so the handle is never deleted twice.
			mStyle = new NTextStyle();
		}
		// The owner reference is dropped even when the handle was already null, so a disposed
		// style never keeps its owner alive.
		mOwner = null;
		// Keeps this wrapper reachable until the native handle is cleared, so the finalizer cannot
		// run on another thread while Delete is still in progress.
		GC.KeepAlive(this);
	}
	#endregion
	#region public override string ToString() - A string representation of the style. ...
	/// <summary>
	/// A string representation of the style.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the style.")]		
	public override String ToString() { return this.String; }
	#endregion
	#region public virtual string String { get; set; } - A string representation of the style. ...
	/// <summary>
	/// A string representation of the style.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the style.")]		
	public virtual String String {
		// Reads the native value first and then keeps this wrapper alive until the read has
		// returned. Without that, the GC could finalize the wrapper and delete the handle in the
		// middle of the native call. Every property getter below follows the same pattern.
		get { return XUtils.KeepAlive(this, mStyle.String); }
		// The setter calls KeepAlive after the native write for the same reason. Any new property
		// should keep this order, with KeepAlive after the native call.
		set { mStyle.String = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double Size { get; set; } - The text size (points). ...
	/// <summary>
	/// The text size (points).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The text size (points).")]		
	public virtual Double Size {
		get { return XUtils.KeepAlive(this, mStyle.Size); }
		set { mStyle.Size = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double Indent { get; set; } - The first line of paragraph indent (points). ...
	/// <summary>
	/// The first line of paragraph indent (points).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The first line of paragraph indent (points).")]		
	public virtual Double Indent {
		get { return XUtils.KeepAlive(this, mStyle.Indent); }
		set { mStyle.Indent = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double CharSpacing { get; set; } - The inter-character spacing (points). ...
	/// <summary>
	/// The inter-character spacing (points).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The inter-character spacing (points).")]		
	public virtual Double CharSpacing {
		get { return XUtils.KeepAlive(this, mStyle.CharSpacing); }
		set { mStyle.CharSpacing = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double WordSpacing { get; set; } - The inter-word spacing (points). ...
	/// <summary>
	/// The inter-word spacing (points).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The inter-word spacing (points).")]		
	public virtual Double WordSpacing {
		get { return XUtils.KeepAlive(this, mStyle.WordSpacing); }
		set { mStyle.WordSpacing = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double LineSpacing { get; set; } - The inter-line spacing (points). ...
	/// <summary>
	/// The inter-line spacing (points).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The inter-line spacing (points).")]		
	public virtual Double LineSpacing {
		get { return XUtils.KeepAlive(this, mStyle.LineSpacing); }
		set { mStyle.LineSpacing = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double ParaSpacing { get; set; } - The inter-paragraph spacing (points). ...
	/// <summary>
	/// The inter-paragraph spacing (points).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The inter-paragraph spacing (points).")]		
	public virtual Double ParaSpacing {
		get { return XUtils.KeepAlive(this, mStyle.ParaSpacing); }
		set { mStyle.ParaSpacing = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual int Ascender { get; set; } - The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em). ...
	/// <summary>
	/// The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).")]		
	public virtual int Ascender {
		// Units are thousandths of an em, not points. For a Size of 12 points, an Ascender of 750
		// works out to 9 points.
		get { return XUtils.KeepAlive(this, mStyle.Ascender); }
		set { mStyle.Ascender = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double Justification { get; set; } - The horizontal justification factor (0 to 1). ...
	/// <summary>
	/// The horizontal justification factor (0 to 1).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The horizontal justification factor (0 to 1).")]		
	public virtual double Justification {
		// Neither this setter nor the native call shown checks for the 0 to 1 range. Any limits on
		// the value depend on the native style.
		get { return XUtils.KeepAlive(this, mStyle.Justification); }
		set { mStyle.Justification = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual bool Underline { get; set; } - Whether to apply an underline. ...
	/// <summary>
	/// Whether to apply an underline.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("Whether to apply an underline.")]		
	public virtual Boolean Underline {
		get { return XUtils.KeepAlive(this, mStyle.Underline); }
		set { mStyle.Underline = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual bool Strike { get; set; } - Whether to apply a strikethrough. ...
	/// <summary>
	/// Whether to apply a strikethrough.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("Whether to apply a strikethrough.")]		
	public virtual Boolean Strike {
		get { return XUtils.KeepAlive(this, mStyle.Strike); }
		set { mStyle.Strike = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual bool Strike2 { get; set; } - Whether to apply a double strikethrough. ...
	/// <summary>
	/// Whether to apply a double strikethrough.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("Whether to apply a double strikethrough.")]		
	public virtual Boolean Strike2 {
		get { return XUtils.KeepAlive(this, mStyle.Strike2); }
		set { mStyle.Strike2 = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double Outline { get; set; } - The width of outline to use. ...
	/// <summary>
	/// The width of outline to use.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The width of outline to use.")]		
	public virtual Double Outline {
		get { return XUtils.KeepAlive(this, mStyle.Outline); }
		set { mStyle.Outline = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual bool Italic { get; set; } - Whether to synthesize and apply an italic style. ...
	/// <summary>
	/// Whether to synthesize and apply an italic style.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("Whether to synthesize and apply an italic style.")]		
	public virtual Boolean Italic {
		get { return XUtils.KeepAlive(this, mStyle.Italic); }
		set { mStyle.Italic = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual bool Bold { get; set; } - Whether to synthesize and apply a bold style. ...
	/// <summary>
	/// Whether to synthesize and apply a bold style.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("Whether to synthesize and apply a bold style.")]		
	public virtual Boolean Bold {
		get { return XUtils.KeepAlive(this, mStyle.Bold); }
		set { mStyle.Bold = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual bool PreserveSpace { get; set; } - Whether to preserve white space characters for plain text. ...
	/// <summary>
	/// Whether to preserve white space characters for plain text.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("Whether to preserve white space characters for plain text.")]		
	public virtual Boolean PreserveSpace {
		get { return XUtils.KeepAlive(this, mStyle.PreserveSpace); }
		set { mStyle.PreserveSpace = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual KerningType Kerning { get; set; } - The kerning of type. ...
	/// <summary>
	/// The kerning of type.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The kerning of type.")]		
	public virtual KerningType Kerning {
		// The native side stores kerning as an int. The cast back to KerningType does no range
		// check, so an int with no matching member passes through as an undefined enum value.
		get { return (KerningType)XUtils.KeepAlive(this, mStyle.Kerning); }
		// Stored as the underlying int. KerningType is marked as flags, so combined values also
		// reach the native style unchanged.
		set { mStyle.Kerning = (int)value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual CharUsageType CharUsage { get; set; } - The usage of characters. ...
	/// <summary>
	/// The usage of characters.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The usage of characters.")]		
	public virtual CharUsageType CharUsage {
		// As with Kerning, the int from the native style is cast without any check that it matches
		// a CharUsageType member.
		get { return (CharUsageType)XUtils.KeepAlive(this, mStyle.CharUsage); }
		set { mStyle.CharUsage = (int)value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double LeftMargin { get; set; } - The paragraph indent (points). ...
	/// <summary>
	/// The paragraph indent (points).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The paragraph indent (points).")]		
	public virtual double LeftMargin {
		get { return XUtils.KeepAlive(this, mStyle.LeftMargin); }
		set { mStyle.LeftMargin = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual DirectionType Direction { get; set; } - The default text direction. ...
	/// <summary>
	/// The default text direction.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The default text direction.")]		
	public virtual DirectionType Direction {
		// Direction values are stored as ints. Default is 0 and means no preference. LeftToRight
		// is 1 and RightToLeft is 2, so OR-ing the two flags gives 3, which is not a named member.
		get { return (DirectionType)XUtils.KeepAlive(this, mStyle.Direction); }
		set { mStyle.Direction = (int)value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual int Font { get; set; } - The ID of the current font. ...
	/// <summary>
	/// The ID of the current font.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The ID of the current font.")]		
	public virtual int Font {
		// This is an ID, not a font object. Nothing here checks it; the caller must supply an ID
		// that the component knows about.
		get { return XUtils.KeepAlive(this, mStyle.Font); }
		set { mStyle.Font = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double HPos { get; set; } - The horizontal positioning factor (0 to 1). ...
	/// <summary>
	/// The horizontal positioning factor (0 to 1).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The horizontal positioning factor (0 to 1).")]		
	public virtual Double HPos {
		// As with Justification, the 0 to 1 range is only documented; this setter forwards values
		// outside it unchanged.
		get { return XUtils.KeepAlive(this, mStyle.HPos); }
		set { mStyle.HPos = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public virtual double VPos { get; set; } - The vertical positioning factor (0 to 1). ...
	/// <summary>
	/// The vertical positioning factor (0 to 1).
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("The vertical positioning factor (0 to 1).")]		
	public virtual Double VPos {
		get { return XUtils.KeepAlive(this, mStyle.VPos); }
		set { mStyle.VPos = value; GC.KeepAlive(this); }
	}
	#endregion
	#region public enum DirectionType ...
	/// <summary>
	/// DirectionType Enumeration.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("DirectionType Enumeration.")]		
	[System.Flags()]
	public enum DirectionType {
		/// <summary>
		/// No preferred reading direction.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("No preferred reading direction.")]
		Default = 0,
		/// <summary>
		/// Prefer left to right reading direction (eg English).
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Prefer left to right reading direction (eg English).")]
		LeftToRight = 1,
		/// <summary>
		/// Prefer right to left reading direction (eg Hebrew).
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Prefer right to left reading direction (eg Hebrew).")]
		RightToLeft = 2,
	}
	#endregion
	#region public enum KerningType ...
	/// <summary>
	/// KerningType Enumeration.
	/// </summary>
	[CategoryAttribute("Settings"), DescriptionAttribute("KerningType Enumeration.")]		
	[System.Flags()]
	public enum KerningType {
		/// <summary>
		/// No kerning.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("No kerning.")]
		None = 0,
		/// <summary>
		/// Use the default kerning.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Use the default kerning.")]
		Default = 1,
	}
	#endregion
}
#endregion
}
