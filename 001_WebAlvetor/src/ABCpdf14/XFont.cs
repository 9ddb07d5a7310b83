using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using aa = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// XFont object represents a platform font. Typically you retrieve a XFont object by using one of the search members for the <see cref="WebAlvetor.ABCpdf14.XFont">XFont</see> class. 
	/// </summary>
	[DebuggerDisplay("Name = {Name} Family = {FamilyName} Subfamily = {Subfamily}")]
	[Category("Component")]
	[Description("XFont Class.")]
	public partial class XFont :
		aa.INPtrCapsule<aa.NFont>,
		aa.FontUtils.IStorableFont
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private aa.NFont _font;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private aa.FontUtils.StoredFontBase _stored;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int[] _widths;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static int _systemFontsVersion;

		internal XFont(aa.NFont font)
		{
			_font = font;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static XFont[] _systemFonts = new XFont[0];

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly System.Threading.ReaderWriterLock _systemFontsLock = new System.Threading.ReaderWriterLock();

		/// <summary>
		/// Find all the fonts currently installed on the system.
		/// </summary>
		[Category("Settings")]
		[Description("Find all the fonts currently installed on the system.")]
		public static XFont[] FindAll()
		{
			// -1 waits with no timeout. The update and the copy happen under one reader lock, and
			// the copy keeps callers from altering the shared array.
			_systemFontsLock.AcquireReaderLock(-1);
			try
			{
				UpdateSystemFonts();
				XFont[] fonts = new XFont[_systemFonts.Length];

				Array.Copy(_systemFonts, fonts, _systemFonts.Length);
				return fonts;

			}
			finally
			{
				_systemFontsLock.ReleaseReaderLock();
			}
		}

		private static void UpdateSystemFonts()
		{
			aa.XUtils.UpdateAllFonts<XFont, Factory>(_systemFontsLock, ref _systemFontsVersion, ref _systemFonts);
		}

		/// <summary>
		/// Find all fonts belonging to a particular family.
		/// </summary>
		[Category("Settings")]
		[Description("Find all fonts belonging to a particular family.")]
		public static XFont[] FindFamily(string family)
		{
			return aa.NFont.FindFamily<XFont, Factory>(default(aa.NFontStore), default(Factory), family);
		}

		/// <summary>
		/// Find all fonts belonging to a particular family.
		/// </summary>
		[Category("Settings")]
		[Description("Find all fonts belonging to a particular family.")]
		public static XFont[] FindFamily(string family, Store store)
		{
			aa.NFontStore nativeStore = (store != null) ? (aa.NFontStore)store.NPtr : default(aa.NFontStore);

			XFont[] fonts = aa.NFont.FindFamily<XFont, Factory>(nativeStore, default(Factory), family);

			// Keeps the store, and with it its native store, from being finalized while the native
			// search still uses the handle.
			GC.KeepAlive(store);
			return fonts;
		}

		/// <summary>
		/// Find the names of all font families.
		/// </summary>
		[Category("Settings")]
		[Description("Find the names of all font families.")]
		public static string[] FindFamilyNames()
		{
			System.Collections.Generic.HashSet<string> names;
			_systemFontsLock.AcquireReaderLock(-1);

			try
			{
				UpdateSystemFonts();
				names = new System.Collections.Generic.HashSet<string>();
				// The set drops family names repeated across styles; the order of the result is
				// not defined.
				for (int i = 0; i < _systemFonts.Length; i++)
				{
					names.Add(_systemFonts[i].FamilyName);
				}
			}
			finally
			{
				_systemFontsLock.ReleaseReaderLock();
			}
			string[] result = new string[names.Count];

			names.CopyTo(result);
			return result;

		}

		/// <summary>
		/// Find the names of all font families.
		/// </summary>
		[Category("Settings")]
		[Description("Find the names of all font families.")]
		public static string[] FindFamilyNames(Store store)
		{
			_systemFontsLock.AcquireReaderLock(-1);

			HashSet<string> hashSet;
			try
			{
				UpdateSystemFonts();
				hashSet = new HashSet<string>();
				if (store != null)
				{
					// Store fonts are refreshed and added first, then system families. The result
					// is the union without duplicates.
					store.UpdateAll();
					XFont[] array = store.GetFonts();
					if (array != null)
					{
						Array.ForEach(array, delegate(XFont item)
						{
							hashSet.Add(item.FamilyName);
						});
					}
				}
				for (int i = 0; i < _systemFonts.Length; i++)
				{
					hashSet.Add(_systemFonts[i].FamilyName);
				}
			}
			finally
			{
				_systemFontsLock.ReleaseReaderLock();
			}
			string[] array2 = new string[hashSet.Count];
			hashSet.CopyTo(array2);
			return array2;
		}

		/// <summary>
		/// Find all fonts with a given name.
		/// </summary>
		[Category("Settings")]
		[Description("Find all fonts with a given name.")]
		public static XFont[] FindByName(string name)
		{
			return aa.NFont.FindName<XFont, Factory>(default(aa.NFontStore), default(Factory), name);
		}

		/// <summary>
		/// Find all fonts with a given name.
		/// </summary>
		[Category("Settings")]
		[Description("Find all fonts with a given name.")]
		public static XFont[] FindByName(string name, Store store)
		{
			aa.NFontStore nativeStore = (store != null) ? (aa.NFontStore)store.NPtr : default(aa.NFontStore);

			XFont[] fonts = aa.NFont.FindName<XFont, Factory>(nativeStore, default(Factory), name);

			GC.KeepAlive(store);
			return fonts;
		}

		/// <summary>
		/// Find a font from a specific family, with a given style.
		/// </summary>
		/// <param name="fonts">List of fonts to search.</param>
		/// <param name="weight">The requested weight.</param>
		/// <param name="weightTolerance">Allows a range of weights to be matched. The default, 0, simply returns the closest weight.</param>
		/// <param name="italic">Whether the font is to be italic.</param>
		[Category("Settings")]
		[Description("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(IEnumerable<XFont> fonts, int weight, int weightTolerance, bool italic)
		{
			return aa.XUtils.FindFontByStyle(fonts, weight, weightTolerance, italic);
		}

		/// <summary>
		/// Find a font from a specific family, with a given style.
		/// </summary>
		/// <param name="family">The font family.</param>
		/// <param name="weight">The requested weight.</param>
		/// <param name="italic">Whether the font is to be italic.</param>
		[Category("Settings")]
		[Description("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(string family, FontWeight weight, bool italic)
		{
			return FindByStyle(family, (int)weight, italic);
		}

		/// <summary>
		/// Find a font from a specific family, with a given style.
		/// </summary>
		/// <param name="family">The font family.</param>
		/// <param name="weight">The requested weight.</param>
		/// <param name="italic">Whether the font is to be italic.</param>
		/// <param name="store">The store in which to search for the family.</param>
		[Category("Settings")]
		[Description("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(string family, FontWeight weight, bool italic, Store store)
		{
			return FindByStyle(family, (int)weight, italic, store);
		}

		/// <summary>
		/// Find a font from a specific family, with a given style.
		/// </summary>
		/// <param name="family">The font family.</param>
		/// <param name="weight">The requested weight.</param>
		/// <param name="italic">Whether the font is to be italic.</param>
		[Category("Settings")]
		[Description("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(string family, int weight, bool italic)
		{
			// A tolerance of 0 returns the closest weight in the family.
			return FindByStyle(FindFamily(family), weight, 0, italic);
		}

		/// <summary>
		/// Find a font from a specific family, with a given style.
		/// </summary>
		/// <param name="family">The font family.</param>
		/// <param name="weight">The requested weight.</param>
		/// <param name="italic">Whether the font is to be italic.</param>
		/// <param name="store">The store in which to search for the family.</param>
		[Category("Settings")]
		[Description("Find a font from a specific family, with a given style.")]
		public static XFont FindByStyle(string family, int weight, bool italic, Store store)
		{
			return FindByStyle(FindFamily(family, store), weight, 0, italic);
		}

		/// <summary>
		/// Return text width in thousandths of a unit.
		/// </summary>
		/// <param name="text">The text to measure.</param>
		[Category("Settings")]
		[Description("Return text width in thousandths of a unit.")]
		public int TextWidth(string text)
		{
			return _font.TextWidth(text);
		}


		/// <summary>
		/// Whether the font is in a font store. It is false if the font is installed on the system.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is in a font store. It is false if the font is installed on the system.")]
		public bool IsPrivate
		{
			get
			{
				return (_stored != null);
			}
		}

		/// <summary>
		/// Whether the font has been disposed of if it is a private font. It is false if the font is installed on the system.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font has been disposed of if it is a private font. It is false if the font is installed on the system.")]
		public bool IsDisposed
		{
			get
			{
				// System fonts have no stored record, so they never report disposed.
				return (_stored == aa.FontUtils.StoredFontBase.DisposedFont);
			}
		}

		/// <summary>
		/// The complete set of names by which this font is known.
		/// </summary>
		[Category("Settings")]
		[Description("The complete set of names by which this font is known.")]
		public StringCollection Names
		{
			get
			{
				return _font.Names;
			}
		}

		/// <summary>
		/// The weight of the font (which can be compared against the FontWeight enumeration).
		/// </summary>
		/// <remarks>
		/// <para>
		/// A list of font weights.
		/// </para>
		/// <list type="table">
		/// <listheader><term>Value</term><description>Description</description></listheader>
		/// <item><term>100</term><description>Thin</description></item>
		/// <item><term>200</term><description>ExtraLight</description></item>
		/// <item><term>300</term><description>Light</description></item>
		/// <item><term>400</term><description>Normal</description></item>
		/// <item><term>500</term><description>Medium</description></item>
		/// <item><term>600</term><description>SemiBold</description></item>
		/// <item><term>700</term><description>Bold</description></item>
		/// <item><term>800</term><description>ExtraBold</description></item>
		/// <item><term>900</term><description>Heavy</description></item>
		/// </list>
		/// </remarks>
		[Category("Settings")]
		[Description("The weight of the font (which can be compared against the FontWeight enumeration).")]
		public int Weight
		{
			get
			{
				return _font.Weight;
			}
		}

		/// <summary>
		/// Whether the font is in an italic style.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is in an italic style.")]
		public bool Italic
		{
			get
			{
				return _font.Italic;
			}
		}

		/// <summary>
		/// Whether the font is in a fixed pitch (rather than proportional) style.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is in a fixed pitch (rather than proportional) style.")]
		public bool FixedPitch
		{
			get
			{
				return _font.FixedPitch;
			}
		}

		/// <summary>
		/// Whether the font is in a script style.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is in a script style.")]
		public bool Script
		{
			get
			{
				return _font.Script;
			}
		}

		/// <summary>
		/// Whether the font is in a serif style.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is in a serif style.")]
		public bool Serif
		{
			get
			{
				return _font.Serif;
			}
		}

		/// <summary>
		/// Whether the font contains symbolic rather than Unicode glyphs.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font contains symbolic rather than Unicode glyphs.")]
		public bool Symbolic
		{
			get
			{
				return _font.Symbolic;
			}
		}

		/// <summary>
		/// The complete, hopefully unique, human readable name of the font.
		/// </summary>
		[Category("Settings")]
		[Description("The complete, hopefully unique, human readable name of the font.")]
		public string Name
		{
			get
			{
				return _font.Name;
			}
		}

		/// <summary>
		/// The name of the family to which the font belongs.
		/// </summary>
		[Category("Settings")]
		[Description("The name of the family to which the font belongs.")]
		public string FamilyName
		{
			get
			{
				return _font.FamilyName;
			}
		}

		/// <summary>
		/// The name the font will be known by on a PostScript printer.
		/// </summary>
		[Category("Settings")]
		[Description("The name the font will be known by on a PostScript printer.")]
		public string PostScriptName
		{
			get
			{
				return _font.PostScriptName;
			}
		}

		/// <summary>
		/// The baseline of the font in thousandths of a unit.
		/// </summary>
		[Category("Settings")]
		[Description("The baseline of the font in thousandths of a unit.")]
		public int Baseline
		{
			get
			{
				return _font.Baseline;
			}
		}

		/// <summary>
		/// Whether the licensing rights in the font indicate that it may be embedded. TrueType and OpenType fonts contain licensing rights flags. If this property is true it indicates that either the editable embedding or bitmap embedding flags are true.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the licensing rights in the font indicate that it may be embedded. TrueType and OpenType fonts contain licensing rights flags. If this property is true it indicates that either the editable embedding or bitmap embedding flags are true.")]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool Embeddable
		{
			get
			{
				return _font.Embeddable;
			}
		}

		/// <summary>
		/// The paths to the files that contain the font definition. Most fonts are contained in only one font file, however PostScript fonts can consist of both a PFM and PFB file. If there is no font file this property may be null.
		/// </summary>
		[Category("Settings")]
		[Description("The paths to the files that contain the font definition. Most fonts are contained in only one font file, however PostScript fonts can consist of both a PFM and PFB file. If there is no font file this property may be null.")]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string[] Paths
		{
			get
			{
				// Native code returns one escaped string with "|" between the paths.
				return aa.Utilities.UnescapeStringToStringArray(_font.GetOptionString(aa.XMethod.Paths, 0), "|");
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
				// Read from native code once and cached; later calls return the same array, not a
				// copy.
				if (_widths == null)
				{
					string text = _font.GetOptionString(aa.XMethod.Widths, 0);
					_widths = aa.Utilities.StringToIntArray(text);
				}
				return _widths;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal System.Collections.Generic.IList<LanguageType> SupportedDoubleByteLanguages
		{
			get
			{
				string text = _font.GetOptionString(aa.XMethod.DoubleByteLangs, 0);
				// Null when native code gives no list; otherwise a new list on each call.
				if (text == null)
				{
					return null;
				}

				System.Collections.Generic.List<LanguageType> languages = new System.Collections.Generic.List<LanguageType>();
				foreach (LanguageType language in aa.XUtils.StringToLanguages(text))
				{
					languages.Add(language);
				}

				return languages;
			}
		}

		/// <summary>
		/// Loads a particular font from file. 
		/// </summary>
		[Category("Settings")]
		[Description("Loads a particular font from file.")]
		public static XFont[] Load(string path)
		{
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("Font file not found.", path);
			}

			// A font already loaded is found by its path and returned without loading it again.
			XFont[] fonts = FindByName(path);
			if (fonts != null && fonts.Length != 0)
			{
				return fonts;
			}

			// Otherwise a temporary document loads the file and the lookup is repeated. AddFont
			// returning 0 means the load failed.
			using (Doc doc = new Doc())
			{
				if (doc.AddFont(path) == 0)
				{
					throw new InvalidDataException("Could not load font");
				}

				return FindByName(path);
			}
		}

		/// <summary>
		/// Unloads a font so that it is no longer available.
		/// </summary>
		[Category("Settings")]
		[Description("Unloads a font so that it is no longer available.")]
		public void Unload()
		{
			_font.GetOptionInt(aa.XMethod.UnloadFont, 0);
		}

		aa.NFont aa.INPtrCapsule<aa.NFont>.NPtr
		{
			get
			{
				return _font;
			}
		}

		aa.FontUtils.StoredFontBase aa.FontUtils.IStorableFont.Stored
		{
			get
			{
				return _stored;
			}
			set
			{
				_stored = value;
			}
		}

		/// <summary>
		/// Turns native construct records into XFont wrappers for the generic native search calls.
		/// </summary>
		internal struct Factory :
			aa.INPtrCapsuleFactory<XFont, aa.NFont>
		{
			public aa.FontUtils.FontShare<XFont> FontShare;

			public aa.FontUtils.FontShare<XFont>.StoredFont StoredFont;

			public bool PrivateOnly;

			public Factory(aa.FontUtils.FontShare<XFont> share, bool privateOnly = false)
			{
				StoredFont = null;
				FontShare = share;
				PrivateOnly = privateOnly;
			}

			/// <summary>
			/// Built from a stored font, the factory takes that font's share and makes private
			/// fonts only.
			/// </summary>
			public Factory(aa.FontUtils.FontShare<XFont>.StoredFont stored)
			{
				FontShare = stored.FontShare;
				StoredFont = stored;
				PrivateOnly = true;
			}

			public XFont New(aa.NFont.XConstruct construct)
			{
				aa.NFont nativeFont = new aa.NFont(construct.Font);
				XFont font;

				// Public fonts, and any font when no share is set, get a new wrapper on every
				// call.
				if (!construct.IsPrivate || FontShare == null)
				{
					return new XFont(nativeFont);

				}
				else if (FontShare.FontMap == null || !FontShare.FontMap.TryGetValue(nativeFont, out font))
				{
					// Private fonts keep one wrapper per native font in the share's map, so
					// repeated lookups return the same XFont. Only a newly made wrapper is given
					// StoredFont.
					if (FontShare.FontMap == null)
					{
						FontShare.FontMap = new Dictionary<aa.NFont, XFont>();
					}

					font = new XFont(nativeFont);
					font._stored = StoredFont;
					FontShare.FontMap.Add(nativeFont, font);

				}
				return font;
			}
		}

		/// <summary>
		/// After Dispose the inner store is null, and IsDisposed then reports true.
		/// </summary>
		public sealed class Store : IDisposable
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private StoreX _store;

			/// <summary>
			/// Initializes a new instance of the XFont.Store class.
			/// </summary>
			public Store()
			{
				_store = new StoreX();
			}

			/// <summary>
			/// Initializes a new instance of the XFont.Store class from another store, using shared objects to reduce overhead.
			/// </summary>
			/// <param name="store">Store to duplicate.</param>
			public Store(Store store)
			{
				_store = new StoreX(store._store);
			}

			/// <summary>
			/// Frees all resources associated with a store.
			/// </summary>
			public void Dispose()
			{
				// A second Dispose does nothing.
				if (_store == null)
				{
					return;
				}

				_store.Dispose(true);
				_store = null;
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal bool IsDisposed
			{
				get
				{
					if (_store == null)
					{
						return true;
					}
					return _store.IsDisposed;
				}
			}

			/// <summary>
			/// Whether the store is a weak reference. If all other references are gone, then it will become disposed. By default this property is false, so that the store retains strong references. A weak reference only holds a reference if other references remain.
			/// </summary>
			public bool IsWeakReference
			{
				get
				{
					return _store.IsWeakReference;
				}
				set
				{
					// Ignored once the store is disposed.
					if (!_store.IsDisposed)
					{
						_store.MakeWeakReference(value);
					}
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal int Count
			{
				get
				{
					return _store.Count;
				}
			}

			/// <summary>
			/// Adds a font to a font store.
			/// </summary>
			/// <param name="path">The absolute path to a font file.</param>
			/// <param name="autoDeleteFile">Whether the store takes responsibility for deleting the file.</param>
			public XFont AddFont(string path, bool autoDeleteFile)
			{
				return _store.AddFont(path, autoDeleteFile);
			}

			/// <summary>
			/// Adds a font to a font store.
			/// </summary>
			/// <param name="font">The XFont object to be added.</param>
			public XFont AddFont(XFont font)
			{
				// The count of added fonts is discarded; the font passed in is returned.
				_store.AddFont(font);
				return font;
			}

			/// <summary>
			/// Adds a file of fonts to a font store.
			/// </summary>
			/// <param name="path">The absolute path to a font file.</param>
			/// <param name="autoDeleteFile">Whether the store takes responsibility for deleting the file.</param>
			public XFont[] AddFonts(string path, bool autoDeleteFile)
			{
				XFont[] fonts;
				_store.AddFont(path, autoDeleteFile, out fonts);
				return fonts;
			}

			/// <summary>
			/// Adds a store of fonts to a font store.
			/// </summary>
			/// <param name="store">The font store to merge with.</param>
			public int AddStore(Store store)
			{
				return _store.AddFonts(store._store);
			}

			/// <summary>
			/// Find all the fonts known to the font store.
			/// </summary>
			public XFont[] FindAll()
			{
				return _store.GetAllFonts();
			}

			internal void MakeWeakReference(bool isWeak = true)
			{
				_store.MakeWeakReference(isWeak);
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal aa.NFontStore NPtr
			{
				get
				{
					return _store.NPtr;
				}
			}

			internal void AddRef()
			{
				_store.AddRef();
			}

			internal bool DecRef(bool canThrow, bool noDispose = false)
			{
				return _store.DecRef(canThrow, noDispose);
			}

			internal void AddActive()
			{
				_store.AddActive();
			}

			internal void DecActive()
			{
				_store.DecActive();
			}

			internal void JoinFileManage(aa.FileKeeper keeper)
			{
				_store.JoinFileManage(keeper);
			}

			internal aa.Gecko.GeckoWorker.ReturnString GetAddFontFromNative()
			{
				return _store.GetAddFontFromNative();
			}

			internal void MergeShare(Store share, bool addShareToStore = false)
			{
				_store.MergeShare(share._store, addShareToStore);
			}

			internal void UpdateAll()
			{
				_store.UpdateAll();
			}

			internal XFont[] GetFonts()
			{
				// Returns the internal array as it is, with no refresh or copy; FindFamilyNames
				// calls UpdateAll first.
				return _store._fonts;
			}
		}

		internal sealed partial class StoreX : aa.FontUtils.FontShare<XFont>
		{
			/// <summary>
			/// A reference count of zero or below is the disposed state. _activeCount is tracked
			/// separately, and reaching zero releases the native callback delegate.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _refCount;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _activeCount;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private aa.NFontStore _nativeStore;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private aa.Gecko.GeckoWorker.ReturnString _addFontFromNative;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private aa.FileKeeper _fileKeeper;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _isWeakReference;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _fontsVersion;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal XFont[] _fonts;

			public StoreX()
			{
				// A new store starts with one reference; DecRef down to zero or Dispose ends it.
				_refCount = 1;
			}

			public StoreX(StoreX store)
			{
				if (store == null)
				{
					throw new ArgumentNullException("store");
				}
				else if (store.IsDisposed)
				{
					throw new ObjectDisposedException("Disposed store");
				}

				// The copy gets a clone of the source's native store. A source without one leaves
				// this store without one until NPtr creates it.
				if (!store._nativeStore.IsNull)
				{
					_nativeStore = store._nativeStore.Clone();
				}

				aa.FontUtils.FontShare<XFont> finalRedirectAndLock = null;
				try
				{
					MergeShare(store, addShareToStore: false);

					aa.NFontStore.Access access = default(aa.NFontStore.Access);
					int num = 0;
					int dummy = 0;
					if (!_nativeStore.IsNull && store._fonts != null && store._fonts.Length != 0)
					{
						access = store._nativeStore.GetAccess(true);

						int version = 0;
						int num2 = aa.NFont.GetCount(access, ref version, ref dummy);
						// The source's cached array is stale once its version no longer matches
						// its native store. It is dropped, so the source rebuilds it on its next
						// UpdateAll.
						if (version != store._fontsVersion)
						{
							store._fonts = null;
						}
						else
						{
							access = _nativeStore.GetAccess(true);
							num = aa.NFont.GetCount(access, ref _fontsVersion, ref dummy);
							// The source array is reused only when the clone reports the same
							// count; otherwise it is rebuilt below from the clone.
							if (num == num2)
							{
								_fonts = store._fonts;
							}
						}
					}

					if (!_nativeStore.IsNull && _fonts == null)
					{
						// Still zero when no count was read from the clone above, so it is read
						// here before building.
						if (_fontsVersion == 0)
						{
							access = _nativeStore.GetAccess(true);
							num = aa.NFont.GetCount(access, ref _fontsVersion, ref dummy);
						}

						if (num > 0)
						{
							// Wrappers are built under the share lock taken here, which the
							// finally block releases.
							finalRedirectAndLock = GetFinalRedirectAndLock(false);
							_fonts = aa.NFont.GetFont<XFont, Factory>(access, new Factory(finalRedirectAndLock, true), null, num);
						}
					}

					if (_fonts != null)
					{
						StoredFont previous = null;

						for (int i = 0; i < _fonts.Length; i++)
						{
							XFont xFont = _fonts[i];
							StoredFont stored = (xFont == null) ? null : ((StoredFont)xFont._stored);

							// Each distinct stored-font record is registered with this share once;
							// repeats next to each other in the array are skipped.
							if (stored != null && stored != previous)
							{
								stored.Mapped.ContainsFontOrAddToStore(ShareId, stored);
								previous = stored;
							}
						}

					}

				}
				catch (System.Exception)
				{
					// A failed copy frees the native clone and whatever was registered so far,
					// then the exception propagates.
					Dispose();
					throw;
				}
				finally
				{
					if (finalRedirectAndLock != null)
					{
						ShortenRedirectionAndUnlock(false, finalRedirectAndLock, true);
					}
				}

				// Set after the lock is released, pointing this share at the last one in the
				// redirect chain.
				if (finalRedirectAndLock != null && finalRedirectAndLock != this)
				{
					RedirectShare = (aa.FontUtils.FontShareConcrete<XFont>)finalRedirectAndLock;
				}

				GC.KeepAlive(store);
				GC.KeepAlive(this);

				// Set only once construction has succeeded. Until then the count is zero, so
				// IsDisposed reads true.
				_refCount = 1;
			}

			~StoreX()
			{
				Dispose(false);
			}

			/// <summary>
			/// Called from Dispose, from DecRef reaching zero, and from the finalizer with
			/// disposing false. A second call finds the native store already null and removes
			/// nothing from the share.
			/// </summary>
			internal void Dispose(bool disposing = true)
			{
				System.Collections.Generic.List<aa.NFont.XConstruct> solelyOwned = null;

				if (!_nativeStore.IsNull)
				{
					// Solely owned fonts have to be read before Delete, because they are removed
					// from the share after the native store is gone.
					solelyOwned = _nativeStore.GetSolelyOwnedFonts();
					_nativeStore.Delete();
					_nativeStore = default(aa.NFontStore);
				}
				_addFontFromNative = null;
				// The file keeper is a managed object, so the finalizer path leaves it alone.
				if (disposing && _fileKeeper != null)
				{
					_fileKeeper.Dispose();
					_fileKeeper = null;
				}
				System.Threading.Interlocked.Exchange(ref _refCount, 0);
				GC.SuppressFinalize(this);

				// Fonts no other store holds are removed from the shared map under the share lock.
				if (solelyOwned != null && solelyOwned.Count > 0)
				{
					aa.FontUtils.FontShare<XFont> finalRedirectAndLock = GetFinalRedirectAndLock(false);

					try
					{
						finalRedirectAndLock.RemoveStore(ShareId, solelyOwned);
					}
					finally
					{
						ShortenRedirectionAndUnlock(false, finalRedirectAndLock, true);
					}

					if (finalRedirectAndLock != this)
					{
						RedirectShare = (aa.FontUtils.FontShareConcrete<XFont>)finalRedirectAndLock;
					}
				}
				GC.KeepAlive(this);
			}

			public bool IsDisposed
			{
				get
				{
					// CompareExchange with equal values serves as an atomic read.
					return System.Threading.Interlocked.CompareExchange(ref _refCount, 0, 0) <= 0;
				}
			}

			public bool IsWeakReference
			{
				get
				{
					return _isWeakReference;
				}
			}

			public bool IsReadOnly
			{
				get
				{
					if (!_nativeStore.IsNull)
					{
						return aa.XUtils.KeepAlive<int>(this, _nativeStore.get_PropInt32(aa.NFontStore.Prop.IsReadOnly, 0)) != 0;
					}
					return false;
				}
				set
				{
					// Clearing read-only on a store with no native store does nothing, so no
					// native store is created for it. Setting it true creates one through NPtr.
					if (value || !_nativeStore.IsNull)
					{
						NPtr.set_PropInt32(aa.NFontStore.Prop.IsReadOnly, 0, value ? 1 : 0);
					}
					GC.KeepAlive(this);
				}
			}

			public int Count
			{
				get
				{
					if (_nativeStore.IsNull)
					{
						return 0;
					}
					// A fresh version variable is passed, so reading the count leaves the cached
					// _fontsVersion untouched.
					int version = 0;
					int dummy = 0;

					int num = aa.NFont.GetCount(_nativeStore.GetAccess(true), ref version, ref dummy);
					GC.KeepAlive(this);
					return num;
				}
			}

			public void MakeWeakReference(bool isWeak = true)
			{
				if (isWeak != _isWeakReference)
				{
					bool flag = false;
					// A weak store gives up the reference it holds on itself; turning strong again
					// takes it back. AddRef throws if the store is already disposed.
					if (!isWeak)
					{
						AddRef();
					}
					else
					{
						flag = DecRef(canThrow: true, noDispose: true);
					}
					// The flag is updated before disposing, so a weak store that dropped its last
					// reference still reports IsWeakReference as true.
					_isWeakReference = isWeak;
					if (flag)
					{
						Dispose();
					}
				}
			}

			internal aa.NFontStore NPtr
			{
				get
				{
					// Created lazily on first use; a disposed store throws instead of getting a
					// new one.
					if (_nativeStore.IsNull)
					{
						if (IsDisposed)
						{
							throw new ObjectDisposedException("Store disposed");
						}

						_nativeStore = aa.NFontStore.New();
					}

					return _nativeStore;
				}
			}

			internal override aa.FileKeeper GetFileKeeper()
			{
				if (_fileKeeper == null)
				{
					_fileKeeper = new aa.FileKeeper();
				}

				return _fileKeeper;
			}

			internal void AddRef()
			{
				int current = _refCount;
				if (current > 0)
				{
					int expected;
					// Increments only while the count is positive, so a store that has reached
					// zero stays disposed. A lost race retries with the value the other thread
					// left.
					do
					{
						expected = current;
						current = System.Threading.Interlocked.CompareExchange(ref _refCount, expected + 1, expected);
					} while (current != expected && current > 0);
				}
				// Reached both when the count was already zero or below and when another thread
				// took it there during the loop.
				if (current <= 0)
				{
					throw new ObjectDisposedException("Store disposed");
				}
			}

			internal bool DecRef(bool canThrow, bool noDispose = false)
			{
				int current = System.Threading.Interlocked.Decrement(ref _refCount);

				if (current <= 0)
				{
					// More releases than references: the count is reset to zero instead of staying
					// negative.
					if (current < 0)
					{
						System.Threading.Interlocked.Exchange(ref _refCount, 0);
						if (canThrow)
						{
							throw new InvalidOperationException("Disposed");
						}

						return false;

					}
					else if (noDispose)
					{
						return true;
					}

					Dispose(true);
				}
				return false;
			}

			internal void AddActive()
			{
				int current = System.Threading.Interlocked.Increment(ref _activeCount);
				if (current <= 0)
				{
					int expected;
					do
					{
						expected = current;
						// An increment that still leaves the count at zero or below means it had
						// already gone negative. It is then pinned to the same fixed negative
						// value DecActive uses, retrying until no other thread changed it in
						// between.
						current = System.Threading.Interlocked.CompareExchange(ref _activeCount, -1073741824, expected);
					} while (current != expected);
				}
			}

			internal void DecActive()
			{
				int current = System.Threading.Interlocked.Decrement(ref _activeCount);

				if (current == 0)
				{
					// The last active user is gone, so the native callback delegate is released;
					// GetAddFontFromNative makes a new one on next use.
					_addFontFromNative = null;

				}
				else if (current < 0)
				{
					int expected;
					do
					{
						expected = current;
						// Below zero is clamped exactly as in AddActive, so unmatched decrements
						// keep the counter at one fixed value rather than drifting further down.
						current = System.Threading.Interlocked.CompareExchange(ref _activeCount, -1073741824, expected);
					} while (current != expected);
				}
			}

			internal void JoinFileManage(aa.FileKeeper keeper)
			{
				if (_fileKeeper == null)
				{
					_fileKeeper = new aa.FileKeeper();
				}

				_fileKeeper.JoinManage(keeper);
			}

			internal aa.Gecko.GeckoWorker.ReturnString GetAddFontFromNative()
			{
				if (_addFontFromNative == null)
				{
					_addFontFromNative = new aa.Gecko.GeckoWorker.ReturnString(AddFontFromNative);
				}
				return _addFontFromNative;
			}

			private void AddFontFromNative(nint result, nint pathPtr, int length)
			{
				// Callback from native code. A negative length reads the string with no length
				// given; a zero pointer gives no path and so no font.
				string path = (pathPtr == System.IntPtr.Zero) ? null : ((length < 0) ? aa.SafeUtils.Marshal_PtrToStringUni(pathPtr) : aa.SafeUtils.Marshal_PtrToStringUni(pathPtr, length));
				XFont font = (path == null) ? null : AddFont(path, false);

				// The result slot is written only when a font was added; otherwise it keeps
				// whatever the caller put there.
				if (font != null)
				{
					aa.SafeUtils.Marshal_WriteIntPtr(result, font._font.P);
				}
			}


			private void KeepFontFiles(string path, XFont font)
			{
				if (_fileKeeper == null)
				{
					_fileKeeper = new aa.FileKeeper();
				}
				_fileKeeper.AddPathNoCanonicalize(path);

				// Type 1 fonts may span several files, so each of their paths is kept too. The
				// main path, already added, is skipped the first time it appears in the list.
				if (font._font.Type == 1)
				{
					string[] paths = font.Paths;
					foreach (string text in paths)
					{
						string fullPath = Path.GetFullPath(text);
						if (path == null || fullPath != path)
						{
							_fileKeeper.AddPathNoCanonicalize(fullPath);
						}
						else
						{
							path = null;
						}
					}
				}
			}

			/// <summary>
			/// Loads the font file through a document whose native font store is this store, then
			/// finds the fonts it gave by their path. The store keeps the files it is to delete.
			/// </summary>
			private XFont AddFontInternal(string path, bool autoDeleteFile, bool wantAll, out XFont[] fonts)
			{
				fonts = null;
				if (!File.Exists(path))
				{
					throw new FileNotFoundException("Font file not found.", path);
				}
				string fullPath = Path.GetFullPath(path);
				using (Doc doc = new Doc())
				{
					// The temporary document loads into this store's native store, with the
					// callback through which native code can add further fonts here.
					doc.mDoc.SetFontStore(NPtr, GetAddFontFromNative());
					if (doc.AddFont(fullPath) == 0)
					{
						throw new InvalidDataException("Could not load font");
					}
				}
				// The lookup runs after the document is disposed, by full path; the first match is
				// the returned font.
				XFont[] found = aa.NFont.FindName<XFont, Factory>(NPtr, default(Factory), fullPath);
				XFont font = found != null && found.Length > 0 ? found[0] : null;
				// Files are kept for deletion only if a font was actually found.
				if (autoDeleteFile && font != null)
				{
					KeepFontFiles(fullPath, font);
				}
				if (wantAll)
				{
					fonts = found;
				}
				return font;
			}

			/// <summary>
			/// Adds a font to a font store.
			/// </summary>
			/// <param name="path">The absolute path to a font file.</param>
			/// <param name="autoDeleteFile">Whether the store takes responsibility for deleting the file.</param>
			public XFont AddFont(string path, bool autoDeleteFile)
			{
				XFont[] fonts;
				return AddFontInternal(path, autoDeleteFile, false, out fonts);
			}

			/// <summary>
			/// Adds a file of fonts to a font store.
			/// </summary>
			/// <param name="path">The absolute path to a font file.</param>
			/// <param name="autoDeleteFile">Whether the store takes responsibility for deleting the file.</param>
			/// <param name="fonts">All the fonts in the file.</param>
			public XFont AddFont(string path, bool autoDeleteFile, out XFont[] fonts)
			{
				return AddFontInternal(path, autoDeleteFile, true, out fonts);
			}

			/// <summary>
			/// Adds a font to a font store.
			/// </summary>
			/// <param name="font">The XFont object to be added.</param>
			public int AddFont(XFont font)
			{
				if (font == null)
				{
					throw new ArgumentNullException("font");
				}
				else if (font.IsDisposed)
				{
					throw new ObjectDisposedException("Font was disposed");
				}
				else if (!font.IsPrivate)
				{
					// System fonts are never added; only fonts that belong to a store can be.
					throw new ArgumentException("Public fonts are shared automatically with private font stores", "font");
				}

				aa.NFontStore nstore = NPtr;
				StoredFont stored = (StoredFont)font._stored;

				aa.FontUtils.FontShare<XFont> finalRedirectAndLock = this;
				aa.FontUtils.FontShare<XFont> fontShare = stored.FontShare;
				aa.FontUtils.FontShare<XFont> finalRedirectAndLock2 = stored.FontShare;
				// This share and the font's share are locked together, and both are released in
				// the finally block.
				aa.FontUtils.FontShare<XFont>.GetFinalRedirectAndLock2(ref finalRedirectAndLock, ref finalRedirectAndLock2, true);
				try
				{
					// Checked again under the lock, since the font may have been disposed between
					// the first check and taking the lock.
					if (font.IsDisposed)
					{
						throw new ObjectDisposedException("Font was disposed");
					}

					MergeShare(finalRedirectAndLock2, addShareToStore: false);
					// Re-read because merging shares may have replaced the font's stored record.
					stored = (StoredFont)font._stored;

					// Only a definite true adds the font natively; false or null gives 0.
					if (stored.Mapped.ContainsFontOrAddToStore(ShareId, stored) ?? false)
					{
						return nstore.AddFonts<XFont>(stored);

					}

					return 0;

				}
				finally
				{
					ShortenRedirectionAndUnlock(true, finalRedirectAndLock, true);
					fontShare.ShortenRedirectionAndUnlock(true, finalRedirectAndLock2, true);
				}
			}

			/// <summary>
			/// Adds a store of fonts to a font store.
			/// </summary>
			/// <param name="store">The font store to merge with.</param>
			public int AddFonts(StoreX store)
			{
				if (store == null)
				{
					throw new ArgumentNullException("store");
				}
				else if (store.IsDisposed)
				{
					throw new ObjectDisposedException("Disposed store");
				}
				else if (this == store)
				{
					// Merging a store into itself adds nothing.
					return 0;
				}

				int num;
				// A source with no native store has no fonts to copy, and this store's native
				// store is not created for it; its share is still merged below.
				if (store._nativeStore.IsNull)
				{
					if (IsDisposed)
					{
						throw new ObjectDisposedException("Store disposed");
					}

					num = 0;
				}
				else
				{
					num = NPtr.AddFonts(store._nativeStore);
				}

				MergeShare(store, true);
				return num;
			}

			internal void UpdateAll()
			{
				if (_nativeStore.IsNull)
				{
					// No native store means no fonts, so any cached array is dropped.
					if (_fonts != null && _fonts.Length != 0)
					{
						_fonts = null;
					}
					return;
				}

				aa.NFontStore.Access access = _nativeStore.GetAccess(true);
				int num = 0;
				int dummy = 0;

				int count = aa.NFont.GetCount(access, ref num, ref dummy);
				// The array is rebuilt only when the native version changed. The version is stored
				// after a successful rebuild, so a failed one is retried on the next call.
				if (num != _fontsVersion)
				{
					aa.FontUtils.FontShare<XFont> finalRedirectAndLock = GetFinalRedirectAndLock(false);

					try
					{
						this._fonts = aa.NFont.GetFont<XFont, Factory>(access, new Factory(finalRedirectAndLock, true), null, count);
					}
					finally
					{
						ShortenRedirectionAndUnlock(false, finalRedirectAndLock, true);
					}

					if (finalRedirectAndLock != this)
					{
						RedirectShare = (aa.FontUtils.FontShareConcrete<XFont>)finalRedirectAndLock;
					}
					_fontsVersion = num;
				}

				GC.KeepAlive(this);
			}

			public XFont[] GetAllFonts()
			{
				UpdateAll();
				// Callers get a copy, so they cannot change the cached array. An empty result is
				// the cached empty array itself.
				if (_fonts != null && _fonts.Length != 0)
				{
					XFont[] fonts = new XFont[_fonts.Length];
					Array.Copy(_fonts, fonts, _fonts.Length);
					return fonts;
				}

				return _fonts ?? (_fonts = new XFont[0]);
			}
		}

		/// <summary>
		/// Font weight.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Non-standard font weights may also be used, in which case any value between 100 and 900 can be used, which is a multiple of 100.
		/// </para>
		/// </remarks>
		public enum FontWeight
		{
			/// <summary>
			/// Do not care.
			/// </summary>
			DontCare = 0,

			/// <summary>
			/// Thin.
			/// </summary>
			Thin = 100,

			/// <summary>
			/// ExtraLight.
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
			/// SemiBold.
			/// </summary>
			SemiBold = 600,

			/// <summary>
			/// Bold.
			/// </summary>
			Bold = 700,

			/// <summary>
			/// ExtraBold.
			/// </summary>
			ExtraBold = 800,

			/// <summary>
			/// Heavy.
			/// </summary>
			Heavy = 900
		}
	}
}
