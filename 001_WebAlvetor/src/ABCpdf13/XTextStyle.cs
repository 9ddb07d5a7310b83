/*
 * Wraps a native NTextStyle handle and exposes its text layout settings as properties. Getters
 * pass their value through a KeepAlive helper together with this, and setters call GC.KeepAlive
 * after writing, so the wrapper outlives each native call. The public constructor creates its own
 * native style, while the internal one wraps an existing style together with an owner object.
 * Dispose deletes the native style only when there is no owner, so a style borrowed from an owner
 * stays alive for that owner.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

using static WebAlvetor.ABCpdf14.Internal.XUtils;

namespace WebAlvetor.ABCpdf13;

[Category("Component"), Description("XTextStyle class.")]
public class XTextStyle : IDisposable {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NTextStyle mStyle;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object mOwner;

	/// <summary>
	/// With a non-null inOwner, Dispose only drops the handle and never deletes the native style.
	/// </summary>
	internal XTextStyle(NTextStyle ts, object inOwner) {
		mStyle = ts;
		mOwner = inOwner;
	}

	[Category("Settings"), Description("XTextStyle constructor.")]
	public XTextStyle() {
		mStyle = NTextStyle.New();
		// A null handle means the native allocation failed, and the constructor throws instead of
		// returning an unusable wrapper.
		if (mStyle.IsNull)
			throw PDFException.Create("Could not create text style");
		mOwner = null;
	}

	[Category("Settings"), Description("XTextStyle destructor.")]

	~XTextStyle() => Dispose(false);

	[Category("Settings"), Description("Dispose of the XTextStyle.")]
	public void Dispose() {
		Dispose(true);
		// Once Dispose has freed the style, the finalizer has nothing left to do, so it is
		// suppressed.
		GC.SuppressFinalize(this);
	}
	[Category("Settings"), Description("Dispose of the XTextStyle.")]
	protected virtual void Dispose(bool disposing) {
		{
			// After the first call the handle is default, so a second Dispose, or the finalizer,
			// skips the Delete.
			if (!mStyle.IsNull) {
				if (mOwner == null) {
					mStyle.Delete();
				}
				mStyle = default;
			}
			mOwner = null;
		}
		// Keeps this reachable until the cleanup has finished.
		GC.KeepAlive(this);
	}

	[Category("Settings"), Description("A string representation of the style.")]
	public override string ToString() => String;

	[Category("Settings"), Description("A string representation of the style.")]
	public virtual string String {
		get => KeepAlive(this, mStyle.String);
		set {
			mStyle.String = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The text size (points).")]
	public virtual double Size {
		get => KeepAlive(this, mStyle.Size);
		set {
			mStyle.Size = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The first line of paragraph indent (points).")]
	public virtual double Indent {
		get => KeepAlive(this, mStyle.Indent);
		set {
			mStyle.Indent = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The inter-character spacing (points).")]
	public virtual double CharSpacing {
		get => KeepAlive(this, mStyle.CharSpacing);
		set {
			mStyle.CharSpacing = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The inter-word spacing (points).")]
	public virtual double WordSpacing {
		get => KeepAlive(this, mStyle.WordSpacing);
		set {
			mStyle.WordSpacing = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The inter-line spacing (points).")]
	public virtual double LineSpacing {
		get => KeepAlive(this, mStyle.LineSpacing);
		set {
			mStyle.LineSpacing = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The inter-paragraph spacing (points).")]
	public virtual double ParaSpacing {
		get => KeepAlive(this, mStyle.ParaSpacing);
		set {
			mStyle.ParaSpacing = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).")]
	public virtual int Ascender {
		// Unlike the spacing settings in points, this value is an int in thousandths of an em.
		get => KeepAlive(this, mStyle.Ascender);
		set {
			mStyle.Ascender = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The horizontal justification factor (0 to 1).")]
	public virtual double Justification {
		// Stored without clamping here, so any range check is up to the native style.
		get => KeepAlive(this, mStyle.Justification);
		set {
			mStyle.Justification = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("Whether to apply an underline.")]
	public virtual bool Underline {
		get => KeepAlive(this, mStyle.Underline);
		set {
			mStyle.Underline = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("Whether to apply a strikethrough.")]
	public virtual bool Strike {
		get => KeepAlive(this, mStyle.Strike);
		set {
			mStyle.Strike = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("Whether to apply a double strikethrough.")]
	public virtual bool Strike2 {
		get => KeepAlive(this, mStyle.Strike2);
		set {
			mStyle.Strike2 = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The width of outline to use.")]
	public virtual double Outline {
		get => KeepAlive(this, mStyle.Outline);
		set {
			mStyle.Outline = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("Whether to synthesize and apply an italic style.")]
	public virtual bool Italic {
		get => KeepAlive(this, mStyle.Italic);
		set {
			mStyle.Italic = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("Whether to synthesize and apply a bold style.")]
	public virtual bool Bold {
		get => KeepAlive(this, mStyle.Bold);
		set {
			mStyle.Bold = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("Whether to preserve white space characters for plain text.")]
	public virtual bool PreserveSpace {
		get => KeepAlive(this, mStyle.PreserveSpace);
		set {
			mStyle.PreserveSpace = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings")]
	[Description("KerningType Enumeration.")]
	[Flags()]
	public enum KerningType {
		[Category("Settings")]
		[Description("No kerning.")]
		None = 0,
		[Category("Settings")]
		[Description("Use the default kerning.")]
		Default = 1,
	}

	[Category("Settings"), Description("The kerning of type.")]
	public virtual KerningType Kerning {
		// The native int is cast directly, so a value with no named member stays as a raw number.
		get => (KerningType)KeepAlive(this, mStyle.Kerning);
		set {
			mStyle.Kerning = (int)value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The usage of characters.")]
	public virtual CharUsageType CharUsage {
		// CharUsageType is stored as an int both ways, with no checking in this wrapper.
		get => (CharUsageType)KeepAlive(this, mStyle.CharUsage);
		set {
			mStyle.CharUsage = (int)value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The paragraph indent (points).")]
	public virtual double LeftMargin {
		get => KeepAlive(this, mStyle.LeftMargin);
		set {
			mStyle.LeftMargin = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings")]
	[Description("DirectionType Enumeration.")]
	[Flags()]
	public enum DirectionType {
		[Category("Settings")]
		[Description("No preferred reading direction.")]
		Default = 0,
		[Category("Settings")]
		[Description("Prefer left to right reading direction (eg English).")]
		LeftToRight = 1,
		[Category("Settings")]
		[Description("Prefer right to left reading direction (eg Hebrew).")]
		RightToLeft = 2,
	}

	[Category("Settings"), Description("The default text direction.")]
	public virtual DirectionType Direction {
		get => (DirectionType)KeepAlive(this, mStyle.Direction);
		set {
			mStyle.Direction = (int)value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The ID of the current font.")]
	public virtual int Font {
		// Holds a font ID number, not a font name.
		get => KeepAlive(this, mStyle.Font);
		set {
			mStyle.Font = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The horizontal positioning factor (0 to 1).")]
	public virtual double HPos {
		get => KeepAlive(this, mStyle.HPos);
		set {
			mStyle.HPos = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("The vertical positioning factor (0 to 1).")]
	public virtual double VPos {
		get => KeepAlive(this, mStyle.VPos);
		set {
			mStyle.VPos = value;
			GC.KeepAlive(this);
		}
	}

	[Category("Settings"), Description("Whether to show pilcrows or not. This is equivalent to the pilcrows stylerun attribute.")]
	public virtual bool Pilcrows {
		get => KeepAlive(this, mStyle.Pilcrows);
		set {
			mStyle.Pilcrows = value;
			GC.KeepAlive(this);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal virtual bool AutoTag {
		// AutoTag is internal and hidden from the debugger, but it is backed by the same native
		// style as the public settings.
		get => KeepAlive(this, mStyle.AutoTag);
		set {
			mStyle.AutoTag = value;
			GC.KeepAlive(this);
		}
	}

	internal enum SyntheticBoldMethod {
		PreferOverlay,
		PreferOutline
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal virtual SyntheticBoldMethod BoldMethod {
		// The native style keeps only a bool: true reads as PreferOutline and false as
		// PreferOverlay, and the setter stores true only for PreferOutline.
		get => KeepAlive(this, mStyle.PreferBoldOutline) ? SyntheticBoldMethod.PreferOutline : SyntheticBoldMethod.PreferOverlay;
		set {
			mStyle.PreferBoldOutline = value == SyntheticBoldMethod.PreferOutline;
			GC.KeepAlive(this);
		}
	}
}
