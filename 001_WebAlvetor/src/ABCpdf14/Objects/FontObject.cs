using System;
using System.ComponentModel;
using System.Windows;
using System.Globalization;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
#if NETCOREAPP
using System.Runtime.InteropServices;
#endif
#nullable enable
namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    ///     A specific font as used in the document.
    /// </summary>
    [Category("Component")]
    [Description("A specific font as used in the document.")]
    public class FontObject : IndirectObject, IEquatable<FontObject>
    {
        /// <summary>
        ///     The support for encoding text.
        /// </summary>
        [Category("Settings")]
        [Description("The support for encoding text.")]
        public enum EncodingSupport
        {
            /// <summary>
            ///     Encode all text.
            /// </summary>
            /// <value>0</value>
            [Category("Settings")]
            [Description("Encode all text.")]
            All = 0,
            /// <summary>
            ///     Encode nothing if any character is not included in the font.
            /// </summary>
            /// <value>1</value>
            [Category("Settings")]
            [Description("Encode nothing if any character is not included in the font.")]
            NoneIfAnyNotSupported = 1,
            /// <summary>
            ///     Encode up to and excluding the first character not included in the font.
            /// </summary>
            /// <value>2</value>
            [Category("Settings")]
            [Description("Encode up to and excluding the first character not included in the font.")]
            SupportedPrefix = 2,
        }

        /// <summary>
        ///     Font Descriptor Flags Enumeration.
        /// </summary>
        [Category("Settings")]
        [Description(">Font Descriptor Flags Enumeration.")]
        [Flags]
        public enum FontFlags
        {
            /// All the glyphs have the same width.
            FixedPitch = 1 << (1 - 1),
            /// Glyphs have serifs.
            Serif = 1 << (2 - 1),
            /// Font contains glyphs outside the Adobe standard Latin character set.
            Symbolic = 1 << (3 - 1),
            /// Glyphs resemble cursive handwriting.
            Script = 1 << (4 - 1),
            /// Font contains only Adobe standard Latin characters.
            Nonsymbolic = 1 << (6 - 1),
            /// Glyphs have dominant vertical strokes that are slanted.
            Italic = 1 << (7 - 1),
            /// Font contains no lowercase letters.
            AllCap = 1 << (17 - 1),
            /// Font contains no lowercase letters in lighter weight than small capital letters.
            SmallCap = 1 << (18 - 1),
            /// Font can remain perceptually distinct at very small effective point sizes.
            ForceBold = 1 << (19 - 1),
        }

        /// <summary>
        ///     The font writing mode type.
        /// </summary>
        [Category("Settings")]
        [Description("The font writing mode type.")]
        public enum WritingModeType
        {
            /// <summary>Horizontal writing mode.</summary>
            /// <value>0</value>
            [Category("Settings")]
            [Description("Horizontal writing mode.")]
            Horizontal = 0,
            /// <summary>Vertical writing mode.</summary>
            /// <value>1</value>
            [Category("Settings")]
            [Description("Vertical writing mode.")]
            Vertical = 1,
        }

        internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        internal string? GetTextContentStream(string text, XPoint pos, XRect rect, XTextStyle style, double rightMargin, XRect outBounds, out string? outErr)
        {
            NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
            string header = string.Format("", pos.mPoint.AddressString, rect.mRect.AddressString, style.mStyle.AddressString, rightMargin.ToString(format), outBounds.mRect.AddressString);
            string? content = mIndirectObject.InvokeMethod(Internal.ObjectMethod.TextContent, header.Length, 0, header + text);
            GC.KeepAlive(this);
            GC.KeepAlive(pos);
            GC.KeepAlive(rect);
            GC.KeepAlive(style);
            GC.KeepAlive(outBounds);
            if (content != null && content.StartsWith("", StringComparison.Ordinal))
            {
                outErr = content.Substring(8);
                return null;
            }
            outErr = null;
            return content;
        }

        internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<FontObject>(inIDs, inObjects);
        }

        /// <summary>
        ///     Test whether the two FontObjects are the same.
        /// </summary>
        /// <param name="other">The other font object.</param>
        /// <returns>True if the same.</returns>
        [Category("Settings")]
        [Description("Test whether the two FontObjects are the same.")]
        public bool Equals(FontObject? other)
        {
            return base.Equals(other);
        }

        /// <summary>
        ///     The font writing mode.
        /// </summary>
        [Category("Settings")]
        [Description("The font writing mode.")]
        public WritingModeType WritingMode
        {
            get => XUtils.KeepAlive(this, this.mIndirectObject.Vertical) ? WritingModeType.Vertical : WritingModeType.Horizontal;
        }

        /// <summary>
        ///     Encode text for use with PDF text operators.
        /// </summary>
        /// <param name="text">Text to be encoded.</param>
        /// <param name="support">Support for encoding text.</param>
        /// <returns>Encoded text.</returns>
        [Category("Operation")]
        [Description("Encode text for use with PDF text operators.")]
        public string? EncodeText(string? text, EncodingSupport support)
        {
            return EncodeText(text, support, out _);
        }

        /// <summary>
        ///     Encode text for use with PDF text operators.
        /// </summary>
        /// <param name="text">Text to be encoded.</param>
        /// <param name="support">Support for encoding text.</param>
        /// <param name="outCount">Number of characters encoded.</param>
        /// <returns>Encoded text.</returns>
        [Category("Operation")]
        [Description("Encode text for use with PDF text operators.")]
        public string? EncodeText(string? text, EncodingSupport support, out int outCount)
        {
            if (text == null)
            {
                outCount = 0;
                return null;
            }

            string? encode = mIndirectObject.InvokeMethod(Internal.ObjectMethod.EncodeText, 0, (int)support, text);
            GC.KeepAlive(this);
            if (encode == null)
            {
                throw new OutOfMemoryException("Cant allocate memory for string.");
            }
            int ptr = encode.IndexOf('\x20');
            if (ptr < 0)
            {
                throw PDFException.Create("Missing first space character.");
            }
            outCount = int.Parse(encode.Substring(0, ptr), NumberFormatInfo.InvariantInfo);
            ptr = encode.IndexOfAny(new[] { '(', '<' });
            if (ptr < 0)
            {
                throw PDFException.Create("Missing first space character.");
            }
            int end = encode.LastIndexOf(encode[ptr] != '<' ? ')' : '>');
            if (end < 0)
            {
                throw PDFException.Create("Missing first space character.");
            }
            return encode.Substring(ptr, (end + 1) - ptr);
        }

        /// <summary>
        ///     Subset a previously embedded font.
        /// </summary>
        /// <returns>True if successful.</returns>
        [Category("Operation")]
        [Description("Subset a previously embedded font.")]
        public bool Subset()
        {
            bool subsetted = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(Internal.ObjectMethod.Subset, 0, 0, null)) == "OK";

            string? encodings = null;
            if (!subsetted)
            {
                CFFFontObject? cff = CFFFontObject.FromFont(this);
                if (cff != null)
                {
                    encodings = Doc.GetInfo(ID, "X.Text");
                    subsetted = cff.Subset(encodings, CFFFontObject.TextType.Encodings);
                }
            }

            SubsetToUnicode(encodings);

            return subsetted;
        }

        /// <summary>
        ///     Subset a previously embedded font to include only those characters in the provided string.
        /// </summary>
        /// <param name="characters">Characters to include.</param>
        /// <returns>True if successful.</returns>
        [Category("Operation")]
        [Description("Subset a previously embedded font to include only those characters in the provided string.")]
        public bool Subset(string characters)
        {
            bool subsetted = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(Internal.ObjectMethod.Subset, 0, 1, characters)) == "OK";

            if (!subsetted)
            {
                CFFFontObject? cff = CFFFontObject.FromFont(this);
                if (cff != null)
                {
                    subsetted = cff.Subset(characters, CFFFontObject.TextType.Unicode);
                }
            }

            return subsetted;
        }

        /// <summary>
        ///     Subset a previously embedded font to include only those glyphs with matching IDs.
        /// </summary>
        /// <param name="glyphs">IDs of glyphs to include.</param>
        /// <returns>True if successful.</returns>
        [Category("Operation")]
        [Description("Subset a previously embedded font to include only those glyphs with matching IDs.")]
        public bool Subset(int[] glyphs)
        {
            System.Text.StringBuilder builder = new();
            foreach (int glyph in glyphs)
            {
                if (builder.Length > 0)
                {
                    builder.Append(' ');
                }
                builder.Append(glyph.ToString());
            }

            bool subsetted = XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(Internal.ObjectMethod.Subset, 0, 2, builder.ToString())) == "OK";
            return subsetted;
        }

        internal bool SubsetToUnicode(string? chars)
        {
            StreamObject? toUnicode = ResolveObj(Atom.GetItem(Atom, "ToUnicode")) as StreamObject;
            if (toUnicode == null)
            {
                return false;
            }

            if (chars == null)
            {
                chars = Doc.GetInfo(ID, "X.Text");
            }
            StringBuilder builder = ToUnicodeBuilder.MakeToUnicode(chars, EncodingToChar, EncodingToString, !IsComposite);
            StreamObject newToUnicode = new(Soup);
            newToUnicode.SetText(builder.ToString());
            newToUnicode.CompressFlate();

            // Only switch to the new version if it is smaller.
            if (newToUnicode.Length >= toUnicode.Length)
            {
                return false;
            }

            Atom.SetItem(Atom, "ToUnicode", new RefAtom(newToUnicode));
            return true;
        }

        /// <summary>
        ///     Attempt to regenerate a ToUnicode map.
        /// </summary>
        /// <returns>True if successful.</returns>
        [Category("Operation")]
        [Description("Attempt to regenerate a ToUnicode map.")]
        public bool RegenerateToUnicode()
        {
            return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(Internal.ObjectMethod.RegenerateToUnicode, 0, 0, null)) == "OK";
        }

        internal bool RegenerateNames()
        {
            return XUtils.KeepAlive(this, mIndirectObject.InvokeMethod(Internal.ObjectMethod.RegenerateNames, 0, 0, null)) == "OK";
        }

        /// <summary>
        ///     Whether the font contains an embedded subset.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font contains an embedded subset.")]
        public bool IsSubset
        {
            get => ObjectUtils.FontNameIsSubset(GetInfo("X.FontName"));
        }

        /// <summary>
        ///     The PostScript name of the font.
        /// </summary>
        [Category("Settings")]
        [Description("The PostScript name of the font.")]
        public string BaseFont
        {
            get
            {
                if (mBaseFont != null)
                {
                    return mBaseFont;
                }
                string basefont = GetInfo("X.FontName");
                mBaseFont = ObjectUtils.FontNameIsSubset(basefont) ? basefont.Substring(7) : basefont;
                return mBaseFont;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? mBaseFont;

        /// <summary>
        ///     Whether to exlude invalid glyphs from our lookup tables. When fonts are
        ///     subsetted the glyphs in the tables may be rendered invalid because they are not
        ///     used. By default we attempt to detect such glyphs and exclude them from any
        ///     operations or font properties.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. ")]
        public bool CheckGlyphs
        {
            get => mMetrics.ChecksGlyphs;
            set => mMetrics.ChecksGlyphs = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FontObjMetrics mMetrics = new();

        private void EnsureMetrics()
        {
            if (mMetrics.AreLoaded)
            {
                return;
            }

            mMetrics.LoadMetrics(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);

            GC.KeepAlive(mObjects);
            GC.KeepAlive(this);
        }

        private void EnsureKernings()
        {
            if (mMetrics.KerningsAreLoaded)
            {
                return;
            }
            mMetrics.LoadKernings(FontObjMetricsC.LoadFlags.LoadDefaultWidth | FontObjMetricsC.LoadFlags.LoadNativeWidths, mObjects.Doc.mDoc, mObjects.mSoup, mIndirectObject);

            GC.KeepAlive(mObjects);
            GC.KeepAlive(this);
        }

        /// <summary>
        ///     The unicode to glyph mapping table for all the characters in the font.
        /// </summary>
        [Category("Settings")]
        [Description("The unicode to glyph mapping table for all the characters in the font.")]
        public IDictionary<char, char> CharToEncoding
        {
            get
            {
                EnsureMetrics();
                return mMetrics.mCharToEncoding;
            }
        }

        /// <summary>
        ///     The glyph to unicode mapping table for all the characters in the font.
        /// </summary>
        [Category("Settings")]
        [Description("The glyph to unicode mapping table for all the characters in the font.")]
        public IDictionary<char, char> EncodingToChar
        {
            get
            {
                EnsureMetrics();
                return mMetrics.mEncodingToChar;
            }
        }

        /// <summary>
        ///     The glyph to unicode string mapping table for all the characters in the font that
        ///     contain one. This should be viewed as a supplement and an override for the
        ///     <see cref="EncodingToChar"/> and <see cref="CharToEncoding"/> mappings.
        /// </summary>
        [Category("Settings")]
        [Description("The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings.")]
        public IDictionary<char, string> EncodingToString
        {
            get
            {
                EnsureMetrics();
                return mMetrics.mEncodingToString;
            }
        }

        /// <summary>
        ///     The character widths in thousandths of a unit for all the characters in the font.
        /// </summary>
        [Category("Settings")]
        [Description("The character widths in thousandths of a unit for all the characters in the font.")]
        public IDictionary<char, int> Widths
        {
            get
            {
                EnsureMetrics();
                return mMetrics.CharWidths;
            }
        }

        /// <summary>
        ///     The character widths in thousandths of a unit for characters in the font. These
        ///     values are indexed by native character code. If there is no entry for a
        ///     particular character you should use the <see cref="DefaultWidth"/>.
        /// </summary>
        [Category("Settings")]
        [Description("The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth.")]
        public IDictionary<int, int> NativeWidths
        {
            get
            {
                EnsureMetrics();
                return mMetrics.mNativeWidths;
            }
        }

        /// <summary>
        ///     The default character width in thousandths of a unit for any character which
        ///     does not have a defined width.
        /// </summary>
        [Category("Settings")]
        [Description("The default character width in thousandths of a unit for any character which does not have a defined width.")]
        public int DefaultWidth
        {
            get 
            {
                EnsureMetrics();
                return mMetrics.mDefaultWidth;
            }
        }

        /// <summary>
        ///     The character widths in thousandths of a unit for all the characters in the font.
        /// </summary>
        [Category("Settings")]
        [Description("The character widths in thousandths of a unit for all the characters in the font.")]
        public IDictionary<XRune, int> RuneWidths
        {
            get
            {
                EnsureMetrics();
                return mMetrics.mWidths;
            }
        }

        /// <summary>
        ///     The kerning values in thousandths of a unit for all kerning character pairs in the font.
        /// </summary>
        [Category("Settings")]
        [Description("The kerning values in thousandths of a unit for all kerning character pairs in the font.")]
        public IDictionary<XTuple<XRune, XRune>, int> Kernings
        {
            get
            {
                EnsureKernings();
                return mMetrics.mKernings;
            }
        }

        /// <summary>
        /// Vertical metrics. See <see cref="GetVerticalMetric"/>.
        /// </summary>
        public struct VerticalMetric
        {
            /// <summary>
            /// Position.
            /// </summary>
            public Vector Position;
            /// <summary>
            /// Displacement.
            /// </summary>
            public Vector Displacement;
        }

        /// <summary>
        ///     Get the vertical metrics for a character indexed by native character code.
        ///     Vertical metrics are only used when the <see cref="IsVertical"/> property
        ///     is true.
        /// </summary>
        [Category("Settings")]
        [Description("Get the vertical metrics for a character indexed by native character code. Vertical metrics are only used when the IsVertical property is true.")]
        public VerticalMetric GetVerticalMetric(int code)
        {
            mVerticalMetrics ??= new VerticalMetrics(this);
            return mVerticalMetrics.GetMetric(code);
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VerticalMetrics? mVerticalMetrics;

        /// <summary>
        ///     The bounding box for the glyphs in this font.
        /// </summary>
        [Category("Settings")]
        [Description("The bounding box for the glyphs in this font.")]
        public XRect FontBBox
        {
            get => new(Doc.GetInfo(ID, "FontBBox"));
        }

        /// <summary>
        ///     The line spacing for the glyphs in this font.
        /// </summary>
        [Category("Settings")]
        [Description("The line spacing for the glyphs in this font.")]
        public int FontLineSpacing
        {
            get
            {
                _ = int.TryParse(Doc.GetInfo(ID, "FontLineSpacing"), out int result);
                return result;
            }
        }

        /// <summary>
        ///     The line gap for the glyphs in this font.
        /// </summary>
        [Category("Settings")]
        [Description("The line gap for the glyphs in this font.")]
        public int FontLineGap
        {
            get
            {
                _ = int.TryParse(Doc.GetInfo(ID, "FontLineGap"), out int result);
                return result;
            }
        }

        /// <summary>
        ///     The ascent for the glyphs in this font.
        /// </summary>
        [Category("Settings")]
        [Description("The ascent for the glyphs in this font.")]
        public int FontAscent
        {
            get
            {
                _ = int.TryParse(Doc.GetInfo(ID, "FontAscent"), out int result);
                return result;
            }
        }

        /// <summary>
        ///     The descent for the glyphs in this font.
        /// </summary>
        [Category("Settings")]
        [Description("The descent for the glyphs in this font.")]
        public int FontDescent
        {
            get
            {
                _ = int.TryParse(Doc.GetInfo(ID, "FontDescent"), out int result);
                return result;
            }
        }

        /// <summary>
        ///     The ascender for the glyphs in this font.
        /// </summary>
        [Category("Settings")]
        [Description("The ascender for the glyphs in this font.")]
        public int FontAscender
        {
            get
            {
                _ = int.TryParse(Doc.GetInfo(ID, "FontAscender"), out int result);
                return result;
            }
        }

        /// <summary>
        ///     The descender for the glyphs in this font.
        /// </summary>
        [Category("Settings")]
        [Description("The descender for the glyphs in this font.")]
        public int FontDescender
        {
            get
            {
                _ = int.TryParse(Doc.GetInfo(ID, "FontDescender"), out int result);
                return result;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int CIDType2SpaceCharID
        {
            get
            {
                _ = int.TryParse(Doc.GetInfo(ID, "X.CIDType2SpaceCharID"), out int result);
                return result;
            }
        }

        /// <summary>
        ///     Whether the font is a complex composite font.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is a complex composite font.")]
        public bool IsComposite
        {
            get => XUtils.KeepAlive(this, ObjectUtils.FontObjIsComposite(mIndirectObject));
        }

        /// <summary>
        ///     Whether the font is a descendent of a complex composite font.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is a descendent of a complex composite font.")]
        public bool IsDescendent
        {
            get
            {
                string? subType = Atoms.Atom.GetName(Resolve(Atoms.Atom.GetItem(Atom, "Subtype")));
                return subType == "CIDFontType0" || subType == "CIDFontType2";
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int Descendent
        {
            get => XUtils.KeepAlive(this, ObjectUtils.GetFontObjDescendent(mIndirectObject));
            set
            {
                // trick to clear the object
                SetInfo("DescendentFont", string.Empty);
                SetInfoInt("X.FontObjDescendFontID", value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int FontDescriptor
        {
            get => Doc.GetInfoInt(Descendent, "FontDescriptorID");
            set => Doc.SetInfo(Descendent, "FontDescriptorID", value.ToString());
        }

        /// <summary>
        ///     Whether the font is a complex composite glyph encoded identity font.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is a complex composite glyph encoded identity font.")]
        public bool IsIdentity
        {
            get
            {
                string encoding = GetInfo("Encoding");
                return encoding == "Identity-H" || encoding == "Identity-V";
            }
        }

        /// <summary>
        ///     The Font Descriptor Flags entry.
        /// </summary>
        [Category("Settings")]
        [Description("The Font Descriptor Flags entry.")]
        public FontFlags Flags
        {
            get => (FontFlags)Doc.GetInfoInt(Descendent, "Flags");
            set => Doc.SetInfo(Descendent, "Flags", ((int)value).ToString());
        }

        /// <summary>
        ///     Whether the font is for vertical writing.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the font is for vertical writing.")]
        public bool IsVertical
        {
            get => XUtils.KeepAlive(this, ObjectUtils.FontObjIsVertical(mIndirectObject));
        }

        /// <summary>
        ///     Search for and automatically embed a font file into this font object.
        /// </summary>
        /// <returns>True if embedded.</returns>
        [Category("Operation")]
        [Description(">Search for and automatically embed a font file into this font object.")]
        public bool EmbedFont()
        {
            string basefont = BaseFont;

            // strip generated basefont suffix so it can be handled as any other standard font
            string fontname = basefont;
            foreach (string style in new[] { ",Bold", " Bold", ",Italic", " Italic", ",BoldItalic", " BoldItalic" })
            {
                if (fontname.EndsWith(style, StringComparison.Ordinal))
                {
                    fontname = fontname.Substring(0, fontname.Length - style.Length);
                    break;
                }
            }

            int newobjid = Doc.EmbedFont(fontname, IsComposite ? LanguageType.Unicode : LanguageType.Latin);
            if (newobjid == 0)
            {
                // if nothing found try a base14 match
                string base14 = FontUtils.FindBase14SubstituteFont(FontUtils.ExpandAbbreviatedNames(basefont));
                if (!string.IsNullOrEmpty(base14))
                {
                    bool isWinAnsi = Doc.GetInfo(ID, "Encoding") == "WinAnsiEncoding";
                    bool fallbackExists = Doc.GetInfo(ID, "BaseFontAsFallback") != string.Empty;
                    if (isWinAnsi || fallbackExists)
                    {
                        newobjid = base14 != null ? Doc.EmbedFont(base14, LanguageType.Latin) : 0;
                        if (newobjid != 0)
                        {
                            Doc.SetInfo(ID, "Ascent", Doc.GetInfo(newobjid, "Ascent"));
                            Doc.SetInfo(ID, "Descent", Doc.GetInfo(newobjid, "Descent"));
                            if (!fallbackExists)
                            {
                                //copy standard fallback data
                                Doc.SetInfo(ID, "Fonty", Doc.GetInfo(newobjid, "Fonty"));
                                Doc.SetInfo(ID, "FontyDescent", Doc.GetInfo(newobjid, "FontyDescent"));
                                Doc.SetInfo(ID, "BaseFontAsFallback", Doc.GetInfo(newobjid, "BaseFontAsFallback"));
                            }
                        }
                    }
                }
            }

            if (newobjid == 0)
            {
                // if nothing found then bail
                return false;
            }

            // ensure we bind to new fonts
            Doc.ObjectSoup.Catalog.ClearContentAnalysis();

            FontObject rootonly = (FontObject)Doc.ObjectSoup[newobjid];
            if (rootonly.ID == ID)
            {
                // attachment was root font, nothing else to do
                return true;
            }

            // make sure we are attaching inside the same type of descendant
            string factoryname = Doc.GetInfo(Descendent, "FactoryClassName");
            string factorynamenew = Doc.GetInfo(rootonly.Descendent, "FactoryClassName");
            if (factoryname != factorynamenew)
            {
                // silently fail
                return false;
            }

            // looks like the descendent is sound, so swap over its font descriptor
            int descendents = Doc.GetInfoInt(Descendent, "FontDescriptorID");
            int newdescendents = Doc.GetInfoInt(rootonly.Descendent, "FontDescriptorID");
            if (descendents != 0 && newdescendents != 0)
            {
                Doc.SetInfo(descendents, "Flags", Doc.GetInfo(newdescendents, "Flags"));
                Doc.SetInfo(descendents, "Fonty", Doc.GetInfo(newdescendents, "Fonty"));
                Doc.SetInfo(descendents, "FontyDescent", Doc.GetInfo(newdescendents, "FontyDescent"));
                Doc.SetInfo(descendents, "FamilyName", basefont);
                Doc.SetInfo(descendents, "FontName", basefont);
                return true;
            }
            else if (descendents == 0 && newdescendents != 0)
            {
                // if were embedding into a object with no descendents then attach it directly
                Doc.SetInfo(Descendent, "FontDescriptorID", newdescendents);
                return true;
            }

            return false;
        }

        /// <summary>
        ///     The embedded font file.
        /// </summary>
        [Category("Settings")]
        [Description("The embedded font file.")]
        public StreamObject? EmbeddedFont
        {
            get
            {
                Doc doc = Doc;
                int streamID = ObjectUtils.GetFontObjEmbeddedFont(doc.mDoc, mIndirectObject);
                GC.KeepAlive(this);
                GC.KeepAlive(doc);
                return streamID != 0 ? Doc.ObjectSoup[streamID] as StreamObject : null;
            }
        }

        /// <summary>
        ///     Unembed the font if this is a simple operation. Latin based
        ///     fonts can often be unembedded as a simple and fast operation.
        /// </summary>
        /// <returns>The number of bytes saved.</returns>
        [Category("Operation")]
        [Description("Unembed the font if this is a simple operation. Latin based fonts can often be unembedded as a simple and fast operation.")]
        public int UnembedFont()
        {
            if (!IsComposite)
            {
                return UnembedSimpleFont();
            }
            return UnembedSimpleCompositeFont();
        }

        internal int UnembedSimpleFont()
        {
            int bytessaved = 0;
            if ((Flags & FontFlags.Symbolic) == 0)
            {
                string inencoding = Doc.GetInfo(ID, "InternalEncoding");
                if (inencoding == string.Empty)
                {
                    inencoding = Doc.GetInfo(ID, "Encoding");
                }
                if (inencoding == "WinAnsiEncoding" || inencoding == "MacRomanEncoding" || inencoding == "StandardEncoding")
                {
                    string basefont = BaseFont;
                    // dont unembed these fonts as were salvaging something
                    // thats not quite going to work
                    if (!basefont.EndsWith(",Bold", StringComparison.Ordinal) && !basefont.EndsWith(",Italic", StringComparison.Ordinal))
                    {
                        bytessaved = UnembedSimpleFontNoChecks();
                    }
                }
            }
            return bytessaved;
        }

        internal int UnembedSimpleFontNoChecks()
        {
            int bytessaved = 0;
            int descid = Doc.GetInfoInt(ID, "FontDescriptorID");
            if (descid != 0)
            {
                string basefont = BaseFont;
                StreamObject? fontfile = EmbeddedFont;
                if (Doc.GetInfo(ID, "InAttach") == "OK" || fontfile != null)
                {
                    if (fontfile != null)
                    {
                        bytessaved = fontfile.Length;
                    }
                    descid = Doc.AddObject(Doc.GetInfo(descid, am.bkj(1512977363)));
                    Doc.SetInfo(ID, "FontDescriptorID", descid);
                    Doc.SetInfo(ID, "FontName", basefont);
                    Doc.SetInfo(descid, "FamilyName", basefont);
                    Doc.SetInfo(descid, "FontFile2", string.Empty);
                    Doc.SetInfo(descid, "FontFile", string.Empty);
                    Doc.SetInfo(descid, "FontFile3", string.Empty);
                }
            }
            return bytessaved;
        }

        internal int UnembedSimpleCompositeFont()
        {
            int descend = Descendent;
            if (descend != 0 && !IsIdentity)
            {
                FontObject? descendent = Doc.ObjectSoup[descend] as FontObject;
                if (descendent != null && Doc.GetInfoInt(descend, "FontDescriptorID") != 0)
                {
                    Doc.SetInfo(ID, "FontName", BaseFont);
                    return descendent.UnembedSimpleFontNoChecks();
                }
            }
            return 0;
        }

        /// <summary>
        ///     Get the vetting encoding for a language which indexes characters by unicode
        /// </summary>
        /// <param name="type">language</param>
        /// <param name="vertical">True for the vertical variant, otherwise the horizontal variant.</param>
        /// <returns>Vetting encoding</returns>
        public static IDictionary<char, char> GetEncoding(LanguageType type, bool vertical)
        {
            if (type == LanguageType.Unicode)
            {
                throw PDFException.Create("Unicode is not a language encoding.");
            }
            IDictionary<char, char>? encoding = ObjectUtils.GetEncoding(type.ToString(), vertical, false);
            return encoding == null ? null! : new SortedList<char, char>(encoding);
        }

        /// <summary>
        ///     Vet a text string against the language characters set from a known usually good subset.
        /// </summary>
        /// <param name="type">language</param>
        /// <param name="vertical">True for the vertical variant, otherwise the horizontal variant.</param>
        /// <param name="text">Text to be vetted.</param>
        /// <returns>Fixed text</returns>
        public static string? VetText(LanguageType type, bool vertical, string? text)
        {
            return VetText(type, vertical, text, (char a) => {
                return char.GetUnicodeCategory(a) switch
                {
                    System.Globalization.UnicodeCategory.SpaceSeparator => ' ',
                    System.Globalization.UnicodeCategory.SpacingCombiningMark => ' ',
                    System.Globalization.UnicodeCategory.Control => ' ',
                    System.Globalization.UnicodeCategory.Format => ' ',
                    System.Globalization.UnicodeCategory.DashPunctuation => '-',
                    System.Globalization.UnicodeCategory.ConnectorPunctuation => '-',
                    System.Globalization.UnicodeCategory.InitialQuotePunctuation => '"',
                    System.Globalization.UnicodeCategory.FinalQuotePunctuation => '"',
                    _ => '?'
                };
            });
        }

        /// <summary>
        ///     Vet a text string against the language characters set from a known usually good subset.
        /// </summary>
        /// <param name="type">language</param>
        /// <param name="vertical">True for the vertical variant, otherwise the horizontal variant.</param>
        /// <param name="text">Text to be vetted.</param>
        /// <param name="substitute">Function which returns a single character substitute.</param>
        /// <returns>Fixed text</returns>
        public static string? VetText(LanguageType type, bool vertical, string? text, Func<char, char> substitute)
        {
            if (substitute == null)
            {
                throw new NullReferenceException("Expected a substitute function.");
            }
            ObjectUtils.LanguageInfo lo = ObjectUtils.LanguageInfo.GetLanguageInfo(type);
            ObjectUtils.LanguageInfo.Range range = lo.GetIdentity(vertical, false);
            IDictionary<char, char> n = lo.GetEncoding(vertical, false);
            StringBuilder? builder = null;
            for (int c = 0; c < text!.Length; c++)
            {
                char ch = text[c];
                if ((ch >= range.Start && ch <= range.End) || n.ContainsKey(ch))
                {
                    builder?.Append(ch);
                    continue;
                }

                char sub = substitute(ch);
                if (!n.ContainsKey(sub))
                {
                    throw new Exception("The substitute function contains no supported replacement.");
                }
                if (builder == null)
                {
                    builder = new StringBuilder(text.Length);
                    builder.Append(text, 0, c);
                }

                builder.Append(sub);
            }
            return builder == null ? text : builder.ToString();
        }

        internal sealed class FontObjMetrics : FontObjMetricsBase<XRune, XTuple<XRune, XRune>>
        {
            public FontObjMetrics()
            {
            }

            public override XRune ToRune(char ch)
            {
                return new XRune(ch);
            }

            public override XRune ToRune(int value)
            {
                return new XRune(value);
            }

            public override XRune ToRune(char high, char low)
            {
                return new XRune(high, low);
            }

            public override int GetRuneValue(XRune rune)
            {
                return rune.Value;
            }

            public override bool RuneIsChar(XRune rune)
            {
                return WRune.IsChar(rune.Value);
            }

            public override bool RuneToChar(XRune rune, out char ch)
            {
                return WRune.ToChar(rune.Value, out ch);
            }

            public override XTuple<XRune, XRune> ToRunePair(XRune v0, XRune v1)
            {
                return new XTuple<XRune, XRune>(in v0, in v1);
            }

            public override XTuple<XRune, XRune> ToRunePair(char v0, char v1)
            {
                XRune first = new(v0);
                XRune second = new(v1);
                return new XTuple<XRune, XRune>(in first, in second);
            }

            public override XTuple<XRune, XRune> ToRunePair(int v0, int v1)
            {
                XRune first = new(v0);
                XRune second = new(v1);
                return new XTuple<XRune, XRune>(in first, in second);
            }
        }
    }
}
#nullable restore
