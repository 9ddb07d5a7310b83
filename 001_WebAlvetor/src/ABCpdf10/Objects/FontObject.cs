using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf10;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14.Internal;
using PDFException = WebAlvetor.ABCpdf14.PDFException;

namespace WebAlvetor.ABCpdf10.Objects
{
    /// <summary>
    /// >A specific font as used in the document.
    /// </summary>
    [System.ComponentModel.CategoryAttribute("Component")]
    [System.ComponentModel.DescriptionAttribute("A specific font as used in the document.")]
    public class FontObject : IndirectObject, System.IEquatable<FontObject>
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal FontObjMetricsForWRune mMetrics = new FontObjMetricsForWRune();

        internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        static internal FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<FontObject>(inIDs, inObjects);
        }

        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Test whether the two FontObjects are the same.")]
        public bool Equals(FontObject other)
        {
            return base.Equals(other);
        }

        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The font writing mode.")]
        public FontObject.WritingModeType WritingMode
        {
            get
            {
                if (!XUtils.KeepAlive(this, mIndirectObject.Vertical))
                {
                    return (WritingModeType.Horizontal);
                }
                else
                {
                    return (WritingModeType.Vertical);
                }
            }
        }

        /// <summary>
        /// >The support for encoding text.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The support for encoding text.")]
        public enum EncodingSupport
        {
            /// <summary>
            /// >Encode all text.
            /// </summary>
            [System.ComponentModel.CategoryAttribute("Settings")]
            [System.ComponentModel.DescriptionAttribute("Encode all text.")]
            All,
            /// <summary>
            /// >Encode nothing if any character is not included in the font.
            /// </summary>
            [System.ComponentModel.CategoryAttribute("Settings")]
            [System.ComponentModel.DescriptionAttribute("Encode nothing if any character is not included in the font.")]
            NoneIfAnyNotSupported,
            /// <summary>
            /// >Encode up to and excluding the first character not included in the font.
            /// </summary>
            [System.ComponentModel.CategoryAttribute("Settings")]
            [System.ComponentModel.DescriptionAttribute("Encode up to and excluding the first character not included in the font.")]
            SupportedPrefix,
        }

        /// <summary>
        /// >The font writing mode type.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The font writing mode type.")]
        public enum WritingModeType
        {
            /// <summary>
            /// >Horizontal writing mode.
            /// </summary>
            [System.ComponentModel.CategoryAttribute("Settings")]
            [System.ComponentModel.DescriptionAttribute("Horizontal writing mode.")]
            Horizontal = 0,
            /// <summary>
            /// >Vertical writing mode.
            /// </summary>
            [System.ComponentModel.CategoryAttribute("Settings")]
            [System.ComponentModel.DescriptionAttribute("Vertical writing mode.")]
            Vertical = 1,
        }

        /// <summary>
        /// >Encode text for use with PDF text operators.
        /// </summary>
        /// <remarks>
        /// <para>The returned PDF string should be used in a text operation command.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute("Encode text for use with PDF text operators.")]
        public string EncodeText(string text, FontObject.EncodingSupport support)
        {
            int glyphCount;
            return EncodeText(text, support, out glyphCount);
        }

        /// <summary>
        /// >Encode text for use with PDF text operators.
        /// </summary>
        /// <remarks>
        /// <para>The returned PDF string should be used in a text operation command.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute("Encode text for use with PDF text operators.")]
        public string EncodeText(string text, FontObject.EncodingSupport support, out int outCount)
        {
            // Null text gives a null result and a zero count rather than an exception.
            if (null == text)
            {
                outCount = 0;
                return null;
            }
            // The method code, zero and the support mode are passed through to the native object;
            // a null reply is treated as an allocation failure rather than as empty output.
            string result = mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, ((int)support), text);
            // Keeps this wrapper reachable until the native call has returned, so its underlying
            // object cannot be finalized mid-call.
            GC.KeepAlive(this);
            if (null == result)
            {
                throw new System.OutOfMemoryException(CommonRes.ResUtil.ResString(ResId.ErrorOutOfMemory));
            }
            int spaceIndex = result.IndexOf(' ');
            if (spaceIndex < 0)
            {
                throw PDFException.Create(CommonRes.ResUtil.ResString(ResId.ErrorISInternal));
            }
            // The reply has the form "<count> <pdf string>", so the text before the first space is
            // parsed as the number of glyphs encoded; invariant culture keeps the parse
            // independent of the thread locale.
            outCount = (int.Parse(result.Substring(0, spaceIndex), System.Globalization.NumberFormatInfo.InvariantInfo));
            // The PDF string starts at the first '(' or '<', whichever comes first, which selects
            // between a literal string and a hex string.
            spaceIndex = result.IndexOfAny(new Char[] { '(', '<' });
            if (spaceIndex < 0)
            {
                throw PDFException.Create(CommonRes.ResUtil.ResString(ResId.ErrorISInternal));
            }
            // The closing delimiter is found from the end so that parentheses inside a literal
            // string do not cut the result short; a literal string ends at the last ')', a hex
            // string at the last '>'.
            int typeEnd = result.LastIndexOf((result[spaceIndex] != '<') ? ')' : '>');
            if (typeEnd < 0)
            {
                throw PDFException.Create(CommonRes.ResUtil.ResString(ResId.ErrorISInternal));
            }
            // The returned substring includes both delimiters, for example "(abc)" or "<0041>",
            // ready to be placed before a text showing operator.
            return result.Substring(spaceIndex, typeEnd + 1 - spaceIndex);
        }

        /// <summary>
        /// >Subset a previously embedded font.
        /// </summary>
        /// <remarks>
        /// <para>It may not be possible for a specific font to have its embedding subsetted.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute("Subset a previously embedded font.")]
        public bool Subset()
        {
            // The native subsetter signals success with the string "1"; any other reply counts as
            // failure and the CFF path below is tried instead.
            bool result = XUtils.KeepAlive(this, this.mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 0, null)) == "1";
            string glyphPaths = null;
            if (!result)
            {
                // Only a font whose embedded file yields a CFF font object can take this fallback;
                // otherwise the result stays false.
                CFFFontObject fontFile = CFFFontObject.FromFont(this);
                if (null != fontFile)
                {
                    // The glyph paths are fetched once here and reused by SubsetToUnicode below,
                    // so the same character set drives both the font file and the ToUnicode map.
                    glyphPaths = Doc.GetInfo(this.ID, "glyph.paths");
                    result = fontFile.Subset(glyphPaths, CFFFontObject.TextType.Encodings);
                }
            }
            // This runs whether or not subsetting succeeded; with glyphPaths still null,
            // SubsetToUnicode fetches the glyph paths itself.
            SubsetToUnicode(glyphPaths);
            return result;
        }

        /// <summary>
        /// >Subset a previously embedded font to include only those characters in the provided string.
        /// </summary>
        /// <remarks>
        /// <para>It may not be possible for a specific font to have its embedding subsetted.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute("Subset a previously embedded font to include only those characters in the provided string.")]
        public bool Subset(string characters)
        {
            // The argument 1 tells the native call that the string holds the characters to keep;
            // on failure the CFF path is tried with the text read as Unicode.
            bool result = XUtils.KeepAlive(this, this.mIndirectObject.InvokeMethod(ObjectMethod.Subset, 0, 1, characters)) == "1";
            if (!result)
            {
                CFFFontObject fontFile = CFFFontObject.FromFont(this);
                if (null != fontFile)
                {
                    result = fontFile.Subset(characters, CFFFontObject.TextType.Unicode);
                }
            }
            return result;
        }

        internal bool SubsetToUnicode(string chars)
        {
            // A font without an existing ToUnicode stream is left alone, because there is nothing
            // to shrink.
            StreamObject oldToUnicode = this.ResolveObj(Atoms.Atom.GetItem(this.Atom, PDFKeys._ToUnicode)) as StreamObject;
            if (null == oldToUnicode)
            {
                return false;
            }
            if (null == chars)
            {
                chars = this.Doc.GetInfo(this.ID, "glyph.paths");
            }
            // The last argument is true only for simple fonts, so the map is built for single byte
            // codes unless the font is composite.
            StringBuilder toUnicode = ToUnicodeBuilder.MakeToUnicode(chars, EncodingToChar, EncodingToString, !IsComposite);
            StreamObject newToUnicode = new StreamObject(Soup);
            newToUnicode.SetText(toUnicode.ToString());
            newToUnicode.CompressFlate();
            // The new map is kept only if, once compressed, it is strictly smaller than the old
            // stream; an equal or larger result leaves the font unchanged and returns false.
            if (newToUnicode.Length >= oldToUnicode.Length)
            {
                return false;
            }
            // The old stream is unlinked from the font dictionary but not deleted here.
            Atoms.Atom.SetItem(this.Atom, PDFKeys._ToUnicode, new RefAtom(newToUnicode));
            return true;
        }

        /// <summary>
        /// >Attempt to regenerate a ToUnicode map.
        /// </summary>
        /// <remarks>
        /// <para>Useful for providing (or reproviding) support for text extraction.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute("Attempt to regenerate a ToUnicode map.")]
        public bool RegenerateToUnicode()
        {
            return XUtils.KeepAlive(this, this.mIndirectObject.InvokeMethod(ObjectMethod.RegenerateToUnicode, 0, 0, null)) == "1";
        }

        /// <summary>
        /// >Whether the font contains an embedded subset.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Whether the font contains an embedded subset.")]
        public bool IsSubset
        {
            get
            {
                return (WebAlvetor.ABCpdf14.Internal.ObjectUtils.FontNameIsSubset(this.GetInfo("basefont")));
            }
        }

        /// <summary>
        /// >The PostScript name of the font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The PostScript name of the font.")]
        public string BaseFont
        {
            get
            {
                string result = this.GetInfo("basefont");
                if (WebAlvetor.ABCpdf14.Internal.ObjectUtils.FontNameIsSubset(result))
                {
                    // A subset font name has a six letter tag and a '+' in front of it, so the
                    // first seven characters are dropped; "ABCDEF+Helvetica" becomes "Helvetica".
                    return (result.Substring(7));
                }
                return (result);
            }
        }

        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
        /// <summary>
        ///  >Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered
        ///  invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or
        ///  font properties.
        /// </summary>
        public bool CheckGlyphs
        {
            get
            {
                return mMetrics.ChecksGlyphs;
            }


            set
            {
                mMetrics.ChecksGlyphs = value;
            }
        }

        /// <summary>
        /// Metrics are loaded once and cached in mMetrics; later calls return at once.
        /// </summary>
        internal void LoadMetrics()
        {
            if (mMetrics.AreLoaded)
            {
                return;
            }
            // The native document, soup and object are handed to the loader, so the keep-alive
            // calls after it hold them until the load has finished.
            mMetrics.LoadMetrics(FontObjMetricsC.LoadFlags.None, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
            GC.KeepAlive(mObjects);
            GC.KeepAlive(this);
        }

        internal void LoadKernings()
        {
            if (mMetrics.KerningsAreLoaded)
            {
                return;
            }
            // Kernings are loaded with the default width and native widths, separately from the
            // metrics load, and are also cached after the first call.
            mMetrics.LoadKernings(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);
            GC.KeepAlive(mObjects);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// >The unicode to glyph mapping table for all the characters in the font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The unicode to glyph mapping table for all the characters in the font.")]
        public IDictionary<char, char> CharToEncoding
        {
            get
            {
                LoadMetrics();
                return mMetrics.mCharToEncoding;
            }
        }

        /// <summary>
        /// >The glyph to unicode mapping table for all the characters in the font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The glyph to unicode mapping table for all the characters in the font.")]
        public IDictionary<char, char> EncodingToChar
        {
            get
            {
                LoadMetrics();
                return mMetrics.mEncodingToChar;
            }
        }

        /// <summary>
        /// >The glyph to unicode string mapping table for all the characters in the font that contain one.
        /// </summary>
        /// <remarks>
        /// <para>This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
        public IDictionary<char, string> EncodingToString
        {
            get
            {
                LoadMetrics();
                return mMetrics.mEncodingToString;
            }
        }

        /// <summary>
        /// >The character widths in thousandths of a unit for all the characters in the font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The character widths in thousandths of a unit for all the characters in the font.")]
        public IDictionary<char, int> Widths
        {
            get
            {
                LoadMetrics();
                return mMetrics.CharWidths;
            }
        }

        /// <summary>
        /// >The bounding box for the glyphs in this font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The bounding box for the glyphs in this font.")]
        public XRect FontBBox
        {
            get
            {
                return new XRect(this.Doc.GetInfo(ID, "fontbbox"));
            }
        }

        /// <summary>
        /// >The line spacing for the glyphs in this font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The line spacing for the glyphs in this font.")]
        public int FontLineSpacing
        {
            get
            {
                int result = 0;
                // A missing or non-numeric value parses to zero, so zero can mean either "unknown"
                // or a true zero; the same holds for the metric properties below.
                int.TryParse(this.Doc.GetInfo(ID, "lineSpacing"), out result);
                return result;
            }
        }

        /// <summary>
        /// >The line gap for the glyphs in this font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The line gap for the glyphs in this font.")]
        public int FontLineGap
        {
            get
            {
                int result = 0;
                int.TryParse(this.Doc.GetInfo(ID, "lineGap"), out result);
                return result;
            }
        }

        /// <summary>
        /// >The ascent for the glyphs in this font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The ascent for the glyphs in this font.")]
        public int FontAscent
        {
            get
            {
                int result = 0;
                int.TryParse(this.Doc.GetInfo(ID, "ascent"), out result);
                return result;
            }
        }

        /// <summary>
        /// >The descent for the glyphs in this font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The descent for the glyphs in this font.")]
        public int FontDescent
        {
            get
            {
                int result = 0;
                int.TryParse(this.Doc.GetInfo(ID, "descent"), out result);
                return result;
            }
        }

        /// <summary>
        /// >The ascender for the glyphs in this font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The ascender for the glyphs in this font.")]
        public int FontAscender
        {
            get
            {
                int result = 0;
                // This reads the "xheight" entry, although the property is named for the ascender.
                int.TryParse(this.Doc.GetInfo(ID, "xheight"), out result);
                return result;
            }
        }

        /// <summary>
        /// >The descender for the glyphs in this font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The descender for the glyphs in this font.")]
        public int FontDescender
        {
            get
            {
                int result = 0;
                // This reads the "capheight" entry, although the property is named for the
                // descender.
                int.TryParse(this.Doc.GetInfo(ID, "capheight"), out result);
                return result;
            }
        }

        /// <summary>
        /// >Whether the font is a complex composite font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Whether the font is a complex composite font.")]
        public bool IsComposite
        {
            get
            {
                return (XUtils.KeepAlive(this, WebAlvetor.ABCpdf14.Internal.ObjectUtils.FontObjIsComposite(mIndirectObject)));
            }
        }

        /// <summary>
        /// >Whether the font is a descendent of a complex composite font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Whether the font is a descendent of a complex composite font.")]
        public bool IsDescendent
        {
            get
            {
                // The font's Subtype entry is compared with the two CID font
                // subtypes; any other value, or a missing entry, gives false.
                string subType = Atoms.Atom.GetName(this.Resolve(Atoms.Atom.GetItem(this.Atom, PDFKeys._Subtype)));
                return (subType == "CIDFontType2" || subType == "CIDFontType0");
            }
        }

        internal int Descendent
        {
            get
            {
                return XUtils.KeepAlive(this, WebAlvetor.ABCpdf14.Internal.ObjectUtils.GetFontObjDescendent(mIndirectObject));
            }
            set
            {
                // The descendent entry is cleared first and then the new id is written through
                // "contextID"; the two calls are kept in this order.
                this.SetInfo("descendent", string.Empty);
                this.SetInfoInt("contextID", value);
            }
        }

        internal int FontDescriptor
        {
            get
            {
                return this.Doc.GetInfoInt(Descendent, "fontDesc");
            }
            set
            {
                this.Doc.SetInfo(Descendent, "fontDesc", value.ToString());
            }
        }

        /// <summary>
        /// >Whether the font is a complex composite glyph encoded identity font.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Whether the font is a complex composite glyph encoded identity font.")]
        public bool IsIdentity
        {
            get
            {
                string result = this.GetInfo("encoding");
                // Only the two predefined identity CMaps count; any other encoding, including a
                // custom CMap, returns false.
                return (result == "Identity-H" || result == "Identity-V");
            }
        }

        /// <summary>
        /// >Font Descriptor Flags Enumeration.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute(">Font Descriptor Flags Enumeration.")]
        [Flags]
        public enum FontFlags
        {
            /// <summary>
            /// >All glyphs in the font have the same width. This should not be confused with the glyph mapping being fixed pitch.
            /// </summary>
            FixedPitch = 1 << 0,
            /// <summary>
            /// >Use this for serif fonts.
            /// </summary>
            Serif = 1 << 1,
            /// <summary>
            /// >The font contains characters that are not in the standard Latin character set.
            /// </summary>
            Symbolic = 1 << 2,
            /// <summary>
            /// >The font is a script font.
            /// </summary>
            Script = 1 << 3,
            /// <summary>
            /// >The font uses the standard Latin character set.
            /// </summary>
            Nonsymbolic = 1 << 5,
            /// <summary>
            /// >The font has italic glyphs specified in its font mapping.
            /// </summary>
            Italic = 1 << 6,
            /// <summary>
            /// >The font contains only capital letters.
            /// </summary>
            AllCap = 1 << 16,
            /// <summary>
            /// >The font contains small capitals defined as lowercase letters rendered with capital glyphs of a smaller size than the Latin 'x'.
            /// </summary>
            SmallCap = 1 << 17,
            /// <summary>
            /// >Heavy or black weight glyphs should be synthesized when not present in the font.
            /// </summary>
            ForceBold = 1 << 18,
        }

        /// <summary>
        /// >The Font Descriptor Flags entry.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The Font Descriptor Flags entry.")]
        public FontObject.FontFlags Flags
        {
            get
            {
                // Flags are read from and written to the descendant font, so for a composite font
                // they come from the CID font's descriptor rather than from the top level font.
                return (FontFlags)this.Doc.GetInfoInt(Descendent, "flags");
            }
            set
            {
                this.Doc.SetInfo(Descendent, "flags", ((int)value).ToString());
            }
        }

        /// <summary>
        /// >Whether the font is for vertical writing.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Whether the font is for vertical writing.")]
        public bool IsVertical
        {
            get
            {
                return (XUtils.KeepAlive(this, WebAlvetor.ABCpdf14.Internal.ObjectUtils.FontObjIsVertical(mIndirectObject)));
            }
        }

        /// <summary>
        /// >Search for and automatically embed a font file into this font object.
        /// </summary>
        /// <remarks>
        /// <para>The font file will be looked for using the font service.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute(">Search for and automatically embed a font file into this font object.")]
        public bool EmbedFont()
        {
            // remove any styles which aren't in standard name - otherwise getting cross contamination between styles (where we can match)
            string baseNoStyle = BaseFont;
            string baseName = baseNoStyle;
            // Only the first style suffix that matches is stripped, so the list order matters:
            // "BdIt" must come before "It", or "ArialBdIt" would lose only "It". Stripping the
            // style avoids mixing up styles when a match is found.
            foreach (string style in new string[] { "Bold", "BdIt", "Bd", "Oblique", "It", "Ital" })
            {
                if (baseName.EndsWith(style, StringComparison.Ordinal))
                {
                    baseName = baseName.Substring(0, baseName.Length - style.Length);
                    break;
                }
            }
            // get a substitute
            int embedID = this.Doc.EmbedFont(baseName, (IsComposite) ? LanguageType.Unicode : LanguageType.Latin);
            // A zero id means no font file was found under the stripped name; a standard font
            // substitute is tried next using the full name.
            if (embedID == 0)
            {
                string replacementFont = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(baseNoStyle));
                if (!String.IsNullOrEmpty(replacementFont))
                {
                    bool isType1 = this.Doc.GetInfo(this.ID, PDFKeys._Subtype) == PDFKeys._Type1;
                    bool keepStyle = this.Doc.GetInfo(this.ID, "decodeDifference") != String.Empty;
                    // A substitute is used only for Type1 fonts or for fonts that carry a decode
                    // difference; other fonts end with false when no direct match exists.
                    if (isType1 | keepStyle)
                    {
                        embedID = (null != replacementFont) ? this.Doc.EmbedFont(replacementFont, LanguageType.Latin) : 0;
                        if (embedID != 0)
                        {
                            // always copy the widths
                            Doc.SetInfo(this.ID, "widths", Doc.GetInfo(embedID, "widths"));
                            Doc.SetInfo(this.ID, "xWidths", Doc.GetInfo(embedID, "xWidths"));
                            // When the font has its own decode difference, its encoding is kept so
                            // that existing codes still map to the same glyphs; otherwise the
                            // substitute's encoding replaces it.
                            if (!keepStyle)
                            {
                                this.Doc.SetInfo(ID, "encoding", this.Doc.GetInfo(embedID, "encoding"));
                                this.Doc.SetInfo(ID, "encodingDifference", Doc.GetInfo(embedID, "encodingDifference"));
                                Doc.SetInfo(this.ID, "decodeDifference", Doc.GetInfo(embedID, "decodeDifference"));
                            }
                        }
                    }
                }
            }
            if (embedID == 0)
            {
                return (false);
            }
            FontObject embedInfo = (FontObject)this.Doc.ObjectSoup[embedID];

            // If the embed call gave back this same object, the font now holds its file and
            // nothing is left to copy.
            if (embedInfo.ID == ID)
            {
                return (true);
            }

            string fontDescendant = this.Doc.GetInfo(this.Descendent, "subType");
            // The embedded font can only stand in for this one when the descendant subtypes match;
            // otherwise nothing more is changed and false is returned.
            if (fontDescendant != this.Doc.GetInfo(embedInfo.Descendent, "subType"))
            {
                return (false);
            }

            // push new fonts ascent/descent info in (don't want the old documents info paired with a new font perhaps)
            int fontFile = Doc.GetInfoInt(this.Descendent, "fontDesc");
            int fontFileEmbed = Doc.GetInfoInt(embedInfo.Descendent, "fontDesc");
            // When both fonts have descriptors, the metrics of the new file are copied across so
            // the old ascent and descent are not paired with the new glyphs, while the original
            // name is kept.
            if (fontFile != 0 && fontFileEmbed != 0)
            {
                Doc.SetInfo(fontFile, "bbox", Doc.GetInfo(fontFileEmbed, "bbox"));
                Doc.SetInfo(fontFile, "ascent", Doc.GetInfo(fontFileEmbed, "ascent"));
                Doc.SetInfo(fontFile, "descent", Doc.GetInfo(fontFileEmbed, "descent"));
                Doc.SetInfo(fontFile, "name", baseNoStyle);
                Doc.SetInfo(fontFile, "fontName", baseNoStyle);
                return true;
            }
            // A font with no descriptor simply takes over the embedded font's descriptor.
            if (fontFile == 0 && fontFileEmbed != 0)
            {
                Doc.SetInfo(this.Descendent, "fontDesc", fontFileEmbed);
                return true;
            }
            return false;
        }

        /// <summary>
        /// >The embedded font file.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The embedded font file.")]
        public StreamObject EmbeddedFont
        {
            get
            {
                Doc oldDoc = this.Doc;
                // The document is held in a local so that it and this object both stay alive until
                // the native lookup has returned.
                int embed = WebAlvetor.ABCpdf14.Internal.ObjectUtils.GetFontObjEmbeddedFont(oldDoc.mDoc, mIndirectObject);
                GC.KeepAlive(this);
                GC.KeepAlive(oldDoc);
                if (embed != 0)
                {
                    return (this.Doc.ObjectSoup[embed] as StreamObject);
                }
                return null;
            }
        }

        /// <summary>
        /// >Unembed the font if this is a simple operation.
        /// </summary>
        /// <remarks>
        /// <para>Latin based fonts can often be unembedded as a simple and fast operation.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
        public int UnembedFont()
        {
            int result = 0;
            // Symbolic fonts are never unembedded, since their glyphs cannot be mapped onto a
            // standard font.
            if (0 == (Flags & FontFlags.Symbolic))
            {
                string language = this.Doc.GetInfo(this.ID, "language");
                // When there is no "language" entry, the font subtype is used for the test
                // instead.
                if (language == String.Empty)
                {
                    language = this.Doc.GetInfo(this.ID, PDFKeys._Subtype);
                }
                if (language == PDFKeys._Type1 || language == "font.Subtype.someType1" || language == "font.Subtype.someType3")
                {
                    string baseNoStyle = BaseFont;
                    // Bold names are skipped because removing the file would lose the weight; only
                    // non-bold Type1 and Type3 style fonts go on to the unchecked path.
                    if (!baseNoStyle.EndsWith("Bold", StringComparison.Ordinal) && !baseNoStyle.EndsWith(("Bd"), StringComparison.Ordinal))
                    {
                        result = this.UnembedFontNoChecks();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the byte length of the removed font file, or zero when nothing was removed; a
        /// hidden font with no file still gets a new descriptor but returns zero.
        /// </summary>
        internal int UnembedFontNoChecks()
        {
            int result = 0;
            int fontFile = this.Doc.GetInfoInt(this.ID, "fontDesc");
            if (fontFile != 0)
            {
                string baseNoStyle = BaseFont;
                StreamObject embed = EmbeddedFont;
                if (this.Doc.GetInfo(this.ID, "hidden") == "1" || null != embed)
                {
                    if (null != embed)
                    {
                        result = embed.Length;
                    }
                    // A fresh descriptor of the same type replaces the old one, and its glyph data
                    // is cleared, so no link to the font file is left.
                    fontFile = this.Doc.AddObject(this.Doc.GetInfo(fontFile, "type"));
                    this.Doc.SetInfo(this.ID, "fontDesc", fontFile);
                    // The base font is written without the subset tag, because an unembedded font
                    // must be found by its real name.
                    this.Doc.SetInfo(this.ID, "basefont", baseNoStyle);
                    this.Doc.SetInfo(fontFile, "name", baseNoStyle);
                    this.Doc.SetInfo(fontFile, "glyph.paths", string.Empty);
                    this.Doc.SetInfo(fontFile, "glyph.ab", string.Empty);
                    this.Doc.SetInfo(fontFile, "glyph.ab2", string.Empty);
                }
            }
            return result;
        }

        /// <summary>
        /// >Get a dictionary that maps a unicode char to a glyph encoding.
        /// </summary>
        /// <remarks>
        /// <para>The LanguageType option can be Latin (one byte encoding) or Max (48 byte encodngs).</para>
        /// </remarks>
        static public IDictionary<char, char> GetEncoding(LanguageType type, bool vertical)
        {
            // The Unicode language type has no fixed single table here and is refused.
            if (type == LanguageType.Unicode)
            {
                throw PDFException.Create("invalid language type");
            }
            IDictionary<char, char> result = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
            if (null == result)
            {
                return null;
            }
            // The table is copied into a sorted list, so callers get entries in code order and
            // changes to the copy do not reach the shared table.
            return new SortedList<char, char>(result);
        }
    }

    /// <summary>
    /// >A Form XObject is a self contained stream of graphics operations which can be referenced as a group.
    /// </summary>
    [System.ComponentModel.CategoryAttribute("Component")]
    [System.ComponentModel.DescriptionAttribute("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
    public class FormXObject : StreamObject, System.IEquatable<FormXObject>
    {
        internal FormXObject(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// >StreamObject constructor.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("StreamObject constructor.")]
        public FormXObject(ObjectSoup soup)
            : base("FormXObject")
        {
            if (null != soup)
            {
                soup.Add(this);
            }
        }

        /// <summary>
        /// >Test whether the two FormXObjects are the same.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Test whether the two FormXObjects are the same.")]
        public bool Equals(FormXObject other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// >The rect defining the bounding box of the graphic. Content will be clipped to this area.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
        public XRect BBox
        {
            get
            {
                ArrayAtom arrayAtom = this.Resolve(Atoms.Atom.GetItem(this.Atom, PDFKeys._BBox)) as ArrayAtom;
                // A missing or non-array BBox gives an XRect built from an empty string, rather
                // than null.
                return new XRect(null != arrayAtom ? arrayAtom.ToString() : string.Empty);
            }

            set
            {
                Atoms.Atom.SetItem(this.Atom, PDFKeys._BBox, ArrayAtom.FromXRect(value));
            }
        }

        /// <summary>
        /// >The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
        public XTransform Matrix
        {
            get
            {
                ArrayAtom arrayAtom = this.Resolve(Atoms.Atom.GetItem(this.Atom, PDFKeys._Matrix)) as ArrayAtom;
                // Null here means the Matrix entry is absent, which stands for the identity
                // transform.
                return (null != arrayAtom) ? new XTransform(arrayAtom.ToString()) : null;
            }

            set
            {
                Atoms.Atom.SetItem(this.Atom, PDFKeys._Matrix, ArrayAtom.FromXTransform(value));
            }
        }

        /// <summary>
        /// >Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(string type)
        {
            return this.GetResourceMap(type, false, false, null, null);
        }

        /// <summary>
        /// >Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atom> GetResourceMap(string type, bool includeXObj, bool includePatterns, ISet<int> skip, ISet<Atom> set)
        {
            // A fresh skip set is made when none is given, so the walk can still record the
            // objects it has visited and not revisit them.
            if (null == skip)
            {
                skip = new SortedSet<int>();
            }
            IDictionary<string, Atom> result = new Dictionary<string, Atom>();
            // The resources are collected into result starting from this object, with XObjects and
            // patterns followed only when asked for.
            this.GetResourcesByType(this.ID, type, false, includeXObj, includePatterns, false, skip, set, result);
            return result;
        }

        /// <summary>
        /// >Add a particular type of resource.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Operation")]
        [System.ComponentModel.DescriptionAttribute("Add a particular type of resource.")]
        public string AddResource(IndirectObject resource, string type, string name)
        {
            return this.AddResourceInternal(this, resource, PDFKeys._Resources, type, name);
        }
    }

    /// <summary>
    /// >A specific GraphicLayer as used in the document.
    /// </summary>
    /// <remarks>
    /// <para>GraphicLayers are created through the doc object AddGraphicLayer or MakeGraphicLayer methods.</para>
    /// <para>They can also be transferred between documents where appropriate.</para>
    /// </remarks>
    [System.ComponentModel.CategoryAttribute("Component")]
    [System.ComponentModel.DescriptionAttribute("A specific GraphicLayer as used in the document.")]
    public class GraphicLayer : Layer, System.IEquatable<GraphicLayer>
    {
        internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// >Test whether the two GraphicLayers are the same.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Test whether the two GraphicLayers are the same.")]
        public bool Equals(GraphicLayer other)
        {
            return base.Equals(other);
        }

        static internal GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<GraphicLayer>(inIDs, inObjects);
        }
    }

    /// <summary>
    /// >A pre-specified graphics state.
    /// </summary>
    [System.ComponentModel.CategoryAttribute("Component")]
    [System.ComponentModel.DescriptionAttribute("A pre-specified graphics state.")]
    public class GraphicsState : IndirectObject, System.IEquatable<GraphicsState>
    {
        internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// >Test whether the two GraphicsStates are the same.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Test whether the two GraphicsStates are the same.")]
        public bool Equals(GraphicsState other)
        {
            return base.Equals(other);
        }

        static internal GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<GraphicsState>(inIDs, inObjects);
        }
    }

    /// <summary>
    /// >An ICC Color Profile.
    /// </summary>
    [System.ComponentModel.CategoryAttribute("Component")]
    [System.ComponentModel.DescriptionAttribute("An ICC Color Profile.")]
    public class IccProfile : StreamObject, System.IEquatable<IccProfile>
    {
        internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// >IccProfile constructor.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("IccProfile constructor.")]
        public IccProfile(ObjectSoup soup, string path)
            : base(path, "IccProfile")
        {
            if (null != soup)
            {
                soup.Add(this);
            }
        }

        /// <summary>
        /// >IccProfile constructor.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("IccProfile constructor.")]
        public IccProfile(ObjectSoup soup, byte[] data)
            : base(data, "IccProfile")
        {
            if (null != soup)
            {
                soup.Add(this);
            }
        }

        /// <summary>
        /// >Test whether the two IccProfiles are the same.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Test whether the two IccProfiles are the same.")]
        public bool Equals(IccProfile other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// >Set the raw binary content of the stream.
        /// </summary>
        /// <remarks>
        /// <para>If the stream is compressed the encoding filters will be automatically removed.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Set the raw binary content of the stream.")]
        public override void SetData(byte[] value)
        {
            // The checks read raw bytes, so setting data is refused while the stream is
            // compressed.
            if (Compressed)
            {
                throw PDFException.Create("invalid operation when compressed");
            }
            // An ICC profile header is 128 bytes, so shorter data cannot be a profile.
            if (value.Length < 128)
            {
                throw PDFException.Create("invalid ICC profile length");
            }
            // Bytes 36 to 39 of an ICC header must hold the signature "acsp"; data without it is
            // refused before anything is stored.
            if (value[36] != 'a' || value[37] != 'c' || value[38] != 's' || value[39] != 'p')
            {
                throw PDFException.Create("invalid ICC profile id");
            }
            base.SetData(value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// >Updates this object to reflect the values contained within the embedded ICC color profile data.
        /// </summary>
        /// <remarks>
        /// <para>This must be called if changes have been made to the ICC color profile and those changes are to be reflected in
        /// various object properties. This should be done before any other operations on this object. This function does not
        /// fully parse ICC profiles and will not work with all potential color profiles.</para>
        /// </remarks>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("Updates this object to reflect the values contained within the embedded ICC color profile data.")]
        public bool UpdateProfile()
        {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0));
        }

        /// <summary>
        /// >The alternate color space for this ICC color profile. This represents the base non-ICC color space.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Settings")]
        [System.ComponentModel.DescriptionAttribute("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
        public ColorSpaceType AlternateColorSpaceType
        {
            get
            {
                Atom atom = Atoms.Atom.GetItem(this.Atom, PDFKeys._Alternate);
                // A missing Alternate entry is filled in by parsing the profile once, and then
                // read again.
                if (null == atom)
                {
                    this.UpdateProfile();
                    atom = Atoms.Atom.GetItem(this.Atom, PDFKeys._Alternate);
                }
                return ColorSpace.GetColorSpaceType(this, atom);
            }
        }

        static internal IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<IccProfile>(inIDs, inObjects);
        }
    }
}
