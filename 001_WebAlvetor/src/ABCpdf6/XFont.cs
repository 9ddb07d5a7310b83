using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6
{
    #region XFont

    /// <summary>
    /// A class describing a font.
    /// </summary>
    [Category("Component")]
    [Description("XFont Class.")]
    public class XFont : INPtrCapsule<NFont>
    {

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf14.Internal.NFont mFont;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static int mFontCount;

        /// <summary>
        /// This wraps a native font handle. The class has no Dispose, so the wrapper does not
        /// release the handle.
        /// </summary>
        internal XFont(WebAlvetor.ABCpdf14.Internal.NFont font)
        {
            mFont = font;
        }
    
        #region statics

        /// <summary>
        /// The font weights defined by Windows GDI.
        /// </summary>
        public enum FontWeight
        {
            /// <summary>
            /// Don't care.
            /// </summary>
            DontCare	        = 0,
            /// <summary>
            /// Thin.
            /// </summary>
            Thin                = 100,
            /// <summary>
            /// ExtraLight.
            /// </summary>
            ExtraLight          = 200,
            /// <summary>
            /// Light.
            /// </summary>
            Light               = 300,
            /// <summary>
            /// Normal (400)
            /// </summary>
            Normal              = 400,
            /// <summary>
            /// Medium
            /// </summary>
            Medium              = 500,
            /// <summary>
            /// SemiBold
            /// </summary>
            SemiBold            = 600,
            /// <summary>
            /// Bold (700)
            /// </summary>
            Bold                = 700,
            /// <summary>
            /// ExtraBold
            /// </summary>
            ExtraBold           = 800,
            /// <summary>
            /// Heavy (900)
            /// </summary>
            Heavy               = 900,
        }
    
        /// <summary>
        /// This is a shared cache of every installed font. It starts empty and is refreshed inside
        /// FindAll under mLock.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static XFont[] mFonts = new XFont[] {};
        /// <summary>
        /// Readers hold the read lock. UpdateAllFonts receives the lock so it can upgrade to write
        /// access when it rebuilds the cache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly System.Threading.ReaderWriterLock mLock = new System.Threading.ReaderWriterLock();

        /// <summary>
        /// Find all the fonts currently installed on the system.
        /// </summary>
        /// 
        [Category("Settings")]
        [Description("Find all the fonts currently installed on the system.")]
        public static XFont[] FindAll()
        {
            mLock.AcquireReaderLock(System.Threading.Timeout.Infinite);
            try
            {
		        // mFontCount and mFonts are passed by ref so that the update can replace the
		        // cached array and count when the installed fonts change.
		        ABCpdf14.Internal.XUtils.UpdateAllFonts<XFont, Factory>(mLock, ref mFontCount, ref mFonts);
            
		        // A copy is returned so callers cannot change the shared cache array. The XFont
		        // instances themselves are still shared.
		        XFont[] ret = new XFont[mFonts.Length];
		        System.Array.Copy(mFonts, ret, mFonts.Length);
            
		        return ret;
            }
            finally
            {
                mLock.ReleaseReaderLock();
            }
        }
    
        /// <summary>
        /// Find all fonts belonging to a particular family.
        /// </summary>
        /// 
        [Category("Settings")]
        [Description("Find all fonts belonging to a particular family.")]
        public static XFont[] FindFamily(string family)
        {
            // This goes through a new font store on every call and does not use the cached FindAll
            // list or its lock.
            return NFont.FindFamily<XFont, Factory>(new NFontStore(), new Factory(), family);
        }

        internal struct Factory : INPtrCapsuleFactory<XFont, NFont>
        {
            public XFont New(NFont.XConstruct construct)
            {
                // Used by both font lookups to wrap each native font into an XFont.
                return new XFont(new WebAlvetor.ABCpdf14.Internal.NFont(construct.Font));
            }
        }

        #endregion

        #region Properties & Rest

        /// <summary>
        /// Complete set of names by which this font is known.
        /// </summary>
        /// 
        [Category("Settings")]
        [Description("The complete set of names by which this font is known.")]
        public System.Collections.Specialized.StringCollection Names
        {
            get { return mFont.Names; }
        }

        /// <summary>
        /// Font weight.
        /// </summary>
        /// <remarks>
        /// Ordinary fonts tend have a weight of 400 whilst heavy ones have a weight of about 800.
        /// </remarks>
        [Category("Settings")]
        [Description("The weight of the font (which can be compared against the FontWeight enumeration).")]
        public int Weight
        {
            get { return mFont.Weight; }
        }

        /// <summary>
        /// Font is italic, oblique or backslanted.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is in an italic style.")]
        public bool Italic
        {
            get { return mFont.Italic; }
        }

        /// <summary>
        /// Font is fixed pitch (rather than proportional).
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is in a fixed pitch (rather than proportional) style.")]
        public bool FixedPitch
        {
            get { return mFont.FixedPitch; }
        }

        /// <summary>
        /// Font is a script font.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is in a script style.")]
        public bool Script
        {
            get { return mFont.Script; }
        }

        /// <summary>
        /// Font is a serif font.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is in a serif style.")]
        public bool Serif
        {
            get { return mFont.Serif; }
        }

        /// <summary>
        /// A name for this font.
        /// </summary>
        [Category("Settings")]
        [Description("The complete, hopefully unique, human readable name of the font.")]
        public string Name
        {
            get { return mFont.Name; }
        }

        /// <summary>
        /// The family to which this font belongs.
        /// </summary>
        [Category("Settings")]
        [Description("The name of the family to which the font belongs.")]
        public string FamilyName
        {
            get { return mFont.FamilyName; }
        }

        /// <summary>
        /// The PostScript font name.
        /// </summary>
        [Category("Settings")]
        [Description("The name the font will be known by on a PostScript printer.")]
        public string PostScriptName
        {
            get { return mFont.PostScriptName; }
        }

        /// <summary>
        /// This is an explicit interface implementation, so the raw native handle is reachable only
        /// through INPtrCapsule and not from the public API.
        /// </summary>
        NFont INPtrCapsule<NFont>.NPtr
        {
            get { return mFont; }
        }

        #endregion
    }

    #endregion
}
