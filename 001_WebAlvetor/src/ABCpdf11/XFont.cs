using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

// XFont
namespace WebAlvetor.ABCpdf11 {
#region XFont
	/// <summary>XFont Class.</summary>
	[CategoryAttribute("Component"), DescriptionAttribute ("XFont Class.")]
	[DebuggerDisplay("Name = {Name} Family = {FamilyName} Subfamily = {Subfamily}")]
	public class XFont : INPtrCapsule<NFont>
	{
		internal XFont(NFont font) { 
			mFont = font;
		}
		/// <summary>
		/// Exposes the native handle for generic helpers that work on the INPtrCapsule interface.
		/// </summary>
		NFont INPtrCapsule<NFont>.NPtr { get { return mFont;} }
		
		/// <summary>
		/// Lets the shared font helpers create XFont wrappers for native fonts without reflection.
		/// It is a struct so it can be passed as a generic argument with no allocation.
		/// </summary>
		internal struct Factory : INPtrCapsuleFactory<XFont,NFont>
		{
			public XFont New ( NFont.XConstruct construct ) {
				return new XFont ( new NFont ( construct.Font ) );
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static int sVersion;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static XFont[] xfonts = new XFont[0];
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly ReaderWriterLock fontStoreLock = new ReaderWriterLock();

		/// <summary>Find all the fonts currently installed on the system.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Find all the fonts currently installed on the system.")]
		public static XFont[] FindAll () {
			// A timeout of -1 waits without limit. The reader lock is passed to the update helper
			// so it can take the lock for writing when the cache is stale.
			fontStoreLock.AcquireReaderLock(-1);
			try
			{
				UpdateAllFonts();
				// Returns a copy so callers cannot change the shared cache array.
				var result = new XFont[xfonts.Length];
				Array.Copy(xfonts, result, xfonts.Length);
				return result;
			}
			finally
			{
				fontStoreLock.ReleaseReaderLock();
			}
		}
		
		private static void UpdateAllFonts () {
			// The cache and its version are passed by reference because the helper may replace
			// both.
			XUtils.UpdateAllFonts<XFont,Factory>(fontStoreLock, ref sVersion, ref xfonts);
		}
		/// <summary>Find all fonts belonging to a particular family.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Find all fonts belonging to a particular family.")]
		public static XFont[] FindFamily ( string family ) {
			// A default NFontStore is passed as the store. This lookup does not use the cache or
			// its lock.
			return NFont.FindFamily<XFont,Factory>(default(NFontStore),new Factory(),family);
		}
		/// <summary>Find the names of all font families.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Find the names of all font families.")]
		public static string[] FindFamilyNames () {
			fontStoreLock.AcquireReaderLock(-1);
			try
			{
				UpdateAllFonts();
				// Several fonts share one family, so a set removes duplicate names. The order of
				// the result is not defined.
				HashSet<string> names = new HashSet<string>();
				for ( int i = 0; i < xfonts.Length; ++i ) {
					names.Add( xfonts[i].FamilyName );
				}
				var result = new string[names.Count];
				names.CopyTo(result);
				return result;
			}
			finally
			{
				fontStoreLock.ReleaseReaderLock();
			}
		}
		/// <summary>Find all fonts with a given name.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Find all fonts with a given name.")]
		public static XFont[] FindByName ( string name ) {
			// Like FindFamily, this goes directly to the native store and does not use the cache.
			return NFont.FindName<XFont,Factory>(default(NFontStore),new Factory(),name);
		}
		/// <summary>Find the font of the specified style from the specified fonts.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle ( IEnumerable<XFont> fonts, int weight, int weightTolerance, bool italic ) {
			return XUtils.FindFontByStyle(fonts,weight,weightTolerance,italic);
		}
		/// <summary>Find the font by the family and style specified.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle ( string family, FontWeight weight, bool italic ) {
			return FindByStyle(family,(int)weight,italic);
		}
		
		/// <summary>Find the font by the family and style specified.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle ( string family, Int32 weight, bool italic ) {
			var familyFonts = XFont.FindFamily(family);
			// A weight tolerance of 0 means only an exact weight match counts.
			return FindByStyle(familyFonts,weight,0,italic);
		}

		/// <summary>Return text width in thousandths of a unit.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Return text width in thousandths of a unit.")]
		public int TextWidth ( String text ) {
			return mFont.TextWidth(text);
		}
		
