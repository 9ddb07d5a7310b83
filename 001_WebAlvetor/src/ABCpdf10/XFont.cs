/*
 * Wraps native font handles and answers system font queries. FindAll and FindFamilyNames work from
 * a static cached array that is refreshed through UpdateAll while a reader lock is held.
 * FindFamily and FindByName instead query a newly created NFontStore on each call. The nested
 * Factory struct is the generic type argument these queries use to wrap each found native font in
 * an XFont. Instance members pass straight through to the NFont handle, except Widths, which is
 * parsed once and cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Assembly;

namespace WebAlvetor.ABCpdf10
{
    [Category("Component")]
    [Description("XFont Class.")]
    [System.Diagnostics.DebuggerDisplay("Name = {Name} Family = {FamilyName} Subfamily = {Subfamily}")]
    public class XFont : INPtrCapsule<NFont>
    {
    #region Creation / Destruction
        internal XFont(NFont font) {
            mFont = font;
        }
    #endregion
    #region Static
        [Category("Settings")]
        [Description("Find all the fonts currently installed on the system.")]
        public static XFont[] FindAll() {
            // The reader lock is held across the refresh and the copy, so the array being copied
            // is the same one UpdateAll has just brought up to date.
            mSync.AcquireReaderLock(Timeout.Infinite);
            try {
                UpdateAll();
                XFont[] result = new XFont[mAll.Length];
                // Returns a copy, so callers can reorder or clear the result without changing the
                // shared cache.
                Array.Copy(mAll, result, mAll.Length);
                return result;
            }
            finally { mSync.ReleaseReaderLock(); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static XFont[] mAll = new XFont[0];
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ReaderWriterLock mSync = new ReaderWriterLock();

        /// <summary>
        /// Called only while a reader lock on mSync is held. It passes the lock, the change counter
        /// mFontChanged and the cache mAll by reference, so the cached array can be swapped for a
        /// new one.
        /// </summary>
        private static void UpdateAll() {
            XUtils.UpdateAllFonts<XFont, Factory>(mSync, ref mFontChanged, ref mAll);
        }

        [Category("Settings")]
        [Description("Find all fonts belonging to a particular family.")]
        public static XFont[] FindFamily(String family) {
            // Skips the static cache and mSync: each call builds a new NFontStore and searches it
            // directly.
            return NFont.FindFamily<XFont, Factory>(new NFontStore(), new Factory(), family);
        }

        [Category("Settings")]
        [Description("Find the names of all font families.")]
        public static String[] FindFamilyNames() {
            String[] result;
            mSync.AcquireReaderLock(Timeout.Infinite);
            try
            {
                UpdateAll();
                // Several faces such as regular, bold and italic share one family, so the HashSet
                // keeps each family name once. The order of the returned array is not defined.
                HashSet<String> allfamilies = new HashSet<String>();
                for (int n = 0; n < mAll.Length; n++) allfamilies.Add(mAll[n].FamilyName);
                result = new string[allfamilies.Count];
                allfamilies.CopyTo(result);
            }
            finally { mSync.ReleaseReaderLock(); }
            return result;
        }

        [Category("Settings")]
        [Description("Find all fonts with a given name.")]
        public static XFont[] FindByName(String name) {
            return NFont.FindName<XFont, Factory>(new NFontStore(), new Factory(), name);
        }

        [Category("Settings")]
        [Description("Find a font from a specific family, with a given style.")]
        public static XFont FindByStyle(IEnumerable<XFont> fonts, Int32 weight, Int32 weightTolerance, Boolean italic) {
            return XUtils.FindFontByStyle(fonts, weight, weightTolerance, italic);
        }

        [Category("Settings")]
        [Description("Find a font from a specific family, with a given style.")]
        public static XFont FindByStyle(String family, XFont.FontWeight weight, Boolean italic) {
            // Converts the enum to its numeric weight, for example Bold becomes 700.
            return FindByStyle(family, (int)weight, italic);
        }

        [Category("Settings")]
        [Description("Find a font from a specific family, with a given style.")]
        public static XFont FindByStyle(String family, Int32 weight, Boolean italic) {
            // Passes a tolerance of 0, so only the requested weight is acceptable, and the fonts
            // come from a fresh family search.
            return FindByStyle(XFont.FindFamily(family), weight, 0, italic);
        }

        /// <summary>
        /// Values follow the usual 100–900 weight scale, with DontCare as 0.
        /// </summary>
        public enum FontWeight {
            DontCare    = 0,
            Thin        = 100,
            ExtraLight  = 200,
            Light       = 300,
            Normal      = 400,
            Medium      = 500,
            SemiBold    = 600,
            Bold        = 700,
            ExtraBold   = 800,
            Heavy       = 900
        }
    #endregion
    #region Methods
        [Category("Settings")]
        [Description("Return text width in thousandths of a unit.")]
        public int TextWidth(String text) {
            return mFont.TextWidth(text);
        }
    #endregion
    #region Properties
        [Category("Settings")]
        [Description("The complete set of names by which this font is known.")]
        public StringCollection Names { get { return mFont.Names; } }

        [Category("Settings")]
        [Description("The weight of the font (which can be compared against the FontWeight enumeration).")]
        public Int32 Weight { get { return mFont.Weight; } }

        [Category("Settings")]
        [Description("Whether the font is in an italic style.")]
        public Boolean Italic { get { return mFont.Italic; } }

        [Category("Settings")]
        [Description("Whether the font is in a fixed pitch (rather than proportional) style.")]
        public Boolean FixedPitch { get { return mFont.FixedPitch; } }

        [Category("Settings")]
        [Description("Whether the font is in a script style.")]
        public Boolean Script { get { return mFont.Script; } }

        [Category("Settings")]
        [Description("Whether the font is in a serif style.")]
        public Boolean Serif { get { return mFont.Serif; } }

        [Category("Settings")]
        [Description("The complete, hopefully unique, human readable name of the font.")]
        public String Name { get { return mFont.Name; } }

        [Category("Settings")]
        [Description("The name of the family to which the font belongs.")]
        public String FamilyName { get { return mFont.FamilyName; } }

        [Category("Settings")]
        [Description("The name the font will be known by on a PostScript printer.")]
        public String PostScriptName { get { return mFont.PostScriptName; } }

        [Category("Settings")]
        [Description("The baseline of the font in thousandths of a unit.")]
        public Int32 Baseline { get { return mFont.Baseline; } }

        [Category("Settings")]
        [Description("The character widths in thousandths of a unit for all the characters in the font.")]
        public Int32[] Widths
        {
            get
            {
                // Parsed from the handle's option string on first access and cached. Later calls
                // return the same array instance, so changing its elements changes what later
                // callers see.
                if (mWidths == null) {
                    String str = mFont.GetOptionString(XMethod.Widths, 0);
                    mWidths = Utilities.StringToIntArray(str);
                }
                return mWidths;
            }
        }

        internal IList<LanguageType> SupportedDoubleByteLanguages
        {
            get
            {
                // Not cached: each access reads the option string again. A null string gives null
                // rather than an empty list.
                String str = mFont.GetOptionString(XMethod.DoubleByteLangs, 0);
                if (str == null) return null;
                List<LanguageType> result = new List<LanguageType>();
                foreach (WebAlvetor.ABCpdf14.LanguageType l in XUtils.StringToLanguages(str)) {
                    // Converts each value from the ABCpdf14 enum to this namespace's LanguageType
                    // by casting, so the two enums are matched by numeric value.
                    LanguageType lt = (LanguageType)l;
                    result.Add(lt);
                }
                return result;
            }
        }
    #endregion
        #region Native
        [Category("Settings")]
        [Description("Unloads a font so that it is no longer available.")]
        public void Unload() {
            // The unload is requested through the integer option call, and its returned value is
            // ignored.
            mFont.GetOptionInt(XMethod.UnloadFont, 0);
        }
    #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NFont mFont;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32[] mWidths;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Int32 mFontChanged;

        /// <summary>
        /// Implemented explicitly, so the native handle is reachable only through the capsule
        /// interface and not from XFont's public surface.
        /// </summary>
        NFont INPtrCapsule<NFont>.NPtr { get { return mFont; } }

        internal struct Factory : INPtrCapsuleFactory<XFont, NFont>
        {
            public XFont New(NFont.XConstruct construct) {
                // Wraps construct.Font in a new NFont before building the XFont. The static
                // finders use this as their generic factory.
                return new XFont(new NFont(construct.Font));
            }
        }
    }
}
