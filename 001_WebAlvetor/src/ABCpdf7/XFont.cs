/*
 * Exposes installed fonts as XFont objects, thin wrappers whose properties and TextWidth all
 * forward to a held NFont. FindAll serves fonts from a static array shared by all callers,
 * refreshed through XUtils.UpdateAllFonts under a reader-writer lock and a version counter, and
 * hands out a copy. FindFamily and FindByName query NFont directly. The nested Factory turns each
 * NFont construction record into a new XFont.
 */
namespace WebAlvetor.ABCpdf7 {

	using System;
	using System.ComponentModel;
	using System.Collections.Specialized;
	using System.Threading;

	using am = WebAlvetor.ABCpdf14.Internal.Delegates;
	using WebAlvetor.ABCpdf14.Internal;

	/// <summary>
	/// XFont Class.
	/// </summary>
	[Category("Component"), Description("XFont Class.")]
	public class XFont : INPtrCapsule<NFont> {
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		NFont mFont;

		/// <summary>
		/// Passed by reference to XUtils.UpdateAllFonts together with sFonts; within this class it
		/// is only touched through that call in FindAll.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		static int sFontsVersion;
		internal XFont( NFont font ){
			mFont = font;
			}

		/// <summary>
		/// Weight of Fonts.
		/// </summary>
		public enum FontWeight {
			/// <summary>
			/// Should match anything.
			/// </summary>
			DontCare = 0,
			/// <summary>
			/// Thin.
			/// </summary>
			Thin = 100,
			/// <summary>
			/// Extra Light.
			/// </summary>
			ExtraLight = 200,
			/// <summary>
			/// Light.
			/// </summary>
			Light = 300,
			/// <summary>
			/// Normal.
			/// </summary>
			Normal = 400,
			/// <summary>
			/// Medium.
			/// </summary>
			Medium = 500,
			/// <summary>
			/// Semi Bold.
			/// </summary>
			SemiBold = 600,
			/// <summary>
			/// Bold.
			/// </summary>
			Bold = 700,
			/// <summary>
			/// Extra Bold.
			/// </summary>
			ExtraBold = 800,
			/// <summary>
			/// Heavy.
			/// </summary>
			Heavy = 900
			}

		/// <summary>
		/// Shared font cache, starting empty; FindAll passes it by reference so
		/// XUtils.UpdateAllFonts may replace it, and never returns this array itself.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		static XFont[] sFonts = new XFont[ 0 ];

		/// <summary>
		/// Guards sFonts and sFontsVersion; FindAll holds a reader lock and also hands the lock to
		/// XUtils.UpdateAllFonts.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		static readonly ReaderWriterLock sFontsLock = new ReaderWriterLock();

		[Category("Settings"), Description("Find all the fonts currently installed on the system.")]
		public static XFont[] FindAll() {
			// A timeout of -1 waits indefinitely for the reader lock.
			sFontsLock.AcquireReaderLock( -1 );
			try {
				XUtils.UpdateAllFonts< XFont, Factory >( sFontsLock, ref sFontsVersion, ref sFonts );
				// Returning a copy means a caller writing into the result cannot alter the shared
				// cache that other callers see.
				XFont[] out_ = new XFont[ sFonts.Length ];
				System.Array.Copy( sFonts, out_, sFonts.Length );
				return out_;
				}
			finally {
				// Released in finally so an exception from the update or the copy does not leave
				// the reader lock held.
				sFontsLock.ReleaseReaderLock();
				}
			}

		[Category("Settings"), Description("Find all fonts belonging to a particular family.")]
		public static XFont[] FindFamily( string family ) {
			// The default store and default Factory are handed to NFont, which uses the factory to
			// wrap each match as an XFont; this path does not use the sFonts cache.
			return NFont.FindFamily< XFont, Factory >( default( NFontStore ), default( Factory ), family );
			}

		[Category("Settings"), Description("Find all fonts with a given name.")]
		public static XFont[] FindByName( string name ) {
			return NFont.FindName< XFont, Factory >( default( NFontStore ), default( Factory ), name );
			}

		[Category("Settings"), Description("Return text width in TBD.")]
		public int TextWidth( string text ) {
			return mFont.TextWidth( text );
			}

		[Category("Settings"), Description("The complete set of names by which this font is known.")]
		public StringCollection Names { get {
			return mFont.Names;
			} }

		[Category("Settings"), Description("The weight of the font (which can be compared against the FontWeight enumeration).")]
		public int Weight { get {
			return mFont.Weight;
			} }

		[Category("Settings"), Description("Whether the font is in an italic style.")]
		public bool Italic { get {
			return mFont.Italic;
			} }

		[Category("Settings"), Description("Whether the font is in a fixed pitch (rather than proportional) style.")]
		public bool FixedPitch { get {
			return mFont.FixedPitch;
			} }

		[Category("Settings"), Description("Whether the font is in a script style.")]
		public bool Script { get {
			return mFont.Script;
			} }

		[Category("Settings"), Description("Whether the font is in a serif style.")]
		public bool Serif { get {
			return mFont.Serif;
			} }

		[Category("Settings"), Description("The complete, hopefully unique, human readable name of the font.")]
		public string Name { get {
			return mFont.Name;
			} }

		[Category("Settings"), Description("The name of the family to which the font belongs.")]
		public string FamilyName { get {
			return mFont.FamilyName;
			} }

		[Category("Settings"), Description("The name the font will be known by on a PostScript printer.")]
		public string PostScriptName { get {
			return mFont.PostScriptName;
			} }

		NFont INPtrCapsule<NFont>.NPtr { get { return mFont; } }

		/// <summary>
		/// Being a struct, default(Factory) in FindFamily and FindByName is a usable instance with
		/// no allocation.
		/// </summary>
		internal struct Factory : INPtrCapsuleFactory< XFont, NFont > {
			public XFont New( NFont.XConstruct construct ) {
				return new XFont( new NFont( construct.Font ) );
				}
			}
		}
	}
