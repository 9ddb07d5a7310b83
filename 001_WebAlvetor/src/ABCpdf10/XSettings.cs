using System;

namespace WebAlvetor.ABCpdf10
{
using System.ComponentModel;
using C = WebAlvetor.ABCpdf14.Internal;
using PDFException = WebAlvetor.ABCpdf14.PDFException;

// Classes

/// <summary>
/// XSettings Class.
/// </summary>
[Category("Component"), Description("XSettings Class.")]
public static class XSettings
{
	/// <summary>
	/// The current license for the software.
	/// </summary>
	[Obsolete("Use LicenseDescription and InstallRedistributionLicense instead."), Category("Settings"), Description("The current license for the software.")]
	public static string License { get { return C.NSettings.get_License(); } set { C.NSettings.put_License(value); } }
	/// <summary>
	/// The current feature level for the software.
	/// </summary>
	[Category("Settings"), Description("The current feature level for the software.")]
	public static LicenseType LicenseType { get { return (LicenseType) C.NSettings.LicenseType; } }
	/// <summary>
	/// The current license for the software.
	/// </summary>
	[Category("Settings"), Description("The current license for the software.")]
	public static string LicenseDescription { get { return C.NSettings.get_License(); } }
	/// <summary>
	/// The current licensee for the software.
	/// </summary>
	[Category("Settings"), Description("The current licensee for the software.")]
	public static string Licensee { get { return C.NSettings.get_Licensee(); } }
	/// <summary>
	/// Whether to log errors in the Application Event Log.
	/// </summary>
	[Category("Settings"), Description("Whether to log errors in the Application Event Log.")]
	public static bool LogErrors { get { return C.NSettings.LogErrors; } set { C.NSettings.LogErrors = value; } }

	/// <summary>
	/// The current assembly.
	/// </summary>
	[Category("Settings"), Description("The current assembly.")]
	internal static System.Reflection.Assembly Assembly { get { return System.Reflection.Assembly.GetExecutingAssembly(); } }
	/// <summary>
	/// The software version.
	/// </summary>
	[Category("Settings"), Description("The software version.")]
	public static int Version
	{
		get
		{
			// The native library may lack the version entry point on some platforms. Reporting 0
			// then lets callers read a version without the call throwing.
			try
			{
				return C.NSettings.Version;
			}
			catch (System.EntryPointNotFoundException)
			{
				// Unsupported OS
			}
			// Reached only after the entry point was missing, so 0 means the version is
			// unavailable rather than a real version number.
			return 0;
		}
	}

	/// <summary>
	/// Register and install trial license.
	/// </summary>
	[Category("Settings"), Description("Register and install trial license.")]
	public static void Register() { C.NSettings.Register(); }
	/// <summary>
	/// A trial license key used for remote deployment.
	/// </summary>
	[Category("Settings"), Description("A trial license key used for remote deployment.")]
	public static string Key { get { return C.NSettings.get_Key(); } }
	/// <summary>
	/// Install a license. Return true if license is valid.
	/// </summary>
	[Category("Settings"), Description("Install a license. Return true if license is valid.")]
	public static bool InstallLicense(string license)
	{
		// Installing is not enough on its own. The method returns true only when the license
		// installs and is also valid in this process, and the validity check is skipped if
		// installation fails.
		return C.NSettings.InstallLicense(license, false) && C.NSettings.get_LicenseValid();
	}
	/// <summary>
	/// Install a redistribution license. Return true if license is valid.
	/// </summary>
	[Category("Settings"), Description("Install a redistribution license. Return true if license is valid.")]
	public static bool InstallRedistributionLicense(string license)
	{
		// This uses the same native call, arguments and validity check as InstallLicense, so both
		// methods behave identically.
		return C.NSettings.InstallLicense(license, false) && C.NSettings.get_LicenseValid();
	}
	/// <summary>
	/// Install a trial license.
	/// </summary>
	[Category("Settings"), Description("Install a trial license.")]
	public static bool InstallTrialLicense(string license)
	{
		// The trial key must install and then also pass the validity check for this process before
		// true is returned.
		return C.NSettings.InstallTrialLicense(license) && C.NSettings.get_LicenseValid();
	}
	/// <summary>
	/// Install a system license. Return true if license is installed.
	/// </summary>
	[Category("Settings"), Description("Install a system license. Return true if license is installed.")]
	public static bool InstallSystemLicense(string license)
	{
		// The true flag requests a system-wide install. Unlike the other install methods, this
		// does not check validity for the current process, so true only means the license was
		// installed.
		return C.NSettings.InstallLicense(license, true);
	}

