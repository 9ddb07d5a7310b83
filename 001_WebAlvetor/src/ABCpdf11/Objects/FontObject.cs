using System;
using System.IO;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// This class represents an existing Font in a PDF document. You cannot create PdfFonts directly.
	/// </summary>
	[Category("Component")]
	[Description("A specific font as used in the document.")]
	public class FontObject : IndirectObject, IEquatable<FontObject>
	{
		/// <summary>
		/// Internal so that fonts are only wrapped from existing indirect objects owned by the
		/// soup.
		/// </summary>
		internal FontObject(
			NIndirectObject inIndirectObject,
			ObjectSoup inObjects
			) : base(inIndirectObject, inObjects) { }

		/// <summary>
		/// Builds one FontObject per ID, keeping the order of the input array.
		/// </summary>
		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<FontObject>(inIDs, inObjects);
		}

		#region Equals

		/// <summary>
		/// Given an instance of another PdfFont, return true if the two objects identify the same underlying font.
		/// </summary>
		/// <param name="other">The other object.</param>
		[Category("Settings"), Description("Test whether the two FontObjects are the same.")]
		public bool Equals(FontObject other)
		{
			// Equality is by underlying object, not by reference to this wrapper.
			return base.Equals(other);
		}

		#endregion

		/// <summary>
		/// The support for encoding text.
		/// </summary>
		[Category("Settings"), Description("The support for encoding text.")]
		public enum EncodingSupport
		{
			/// <summary>
			/// Encode all text.
			/// </summary>
			[Category("Settings"), Description("Encode all text.")]
			All,
			/// <summary>
			/// Encode nothing if any character is not included in the font.
			/// </summary>
			[Category("Settings"), Description("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported,
			/// <summary>
			/// Encode up to and excluding the first character not included in the font.
			/// </summary>
			[Category("Settings"), Description("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix,
		}

		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		/// <param name="text">The text to be encoded.</param>
		/// <param name="support">The support for encoding text.</param>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support) { int cnt; return EncodeText(text, support, out cnt); }
		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		/// <param name="text">The text to be encoded.</param>
		/// <param name="support">The support for encoding text.</param>
		/// <param name="outCount">The number of characters that were encoded.</param>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount)
		{
			// Null text yields null with a count of zero and never reaches the native encoder.
			if (text == null) { outCount = 0; return null; }
			// The native result is the encoded character count, a space, then a PDF string in
			// parentheses or angle brackets, possibly with other text around it.
			string s = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text);
			// Keeps this wrapper alive until the native call has returned, so its underlying
			// object stays valid during the call.
			GC.KeepAlive(this);
			// A null result from the native call is treated as an allocation failure.
			if (s == null) throw new OutOfMemoryException(XExceptions.OutOfMemoryException);
			// The count prefix ends at the first space; without one the result cannot be parsed.
			int i = s.IndexOf(' ');
			if (i < 0) throw PDFException.Create(XExceptions.NOperationFailedException);
			// Invariant culture, so the count parses the same whatever the thread culture.
			outCount = int.Parse(s.Substring(0, i), NumberFormatInfo.InvariantInfo);
			// The encoded string starts at the first literal or hex string delimiter after the
			// count.
			i = s.IndexOfAny(new char[] { '(', '<' });
			if (i < 0) throw PDFException.Create(XExceptions.NOperationFailedException);
			// Matches the closing delimiter to the opening one and takes the last one, so literal
			// strings holding parentheses stay whole. For "3 (abc)" the count is 3 and "(abc)" is
			// returned.
			int j = s.LastIndexOf(s[i] != '<' ? ')' : '>');
			if (j < 0) throw PDFException.Create(XExceptions.NOperationFailedException);
			return s.Substring(i, j + 1 - i);
		}

		/// <summary>
		/// Subset a previously embedded font.
		/// </summary>
		[Category("Operation"), Description("Subset a previously embedded font.")]
		public bool Subset()
		{
			// The native subsetter is tried first; the CFF path is only a fallback when it reports
			// failure.
			bool b = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, null)) == XStrings.cTrueString;
			string s = null;
			if (!b)
			{
				CFFFontObject cff = CFFFontObject.FromFont(this);
				if (cff != null)
				{
					// The CFF subset is driven by the BaseFont info string and the font's
					// encodings rather than by Unicode text.
					s = Doc.GetInfo(ID, XStrings.BaseFont);
					b = cff.Subset(s, CFFFontObject.TextType.Encodings);
				}
			}
			// Runs whether or not subsetting succeeded; with s still null it falls back to the
			// BaseFont info inside SubsetToUnicode.
			SubsetToUnicode(s);
			return b;
		}

		/// <summary>
		/// Subset a previously embedded font to include only those characters in the provided string.
		/// </summary>
		[Category("Operation"), Description("Subset a previously embedded font to include only those characters in the provided string.")]
		public bool Subset(string characters)
		{
			// Mode 1 tells the native subsetter to keep only the given characters.
			bool b = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters)) == XStrings.cTrueString;
			if (!b)
			{
				CFFFontObject cff = CFFFontObject.FromFont(this);
				// The CFF fallback here reads the characters as Unicode text, unlike the
				// parameterless overload.
				if (cff != null) b = cff.Subset(characters, CFFFontObject.TextType.Unicode);
			}
			return b;
		}

		/// <summary>
		/// Replaces the ToUnicode stream with a rebuilt one only when it comes out smaller. Returns
		/// false if the font has no ToUnicode stream.
		/// </summary>
		internal bool SubsetToUnicode(string chars)
		{
			//get the current tounicode stream
			StreamObject strm = ResolveObj(Atom.GetItem(this.Atom, XStrings.ToUnicode)) as StreamObject;
			if (strm == null) return false;

			//create new tounicode stream
			if (chars == null) chars = Doc.GetInfo(ID, XStrings.BaseFont);
			// Simple fonts use single-byte codes, so the map is built as one-byte when the font is
			// not composite.
			StringBuilder sb = ToUnicodeBuilder.MakeToUnicode(chars, EncodingToChar, EncodingToString, !IsComposite);
			StreamObject newStrm = new StreamObject(Soup);
			newStrm.SetText(sb.ToString());
			// Compressed before comparing so that both streams are measured in comparable form.
			newStrm.CompressFlate();
			// Keeps the existing map whenever the rebuilt one saves no space.
			if (newStrm.Length >= strm.Length) return false;
			
			//use it
			Atom.SetItem(this.Atom, XStrings.ToUnicode, new RefAtom(newStrm));
			return true;
		}

		/// <summary>
		/// Attempt to regenerate a ToUnicode map.
		/// </summary>
		/// <returns>
		/// True if successful.
		/// </returns>
		[Category("Operation"), Description("Attempt to regenerate a ToUnicode map.")]
		public bool RegenerateToUnicode()
		{
			// True only when the native call returns the exact true string.
			return XUtils.KeepAlive(this, this.mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, null) as string) == XStrings.cTrueString;
		}

		internal bool RegenerateNames()
		{
			return XUtils.KeepAlive(this, this.mIndirectObject.InvokeMethod(ObjectMethod.RegenerateNames, 0, 0, null) as string) == XStrings.cTrueString;
		}

		/// <summary>
		/// Whether the font contains an embedded subset.
		/// </summary>
		[Category("Settings"), Description("Whether the font contains an embedded subset.")]
		public bool IsSubset
		{
			get
			{
				// The decision rests on the raw BaseFont entry, including any subset prefix.
				return ObjectUtils.FontNameIsSubset((string)GetInfo(XStrings.BaseFont));
			}
		}

		/// <summary>
		/// The PostScript name of the font.
		/// </summary>
		[Category("Settings"), Description("The PostScript name of the font.")]
		public string BaseFont
		{
			get
			{
				string v = GetInfo(XStrings.BaseFont);
				// A subset name has a seven-character prefix, six tag letters and a plus sign,
				// which is cut off here, as in "ABCDEF+Arial" giving "Arial".
				return mBaseFont = ObjectUtils.FontNameIsSubset(v) ? v.Substring(7) : v;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mBaseFont;

		/// <summary>
		/// Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. 
		/// </summary>
		[Category("Settings"), Description("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
		public bool CheckGlyphs { get { return mMetrics.ChecksGlyphs; } set { mMetrics.ChecksGlyphs = value; } }

		internal void LoadMetrics()
		{
			// Metrics are loaded once and cached in mMetrics; later calls return at once.
			if (mMetrics.AreLoaded) return;
			FontObjMetricsC.LoadFlags _flags = FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths;
			// Loads the default width and native widths alongside the mapping tables.
			mMetrics.LoadMetrics(_flags, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			// Keeps the soup and this wrapper alive while native code uses their handles.
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}

		internal void LoadKernings()
		{
			// Kernings are cached separately from the other metrics and loaded only on first use.
			if (mMetrics.KerningsAreLoaded) return;
			FontObjMetricsC.LoadFlags _flags = FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths;
			mMetrics.LoadKernings(_flags, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The unicode to glyph mapping table for all the characters in the font.
		/// </summary>
		[Category("Settings"), Description("The unicode to glyph mapping table for all the characters in the font.")]
		public IDictionary<char, char> CharToEncoding { get { LoadMetrics(); return mMetrics.mCharToEncoding; } }
		/// <summary>
		/// The glyph to unicode mapping table for all the characters in the font.
		/// </summary>
		[Category("Settings"), Description("The glyph to unicode mapping table for all the characters in the font.")]
		public IDictionary<char, char> EncodingToChar { get { LoadMetrics(); return mMetrics.mEncodingToChar; } }
		/// <summary>
		/// The glyph to unicode string mapping table for all the characters in the font that contain one. 
		/// This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.
		/// </summary>
		[Category("Settings"), Description("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
		public IDictionary<char, string> EncodingToString { get { LoadMetrics(); return mMetrics.mEncodingToString; } }
		/// <summary>
		/// The character widths in thousandths of a unit for all the characters in the font.
		/// </summary>
		[Category("Settings"), Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public IDictionary<char, int> Widths { get { LoadMetrics(); return mMetrics.CharWidths; } }

		internal IDictionary<int, int> NativeWidths { get { LoadMetrics(); return mMetrics.mNativeWidths; } }

		internal int DefaultWidth { get { LoadMetrics(); return mMetrics.mDefaultWidth; } }

		/// <summary>
		/// This structure holds vertical metrics information about a character.
		/// </summary>
		public struct VerticalMetric
		{
			/// <summary>
			/// The position vector for the glyph.
			/// </summary>
			public Vector Position;
			/// <summary>
			/// The displacement vector for the glyph
			/// </summary>
			public Vector Displacement;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private VerticalMetrics mVerticalMetrics;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal WebAlvetor.ABCpdf14.Internal.FontObjMetricsForWRune mMetrics = new WebAlvetor.ABCpdf14.Internal.FontObjMetricsForWRune();

		/// <summary>
		/// Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.
		/// </summary>
		[Category("Settings"), Description("Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.")]
		public FontObject.VerticalMetric GetVerticalMetric(int code)
		{
			// The vertical metrics helper is created lazily on first request and reused after
			// that.
			if (mVerticalMetrics == null) mVerticalMetrics = new VerticalMetrics(this);
			return mVerticalMetrics.GetMetric(code);
		}

		/// <summary>
		/// The bounding box for the glyphs in this font.
		/// </summary>
		[Category("Settings"), Description("The bounding box for the glyphs in this font.")]
		public XRect FontBBox { get { return new XRect(Doc.GetInfo(ID, XStrings.FontBBox)); } }
		/// <summary>
		/// The line spacing for the glyphs in this font.
		/// </summary>
		[Category("Settings"), Description("The line spacing for the glyphs in this font.")]
		public int FontLineSpacing { get { int v = 0; int.TryParse(Doc.GetInfo(ID, XStrings.FontLineSpacing), out v); return v; } }
		/// <summary>
		/// The line gap for the glyphs in this font.
		/// </summary>
		[Category("Settings"), Description("The line gap for the glyphs in this font.")]
		public int FontLineGap { get { int v = 0; int.TryParse(Doc.GetInfo(ID, XStrings.FontLineGap), out v); return v; } }
		/// <summary>
		/// The ascent for the glyphs in this font.
		/// </summary>
		[Category("Settings"), Description("The ascent for the glyphs in this font.")]
		public int FontAscent { get { int v = 0; int.TryParse(Doc.GetInfo(ID, XStrings.FontAscent), out v); return v; } }
		/// <summary>
		/// The descent for the glyphs in this font.
		/// </summary>
		[Category("Settings"), Description("The descent for the glyphs in this font.")]
		public int FontDescent { get { int v = 0; int.TryParse(Doc.GetInfo(ID, XStrings.FontDescent), out v); return v; } }
		/// <summary>
		/// The ascender for the glyphs in this font.
		/// </summary>
		[Category("Settings"), Description("The ascender for the glyphs in this font.")]
		public int FontAscender { get { int v = 0; int.TryParse(Doc.GetInfo(ID, XStrings.FontAscender), out v); return v; } }
		/// <summary>
		/// The descender for the glyphs in this font.
		/// </summary>
		[Category("Settings"), Description("The descender for the glyphs in this font.")]
		public int FontDescender { get { int v = 0; int.TryParse(Doc.GetInfo(ID, XStrings.FontDescender), out v); return v; } }

		/// <summary>
		/// Whether the font is a complex composite font.
		/// </summary>
		[Category("Settings"), Description("Whether the font is a complex composite font.")]
		public bool IsComposite { get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsComposite(mIndirectObject)); } }

		/// <summary>
		/// Whether the font is a descendent of a complex composite font.
		/// </summary>
		[Category("Settings"), Description("Whether the font is a descendent of a complex composite font.")]
		public bool IsDescendent { get { string v = Atom.GetName(Resolve(Atom.GetItem(Atom, XStrings.Subtype))); return v == "CIDFontType0" || v == XStrings.CIDFontType2; } }

		/// <summary>
		/// Reads the ID of the descendant font. Setting it clears Lang before the DescendantFonts
		/// entry is written.
		/// </summary>
		internal int Descendent
		{
			get { return XUtils.KeepAlive(this, ObjectUtils.GetFontObjDescendent(mIndirectObject)); }
			set { SetInfo(XStrings.Lang, String.Empty); SetInfoInt(XStrings.DescendantFonts, value); }
		}

		/// <summary>
		/// The font descriptor is read and written on the descendant, not on this font object.
		/// </summary>
		internal int FontDescriptor { get { return Doc.GetInfoInt(Descendent, XStrings.FontDescriptor); } set { Doc.SetInfo(Descendent, XStrings.FontDescriptor, value.ToString()); } }

		/// <summary>
		/// Whether the font is a complex composite glyph encoded identity font.
		/// </summary>
		[Category("Settings"), Description("Whether the font is a complex composite glyph encoded identity font.")]
		public bool IsIdentity { get { string v = GetInfo(XStrings.Encoding); return v == XStrings.Identity_H || v == XStrings.IdentityV; } }

		/// <summary>
		/// Font Descriptor Flags Enumeration.
		/// </summary>
		[Flags, Category("Settings"), Description(">Font Descriptor Flags Enumeration.")]
		public enum FontFlags
		{
			/// <summary>
			/// Values are the bit positions of the PDF font descriptor Flags entry, so they must
			/// keep these exact values.
			/// </summary>
			FixedPitch = 1,
			Serif = 2,
			Symbolic = 4,
			Script = 8,
			Nonsymbolic = 32,
			Italic = 64,
			AllCap = 65536,
			SmallCap = 131072,
			ForceBold = 262144,
		}

		/// <summary>
		/// The Font Descriptor Flags entry.
		/// </summary>
		[Category("Settings"), Description("The Font Descriptor Flags entry.")]
		public FontFlags Flags { get { return (FontFlags)Doc.GetInfoInt(Descendent, XStrings.Flags); } set { Doc.SetInfo(Descendent, XStrings.Flags, ((int)value).ToString()); } }

		/// <summary>
		/// The font writing mode type.
		/// </summary>
		[Category("Settings"), Description("The font writing mode type.")]
		public enum WritingModeType
		{
			/// <summary>
			/// Horizontal writing mode.
			/// </summary>
			[Category("Settings"), Description("Horizontal writing mode.")]
			Horizontal,
			/// <summary>
			/// Vertical writing mode.
			/// </summary>
			[Category("Settings"), Description("Vertical writing mode.")]
			Vertical,
		}

		/// <summary>
		/// The font writing mode.
		/// </summary>
		[Category("Settings"), Description("The font writing mode.")]
		public WritingModeType WritingMode { get { return XUtils.KeepAlive(this, mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal; } }

		/// <summary>
		/// Whether the font is for vertical writing.
		/// </summary>
		[Category("Settings"), Description("Whether the font is for vertical writing.")]
		public bool IsVertical { get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsVertical(mIndirectObject)); } }

		/// <summary>
		/// >Search for and automatically embed a font file into this font object.
		/// </summary>
		/// <returns>
		/// True if successful.
		/// </returns>
		[Category("Operation"), Description(">Search for and automatically embed a font file into this font object.")]
		public bool EmbedFont()
		{
			string v = BaseFont;
			//embed
			string truncated = v;
			// Only one style suffix is removed, the first in this list that matches, so the order
			// of the list matters.
			foreach (string s in new string[] { XStrings.Italic, XStrings.Bold, XStrings.BoldItalic, XStrings.BoldOblique, XStrings.Oblique, XStrings.LinedThrough })
				if (truncated.EndsWith(s, StringComparison.Ordinal))
				{
					truncated = truncated.Substring(0, truncated.Length - s.Length);
					break;
				}
			// Composite fonts are embedded for Unicode and simple fonts for Latin.
			int fontref = Doc.EmbedFont(truncated, IsComposite ? LanguageType.Unicode : LanguageType.Latin);
			if (fontref == 0)
			{
				// If the named font cannot be embedded, a standard 14 substitute is looked up from
				// the expanded name.
				string sub = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(v)); ;
				if (!string.IsNullOrEmpty(sub))
				{
					bool isType1 = Doc.GetInfo(ID, XStrings.Subtype) == XStrings.Type1;
					bool hasLang = Doc.GetInfo(ID, XStrings.Lang) != string.Empty;
					// Substitution is only tried for Type1 fonts or fonts that already have a Lang
					// entry.
					if (isType1 | hasLang)
					{
						fontref = sub != null ? Doc.EmbedFont(sub, LanguageType.Latin) : 0;
						if (fontref != 0)
						{
							Doc.SetInfo(ID, "ITALICANGLE", Doc.GetInfo(fontref, "ITALICANGLE"));
							Doc.SetInfo(ID, "FONTWEIGHT", Doc.GetInfo(fontref, "FONTWEIGHT"));
							// Widths and their character map are copied only when no Lang was set,
							// together with the Lang itself.
							if (!hasLang)
							{
								Doc.SetInfo(ID, "FWIDTHS", Doc.GetInfo(fontref, "FWIDTHS"));
								Doc.SetInfo(ID, "FWIDTHSCHARMAP", Doc.GetInfo(fontref, "FWIDTHSCHARMAP"));
								Doc.SetInfo(ID, XStrings.Lang, Doc.GetInfo(fontref, XStrings.Lang));
							}
						}
					}
				}
			}
			if (fontref == 0) return false;
			//copy over font information
			Doc.ObjectSoup.Catalog.ClearContentAnalysis();
			FontObject fo = (FontObject)Doc.ObjectSoup[fontref];
			// The embed call returned this same font, so there is nothing to copy.
			if (fo.ID == ID) return true;
			string f1 = Doc.GetInfo(Descendent, "FONTFILE");
			string f2 = Doc.GetInfo(fo.Descendent, "FONTFILE");
			// Gives up unless both fonts report the same FONTFILE info.
			if (f1 != f2) return false;
			int fd1 = Doc.GetInfoInt(Descendent, XStrings.FontDescriptor);
			int fd2 = Doc.GetInfoInt(fo.Descendent, XStrings.FontDescriptor);
			if (fd1 != 0 && fd2 != 0)
			{
				Doc.SetInfo(fd1, "FONTDESC_ASC", Doc.GetInfo(fd2, "FONTDESC_ASC"));
				Doc.SetInfo(fd1, "FONTDESC_CAP", Doc.GetInfo(fd2, "FONTDESC_CAP"));
				Doc.SetInfo(fd1, "FONTDESC_DES", Doc.GetInfo(fd2, "FONTDESC_DES"));
				// The descriptor keeps this font's name without the subset prefix, not the name of
				// the embedded font.
				Doc.SetInfo(fd1, "FONTDESC_BASE", v);
				Doc.SetInfo(fd1, "FONTDESC_NAME", v);
				return true;
			}
			else if (fd1 == 0 && fd2 != 0)
			{
				// Without a descriptor of its own, the descendant takes the embedded font's
				// descriptor.
				Doc.SetInfo(Descendent, XStrings.FontDescriptor, fd2);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// The embedded font file.
		/// </summary>
		[Category("Settings"), Description("The embedded font file.")]
		public StreamObject EmbeddedFont
		{
			get
			{
				Doc doc = Doc;
				// Returns 0 when no font file is embedded, which gives null here.
				int id = ObjectUtils.GetFontObjEmbeddedFont(doc.mDoc, mIndirectObject);
				GC.KeepAlive(this);
				GC.KeepAlive(doc);
				return id != 0 ? Doc.ObjectSoup[id] as StreamObject : null;
			}
		}

		/// <summary>
		/// Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.
		/// </summary>
		[Category("Operation"), Description("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
		public int UnembedFont() { return IsComposite ? UnembedSimpleCompositeFont() : UnembedSimpleFont(); }

		internal int UnembedSimpleFont()
		{
			int fs = 0;
			// Only non-symbolic fonts with a standard Latin encoding, and no Bold or BoldItalic
			// suffix on the name, are unembedded.
			if ((Flags & FontFlags.Symbolic) == 0)
			{
				string sub = Doc.GetInfo(ID, XStrings.Encoding);
				// With no Encoding entry, the Lang entry is used to name the encoding.
				if (sub == String.Empty) sub = Doc.GetInfo(ID, XStrings.Lang);
				if (sub == XStrings.WinAnsiEncoding || sub == XStrings.MacRomanEncoding || sub == XStrings.MacExpertEncoding)
				{
					string v = BaseFont;
					if (!v.EndsWith(XStrings.Bold, StringComparison.Ordinal) && !v.EndsWith(XStrings.BoldItalic, StringComparison.Ordinal))
						fs = UnembedSimpleFontNoChecks();
				}
			}
			// Returns the number of bytes released, or 0 if nothing was unembedded.
			return fs;
		}

		internal int UnembedSimpleFontNoChecks()
		{
			int fs = 0;
			int id = Doc.GetInfoInt(ID, XStrings.FontDescriptor);
			if (id != 0)
			{
				string v = BaseFont;
				StreamObject fontfile = EmbeddedFont;
				// Proceeds when widths are flagged present or a font file is embedded; otherwise
				// nothing is changed.
				if (Doc.GetInfo(ID, XStrings.FWIDTHS) == XStrings.cTrueString || fontfile != null)
				{
					//count bytes
					if (fontfile != null) fs = fontfile.Length;
					//manage the reference
					id = Doc.AddObject(Doc.GetInfo(id, XStrings.type));
					Doc.SetInfo(ID, XStrings.FontDescriptor, id);
					// Writes back the name without the subset prefix, because the font is no
					// longer a subset.
					Doc.SetInfo(ID, XStrings.BaseFont, v);
					Doc.SetInfo(id, XStrings.FontName, v);
					//create a new font descriptor
					Doc.SetInfo(id, XStrings.FontFile, String.Empty);
					Doc.SetInfo(id, XStrings.FontFile2, String.Empty);
					Doc.SetInfo(id, XStrings.FontFile3, String.Empty);
				}
			}
			return fs;
		}

		internal int UnembedSimpleCompositeFont()
		{
			int sd = Descendent;
			// Identity-encoded composite fonts are skipped; glyph-ID codes would not map to an
			// external font.
			if (sd != 0 && !IsIdentity)
			{
				FontObject p = Doc.ObjectSoup[sd] as FontObject;
				if (p != null && Doc.GetInfoInt(sd, XStrings.FontDescriptor) != 0)
				{
					// The prefix is stripped from the parent name too, to match the descendant
					// once unembedded.
					Doc.SetInfo(ID, XStrings.BaseFont, BaseFont);
					return p.UnembedSimpleFontNoChecks();
				}
			}
			return 0;
		}

		/// <summary>
		/// Get the encoding table for a particular language and support for writing mode.
		/// </summary>
		/// <param name="type">The language type for the encoding table to be used.</param>
		/// <param name="vertical">The vertical writing mode, or false for horizontal writing mode.</param>
		/// <returns>The requested encoding table.</returns>
		public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical)
		{
			// There is no fixed table for Unicode, so it is rejected rather than looked up.
			if (type == LanguageType.Unicode) throw PDFException.Create(XExceptions.UnicodeEncodingException);
			IDictionary<char, char> h = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
			// Returns a sorted copy, so changes by the caller do not touch the shared table.
			return h == null ? null : new SortedList<char, char>(h);
		}
	}
}
