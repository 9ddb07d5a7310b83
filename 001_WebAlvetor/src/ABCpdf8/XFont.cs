using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// Wraps a native NFont. Instances come from the shared installed-font cache or from the family
	/// and name lookups.
	/// </summary>
	[Category("Component"), Description("XFont Class.")] public class XFont : INPtrCapsule<NFont>
	{
		/// <summary>
		/// Weights step by 100. FindByStyle compares weights exactly, so a value such as 450
		/// matches only a font that reports exactly 450.
		/// </summary>
		public enum FontWeight
		{
			/// <summary>
			/// Zero is a value of its own, not a wildcard. FindByStyle matches it only against
			/// fonts whose weight is 0.
			/// </summary>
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

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] readonly NFont mFont;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int[] mWidths;
		/// <summary>
		/// Version of the cached font list. UpdateFonts passes it by ref to XUtils so the cache and
		/// its version change together.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] static int sFontsVersion;
		internal XFont(NFont font) { mFont = font; }
		/// <summary>
		/// Starts empty, so readers under the lock always see a non-null array.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] static XFont[] sFonts = new XFont[0];
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] static readonly ReaderWriterLock sFontsLock = new ReaderWriterLock();

		/// <summary>
		/// Find all the fonts currently installed on the system.
		/// </summary>
		/// <returns>All the fonts on the system.</returns>
		[Category("Settings"), Description("Find all the fonts currently installed on the system.")]
		static public XFont[] FindAll() {
			// A timeout of -1 waits without limit. UpdateFonts is given the same lock and is
			// called while the reader lock is held.
			sFontsLock.AcquireReaderLock(-1);
			try {
				UpdateFonts();
				// Returns a copy so callers cannot change the shared cache that other threads
				// read.
				XFont[] rr = new XFont[sFonts.Length];
				Array.Copy(sFonts, rr, sFonts.Length);
				return rr;
			} finally { sFontsLock.ReleaseReaderLock(); }
		}

		static void UpdateFonts() { XUtils.UpdateAllFonts<XFont, Factory>(sFontsLock, ref sFontsVersion, ref sFonts); }

		/// <summary>
		/// Find all fonts belonging to a particular family.
		/// </summary>
		/// <param name="family">The family name.</param>
		[Category("Settings"), Description("Find all fonts belonging to a particular family.")]
		static public XFont[] FindFamily(string family) { return NFont.FindFamily<XFont, Factory>(default(NFontStore), default(Factory), family); }

		/// <summary>
		/// Find the names of all font families.
		/// </summary>
		[Category("Settings"), Description("Find the names of all font families.")]
		static public string[] FindFamilyNames() {
			HashSet<string> fontFamilies;
			sFontsLock.AcquireReaderLock(-1);
			try {
				UpdateFonts(); 
				fontFamilies = new HashSet<string>();
				// The HashSet removes duplicate family names, since one family usually has several
				// fonts.
				for (int ii = 0; ii < sFonts.Length; ii++) fontFamilies.Add(sFonts[ii].FamilyName);
			} finally { sFontsLock.ReleaseReaderLock(); }
			// The array is built after the lock is released, because it only touches the local
			// set. Its order is whatever the HashSet yields.
			var rr = new string[fontFamilies.Count];
			fontFamilies.CopyTo(rr);
			return rr;
		}

		/// <summary>
		/// Find all fonts with a given name.
		/// </summary>
		/// <param name="name">The font name.</param>
		[Category("Settings"), Description("Find all fonts with a given name.")]
		static public XFont[] FindByName(string name) { return NFont.FindName<XFont, Factory>(default(NFontStore), default(Factory), name); }

		/// <summary>
		/// Find a font from a specific family, with a given style.
		/// </summary>
		/// <param name="family">Font family name.</param>
		/// <param name="weight">Font weight.</param>
		/// <param name="italic">Whether the font is italic.</param>
		/// <returns>The 'best' match for this style, or null.</returns>
		[Category("Settings"), Description("Find a font from a specific family, with a given style.")]
		static public XFont FindByStyle(string family, FontWeight weight, bool italic) { return FindByStyle(family, (int)weight, italic); }

		/// <summary>
		/// Find a font from a specific family, with a given style.
		/// </summary>
		/// <param name="family">Font family name.</param>
		/// <param name="weight">Font weight.</param>
		/// <param name="italic">Whether the font is italic.</param>
		/// <returns>The 'best' match for this style, or null.</returns>
		[Category("Settings"), Description("Find a font from a specific family, with a given style.")]
		static public XFont FindByStyle(string family, int weight, bool italic) {
			// Only fonts with exactly this weight and italic setting qualify. With no match, or an
			// empty family, the result is null.
			XFont rr = null;
			foreach (XFont font in FindFamily(family)) { 
				if (font.Weight == weight && font.Italic == italic) { 
					if (rr == null) { 
						rr = font;
					} else if (rr.IsExotic() && !font.IsExotic()) { 
						rr = font;
					} else if (!rr.IsExotic() && !font.IsExotic() && font.Name.Length < rr.Name.Length) { 
						rr = font;
					}
				}
			}
			return rr;
		}

		/// <summary>
		/// Return text width in thousandths of a unit.
		/// </summary>
		/// <param name="text">The Text.</param>
		/// <returns>The width in thousandths.</returns>
		[Category("Settings"), Description("Return text width in thousandths of a unit.")]
		public int TextWidth(string text) { return mFont.TextWidth(text); }

		/// <summary>
		/// The complete set of names by which this font is known.
		/// </summary>
		[Category("Settings"), Description("The complete set of names by which this font is known.")]
		public StringCollection Names { get { return mFont.Names; } }
		/// <summary>
		/// The weight of the font (which can be compared against the FontWeight enumeration).
		/// </summary>
		[Category("Settings"), Description("The weight of the font (which can be compared against the FontWeight enumeration).")]
		public int Weight { get { return mFont.Weight; } }
		/// <summary>
		/// Whether the font is in an italic style.
		/// </summary>
		[Category("Settings"), Description("Whether the font is in an italic style.")]
		public bool Italic { get { return mFont.Italic; } }
		/// <summary>
		/// Whether the font is in a fixed pitch (rather than proportional) style.
		/// </summary>
		[Category("Settings"), Description("Whether the font is in a fixed pitch (rather than proportional) style.")]
		public bool FixedPitch { get { return mFont.FixedPitch; } }
		/// <summary>
		/// Whether the font is in a script style.
		/// </summary>
		[Category("Settings"), Description("Whether the font is in a script style.")]
		public bool Script { get { return mFont.Script; } }
		/// <summary>
		/// Whether the font is in a serif style.
		/// </summary>
		[Category("Settings"), Description("Whether the font is in a serif style.")]
		public bool Serif { get { return mFont.Serif; } }
		/// <summary>
		/// The complete, hopefully unique, human readable name of the font.
		/// </summary>
		[Category("Settings"), Description("The complete, hopefully unique, human readable name of the font.")]
		public string Name { get { return mFont.Name; } }
		/// <summary>
		/// The name of the family to which the font belongs.
		/// </summary>
		[Category("Settings"), Description("The name of the family to which the font belongs.")]
		public string FamilyName { get { return mFont.FamilyName; } }
		/// <summary>
		/// The name the font will be known by on a PostScript printer.
		/// </summary>
		[Category("Settings"), Description("The name the font will be known by on a PostScript printer.")]
		public string PostScriptName { get { return mFont.PostScriptName; } }
		/// <summary>
		/// The baseline of the font in thousandths of a unit.
		/// </summary>
		[Category("Settings"), Description("The baseline of the font in thousandths of a unit.")]
		public int Baseline { get { return mFont.Baseline; } }
		/// <summary>
		/// The character widths in thousandths of a unit for all the characters in the font.
		/// </summary>
		[Category("Settings"), Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public int[] Widths {
			get {
				// Parsed once and cached per instance. Later calls return the same array, so
				// changes a caller makes to it are seen by every later caller.
				if (mWidths == null) { string ss = mFont.GetOptionString(XMethod.Widths, 0); mWidths = Utilities.StringToIntArray(ss); }
				return mWidths;
			}
		}

		/// <summary>
		/// Unloads a font so that it is no longer available.
		/// </summary>
		[Category("Settings"), Description("Unloads a font so that it is no longer available.")]
		public void Unload() { mFont.GetOptionInt(XMethod.UnloadFont, 0); }

		bool IsExotic() { return mFont.IsExotic; }

		NFont INPtrCapsule<NFont>.NPtr => mFont;

		internal struct Factory : INPtrCapsuleFactory<XFont, NFont>
		{
			/// <summary>
			/// Each construct gets a new NFont and a new wrapper, so lookups return fresh XFont
			/// objects rather than cached ones.
			/// </summary>
			public XFont New(NFont.XConstruct construct) { return new XFont(new NFont(construct.Font)); }
		}
	}
}
