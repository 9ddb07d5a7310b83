using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Collections.Specialized;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Threading;
using WebAlvetor.ABCpdf14.Internal.FontUtils;
using WebAlvetor.ABCpdf14.Internal.Gecko;

namespace WebAlvetor.ABCpdf13
{
	/// <summary>
	/// The XFont class represents a font, and exposes methods allowing you to
	/// manipulate it.
	/// </summary>
	[Category("Component")]
	[Description("XFont Class.")]
    [DebuggerDisplay("Name = {Name} Family = {FamilyName} Subfamily = {Subfamily}")]
    public partial class XFont : INPtrCapsule<NFont>, IStorableFont
    {
        #region Private Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NFont _font;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StoredFontBase _stored;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] _widths;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int _updateID;

        #endregion

        #region Constructor

        internal XFont(NFont font)
        {
            _font = font;
        }

        #endregion

        #region Utility methods

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static XFont[] _allFonts = new XFont[0];

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ReaderWriterLock _fontLock = new ReaderWriterLock();

		/// <summary>
		/// Find all the fonts currently installed on the system.
		/// </summary>
		[Category("Settings")]
		[Description("Find all the fonts currently installed on the system.")]
		public static XFont[] FindAll()
        {
            // FindAll holds the reader lock while refreshing the cache and copying it, so the
            // snapshot is taken from one consistent array. Callers get their own copy, which means
            // changing the returned array never affects the shared cache.
            _fontLock.AcquireReaderLock(-1);
            try
            {
                UpdateFonts();
                XFont[] copy = new XFont[_allFonts.Length];
                Array.Copy(_allFonts, copy, _allFonts.Length);
                return copy;
            }
            finally
            {
                _fontLock.ReleaseReaderLock();
            }
        }

        private static void UpdateFonts()
        {
            // The refresh is passed the lock and the update id by ref so it can replace _allFonts
            // and record which enumeration it reflects. _updateID is static, so every XFont shares
            // a single installed-font cache.
            XUtils.UpdateAllFonts<XFont, Factory>(_fontLock, ref _updateID, ref _allFonts);
        }

        /// <summary>
        /// The factory builds XFont wrappers around native fonts. Public fonts, or any font built
        /// without a share, get a new wrapper every time. Private fonts are looked up in the
        /// share's FontMap first, so each native font maps to a single XFont per share.
        /// </summary>
        internal struct Factory : INPtrCapsuleFactory<XFont, NFont>
        {
            public FontShare<XFont> FontShare;
            public FontShare<XFont>.StoredFont StoredFont;
            public bool PrivateOnly;
            public Factory(FontShare<XFont> share, bool privateOnly = false)
            {
                StoredFont = null;
                FontShare = share;
                PrivateOnly = privateOnly;
            }
            /// <summary>
            /// Building from a stored font always means private-only, and new wrappers are tagged
            /// with that stored font so IsPrivate reports true for them.
            /// </summary>
            public Factory(FontShare<XFont>.StoredFont stored)
            {
                FontShare = stored.FontShare;
                StoredFont = stored;
                PrivateOnly = true;
            }
            public XFont New(NFont.XConstruct construct)
            {
                var font = new NFont(construct.Font);
                // Only private fonts that have a share are deduplicated. Every other font gets a
                // fresh wrapper without a StoredFont.
                if (!construct.IsPrivate || FontShare == null)
                    return new XFont(font);
                if (FontShare.FontMap == null || !FontShare.FontMap.TryGetValue(font, out var shared))
                {
                    // FontMap is created lazily the first time a private font is mapped, so a
                    // share with no private fonts never allocates one.
                    if (FontShare.FontMap == null)
                        FontShare.FontMap = new Dictionary<NFont, XFont>();
                    // The stored reference is attached here, at creation, so the wrapper is never
                    // seen in the map without its owning list.
                    shared = new XFont(font)
                    {
                        _stored = this.StoredFont,
                    };
                    FontShare.FontMap.Add(font, shared);
                }
                return shared;
            }
        }

		/// <summary>
		/// Find all fonts belonging to a particular family.
		/// </summary>
		[Category("Settings")]
		[Description("Find all fonts belonging to a particular family.")]
		public static XFont[] FindFamily(string family)
        {
            // Default factory and access arguments mean the search runs over installed fonts, with
            // no private share attached.
            return NFont.FindFamily<XFont, Factory>(default, default, family);
        }