	/// <summary>
	/// Set the application configuration section.
	/// </summary>
	[Category("Settings"), Description("Set the application configuration section.")]
	public static void SetConfigSection(WebAlvetor.ABCpdf14.ConfigSection section)
	{
		// The section goes to the shared configuration instance, so it affects every later use of
		// that instance in the process.
		C.ConfigSettings.Instance.SetSection(section);
	}

	/// <summary>
	/// Whether the current license is valid in this particular process.
	/// </summary>
	[Category("Settings"), Description("Whether the current license is valid in this particular process.")]
	public static bool LicenseValid
	{
		get
		{
			// Validity is read fresh on each access, so it reflects any license installed since
			// the last read.
			return C.NSettings.get_LicenseValid();
		}
	}

	/// <summary>
	/// Load color books for use when rendering spot color images.
	/// </summary>
	[Category("Settings"), Description("Load color books for use when rendering spot color images.")]
	public static void LoadColorBooks(string path)
	{
		// Only the folder path is stored as a preference here. No books are read and the path is
		// not checked, so a bad path shows up only when spot colors are rendered.
		C.NSettings.SetPrefString("XSettings_ColorBookDir", path);
	}
}

// End of class XSettings

/// <summary>
/// XTextStyle class.
/// </summary>
[Category("Component"), Description("XTextStyle class.")]
public class XTextStyle : IDisposable
{
	/// <summary>
	/// This holds the native style handle. Every property below reads or writes through it and then
	/// keeps this wrapper alive until the native call returns.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] internal C.NTextStyle mStyle;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private object mOwner;

	/// <summary>
	/// The style is wrapped for an owner that keeps responsibility for the native style, so Dispose
	/// will not delete it.
	/// </summary>
	internal XTextStyle(C.NTextStyle ts, object inOwner)
	{
		mStyle = ts;
		// A non-null owner marks the native style as belonging to someone else, and Dispose will
		// only clear the handle.
		mOwner = inOwner;
	}

	/// <summary>
	/// XTextStyle constructor.
	/// </summary>
	[Category("Settings"), Description("XTextStyle constructor.")]
	public XTextStyle()
	{
		mStyle = C.NTextStyle.New();
		// A null handle means the native style could not be created. Failing here stops the
		// properties below from using an empty handle.
		if (mStyle.IsNull) throw PDFException.Create(ResourceStrings.Get(1512996739));
		// A null owner marks this instance as the one responsible for deleting the native style in
		// Dispose.
		mOwner = null;
	}

	/// <summary>
	/// XTextStyle destructor.
	/// </summary>
	[Category("Settings"), Description("XTextStyle destructor.")]
	~XTextStyle() { Dispose(false); }

	/// <summary>
	/// Dispose of the XTextStyle.
	/// </summary>
	[Category("Settings"), Description("Dispose of the XTextStyle.")]
	public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

	/// <summary>
	/// Dispose of the XTextStyle.
	/// </summary>
	[Category("Settings"), Description("Dispose of the XTextStyle.")]
	protected virtual void Dispose(bool disposing)
	{
		// Dispose may be called more than once and also from the finalizer with disposing false,
		// so the native style is released only while the handle is still set.
		if (!mStyle.IsNull)
		{
			// Only a style created by the public constructor has no owner and owns its native
			// style. A style wrapped for an owner leaves deletion to that owner, and this wrapper
			// only drops its handle.
			if (mOwner == null) mStyle.Delete();
			// Resetting the handle to its default makes a second Dispose, or the finalizer after
			// an explicit Dispose, skip the release because IsNull is then true.
			mStyle = default(C.NTextStyle);
		}
		// The owner reference is dropped on every call, even when the handle was already cleared.
		mOwner = null;
		// KeepAlive holds this wrapper reachable until the native handle has been released, so the
		// finalizer cannot run on another thread while Delete is still in progress.
		GC.KeepAlive(this);
	}

