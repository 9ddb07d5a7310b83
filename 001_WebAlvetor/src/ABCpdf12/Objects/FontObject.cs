using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	///<summary>
	/// A font resource in a pdf. 
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A specific font as used in the document.")]
	public class FontObject : IndirectObject, IEquatable<FontObject>
	{
		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		internal static new FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<FontObject>(inIDs, inObjects);
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two FontObjects are the same.")]
		public bool Equals(FontObject other) { return base.Equals(other); }

		///<summary>
		/// The font writing mode.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The font writing mode.")]
		public WritingModeType WritingMode
		{
			get { return KeepAlive(mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal; }
		}
		///<summary>
		/// The font writing mode type.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The font writing mode type.")]
		public enum WritingModeType
		{
			///<summary>
			/// Horizontal writing mode.
			///</summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Horizontal writing mode.")]
			Horizontal,
			///<summary>
			/// Vertical writing mode.
			///</summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Vertical writing mode.")]
			Vertical
		}

		///<summary>
		/// The support for encoding text.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The support for encoding text.")]
		public enum EncodingSupport
		{
			///<summary>
			/// Encode all text.
			///</summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Encode all text.")]
			All,
			///<summary>
			/// Encode nothing if any character is not included in the font. All characters or none.
			///</summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported,
			///<summary>
			/// Encode up to and excluding the first character not included in the font.
			///</summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix,
		}

		///<summary>
		/// Encodes text for use with PDF text operators.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support)
		{
			int count;
			return EncodeText(text, support, out count);
		}

		///<summary>
		/// Encodes text for use with PDF text operators.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount)
		{
			// A null input gives a null result with a count of zero rather than an exception.
			if (text == null)
			{
				outCount = 0;
				return null;
			}

			// The native call returns the count, a space, then the delimited encoded text; every
			// check below rejects a reply that is not in that shape.
			string result = mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.ObjectMethod.EncodeText, 0, (int)support, text);
			GC.KeepAlive(this);

			// something went wrong if one of these is at 0
			if (result == null) throw new OutOfMemoryException(WebAlvetor.ABCpdf14.Internal.RuntimeMessages.mr);
			// check for space
			int iSpace = result.IndexOf(' ');
			// something went wrong if no space
			if (iSpace < 0) throw PDFException.Create(WebAlvetor.ABCpdf14.Internal.RuntimeMessages.ms);

			// get out count
			outCount = Int32.Parse(result.Substring(0, iSpace), System.Globalization.NumberFormatInfo.InvariantInfo);

			// get encoded text (must be <> or () delimited) (do not use ' for delimiter)
			iSpace = result.IndexOfAny(new Char[] {'(', '<'});
			// something went wrong if not there
			if (iSpace < 0) throw PDFException.Create(WebAlvetor.ABCpdf14.Internal.RuntimeMessages.ms);
			// The closing delimiter is searched from the end so that delimiters escaped inside the
			// encoded text do not cut it short.
			int iEnd = result.LastIndexOf(result[iSpace] == '<' ? '>' : ')');
			// something went wrong if not there
			if (iEnd < 0) throw PDFException.Create(WebAlvetor.ABCpdf14.Internal.RuntimeMessages.ms);

			// The result runs from the opening delimiter to the closing one inclusive, so it can
			// be dropped straight into a text operator.
			return result.Substring(iSpace, iEnd + 1 - iSpace);
		}

		///<summary>
		/// Subsets the font.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Subset a previously embedded font.")]
		public bool Subset()
		{
			// ok, try and do this for a CFF
			bool bRetVal = KeepAlive(mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Subset, 0, 0, (string) null)) == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.mu;
			// This stays null when the native subset succeeds, and SubsetToUnicode then fetches
			// the character info itself.
			string ss = null;
			// If the native subset fails, the font is retried as a CFF font, subsetting by the
			// encoded characters the document uses.
			if (!bRetVal)
			{
				CFFFontObject fofb = CFFFontObject.FromFont(this);
				// if it worked, collect the results
				if (fofb != null)
				{
					ss = Doc.GetInfo(ID, RuntimeMessages.mt);
					bRetVal = fofb.Subset(ss, CFFFontObject.TextType.Encodings);
				}
			}
			// The ToUnicode map is rebuilt whether or not subsetting succeeded; it is only
			// replaced if the new one is smaller.
			SubsetToUnicode(ss);
			return bRetVal;
		}

		///<summary>
		/// Subsets the font to include only those characters specified in the parameter.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Subset a previously embedded font to include only those characters in the provided string.")]
		public bool Subset(string characters)
		{
			// ok, try and do this for a CFF
			bool bRetVal = KeepAlive(mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.ObjectMethod.Subset, 0, 1, characters)) == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.mu;
			// Falls back to CFF subsetting, here with the characters taken as Unicode rather than
			// as encodings.
			if (!bRetVal)
			{
				CFFFontObject fofb = CFFFontObject.FromFont(this);
				// if it worked, collect the results
				if (fofb != null)
				{
					bRetVal = fofb.Subset(characters, CFFFontObject.TextType.Unicode);
				}
			}
			return bRetVal;
		}

		/// <summary>
		/// Replaces the ToUnicode stream only when the regenerated, Flate-compressed map is
		/// strictly shorter than the existing one, so it never grows the file.
		/// </summary>
		internal bool SubsetToUnicode(string chars)
		{
			StreamObject ostream = ResolveObj(Atom.GetItem(Atom, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.mw)) as StreamObject;
			// A font without a ToUnicode stream is left alone and reports false.
			if (ostream == null) return false;
			if (chars == null) chars = Doc.GetInfo(ID, RuntimeMessages.mt);
			System.Text.StringBuilder sb = ToUnicodeBuilder.MakeToUnicode(chars, EncodingToChar, EncodingToString, !IsComposite);
			StreamObject so = new StreamObject(Soup);
			so.SetText(sb.ToString());
			so.CompressFlate();
			// Equal length counts as no gain, so the original stream is kept.
			if (so.Length >= ostream.Length) return false; // we didn't improve things
			Atom.SetItem(Atom, RuntimeMessages.mw, new RefAtom(so));
			return true;
		}

		///<summary>
		/// Attempts to regenerate a ToUnicode map for this font.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Attempt to regenerate a ToUnicode map.")]
		public bool RegenerateToUnicode()
		{
			return KeepAlive(mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.ObjectMethod.RegenerateToUnicode, 0, 0, (string) null)) == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.mu;
		}

		internal bool RegenerateNames()
		{
			return KeepAlive(mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.ObjectMethod.RegenerateNames, 0, 0, (string) null)) == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.mu;
		}

		///<summary>
		/// Whether the font contains an embedded subset. See <see cref="Subset"/>.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the font contains an embedded subset.")]
		public bool IsSubset
		{
			get { return ObjectUtils.FontNameIsSubset(GetInfo(RuntimeMessages.mx)); }
		}

		///<summary>
		/// The PostScript name of the font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The PostScript name of the font.")]
		public string BaseFont
		{
			get
			{
				// The name is cached on first read, so later changes to the underlying entry are
				// not seen by this property.
				if (mBaseFont != null) return mBaseFont;
				string name = GetInfo(RuntimeMessages.mx);
				// A subset name carries a six-letter tag and a plus sign, seven characters in all,
				// which are stripped; for example "ABCDEF+Arial" gives "Arial".
				mBaseFont = ObjectUtils.FontNameIsSubset(name) ? name.Substring(7) : name;
				return mBaseFont;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mBaseFont;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FontObjMetricsForWRune mMetrics = new FontObjMetricsForWRune();

		///<summary>
		/// Check glyphs when calculating properties for this font? Subsetting glyphs can leave widths and glyph lookup tables in an unusable state. By checking glyphs we exclude
		/// some glyphs such as those which do not have valid outlines to attempt to produce sensible font properties.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
		public bool CheckGlyphs
		{
			get { return mMetrics.ChecksGlyphs; }
			set { mMetrics.ChecksGlyphs = value; }
		}

		// ensure that font metrics are loaded.
		internal void LoadMetrics()
		{
			// Metrics are loaded once and then served from mMetrics; every metrics property below
			// goes through here first.
			if (mMetrics.AreLoaded) return;
			mMetrics.LoadMetrics(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			// Keeps the soup and this wrapper alive until the native load call has finished with
			// their handles.
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}

		internal void LoadKernings()
		{
			if (mMetrics.KerningsAreLoaded) return;
			mMetrics.LoadKernings(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}

		///<summary>
		/// The unicode to glyph mapping table for all the characters in the font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The unicode to glyph mapping table for all the characters in the font.")]
		public IDictionary<char,char> CharToEncoding
		{
			get
			{
				LoadMetrics();
				return mMetrics.mCharToEncoding;
			}
		}

		///<summary>
		/// The glyph to unicode mapping table for all the characters in the font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The glyph to unicode mapping table for all the characters in the font.")]
		public IDictionary<char,char> EncodingToChar
		{
			get
			{
				LoadMetrics();
				return mMetrics.mEncodingToChar;
			}
		}

		///<summary>
		/// The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed
		/// as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
		public IDictionary<char,string> EncodingToString
		{
			get
			{
				LoadMetrics();
				return mMetrics.mEncodingToString;
			}
		}

		///<summary>
		/// The character widths in thousandths of a unit for all the characters in the font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The character widths in thousandths of a unit for all the characters in the font.")]
		public IDictionary<char,int> Widths
		{
			get
			{
				LoadMetrics();
				return mMetrics.CharWidths;
			}
		}

		///<summary>
		/// The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code.
		/// If there is no entry for a particular character you should use the DefaultWidth.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.")]
		public IDictionary<int,int> NativeWidths
		{
			get
			{
				LoadMetrics();
				return mMetrics.mNativeWidths;
			}
		}

		///<summary>
		/// The default character width in thousandths of a unit for any character which does not have a defined width.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The default character width in thousandths of a unit for any character which does not have a defined width.")]
		public int DefaultWidth
		{
			get
			{
				LoadMetrics();
				return mMetrics.mDefaultWidth;
			}
		}

		///<summary>
		/// The vertical metrics for this character in the font.
		///</summary>
		public struct VerticalMetric
		{
			///<summary>
			/// The position vector for glyph origin, V.
			///</summary>
			public Vector Position;
			///<summary>
			/// The displacement vector for the well known origin.
			///</summary>
			public Vector Displacement;
		}
		///<summary>
		/// Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.")]
		public VerticalMetric GetVerticalMetric(int code)
		{
			// Vertical metrics are built lazily on first request and reused afterwards.
			if (mVerticalMetrics == null) mVerticalMetrics = new VerticalMetrics(this);
			return mVerticalMetrics.GetMetric(code);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private VerticalMetrics mVerticalMetrics;

		///<summary>
		/// Flags specifying various characteristics of a font descriptor.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute(">Font Descriptor Flags Enumeration.")]
		[Flags]
		public enum FontFlags
		{
			///<summary>
			/// All glyphs have the same width.
			///</summary>
			FixedPitch		= 1 << 0,
			///<summary>
			/// Glyphs have serifs.
			///</summary>
			Serif			= 1 << 1,
			///<summary>
			/// Font contains characters outside of the standard Latin character set.
			///</summary>
			Symbolic		= 1 << 2,
			///<summary>
			/// Glyphs resemble cursive handwriting, with other script characteristics.
			///</summary>
			Script			= 1 << 3,
			///<summary>
			/// Font uses the standard Latin character set.
			///</summary>
			Nonsymbolic		= 1 << 5,
			///<summary>
			/// Glyphs have dominant vertical strokes that are slanted.
			///</summary>
			Italic			= 1 << 6,
			///<summary>
			/// Font contains no lowercase letters.
			///</summary>
			AllCap			= 1 << 16,
			///<summary>
			/// Font contains both uppercase and lowercase letter. Lowercase letters are similar to uppercase ones, but within a size shape.
			///</summary>
			SmallCap		= 1 << 17,
			///<summary>
			/// Certain glyphs are bold even at text sizes less than 12 points.
			///</summary>
			ForceBold		= 1 << 18,
		}

		///<summary>
		/// The bounding box for the glyphs in this font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The bounding box for the glyphs in this font.")]
		public XRect FontBBox
		{
			get { return new XRect(Doc.GetInfo(ID, RuntimeMessages.my)); }
		}

		///<summary>
		/// The line spacing for the glyphs in this font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The line spacing for the glyphs in this font.")]
		public int FontLineSpacing
		{
			get
			{
				// A missing or unparsable value gives zero rather than an exception; the same
				// holds for the metric properties below.
				Int32.TryParse(Doc.GetInfo(ID, RuntimeMessages.mz), out int result);
				return result;
			}
		}

		///<summary>
		/// The line gap for the glyphs in this font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The line gap for the glyphs in this font.")]
		public int FontLineGap
		{
			get
			{
				Int32.TryParse(Doc.GetInfo(ID, RuntimeMessages.na), out int result);
				return result;
			}
		}

		///<summary>
		/// The ascent for the glyphs in this font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The ascent for the glyphs in this font.")]
		public int FontAscent
		{
			get
			{
				Int32.TryParse(Doc.GetInfo(ID, RuntimeMessages.nb), out int result);
				return result;
			}
		}

		///<summary>
		/// The descent for the glyphs in this font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The descent for the glyphs in this font.")]
		public int FontDescent
		{
			get
			{
				Int32.TryParse(Doc.GetInfo(ID, RuntimeMessages.nc), out int result);
				return result;
			}
		}

		///<summary>
		/// The ascender for the glyphs in this font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The ascender for the glyphs in this font.")]
		public int FontAscender
		{
			get
			{
				Int32.TryParse(Doc.GetInfo(ID, RuntimeMessages.nd), out int result);
				return result;
			}
		}

		///<summary>
		/// The descender for the glyphs in this font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The descender for the glyphs in this font.")]
		public int FontDescender
		{
			get
			{
				Int32.TryParse(Doc.GetInfo(ID, RuntimeMessages.ne), out int result);
				return result;
			}
		}

		///<summary>
		/// Whether the font is a complex composite font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the font is a complex composite font.")]
		public bool IsComposite
		{
			get { return KeepAlive(ObjectUtils.FontObjIsComposite(mIndirectObject)); }
		}

		///<summary>
		/// Whether the font is a descendent of a complex composite font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the font is a descendent of a complex composite font.")]
		public bool IsDescendent
		{
			get { string type = Atom.GetName(Resolve(Atom.GetItem(Atom, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.nf))); return type == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.nk || type == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.nl; }
		}

		// internal only, doesn't actually check type really.
		internal int Descendent
		{
			get { return KeepAlive(ObjectUtils.GetFontObjDescendent(mIndirectObject)); }
			// Setting a descendant first clears one entry and then stores the new object ID.
			set { SetInfo(WebAlvetor.ABCpdf14.Internal.RuntimeMessages.nh, String.Empty); SetInfoInt(WebAlvetor.ABCpdf14.Internal.RuntimeMessages.no, value); }
		}

		internal int FontDescriptor
		{
			get { return Doc.GetInfoInt(Descendent, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.np); }
			set { Doc.SetInfo(Descendent, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.np, value.ToString()); }
		}

		///<summary>
		/// Whether the font is a complex composite glyph encoded identity font.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the font is a complex composite glyph encoded identity font.")]
		public bool IsIdentity
		{
			get { string encoding = GetInfo(WebAlvetor.ABCpdf14.Internal.RuntimeMessages.nq); return encoding == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.nr || encoding == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.ns; }
		}

		///<summary>
		/// The descriptor flags.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The Font Descriptor Flags entry.")]
		public FontFlags Flags
		{
			// Flags are read from the descendant, which for a simple font is the font itself.
			get { return (FontFlags) Doc.GetInfoInt(Descendent, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.nt); }
			set { Doc.SetInfo(Descendent, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.nt, ((int) value).ToString());   }
		}

		///<summary>
		/// Whether the font is for vertical writing.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether the font is for vertical writing.")]
		public bool IsVertical
		{
			get { return KeepAlive(ObjectUtils.FontObjIsVertical(mIndirectObject)); }
		}

		///<summary>
		/// Searches for and attempts to automatically embed a font file into this font object.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute(">Search for and automatically embed a font file into this font object.")]
		public bool EmbedFont()
		{
			int iNew;
			string sFont =  BaseFont;

			// don't want to use suffix to define bold matches so pull correct word style out
			string sFontName = sFont;
			// Longer suffixes come first so that " bold italic" is removed whole instead of
			// leaving " italic" after matching " bold"; only the first match is removed.
			string[] sMatches = { " bold italic", " bolditalic", " light italic", " lightitalic", " bold", " light" };
			foreach (string s in sMatches)
			{
				if (sFontName.EndsWith(s, StringComparison.Ordinal))
				{
					sFontName = sFontName.Substring(0, sFontName.Length - s.Length);
					break;
				}
			}

			// Composite fonts may need any language's glyphs, while simple fonts are embedded for
			// Latin only.
			iNew = Doc.EmbedFont(sFontName, IsComposite ? LanguageType.Any : LanguageType.Latin);
			if (iNew == 0)
			{
				// check for an equivalent - used if a bold or italic form doesn't exist
				string sReplacementFont = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(sFont));

				// if we found an equivalent, check that current font requires (or doesn't like) styling
				if (!String.IsNullOrEmpty(sReplacementFont))
				{
					bool noBold = Doc.GetInfo(ID, RuntimeMessages.oa) == RuntimeMessages.ob;
					bool noItalic = Doc.GetInfo(ID, RuntimeMessages.oc) != String.Empty;
					// A standard substitute is only tried when the font's settings reject bold or
					// italic styling.
					if (noBold || noItalic)
					{
						// use an equivalent font if we can
						iNew = sReplacementFont != null ? Doc.EmbedFont(sReplacementFont, LanguageType.Latin) : 0;
						if (iNew != 0)
						{
							Doc.SetInfo(ID, RuntimeMessages.od, Doc.GetInfo(iNew, RuntimeMessages.oe));
							Doc.SetInfo(ID, RuntimeMessages.of, Doc.GetInfo(iNew, RuntimeMessages.og));
							// Italic-related entries are copied only when italic is not ruled out.
							if (!noItalic)
							{
								Doc.SetInfo(ID, RuntimeMessages.oh, Doc.GetInfo(iNew, RuntimeMessages.oh));
								Doc.SetInfo(ID, RuntimeMessages.oi, Doc.GetInfo(iNew, RuntimeMessages.oi));
								Doc.SetInfo(ID, RuntimeMessages.oc, Doc.GetInfo(iNew, RuntimeMessages.oc));
							}
						}
					}
				}
			}
			if (iNew == 0) return false; // didn't get a new one so return false.
			// Embedding changes the fonts in use, so cached content analysis is discarded.
			Doc.ObjectSoup.Catalog.ClearContentAnalysis();
			FontObject newFont = (FontObject) Doc.ObjectSoup[iNew];

			// if they're the same, we're done.
			if (newFont.ID == ID) return true;

			string scwssidsw = Doc.GetInfo(Descendent, RuntimeMessages.oj);
			{
				string scwssi_dsw = Doc.GetInfo(newFont.Descendent, RuntimeMessages.oj);
				// The two fonts must agree on this descendant entry before descriptors are mixed,
				// otherwise the embed is reported as failed.
				if (scwssidsw != scwssi_dsw) return false;
			}

			// we need to copy the descendent font descriptor somehow
			// there will be some with and some without
			int iOldFD = Doc.GetInfoInt(Descendent, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.np);
			int iNewFD = Doc.GetInfoInt(newFont.Descendent, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.np);

			// if both have descriptors, copy entries from the new descriptor to the old one
			if (iOldFD != 0 && iNewFD != 0)
			{
				Doc.SetInfo(iOldFD, RuntimeMessages.ok, Doc.GetInfo(iNewFD, RuntimeMessages.ok));
				Doc.SetInfo(iOldFD, RuntimeMessages.ol, Doc.GetInfo(iNewFD, RuntimeMessages.ol));
				Doc.SetInfo(iOldFD, RuntimeMessages.ip, Doc.GetInfo(iNewFD, RuntimeMessages.ip));

				// also set base font name in old descriptor so == is set.
				Doc.SetInfo(iOldFD, RuntimeMessages.ie, sFont);
				Doc.SetInfo(iOldFD, RuntimeMessages.od, sFont);

				return true;
			}

			// if old font didn't have descriptor but new one does, just set old to new
			if (iOldFD == 0 && iNewFD != 0)
			{
				Doc.SetInfo(Descendent, RuntimeMessages.np, iNewFD);
				return true;
			}

			// otherwise fail
			return false;
		}

		///<summary>
		/// The embedded font file.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The embedded font file.")]
		public StreamObject EmbeddedFont
		{
			get
			{
				Doc doc = Doc;
				int id = ObjectUtils.GetFontObjEmbeddedFont(doc.mDoc, mIndirectObject); GC.KeepAlive(this); GC.KeepAlive(doc);
				if (id != 0) return Doc.ObjectSoup[id] as StreamObject;
				return null;
			 }
		}

		///<summary>
		/// Unembed the font if this is a simple operation.
		/// Latin based fonts which use the standard 14 Adobe typefaces can often be unembedded.
		///</summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
		public int UnembedFont()
		{
			// Composite fonts are unembedded through their descendant font.
			if (!IsComposite) return UnembedSimpleFont();
			else return UnembedSimpleCompositeFont();
		}

		internal int UnembedSimpleFont()
		{
			int cnt = 0;
			// Only non-symbolic fonts whose encoding is one of the accepted standard ones are
			// unembedded; bold-italic and light-italic names are skipped.
			if ((Flags & FontFlags.Symbolic) == 0)
			{
				string encoding = Doc.GetInfo(ID, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.oo);
				// With no encoding entry, a second entry is tried instead.
				if (encoding == String.Empty) encoding = Doc.GetInfo(ID, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.oa);
				if (encoding == RuntimeMessages.ob || encoding == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.op || encoding == WebAlvetor.ABCpdf14.Internal.RuntimeMessages.oq)
				{
					string sFont = BaseFont;
					if (!sFont.EndsWith(" bold italic", StringComparison.Ordinal) && !sFont.EndsWith(" light italic", StringComparison.Ordinal))
						cnt = UnembedSimpleFontNoChecks();
				}
			}
			return cnt;
		}
		/// <summary>
		/// Returns the number of bytes freed, taken as the embedded stream's length; zero when
		/// nothing was done.
		/// </summary>
		internal int UnembedSimpleFontNoChecks()
		{
			int cnt = 0;
			// get existing descriptor
			int fd = Doc.GetInfoInt(ID, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.np);
			if (fd != 0)
			{
				// get the name we're going to use
				string sFont = BaseFont;

				// how much is this font worth?
				StreamObject stream = EmbeddedFont;
				if (Doc.GetInfo(ID, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.or) == RuntimeMessages.mu || stream != null)
				{
					if (stream != null) cnt = stream.Length;

					// create new font descriptor and use it
					fd = Doc.AddObject(Doc.GetInfo(fd, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.os));
					Doc.SetInfo(ID, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.np, fd);

					// set base font name in font and in new descriptor so == is set.
					Doc.SetInfo(ID, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.od, sFont);
					Doc.SetInfo(fd, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.ie, sFont);

					// remove ordering information
					Doc.SetInfo(fd, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.ot, String.Empty);
					Doc.SetInfo(fd, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.ou, String.Empty);
					Doc.SetInfo(fd, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.ov, String.Empty);
				}
			}
			return cnt;
		}

		internal int UnembedSimpleCompositeFont()
		{
			int descendent = Descendent;
			// Identity-encoded composite fonts are not unembedded, since their codes are glyph
			// IDs.
			if (descendent != 0 && !IsIdentity)
			{
				FontObject dcfo = Doc.ObjectSoup[descendent] as FontObject;
				if (dcfo != null && Doc.GetInfoInt(descendent, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.np) != 0)
				{
					Doc.SetInfo(ID, WebAlvetor.ABCpdf14.Internal.RuntimeMessages.od, BaseFont);
					return dcfo.UnembedSimpleFontNoChecks();
				}
			}
			return 0;
		}

		///<summary>
		/// Returns a dictionary mapping between characters and glyph codes for the specificed language and writing direction.
		///</summary>
		public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical)
		{
			// Unicode has no fixed encoding table, so it is rejected.
			if (type == LanguageType.Unicode) throw PDFException.Create(WebAlvetor.ABCpdf14.Internal.RuntimeMessages.ow);
			IDictionary<char, char> dic = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
			if (dic == null) return null;
			// The result is copied into a sorted list, ordered by character.
			SortedList<char, char> t = new SortedList<char, char>(dic);
			return t;
		}
	}
}