        /// <summary>
        /// Find the names of all font families.
        /// </summary>
        [Category("Settings")]
        [Description("Find the names of all font families.")]
        public static string[] FindFamilyNames()
        {
            _fontLock.AcquireReaderLock(-1);
            try
            {
                UpdateFonts();
                // Several faces usually share a family, so a set removes duplicates. For example,
                // Regular, Bold and Italic of one family give a single name. The order of the
                // result is not defined.
                var set = new HashSet<string>();
                for (var ii = 0; ii < _allFonts.Length; ii++)
                    set.Add(_allFonts[ii].FamilyName);
                var names = new string[set.Count];
                set.CopyTo(names);
                return names;
            }
            finally
            {
                _fontLock.ReleaseReaderLock();
            }
        }

		/// <summary>
		/// Find all fonts with a given name.
		/// </summary>
		[Category("Settings")]
		[Description("Find all fonts with a given name.")]
		public static XFont[] FindByName(string name)
        {
            return NFont.FindName<XFont, Factory>(default, default, name);
        }

		/// <summary>
		/// Find a font from a specific family, with a given style.
		/// </summary>
		/// <param name="fonts">A list of fonts to search. Often the list returned by FindFamily.</param>
		/// <param name="weight">Target weight to search for.</param>
		/// <param name="weightTolerance">How near to the ideal weight must a font measure?</param>
		/// <param name="italic">Is an italic font required?</param>
		/// <returns>Returns the matching font, or null if none is found.</returns>
		[Category("Settings")]
		[Description("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(IEnumerable<XFont> fonts, int weight, int weightTolerance, bool italic)
        {
            // A weightTolerance of 0 asks for an exact weight match. A null result means nothing
            // in the list matched.
            return XUtils.FindFontByStyle(fonts, weight, weightTolerance, italic);
        }

        /// <summary>
        /// Find a font from a specific family, with a given style.
        /// </summary>
        [Category("Settings")]
        [Description("Find a font from a specific family, with a given style.")]
        public static XFont FindByStyle(string family, FontWeight weight, bool italic)
        {
            // The enum values are CSS-style weights, so Bold is passed on as 700.
            return FindByStyle(family, (int)weight, italic);
        }

        /// <summary>
        /// Find a font from a specific family, with a given style.
        /// </summary>
        [Category("Settings")]
        [Description("Find a font from a specific family, with a given style.")]
        public static XFont FindByStyle(string family, int weight, bool italic)
        {
            // This overload searches the whole family with zero tolerance. An empty or unknown
            // family therefore gives null.
            return FindByStyle(FindFamily(family), weight, 0, italic);
        }

        #endregion

        #region Public Instance Methods

        /// <summary>
        /// Return text width in thousandths of a unit.
        /// </summary>
        [Category("Settings")]
        [Description("Return text width in thousandths of a unit.")]
        public int TextWidth(string text)
        {
            return _font.TextWidth(text);
        }

        #endregion

        #region Special Internal Methods

        /// <summary>
        /// A font is private exactly when it belongs to a stored list. Installed fonts have no
        /// _stored.
        /// </summary>
        internal bool IsPrivate { get { return _stored != null; } }
        /// <summary>
        /// Disposal is marked by swapping _stored for a shared sentinel. A disposed font therefore
        /// still counts as private.
        /// </summary>
        internal bool IsDisposed { get { return _stored == StoredFontBase.DisposedFont; } }

        #endregion

        /// <summary>
        /// The complete set of names by which this font is known.
        /// </summary>
        [Category("Settings")]
		[Description("The complete set of names by which this font is known.")]
		public StringCollection Names { get { return _font.Names; } }

		/// <summary>
		/// The weight of the font (which can be compared against the FontWeight enumeration).
		/// </summary>
		[Category("Settings")]
		[Description("The weight of the font (which can be compared against the FontWeight enumeration).")]
		public int Weight { get { return _font.Weight; } }

        /// <summary>
        /// Whether the font is in an italic style.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is in an italic style.")]
        public bool Italic { get { return _font.Italic; } }

        /// <summary>
        /// Whether the font is in a fixed pitch (rather than proportional) style.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is in a fixed pitch (rather than proportional) style.")]
        public bool FixedPitch { get { return _font.FixedPitch; } }

        /// <summary>
        /// Whether the font is in a script style.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is in a script style.")]
        public bool Script { get { return _font.Script; } }

        /// <summary>
        /// Whether the font is in a serif style.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is in a serif style.")]
        public bool Serif { get { return _font.Serif; } }

        /// <summary>
        /// Whether the font contains symbolic rather than Unicode glyphs.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font contains symbolic rather than Unicode glyphs.")]
        public bool Symbolic { get { return _font.Symbolic; } }

		/// <summary>
		/// The complete, hopefully unique, human readable name of the font.
		/// </summary>
		[Category("Settings")]
		[Description("The complete, hopefully unique, human readable name of the font.")]
		public string Name { get { return _font.Name; } }

		/// <summary>
		/// The name of the family to which the font belongs.
		/// </summary>
		[Category("Settings")]
		[Description("The name of the family to which the font belongs.")]
		public string FamilyName { get { return _font.FamilyName; } }

		/// <summary>
		/// The name the font will be known by on a PostScript printer.
		/// </summary>
		[Category("Settings")]
		[Description("The name the font will be known by on a PostScript printer.")]
		public string PostScriptName { get { return _font.PostScriptName; } }

		/// <summary>
		/// The baseline of the font in thousandths of a unit.
		/// </summary>
		[Category("Settings")]
		[Description("The baseline of the font in thousandths of a unit.")]
		public int Baseline { get { return _font.Baseline; } }

		/// <summary>
		/// Whether the licensing rights in the font indicate that it may be embedded.
		/// TrueType and OpenType fonts contain licensing rights flags. If this property
		/// is true it indicates that either the editable embedding or bitmap embedding flags are true.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the licensing rights in the font indicate that it may be embedded. TrueType and OpenType fonts contain licensing rights flags. If this property is true it indicates that either the editable embedding or bitmap embedding flags are true.")]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool Embeddable { get { return _font.Embeddable; } }

		/// <summary>
		/// The paths to the files that contain the font definition.
		/// Most fonts are contained in only one font file, however PostScript fonts can consist of both a PFM and PFB file.
		/// If there is no font file this property may be null.
		/// </summary>
		[Category("Settings")]
		[Description("The paths to the files that contain the font definition. Most fonts are contained in only one font file, however PostScript fonts can consist of both a PFM and PFB file. If there is no font file this property may be null.")]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string[] Paths
        {
            get
            {
                string strings = _font.GetOptionString(XMethod.Paths, 0);
                // The native layer returns all paths as one escaped string, which is split here on
                // a separator.
                return Utilities.UnescapeStringToStringArray(strings, am.bkj(1512994191));
            }
        }

        /// <summary>
        /// The character widths in thousandths of a unit for all the characters in the font.
        /// </summary>
        [Category("Settings")]
        [Description("The character widths in thousandths of a unit for all the characters in the font.")]
        public int[] Widths
        {
            get
            {
                // Widths are parsed once and cached for the life of this wrapper. The same array
                // is returned every time, so callers must not change it.
                if (_widths == null)
                {
                    string widths = _font.GetOptionString(XMethod.Widths, 0);
                    _widths = Utilities.StringToIntArray(widths);
                }
                return _widths;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal System.Collections.Generic.IList<LanguageType> SupportedDoubleByteLanguages
        {
            get
            {
                string langs = _font.GetOptionString(XMethod.DoubleByteLangs, 0);
                // Null from the native layer means no double-byte language data, which is
                // different from an empty list.
                if (langs == null) return null;
                var list = new List<LanguageType>();
                foreach (var item in XUtils.StringToLanguages(langs))
                {
                    var lang = (LanguageType)item;
                    list.Add(lang);
                }
                return list;
            }
        }

        /// <summary>
        /// Unloads a font so that it is no longer available.
        /// </summary>
        [Category("Settings")]
        [Description("Unloads a font so that it is no longer available.")]
        public void Unload()
        {
            // The int result is ignored because the call is made only for its side effect of
            // unloading the font.
            _font.GetOptionInt(XMethod.UnloadFont, 0);
        }

        #region IStorableFont

        /// <summary>
        /// These members let the shared store code reach the native handle and reattach or clear
        /// the stored list without making them public.
        /// </summary>
        NFont INPtrCapsule<NFont>.NPtr { get { return _font; } }
        StoredFontBase IStorableFont.Stored { get { return _stored; } set { _stored = value; } }

        #endregion // IStorableFont

        #region PublicTypes

        /// <summary>
        /// Options used to specify a font weight.
        /// </summary>
        public enum FontWeight
        {
            /// <summary>
            /// Don't mind what weight the font is.
            /// </summary>
            DontCare = 0,
            /// <summary>
            /// Light weight fonts.
            /// </summary>
            Thin = 100,
            /// <summary>
            /// Very light weight fonts.
            /// </summary>
            ExtraLight = 200,
            /// <summary>
            /// Light weight fonts.
            /// </summary>
            Light = 300,
            /// <summary>
            /// "Normal" weight fonts.
            /// </summary>
            Normal = 400,
            /// <summary>
            /// "Medium" weight fonts.
            /// </summary>
            Medium = 500,
            /// <summary>
            /// "SemiBold" weight fonts.
            /// </summary>
            SemiBold = 600,
            /// <summary>
            /// Bold weight fonts.
            /// </summary>
            Bold = 700,
            /// <summary>
            /// Very bold weight fonts.
            /// </summary>
            ExtraBold = 800,
            /// <summary>
            /// Heavy weight fonts.
            /// </summary>
            Heavy = 900
        }

        #endregion
    }
}
