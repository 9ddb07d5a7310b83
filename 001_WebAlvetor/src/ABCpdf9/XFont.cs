/*
 * Wraps an NFont and offers static lookups over installed fonts, plus read-only properties that
 * forward to the wrapped font. FindAll and FindFamilyNames work from a process-wide cached array.
 * Each takes the reader lock, hands the lock, the version counter and the array to
 * XUtils.UpdateAllFonts, and then copies or reads the array. FindFamily and FindByName skip that
 * cache and ask NFont directly, which builds wrappers through the nested Factory struct.
 * FindByStyle narrows a list of fonts to one font by weight and italic. Widths is parsed from a
 * string once and then cached on each instance.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf9
{
	[Category("Component")]
	[Description("XFont Class.")]
	[DebuggerDisplayAttribute("Name = {Name} Family = {FamilyName} Subfamily = {Subfamily}")]
	public class XFont : INPtrCapsule<NFont>
	{
		#region Instance Management
		internal XFont(NFont font)
		{
			mFont = font;
		}
		#endregion
		#region Instance Data
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NFont mFont;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] mWidths;
		#endregion
		#region Static Instance Management
		/// <summary>
		/// The values follow the 100 to 900 weight scale, with DontCare as 0. The Weight property
		/// returns a plain int that can be compared against them.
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
			Heavy = 900
		}
		#endregion
		#region Static Instance Data
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static XFont[] sAllFonts = new XFont[0];
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static int sFontsVersion = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly System.Threading.ReaderWriterLock sFontsLock = new System.Threading.ReaderWriterLock();
		#endregion
		#region Static Methods
		[Category("Settings")]
		[Description("Find all the fonts currently installed on the system.")]
		public static XFont[] FindAll()
		{
			// A timeout of -1 waits for the reader lock for as long as it takes.
			sFontsLock.AcquireReaderLock(-1);
			try {
				UpdateAllFonts();
				// Returning a copy lets callers change their own array without touching the shared
				// cache.
				XFont[] fonts = new XFont[sAllFonts.Length];
				Array.Copy(sAllFonts, fonts, sAllFonts.Length);
				return fonts;
			}
			finally {
				sFontsLock.ReleaseReaderLock();
			}
		}

		private static void UpdateAllFonts()
		{
			XUtils.UpdateAllFonts<XFont, Factory>(sFontsLock, ref sFontsVersion, ref sAllFonts);
		}

		[Category("Settings")]
		[Description("Find all fonts belonging to a particular family.")]
		public static XFont[] FindFamily(string family)
		{
			// This skips the cached list and its lock; the wrappers come straight from NFont
			// through Factory.
			return NFont.FindFamily<XFont, Factory>(default(NFontStore), new Factory(), family);
		}

		[Category("Settings")]
		[Description("Find the names of all font families.")]
		public static string[] FindFamilyNames()
		{
			System.Collections.Generic.HashSet<string> family;
			sFontsLock.AcquireReaderLock(-1);
			try {
				UpdateAllFonts();
				// The HashSet drops repeated family names, so each family appears once. The array
				// order is the set's enumeration order, not a sorted one.
				family = new System.Collections.Generic.HashSet<string>();
				for (int i = 0; i < sAllFonts.Length; i++) {
					family.Add(sAllFonts[i].FamilyName);
				}
			}
			finally {
				sFontsLock.ReleaseReaderLock();
			}
			// The set is local, so copying it out needs no lock.
			string[] names = new string[family.Count];
			family.CopyTo(names);
			return names;
		}

		[Category("Settings")]
		[Description("Find all fonts with a given name.")]
		public static XFont[] FindByName(string name)
		{
			return NFont.FindName<XFont, Factory>(default(NFontStore), new Factory(), name);
		}

		[Category("Settings")]
		[Description("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(IEnumerable<XFont> fonts, int weight, int weightTolerance, bool italic)
		{
			return XUtils.FindFontByStyle<XFont>(fonts, weight, weightTolerance, italic);
		}

		[Category("Settings")]
		[Description("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(string family, FontWeight weight, bool italic)
		{
			return FindByStyle(family, (int)weight, italic);
		}

		[Category("Settings")]
		[Description("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(string family, int weight, bool italic)
		{
			// Both string overloads end up here. The FontWeight overload casts its value to int,
			// so Bold becomes 700. This one searches FindFamily's result with a weight tolerance
			// of 0.
			return FindByStyle(FindFamily(family), weight, 0, italic);
		}
		#endregion
		#region XFont Methods
		[Category("Settings")]
		[Description("Return text width in thousandths of a unit.")]
		public int TextWidth(string text)
		{
			return mFont.TextWidth(text);
		}
		#endregion
		#region XFont Properties
		[Category("Settings")]
		[Description("The complete set of names by which this font is known.")]
		public StringCollection Names {
			get {
				return mFont.Names;
			}
		}

		[Category("Settings")]
		[Description("The weight of the font (which can be compared against the FontWeight enumeration).")]
		public int Weight {
			get {
				return mFont.Weight;
			}
		}

		[Category("Settings")]
		[Description("Whether the font is in an italic style.")]
		public bool Italic {
			get {
				return mFont.Italic;
			}
		}

		[Category("Settings")]
		[Description("Whether the font is in a fixed pitch (rather than proportional) style.")]
		public bool FixedPitch {
			get {
				return mFont.FixedPitch;
			}
		}

		[Category("Settings")]
		[Description("Whether the font is in a script style.")]
		public bool Script {
			get {
				return mFont.Script;
			}
		}

		[Category("Settings")]
		[Description("Whether the font is in a serif style.")]
		public bool Serif {
			get {
				return mFont.Serif;
			}
		}

		[Category("Settings")]
		[Description("The complete, hopefully unique, human readable name of the font.")]
		public string Name {
			get {
				return mFont.Name;
			}
		}

		[Category("Settings")]
		[Description("The name of the family to which the font belongs.")]
		public string FamilyName {
			get {
				return mFont.FamilyName;
			}
		}

		[Category("Settings")]
		[Description("The name the font will be known by on a PostScript printer.")]
		public string PostScriptName {
			get {
				return mFont.PostScriptName;
			}
		}

		[Category("Settings")]
		[Description("The baseline of the font in thousandths of a unit.")]
		public int Baseline {
			get {
				return mFont.Baseline;
			}
		}

		[Category("Settings")]
		[Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public int[] Widths {
			get {
				// The first call fetches the widths string and parses it into ints; later calls
				// return that same array. A caller that modifies the returned array therefore
				// changes what every later call sees.
				if (mWidths == null) {
					String widths = mFont.GetOptionString(XMethod.Widths, 0);
					mWidths = Utilities.StringToIntArray(widths);
				}
				return mWidths;
			}
		}
		#endregion
		#region Internal
		internal IList<LanguageType> SupportedDoubleByteLanguages
		{
			get {
				String langs = mFont.GetOptionString(XMethod.DoubleByteLangs, 0);
				// A null string gives null rather than an empty list. A string that lists no
				// languages gives an empty list.
				if (langs == null) {
					return null;
				}
				List<LanguageType> result = new List<LanguageType>();
				foreach (LanguageType lang in XUtils.StringToLanguages(langs)) {
					result.Add(lang);
				}
				return result;
			}
		}

		[Category("Settings")]
		[Description("Unloads a font so that it is no longer available.")]
		public void Unload()
		{
			// The int result is discarded; the call is made only for its unloading effect.
			mFont.GetOptionInt(XMethod.UnloadFont, 0);
		}
		#endregion
		#region Interface Implementation: INPtrCapsule
		NFont INPtrCapsule<NFont>.NPtr {
			get {
				return mFont;
			}
		}
		#endregion
		#region Interface Implementation: INPtrCapsuleFactory
		internal struct Factory : INPtrCapsuleFactory<XFont, NFont>
		{
			public XFont New(NFont.XConstruct construct)
			{
				// Each call wraps a new NFont built from construct.Font.
				return new XFont(new NFont(construct.Font));
			}
		}
		#endregion
	}
}
