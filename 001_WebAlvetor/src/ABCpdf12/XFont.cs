/*
 * XFont wraps a native NFont handle and forwards each property to it, adding static lookups over
 * the installed fonts. FindAll and FindFamilyNames share a static font array and version counter.
 * They read that array only while holding a reader lock, after handing the lock, the version and
 * the array by reference to XUtils.UpdateAllFonts, which may replace the array. FindFamily and
 * FindByName instead query a new NFontStore on every call and never touch the shared array. In
 * every lookup, the nested Factory is what turns native results into XFont instances.
 */
namespace WebAlvetor.ABCpdf12 {
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.Threading;
	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Internal;

	[System.ComponentModel.CategoryAttribute("Component")
	,System.ComponentModel.DescriptionAttribute("XFont Class.")
	,System.Diagnostics.DebuggerDisplayAttribute("Name = {Name} Family = {FamilyName} Subfamily = {Subfamily}")]
	public class XFont : INPtrCapsule<NFont> {

		#region XFont

		/// <summary>
		/// Native handle set once by the constructor. All properties and Unload read through it, so
		/// it must stay valid for the life of this wrapper.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		NFont font;
		/// <summary>
		/// Stays null until the first Widths read. After that, the same array is returned on every
		/// read, so a caller that changes its elements changes what later readers see.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int[] widthsCache; // cache this

		internal XFont(NFont font) {
			this.font = font;
		}

		#endregion

		#region Weight

		/// <summary>
		/// DontCare is 0, and the other values step by 100 from 100 to 900. The Weight property
		/// returns a plain int that can be compared against these values.
		/// </summary>
		public enum FontWeight {
			DontCare = 0,
			Thin = 100,
			ExtraLight = 200,
			Light = 300,
			Normal = 400,
			Medium = 500,
			SemiBold = 600,
			Bold = 700,
			ExtraBold = 800,
			Heavy = 900,
		}

		#endregion

		#region FindAll

		/// <summary>
		/// Starts as an empty array rather than null, so the Length reads in FindAll and
		/// FindFamilyNames work even before any refresh fills it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static XFont[] allFonts = new XFont[0];
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static readonly ReaderWriterLock allFontsLock = new ReaderWriterLock();
		/// <summary>
		/// Passed by reference together with allFonts, so XUtils.UpdateAllFonts can keep the
		/// counter and the array in step.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static int allFontsVersion;

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Find all the fonts currently installed on the system.")]
		public static XFont[] FindAll() {
			// A timeout of -1 waits without limit. Holding the lock across both the refresh and
			// the copy means the copied array cannot be replaced halfway through.
			allFontsLock.AcquireReaderLock(-1);
			try {
				RefreshAllFonts();
				// The caller gets its own copy of the array, so it cannot reorder or overwrite the
				// shared array. The XFont objects inside are still the shared instances.
				XFont[] res = new XFont[allFonts.Length];
				Array.Copy(allFonts, res, allFonts.Length);
				return res;
			} finally {
				allFontsLock.ReleaseReaderLock();
			}
		}

		#endregion

		/// <summary>
		/// Both callers run this while already holding the reader lock.
		/// </summary>
		static void RefreshAllFonts() {
			XUtils.UpdateAllFonts<XFont, Factory>(allFontsLock, ref allFontsVersion, ref allFonts);
		}

		#region FindFamily

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Find all fonts belonging to a particular family.")]
		public static XFont[] FindFamily(string family) {
			// Builds a fresh store on every call and bypasses the cached allFonts, so no lock is
			// taken here.
			return NFont.FindFamily<XFont, Factory>(new NFontStore(), new Factory(), family);
		}

		#endregion

		#region FindFamilyNames

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Find the names of all font families.")]
		public static string[] FindFamilyNames() {
			allFontsLock.AcquireReaderLock(-1);
			try {
				RefreshAllFonts();
				// The set collapses duplicates: three fonts from one family add a single name. The
				// result follows the set's enumeration order and is not sorted.
				HashSet<string> names = new HashSet<string>();
				for (int ii = 0; ii < allFonts.Length; ii++)
					names.Add(allFonts[ii].FamilyName);
				string[] res = new string[names.Count];
				names.CopyTo(res);
				return res;
			} finally {
				allFontsLock.ReleaseReaderLock();
			}
		}

		#endregion

		#region FindByName

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Find all fonts with a given name.")]
		public static XFont[] FindByName(string name) {
			return NFont.FindName<XFont, Factory>(new NFontStore(), new Factory(), name);
		}

		#endregion

		#region FindByStyle

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(IEnumerable<XFont> fonts, int weight, int weightTolerance, bool italic) {
			return XUtils.FindFontByStyle(fonts, weight, weightTolerance, italic);
		}

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(string family, FontWeight weight, bool italic) {
			// The enum is cast to its numeric value, so FontWeight.Bold becomes 700 before it
			// reaches the int overload.
			return FindByStyle(family, (int)weight, italic);
		}

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(string family, int weight, bool italic) {
			// Searches only the named family and passes a tolerance of 0 to the general overload.
			return FindByStyle(FindFamily(family), weight, 0, italic);
		}

