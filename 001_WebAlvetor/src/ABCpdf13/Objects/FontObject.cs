using System;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A specific font as used in the document.
	/// </summary>
	[Category("Component")]
	[Description("A specific font as used in the document.")]
	public class FontObject : IndirectObject, IEquatable<FontObject>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private VerticalMetrics mVerticalMetrics;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mBaseFont;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FontObjMetricsForWRune mMetrics = new FontObjMetricsForWRune();

		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) 
		{ 
			return IndirectObject.MakeArray<FontObject>(inIDs, inObjects); 
		}

		/// <summary>
		/// Test whether the two FontObjects are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two FontObjects are the same.")]
		public bool Equals(FontObject other) { return base.Equals(other); }

		/// <summary>
		/// The font writing mode.
		/// </summary>
		[Category("Settings")]
		[Description("The font writing mode.")]
		public WritingModeType WritingMode { get { return XUtils.KeepAlive(this, mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal; } }

		/// <summary>
		/// The support for encoding text.
		/// </summary>
		[Category("Settings")]
		[Description("The support for encoding text.")]
		public enum EncodingSupport
		{
			/// <summary>
			/// Encode all text.
			/// </summary>
			[Category("Settings")]
			[Description("Encode all text.")]
			All,
			/// <summary>
			/// Encode nothing if any character is not included in the font.
			/// </summary>
			[Category("Settings")]
			[Description("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported,
			/// <summary>
			/// Encode up to and excluding the first character not included in the font.
			/// </summary>
			[Category("Settings")]
			[Description("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix
		}

		/// <summary>
		/// The font writing mode type.
		/// </summary>
		[Category("Settings")]
		[Description("The font writing mode type.")]
		public enum WritingModeType
		{
			/// <summary>
			/// Horizontal writing mode.
			/// </summary>
			[Category("Settings")]
			[Description("Horizontal writing mode.")]
			Horizontal,
			/// <summary>
			/// Vertical writing mode.
			/// </summary>
			[Category("Settings")]
			[Description("Vertical writing mode.")]
			Vertical
		}

		/// <summary>
		/// The vertical metrics for a character.
		/// </summary>
		public struct VerticalMetric
		{
			public Vector Position;
			public Vector Displacement;
		}

		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation")]
		[Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support)
		{
			int dummy;
			return EncodeText(text, support, out dummy);
		}

		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation")]
		[Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount)
		{
			if (text == null) { outCount = 0; return null; }

			string tmp = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text);
			GC.KeepAlive(this);
			// A null result from the native call is reported as an allocation failure, not as a
			// format error.
			if (tmp == null) throw new OutOfMemoryException("Font method failed."); 
			int pos = tmp.IndexOf(' ');
			if (pos < 0) throw PDFException.Create("Bad encoded text result.");

			// The native result starts with a decimal count followed by a space, parsed with
			// invariant culture so the digits read the same under any locale.
			outCount = int.Parse(tmp.Substring(0, pos), System.Globalization.NumberFormatInfo.InvariantInfo);

			// The encoded string is either a literal string in parentheses or a hex string in
			// angle brackets; the first opener found decides which closer to look for.
			pos = tmp.IndexOfAny(new char[] { '(', '<' }, 0);
			if (pos < 0) throw PDFException.Create("Bad encoded text result.");

			char end = tmp[pos] == '<' ? '>' : ')';
			// LastIndexOf is used so that a closing bracket inside the encoded text does not cut
			// the result short. For "3 (abc)" pos is 2, count is 6 and the result is "(abc)".
			int count = tmp.LastIndexOf(end);
			if (count < 0) throw PDFException.Create("Bad encoded text result.");
			return tmp.Substring(pos, count + 1 - pos);
		}

		/// <summary>
		/// Subset a previously embedded font.
		/// </summary>
		[Category("Operation")]
		[Description("Subset a previously embedded font.")]
		public bool Subset()
		{
			// When the native subset fails, a CFF font is subset through its own path using the
			// BaseFont info as the character source.
			bool result = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, null)) == ReturnValue.Success;
			string info = null;
			if (!result)
			{
				CFFFontObject cff = CFFFontObject.FromFont(this);
				if (cff != null)
				{
					info = Doc.GetInfo(ID, "BaseFont");
					result = cff.Subset(info, CFFFontObject.TextType.Encodings);
				}
			}
			// The ToUnicode map is rebuilt even when subsetting failed; it is only replaced if the
			// new map comes out smaller.
			SubsetToUnicode(info);
			return result;
		}

		/// <summary>
		/// Subset a previously embedded font to include only those characters in the provided string.
		/// </summary>
		[Category("Operation")]
		[Description("Subset a previously embedded font to include only those characters in the provided string.")]
		public bool Subset(string characters)
		{
			// Mode 1 passes the characters as text; the CFF fallback reads them as Unicode.
			bool result = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters)) == ReturnValue.Success;
			if (!result)
			{
				CFFFontObject cff = CFFFontObject.FromFont(this);
				if (cff != null)
				{
					result = cff.Subset(characters, CFFFontObject.TextType.Unicode);
				}
			}
			return result;
		}

		/// <summary>
		/// Subset a previously embedded font to include only those glyphs with matching IDs.
		/// </summary>
		[Category("Operation")]
		[Description("Subset a previously embedded font to include only those glyphs with matching IDs.")]
		public bool Subset(int[] glyphs)
		{
			// Glyph IDs are passed to the native call as one space-separated string, for example
			// {3, 17, 42} becomes "3 17 42". An empty array gives an empty string.
			StringBuilder sb = new StringBuilder();
			foreach (int id in glyphs)
			{
				if (sb.Length > 0) sb.Append(' ');
				sb.Append(id.ToString());
			}
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 2, sb.ToString())) == ReturnValue.Success;
		}

		internal bool SubsetToUnicode(string chars)
		{
			StreamObject oldTrg = ResolveObj(Atom.GetItem(Atom, "ToUnicode")) as StreamObject;
			if (oldTrg == null) return false;
			// With no character list given, the BaseFont info is used as the source for the map.
			if (chars == null) chars = Doc.GetInfo(ID, "BaseFont");
			// The last argument tells the builder whether this is a simple font, the negation of
			// IsComposite.
			StringBuilder sb = ToUnicodeBuilder.MakeToUnicode(chars, EncodingToChar, EncodingToString, !IsComposite);
			StreamObject newTrg = new StreamObject(Soup);		
			newTrg.SetText(sb.ToString());
			newTrg.CompressFlate();
			// The regenerated map is kept only when its compressed length is strictly smaller than
			// the existing one, so an equal or larger map leaves the font untouched.
			if (newTrg.Length >= oldTrg.Length) return false;
			Atom.SetItem(Atom, "ToUnicode", new RefAtom(newTrg));
			return true;
		}

		/// <summary>
		/// Attempt to regenerate a ToUnicode map.
		/// </summary>
		[Category("Operation")]
		[Description("Attempt to regenerate a ToUnicode map.")]
		public bool RegenerateToUnicode()
		{
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, null)) == ReturnValue.Success;
		}

		internal bool RegenerateNames()
		{
			return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(ObjectMethod.RegenerateNames, 0, 0, null)) == ReturnValue.Success;
		}

		/// <summary>
		/// Whether the font contains an embedded subset.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font contains an embedded subset.")]
		public bool IsSubset { get { return ObjectUtils.FontNameIsSubset(GetInfo("BaseFont")); } }

		/// <summary>
		/// The PostScript name of the font.
		/// </summary>
		[Category("Settings")]
		[Description("The PostScript name of the font.")]
		public string BaseFont
		{
			get
			{
				if (mBaseFont != null) return mBaseFont;
				string tmp = GetInfo("BaseFont");
				// A subset font name carries a seven character prefix before the real PostScript
				// name, which is stripped here. The result is cached, so later changes to BaseFont
				// are not seen through this property.
				mBaseFont = ObjectUtils.FontNameIsSubset(tmp) ? tmp.Substring(7) : tmp;
				return mBaseFont;
			}
		}

		/// <summary>
		/// Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. 
		/// </summary>
		[Category("Settings")]
		[Description("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
		public bool CheckGlyphs
		{
			set { mMetrics.ChecksGlyphs = value; }
			get { return mMetrics.ChecksGlyphs; }
		}

		internal void LoadMetrics()
		{
			// Metrics load once and are then reused; every mapping and width property below goes
			// through this check first.
			if (mMetrics.AreLoaded) return;
			mMetrics.LoadMetrics(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);		
			// The keep-alive calls stop the managed wrappers from being collected while the native
			// metrics loader still uses their handles.
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}

		internal void LoadKernings()
		{
			// Kernings have their own loaded flag, so they can load apart from the main metrics.
			if (mMetrics.KerningsAreLoaded) return;
			mMetrics.LoadKernings(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);		
			GC.KeepAlive(mObjects);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The unicode to glyph mapping table for all the characters in the font.
		/// </summary>
		[Category("Settings")]
		[Description("The unicode to glyph mapping table for all the characters in the font.")]
		public IDictionary<char, char> CharToEncoding { get { LoadMetrics(); return mMetrics.mCharToEncoding; } }

		/// <summary>
		/// The glyph to unicode mapping table for all the characters in the font.
		/// </summary>
		[Category("Settings")]
		[Description("The glyph to unicode mapping table for all the characters in the font.")]
		public IDictionary<char, char> EncodingToChar { get { LoadMetrics(); return mMetrics.mEncodingToChar; } }

		/// <summary>
		/// The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.
		/// </summary>
		[Category("Settings")]
		[Description("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
		public IDictionary<char, string> EncodingToString { get { LoadMetrics(); return mMetrics.mEncodingToString; } }

		/// <summary>
		/// The character widths in thousandths of a unit for all the characters in the font.
		/// </summary>
		[Category("Settings")]
		[Description("The character widths in thousandths of a unit for all the characters in the font.")]
		public IDictionary<char, int> Widths { get { LoadMetrics(); return mMetrics.CharWidths; } }

		/// <summary>
		/// The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.
		/// </summary>
		[Category("Settings")]
		[Description("The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.")]
		public IDictionary<int, int> NativeWidths { get { LoadMetrics(); return mMetrics.mNativeWidths; } }

		/// <summary>
		/// The default character width in thousandths of a unit for any character which does not have a defined width.
		/// </summary>
		[Category("Settings")]
		[Description("The default character width in thousandths of a unit for any character which does not have a defined width.")]
		public int DefaultWidth { get { LoadMetrics(); return mMetrics.mDefaultWidth; } }

		/// <summary>
		/// Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.
		/// </summary>
		[Category("Settings")]
		[Description("Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.")]
		public VerticalMetric GetVerticalMetric(int code)
		{
			// The vertical metrics helper is created lazily on first use and kept for later calls.
			if (mVerticalMetrics == null) mVerticalMetrics = new VerticalMetrics(this);
			return mVerticalMetrics.GetMetric(code);
		}

		/// <summary>
		/// The bounding box for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The bounding box for the glyphs in this font.")]
		public XRect FontBBox { get { return new XRect(Doc.GetInfo(ID, "FontBBox")); } }

		/// <summary>
		/// The line spacing for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The line spacing for the glyphs in this font.")]
		public int FontLineSpacing { get { int i = 0; int.TryParse(Doc.GetInfo(ID, "FontLineSpacing"), out i); return i; } }

		/// <summary>
		/// The line gap for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The line gap for the glyphs in this font.")]
		public int FontLineGap { get { int i = 0; int.TryParse(Doc.GetInfo(ID, "FontLineGap"), out i); return i; } }

		/// <summary>
		/// The ascent for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The ascent for the glyphs in this font.")]
		public int FontAscent { get { int i = 0; int.TryParse(Doc.GetInfo(ID, "FontAscent"), out i); return i; } }

		/// <summary>
		/// The descent for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The descent for the glyphs in this font.")]
		public int FontDescent { get { int i = 0; int.TryParse(Doc.GetInfo(ID, "FontDescent"), out i); return i; } }

		/// <summary>
		/// The ascender for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The ascender for the glyphs in this font.")]
		public int FontAscender { get { int i = 0; int.TryParse(Doc.GetInfo(ID, "FontAscender"), out i); return i; } }

		/// <summary>
		/// The descender for the glyphs in this font.
		/// </summary>
		[Category("Settings")]
		[Description("The descender for the glyphs in this font.")]
		public int FontDescender { get { int i = 0; int.TryParse(Doc.GetInfo(ID, "FontDescender"), out i); return i; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int CIDType2SpaceCharID { get { int i = 0; int.TryParse(Doc.GetInfo(ID, "CIDType2SpaceCharID"), out i); return i; } }

		/// <summary>
		/// Whether the font is a complex composite font.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is a complex composite font.")]
		public bool IsComposite { get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsComposite(mIndirectObject)); } }

		/// <summary>
		/// Whether the font is a descendent of a complex composite font.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is a descendent of a complex composite font.")]
		public bool IsDescendent 
		{
			get 
			{
				string s = Atom.GetName(Resolve(Atom.GetItem(Atom, "Subtype")));
				// Only the two CID font subtypes count as descendants; any other name, or none,
				// gives false.
				return s == "CIDFontType0" || s =="CIDFontType2";
			}
		}

		/// <summary>
		/// The descendent if this is a complex composite font.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int Descendent
		{
			set
			{
				// Setting a descendent clears the Type entry before writing the new reference.
				SetInfo("Type", string.Empty);
				SetInfoInt("FontDescriptor", value);
			}
			get { return XUtils.KeepAlive(this, ObjectUtils.GetFontObjDescendent(mIndirectObject)); }
		}

		/// <summary>
		/// The font descriptor.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int FontDescriptor
		{
			set { Doc.SetInfo(Descendent, "FontFile2", value.ToString());  }
			get { return Doc.GetInfoInt(Descendent, "FontFile2"); }
		}

		/// <summary>
		/// Whether the font is a complex composite glyph encoded identity font.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is a complex composite glyph encoded identity font.")]
		public bool IsIdentity { get { string s = GetInfo("Encoding"); return s == "Identity-H" || s == "Identity-V"; } }

		/// <summary>
		/// Font Descriptor Flags Enumeration.
		/// </summary>
		[Category("Settings")]
		[Description(">Font Descriptor Flags Enumeration.")]
		[Flags]
		public enum FontFlags
		{
			/// <summary>
			/// Each flag is written as its one-based bit position minus one, so bit 1 is value 1
			/// and bit 19 (ForceBold) is 1 &lt;&lt; 18.
			/// </summary>
			FixedPitch	= 1 << (1 - 1),	
			Serif		= 1 << (2 - 1),	
			Symbolic	= 1 << (3 - 1),	
			Script		= 1 << (4 - 1),	
			Nonsymbolic	= 1 << (6 - 1),	
			Italic		= 1 << (7 - 1),	
			AllCap		= 1 << (17 - 1),	
			SmallCap	= 1 << (18 - 1),	
			ForceBold	= 1 << (19 - 1)
		}

		/// <summary>
		/// The Font Descriptor Flags entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Font Descriptor Flags entry.")]
		public FontFlags Flags
		{
			get { return (FontFlags)Doc.GetInfoInt(Descendent, "Flags"); }
			set { Doc.SetInfo(Descendent, "Flags", ((int)value).ToString()); }
		}

		/// <summary>
		/// Whether the font is for vertical writing.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the font is for vertical writing.")]
		public bool IsVertical { get { return XUtils.KeepAlive(this, ObjectUtils.FontObjIsVertical(mIndirectObject)); } }

		/// <summary>
		/// Search for and automatically embed a font file into this font object.
		/// </summary>
		[Category("Operation")]
		[Description(">Search for and automatically embed a font file into this font object.")]
		public bool EmbedFont()
		{
			// strip off any base 14 aliases
			string fontName = BaseFont; 
			// Only the first matching style suffix is removed. "Arial,BoldItalic" is not cut by
			// ",Bold" because EndsWith is tested in full, so it becomes "Arial".
			string currName = fontName;
			string[] aliases = new string[] { "-Bold", "-Italic", "-BoldItalic", ",Bold", ",Italic", ",BoldItalic"};
			foreach (string s in aliases)
			{
				if (currName.EndsWith(s, System.StringComparison.Ordinal))
				{					
					currName = currName.Substring(0, currName.Length - s.Length);
					break;
				}
			}

			// Composite fonts are embedded with a Japanese language setting and simple fonts with
			// Latin.
			int objID = Doc.EmbedFont(currName, IsComposite ? LanguageType.Japanese : LanguageType.Latin);
			if (objID == 0)
			{
				// try to embed fallback Base 14 font
				string fontName14 = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(fontName));
				if (!string.IsNullOrEmpty(fontName14))
				{
					bool isWinAnsi = Doc.GetInfo(ID, "Encoding") == "WinAnsiEncoding";
					bool hasItalic = Doc.GetInfo(ID, "Italic") != "";
					// The Base 14 substitute is tried only for WinAnsi encoded fonts or fonts that
					// already carry an Italic entry.
					if (isWinAnsi || hasItalic)
					{
						objID = fontName14 != null ? Doc.EmbedFont(fontName14, LanguageType.Latin) : 0;
						if (objID != 0)
						{
							Doc.SetInfo(ID, "BaseFont", Doc.GetInfo(objID, "BaseFont"));
							Doc.SetInfo(ID, "ItalicAngle", Doc.GetInfo(objID, "ItalicAngle"));
							// Extra descriptor values are copied only when the font had no Italic
							// entry of its own, so existing italic data is kept.
							if (!hasItalic)
							{
								Doc.SetInfo(ID, "StemV", Doc.GetInfo(objID, "StemV"));
								Doc.SetInfo(ID, "XHeight", Doc.GetInfo(objID, "XHeight"));
								Doc.SetInfo(ID, "Italic", Doc.GetInfo(objID, "Italic"));
							}
						}
					}
				}
			}
			if (objID == 0) return false;			// do nothing if font is not embedded
			// Any embedding changes the document's fonts, so cached content analysis is cleared
			// before the checks below, even when the result is later rejected.
			Doc.ObjectSoup.Catalog.ClearContentAnalysis();

			FontObject font = (FontObject)Doc.ObjectSoup[objID];
			// The embedding call may return this same object, in which case nothing else needs to
			// change.
			if (font.ID == ID) return true;			// don't change if embedding has no effect
			string baseFontName = Doc.GetInfo(Descendent, "BaseFont");
			string checkName = Doc.GetInfo(font.Descendent, "BaseFont");
			// The new font is rejected when its descendant's BaseFont differs from the current
			// one.
			if (baseFontName != checkName) return false;		// don't change if embedding changes font

			int descriptor = Doc.GetInfoInt(Descendent, "FontFile2");
			int checkDescriptor = Doc.GetInfoInt(font.Descendent, "FontFile2");
			// When both descriptors exist, metrics and names are copied into this font's
			// descriptor. When only the new one exists, it is linked in directly. Any other case
			// fails.
			if ((descriptor != 0) && (checkDescriptor != 0))
			{
				Doc.SetInfo(descriptor, "Flags", Doc.GetInfo(checkDescriptor, "Flags"));
				Doc.SetInfo(descriptor, "ItalicAngle", Doc.GetInfo(checkDescriptor, "ItalicAngle"));
				Doc.SetInfo(descriptor, "MissingWidth", Doc.GetInfo(checkDescriptor, "MissingWidth"));
				Doc.SetInfo(descriptor, "FontName", fontName);
				Doc.SetInfo(descriptor, "BaseFont", fontName);
				return true;
			}
			else if ((descriptor == 0) && (checkDescriptor != 0))
			{
				Doc.SetInfo(Descendent, "FontFile2", checkDescriptor);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// The embedded font file.
		/// </summary>
		[Category("Settings")]
		[Description("The embedded font file.")]
		public StreamObject EmbeddedFont
		{
			get
			{
				Doc doc = Doc;
				int m = ObjectUtils.GetFontObjEmbeddedFont(doc.mDoc, mIndirectObject);
				GC.KeepAlive(this);
				GC.KeepAlive(doc);
				// An ID of 0 means no embedded file, so null is returned.
				return m != 0 ? Doc.ObjectSoup[m] as StreamObject : null;
			}
		}

		/// <summary>
		/// Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.
		/// </summary>
		[Category("Operation")]
		[Description("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
		public int UnembedFont()
		{
			// Simple fonts and composite fonts each have their own unembed path. The return value
			// is the byte length of the removed stream, or 0 when nothing was done.
			return !IsComposite ? UnembedSimpleFont() : UnembedSimpleCompositeFont();
		}

		internal int UnembedSimpleFont()
		{
			int len = 0;
			// Only non-symbolic fonts with a standard Latin base encoding and a plain style name
			// are unembedded, since other fonts depend on data in the embedded file.
			if ((Flags & FontFlags.Symbolic) == 0)
			{
				string baseEnc = Doc.GetInfo(ID, "BaseEncoding");
				// BaseEncoding takes priority; Encoding is read only when BaseEncoding is empty.
				if (baseEnc == string.Empty) baseEnc = Doc.GetInfo(ID, "Encoding");
				if ((baseEnc == "WinAnsiEncoding") || (baseEnc == "MacRomanEncoding") || (baseEnc == "StandardEncoding"))
				{
					string fontName = BaseFont;
					if (!fontName.EndsWith("Bold", System.StringComparison.Ordinal) && !fontName.EndsWith("Italic", System.StringComparison.Ordinal)) len = UnembedSimpleFontNoChecks();
				}
			}
			return len;
		}

		internal int UnembedSimpleFontNoChecks()
		{
			int len = 0;
			int descriptor = Doc.GetInfoInt(ID, "FontFile2");
			if (descriptor != 0)
			{
				string fontName = BaseFont;
				StreamObject stm = EmbeddedFont;
				// A fresh descriptor of the same type replaces the old one, and its font file
				// entries are cleared, which detaches the embedded stream rather than deleting it.
				if ((Doc.GetInfo(ID, "FontFile") == "Type1") || (stm != null))
				{
					if (stm != null) len = stm.Length;
					descriptor = Doc.AddObject(Doc.GetInfo(descriptor, "Type"));
					Doc.SetInfo(ID, "FontFile2", descriptor);
					Doc.SetInfo(ID, "BaseFont", fontName);
					Doc.SetInfo(descriptor, "FontName", fontName);
					Doc.SetInfo(descriptor, "CharSet", string.Empty);
					Doc.SetInfo(descriptor, "FontFile2", string.Empty);
					Doc.SetInfo(descriptor, "FontFile3", string.Empty);
				}
			}
			return len;
		}

		internal int UnembedSimpleCompositeFont()
		{
			int descendent = Descendent;
			// Identity-encoded composites are skipped, since their glyph codes depend on the
			// embedded file.
			if (descendent != 0 && !IsIdentity)
			{
				FontObject font = Doc.ObjectSoup[descendent] as FontObject;
				if (font != null && Doc.GetInfoInt(descendent, "FontFile2") != 0)
				{
					Doc.SetInfo(ID, "BaseFont", BaseFont);
					return font.UnembedSimpleFontNoChecks();
				}
			}
			return 0;
		}

		/// <summary>
		/// Get an encoding table for a language as used by a Type0 composite font.
		/// </summary>
		public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical)
		{
			if (type == LanguageType.Unicode) throw PDFException.Create("Must specify a language to retreive the encodings from");
			IDictionary<char, char> dict = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
			if (dict == null) return null;
			// A sorted copy is returned, so changes by the caller do not reach the shared language
			// table.
			return new SortedList<char, char>(dict);
		}

		/// <summary>
		/// VetText with default substitution.
		/// </summary>
		public static string VetText(LanguageType type, bool vertical, string text)
		{
			// The default substitution maps whitespace and control characters to a space, dashes
			// and connectors to '-', curly quotes to '"', and anything else to '?'.
			return VetText(type, vertical, text, delegate(char a) { switch (Char.GetUnicodeCategory(a)) { case (UnicodeCategory.SpaceSeparator): case (UnicodeCategory.SpacingCombiningMark): case (UnicodeCategory.Control): case (UnicodeCategory.Format): return ' '; case (UnicodeCategory.DashPunctuation): case (UnicodeCategory.ConnectorPunctuation): return '-'; case (UnicodeCategory.InitialQuotePunctuation): case (UnicodeCategory.FinalQuotePunctuation): return '"'; default: return '?'; } });
		}

		/// <summary>
		/// Ensure that the text uses characters available to a Type0 Composite font with a Type0 Identity encoding. Any unavailable characters are substituted and if available, line endings and tabs remain intact. Other white space is replaced with space characters. Dashes and various quote marks are normalized. Throws an exception if the substitute function does not supply a valid replacement from the supplied text.
		/// </summary>
		public static string VetText(LanguageType type, bool vertical, string text, System.Func<char, char> substitute)
		{
			if (substitute == null) throw new System.NullReferenceException("substitute");
			ObjectUtils.LanguageInfo info = ObjectUtils.LanguageInfo.GetLanguageInfo((WebAlvetor.ABCpdf14.LanguageType)type);
			ObjectUtils.LanguageInfo.Range ident = info.GetIdentity(vertical, false);
			IDictionary<char, char> encoding = info.GetEncoding(vertical, false);
			StringBuilder sb = null;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				// A character is kept if it falls within the identity range or has an encoding
				// entry. The builder is created only at the first substitution, so text that needs
				// no change is returned as the same instance.
				if ((c >= ident.Start && c <= ident.End) || encoding.ContainsKey(c)) { if (sb != null) sb.Append(c); continue; }
				char d = substitute(c);
				// The substitute must itself be encodable; a replacement inside the identity range
				// alone is not accepted.
				if (!encoding.ContainsKey(d)) throw new System.Exception("No substituted character.");
				// On the first substitution, the unchanged prefix before index i is copied in
				// before any substitutes are appended.
				if (sb == null) { sb = new StringBuilder(text.Length); sb.Append(text, 0, i); }
				sb.Append(d);
			}
			return (sb != null) ? sb.ToString() : text;
		}
	}
}