	/// <summary>
	/// A string representation of the style.
	/// </summary>
	[Category("Settings"), Description("A string representation of the style.")]
	public override string ToString() { return String; }

	/// <summary>
	/// A string representation of the style.
	/// </summary>
	[Category("Settings"), Description("A string representation of the style.")]
	public virtual string String { get { return C.XUtils.KeepAlive(this, mStyle.String); } set { mStyle.String = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The text size (points).
	/// </summary>
	[Category("Settings"), Description("The text size (points).")]
	public virtual double Size { get { return C.XUtils.KeepAlive(this, mStyle.Size); } set { mStyle.Size = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The first line of paragraph indent (points).
	/// </summary>
	[Category("Settings"), Description("The first line of paragraph indent (points).")]
	public virtual double Indent { get { return C.XUtils.KeepAlive(this, mStyle.Indent); } set { mStyle.Indent = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The inter-character spacing (points).
	/// </summary>
	[Category("Settings"), Description("The inter-character spacing (points).")]
	public virtual double CharSpacing { get { return C.XUtils.KeepAlive(this, mStyle.CharSpacing); } set { mStyle.CharSpacing = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The inter-word spacing (points).
	/// </summary>
	[Category("Settings"), Description("The inter-word spacing (points).")]
	public virtual double WordSpacing { get { return C.XUtils.KeepAlive(this, mStyle.WordSpacing); } set { mStyle.WordSpacing = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The inter-line spacing (points).
	/// </summary>
	[Category("Settings"), Description("The inter-line spacing (points).")]
	public virtual double LineSpacing { get { return C.XUtils.KeepAlive(this, mStyle.LineSpacing); } set { mStyle.LineSpacing = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The inter-paragraph spacing (points).
	/// </summary>
	[Category("Settings"), Description("The inter-paragraph spacing (points).")]
	public virtual double ParaSpacing { get { return C.XUtils.KeepAlive(this, mStyle.ParaSpacing); } set { mStyle.ParaSpacing = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).
	/// </summary>
	[Category("Settings"), Description("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).")]
	public virtual int Ascender { get { return C.XUtils.KeepAlive(this, mStyle.Ascender); } set { mStyle.Ascender = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The horizontal justification factor (0 to 1).
	/// </summary>
	[Category("Settings"), Description("The horizontal justification factor (0 to 1).")]
	public virtual double Justification { get { return C.XUtils.KeepAlive(this, mStyle.Justification); } set { mStyle.Justification = value; GC.KeepAlive(this); } }
	/// <summary>
	/// Whether to apply an underline.
	/// </summary>
	[Category("Settings"), Description("Whether to apply an underline.")]
	public virtual bool Underline { get { return C.XUtils.KeepAlive(this, mStyle.Underline); } set { mStyle.Underline = value; GC.KeepAlive(this); } }
	/// <summary>
	/// Whether to apply a strikethrough.
	/// </summary>
	[Category("Settings"), Description("Whether to apply a strikethrough.")]
	public virtual bool Strike { get { return C.XUtils.KeepAlive(this, mStyle.Strike); } set { mStyle.Strike = value; GC.KeepAlive(this); } }
	/// <summary>
	/// Whether to apply a double strikethrough.
	/// </summary>
	[Category("Settings"), Description("Whether to apply a double strikethrough.")]
	public virtual bool Strike2 { get { return C.XUtils.KeepAlive(this, mStyle.Strike2); } set { mStyle.Strike2 = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The width of outline to use.
	/// </summary>
	[Category("Settings"), Description("The width of outline to use.")]
	public virtual double Outline { get { return C.XUtils.KeepAlive(this, mStyle.Outline); } set { mStyle.Outline = value; GC.KeepAlive(this); } }
	/// <summary>
	/// Whether to synthesize and apply an italic style.
	/// </summary>
	[Category("Settings"), Description("Whether to synthesize and apply an italic style.")]
	public virtual bool Italic { get { return C.XUtils.KeepAlive(this, mStyle.Italic); } set { mStyle.Italic = value; GC.KeepAlive(this); } }
	/// <summary>
	/// Whether to synthesize and apply a bold style.
	/// </summary>
	[Category("Settings"), Description("Whether to synthesize and apply a bold style.")]
	public virtual bool Bold { get { return C.XUtils.KeepAlive(this, mStyle.Bold); } set { mStyle.Bold = value; GC.KeepAlive(this); } }
	/// <summary>
	/// Whether to preserve white space characters for plain text.
	/// </summary>
	[Category("Settings"), Description("Whether to preserve white space characters for plain text.")]
	public virtual bool PreserveSpace { get { return C.XUtils.KeepAlive(this, mStyle.PreserveSpace); } set { mStyle.PreserveSpace = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The kerning of type.
	/// </summary>
	[Category("Settings"), Description("The kerning of type.")]
	public virtual KerningType Kerning { get { return (KerningType) C.XUtils.KeepAlive(this, mStyle.Kerning); } set { mStyle.Kerning = (int) value; GC.KeepAlive(this); } }
	/// <summary>
	/// The usage of characters.
	/// </summary>
	[Category("Settings"), Description("The usage of characters.")]
	public virtual CharUsageType CharUsage { get { return (CharUsageType) C.XUtils.KeepAlive(this, mStyle.CharUsage); } set { mStyle.CharUsage = (int) value; GC.KeepAlive(this); } }
	/// <summary>
	/// The paragraph indent (points).
	/// </summary>
	[Category("Settings"), Description("The paragraph indent (points).")]
	public virtual double LeftMargin { get { return C.XUtils.KeepAlive(this, mStyle.LeftMargin); } set { mStyle.LeftMargin = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The default text direction.
	/// </summary>
	[Category("Settings"), Description("The default text direction.")]
	public virtual DirectionType Direction { get { return (DirectionType) C.XUtils.KeepAlive(this, mStyle.Direction); } set { mStyle.Direction = (int) value; GC.KeepAlive(this); } }
	/// <summary>
	/// DirectionType Enumeration.
	/// </summary>
	[Flags(), Category("Settings"), Description("DirectionType Enumeration.")]
	public enum DirectionType
	{
		/// <summary>
		/// No preferred reading direction.
		/// </summary>
		[Category("Settings"), Description("No preferred reading direction.")] Default = 0x0,
		/// <summary>
		/// Prefer left to right reading direction (eg English).
		/// </summary>
		[Category("Settings"), Description("Prefer left to right reading direction (eg English).")] LeftToRight = 0x1,
		/// <summary>
		/// Prefer right to left reading direction (eg Hebrew).
		/// </summary>
		[Category("Settings"), Description("Prefer right to left reading direction (eg Hebrew).")] RightToLeft = 0x2
	}
	/// <summary>
	/// The ID of the current font.
	/// </summary>
	[Category("Settings"), Description("The ID of the current font.")]
	public virtual int Font { get { return C.XUtils.KeepAlive(this, mStyle.Font); } set { mStyle.Font = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The horizontal positioning factor (0 to 1).
	/// </summary>
	[Category("Settings"), Description("The horizontal positioning factor (0 to 1).")]
	public virtual double HPos { get { return C.XUtils.KeepAlive(this, mStyle.HPos); } set { mStyle.HPos = value; GC.KeepAlive(this); } }
	/// <summary>
	/// The vertical positioning factor (0 to 1).
	/// </summary>
	[Category("Settings"), Description("The vertical positioning factor (0 to 1).")]
	public virtual double VPos { get { return C.XUtils.KeepAlive(this, mStyle.VPos); } set { mStyle.VPos = value; GC.KeepAlive(this); } }
	/// <summary>
	/// KerningType Enumeration.
	/// </summary>
	[Flags(), Category("Settings"), Description("KerningType Enumeration.")]
	public enum KerningType
	{
		/// <summary>
		/// No kerning.
		/// </summary>
		[Category("Settings"), Description("No kerning.")] None = 0x0,
		/// <summary>
		/// Use the default kerning.
		/// </summary>
		[Category("Settings"), Description("Use the default kerning.")] Default = 0x1
	}
}

// End of class XTextStyle

} // End of namespace