		#endregion

		#region TextWidth

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Return text width in thousandths of a unit.")]
		public int TextWidth(string text) {
			return font.TextWidth(text);
		}

		#endregion

		#region Names

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The complete set of names by which this font is known.")]
		public StringCollection Names {
			get { return font.Names; }
		}

		#endregion

		#region Weight

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The weight of the font (which can be compared against the FontWeight enumeration).")]
		public int Weight {
			get { return font.Weight; }
		}

		#endregion

		#region Italic

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether the font is in an italic style.")]
		public bool Italic { 
			get { return font.Italic; }
		}

		#endregion

		#region FixedPitch

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether the font is in a fixed pitch (rather than proportional) style.")]
		public bool FixedPitch { 
			get { return font.FixedPitch; }
		}

		#endregion

		#region Script

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether the font is in a script style.")]
		public bool Script { 
			get { return font.Script; }
		}

		#endregion

		#region Serif

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether the font is in a serif style.")]
		public bool Serif { 
			get { return font.Serif; }
		}

		#endregion

		#region Symbolic

		 
		internal bool Symbolic { 
			get { return font.Symbolic; }
		}

		#endregion

		#region Name

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The complete, hopefully unique, human readable name of the font.")]
		public string Name { 
			get { return font.Name; }
		}

		#endregion

		#region FamilyName

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The name of the family to which the font belongs.")]
		public string FamilyName { 
			get { return font.FamilyName; }
		}

		#endregion

		#region PostScriptName

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The name the font will be known by on a PostScript printer.")]
		public string PostScriptName { 
			get { return font.PostScriptName; }
		}

		#endregion

		#region Baseline

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The baseline of the font in thousandths of a unit.")]
		public int Baseline {
			get { return font.Baseline; }
		}

		#endregion

		#region Embeddable

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether the licensing rights in the font indicate that it may be embedded. TrueType and OpenType fonts contain licensing rights flags. If this property is true it indicates that either the editable embedding or bitmap embedding flags are true.")]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool Embeddable {
			get { return font.Embeddable; }
		}

		#endregion

		#region Paths

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The paths to the files that contain the font definition. Most fonts are contained in only one font file, however PostScript fonts can consist of both a PFM and PFB file. If there is no font file this property may be null.")]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string[] Paths {
			get {
				// The native option holds the paths as one escaped string. It is split and
				// unescaped using a separator string obtained from am.bkj.
				return Utilities.UnescapeStringToStringArray(font.GetOptionString(XMethod.Paths, 0), am.bkj(1512994191));
			}
		}

		#endregion

		#region Widths

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The character widths in thousandths of a unit for all the characters in the font.")]
		public int[] Widths {
			get {
				// The native widths string is fetched and parsed only once per instance. Later
				// reads skip the native call entirely.
				if (widthsCache == null) {
					string widths = font.GetOptionString(XMethod.Widths, 0);
					widthsCache = Utilities.StringToIntArray(widths);
				}
				return widthsCache;
			}
		}

		#endregion

		#region SupportedDoubleByteLanguages

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IList<LanguageType> SupportedDoubleByteLanguages {
			get {
				string s = font.GetOptionString(XMethod.DoubleByteLangs, 0);
				// Null is passed through as null, not turned into an empty list, so callers must
				// check for null separately from an empty result.
				if (s == null)
					return null;
				List<LanguageType> res = new List<LanguageType>();
				// Each language parsed from the option string is cast and added in the order it
				// was parsed.
				foreach (WebAlvetor.ABCpdf14.LanguageType language in XUtils.StringToLanguages(s)) {
					LanguageType le = (LanguageType)language;
					res.Add(le);
				}
				return res;
			}
		}

		#endregion

		#region Unload

		
		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Unloads a font so that it is no longer available.")]
		public void Unload() {
			// Called for its side effect on the native font; the returned int is discarded. The
			// wrapper keeps its handle afterwards.
			font.GetOptionInt(XMethod.UnloadFont, 0);
		}

		#endregion

		#region INPtrCapsule<NFont>

		/// <summary>
		/// Explicit implementation, so the native handle is reachable only through the INPtrCapsule
		/// interface and not as a public member of XFont.
		/// </summary>
		NFont INPtrCapsule<NFont>.NPtr { get { return font; } }

		#endregion

		#region Factory

		/// <summary>
		/// Passed as a generic argument to NFont.FindFamily, NFont.FindName and
		/// XUtils.UpdateAllFonts. New wraps construct.Font in a fresh NFont and XFont, so every
		/// lookup result is a new wrapper object.
		/// </summary>
		internal struct Factory : INPtrCapsuleFactory<XFont, NFont> {

			public XFont New(NFont.XConstruct construct) {
				return new XFont(new NFont(construct.Font));
			}
		}

		#endregion
	}
}