		/// <summary>The complete set of names by which this font is known.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The complete set of names by which this font is known.")]
		public StringCollection Names
		{
			get { return mFont.Names; }
		}
		/// <summary>The weight of the font.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The weight of the font (which can be compared against the FontWeight enumeration).")]
		public Int32 Weight {
			get { return mFont.Weight; }
		}
		/// <summary>Whether the font is Italic.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether the font is in an italic style.")]
		public Boolean Italic {
			get { return mFont.Italic; }
		}
		/// <summary>Whether the font is FixedPitch.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether the font is in a fixed pitch (rather than proportional) style.")]
		public Boolean FixedPitch {
			get { return mFont.FixedPitch; }
		}
		/// <summary>Whether the font is Script.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether the font is in a script style.")]
		public Boolean Script {
			get { return mFont.Script; }
		}
		/// <summary>Whether the font is Serif.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether the font is in a serif style.")]
		public Boolean Serif {
			get { return mFont.Serif; }
		}
		/// <summary>Whether the font is Symbolic.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether the font contains symbolic rather than Unicode glyphs.")]
		internal Boolean Symbolic {
			get { return mFont.Symbolic; }
		}
		/// <summary>The complete, hopefully unique, human readable name of the font.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The complete, hopefully unique, human readable name of the font.")]
		public string Name {
			get { return mFont.Name; }
		}
		/// <summary>The name of the family to which the font belongs.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The name of the family to which the font belongs.")]
		public string FamilyName {
			get { return mFont.FamilyName; }
		}
		/// <summary>The name the font will be known by on a PostScript printer.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The name the font will be known by on a PostScript printer.")]
		public string PostScriptName {
			get { return mFont.PostScriptName; }
		}
		
		/// <summary>The baseline of the font.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The baseline of the font in thousandths of a unit.")]
		public Int32 Baseline {
			get { return mFont.Baseline; }
		}
		/// <summary>Whether or not the font's license permits embedding.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether the licensing rights in the font indicate that it may be embedded. TrueType and OpenType fonts contain licensing rights flags. If this property is true it indicates that either the editable embedding or bitmap embedding flags are true."), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Boolean Embeddable {
			get { return mFont.Embeddable; }
		}

		/// <summary>The paths to the font files.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The paths to the files that contain the font definition. Most fonts are contained in only one font file, however PostScript fonts can consist of both a PFM and PFB file. If there is no font file this property may be null."), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string[] Paths {
			// The native code returns all paths in one string separated by the \x2 character,
			// which is split into an array here.
			get { return Utilities.UnescapeStringToStringArray(mFont.GetOptionString(XMethod.Paths, 0), "\x2"); }
		}
		/// <summary>The set of supported double-byte languages.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IList<LanguageType> SupportedDoubleByteLanguages {
			get {
				string result = mFont.GetOptionString(XMethod.DoubleByteLangs, 0);
				// A null result means the font reports no double-byte languages. The property
				// returns null, not an empty list.
				if (result == null) return null;
				List<LanguageType> languages = new List<LanguageType>();
				// Converts from the ABCpdf14 enum to the LanguageType visible in this namespace.
				foreach(WebAlvetor.ABCpdf14.LanguageType language in XUtils.StringToLanguages (result))
				{
					LanguageType eLang = (LanguageType)language;
					languages.Add(eLang);
				}
				return languages;
			}
		}
		/// <summary>The widths of the characters in the font.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The character widths in thousandths of a unit for all the characters in the font.")]
		public Int32[] Widths {
			get { 
				// The widths are fetched and parsed on first use and then cached for this
				// instance. The cache is not locked, so two threads may both fill it, each with
				// the same result.
				if (mWidths == null){
					String str = mFont.GetOptionString(XMethod.Widths, 0);
					mWidths = Utilities.StringToIntArray(str);
				}
				return mWidths;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int[ ] mWidths;

		/// <summary>Unload the font, so it's no longer available.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Unloads a font so that it is no longer available.")]
		public void Unload () {
			// The option is read only for its side effect of unloading the font, and the returned
			// value is ignored. Wrappers already handed out by FindAll keep their own handle.
			mFont.GetOptionInt(XMethod.UnloadFont, 0);
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		NFont mFont;

		/// <summary>The weight of a font.</summary>
		public enum FontWeight {
			/// <summary>FontWeight.DontCare constant.</summary>
			DontCare = 0,
			/// <summary>FontWeight.Thin constant.</summary>
			Thin = 100,
			/// <summary>FontWeight.ExtraLight constant.</summary>
			ExtraLight = 200,
			/// <summary>FontWeight.Light constant.</summary>
			Light = 300,
			/// <summary>FontWeight.Normal constant.</summary>
			Normal = 400,
			/// <summary>FontWeight.Medium constant.</summary>
			Medium = 500,
			/// <summary>FontWeight.SemiBold constant.</summary>
			SemiBold = 600,
			/// <summary>FontWeight.Bold constant.</summary>
			Bold = 700,
			/// <summary>FontWeight.ExtraBold constant.</summary>
			ExtraBold = 800,
			/// <summary>FontWeight.Heavy constant.</summary>
			Heavy = 900
		}
	}


#endregion XFont
}
