/*
 * Turns the bytes of a PDF string into character codes for one font, and then into widths,
 * vertical displacements, advances and text for those codes. For a simple font each byte is one
 * code. For a composite font the constructor builds a CMap that splits the bytes into codes of
 * varying byte length. A caller runs DecodeMultibyte first, passes Codes and CodeWidths to
 * GetWidths or GetHeights, and then passes the widths to GetAdvances. Every Get method returns an
 * internal buffer that it clears and refills on each call, and GetHeights and GetWidths share the
 * same list, so calling one overwrites the result the other returned.
 */
using System;
using System.Collections.Generic;
using System.Text;

using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {
    /// <summary>
    /// Maps the character codes of a font to widths, heights and text.
    /// </summary>
    internal class FontEncoding {
        #region Fields
        public readonly FontObject Font;
        public readonly bool Simple;
        public readonly bool Vertical;
        public readonly bool ApplyWordSpacing;
        /// <summary>
        /// CID used for the width of single-byte code 32; a negative value means no substitution.
        /// </summary>
        public readonly int Type2SpaceCID;
        private readonly CMap _cmap;
        /// <summary>
        /// Filled by DecodeMultibyte in parallel with CodeWidths, so index i of each describes the
        /// same code.
        /// </summary>
        public readonly List<int> Codes = new List<int>();
        public readonly List<int> CodeWidths = new List<int>();
        /// <summary>
        /// Shared result buffer for GetHeights and GetWidths.
        /// </summary>
        private readonly List<int> _values = new List<int>();
        private readonly List<double> _advances = new List<double>();
        private readonly StringBuilder _text = new StringBuilder();
        private readonly List<string> _unicode = new List<string>();
        #endregion

        #region Constructor
        public FontEncoding(FontObject font, List<string> errors) {
            Font = font;
            Simple = !font.IsComposite;
            Vertical = font.IsVertical;
            // Starts true for simple fonts; for composite fonts the code below may set it again
            // from the CMap.
            ApplyWordSpacing = Simple;
            Type2SpaceCID = Font.CIDType2SpaceCharID;
            if (!Simple) {
                _cmap = CMap.Create(font, errors);
                // Word spacing stays on for a composite font only if some range in the first entry
                // of ByteRanges contains 32. Each pass overwrites the flag and the loop stops at
                // the first match, so if no range matches it ends false.
                if (_cmap.ByteRanges.Count > 0) {
                    foreach (CMap.ByteRange range in _cmap.ByteRanges[0]) {
                        ApplyWordSpacing = range.Contains(32);
                        if (ApplyWordSpacing) break;
                    }
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Split the bytes of a string into character codes.
        /// </summary>
        public void DecodeMultibyte(byte[] text, List<string> errors) {
            // Both lists are cleared first, so they hold only the codes of this call's text.
            Codes.Clear();
            CodeWidths.Clear();
            if (Simple) {
                foreach (byte b in text) {
                    // A simple font gives one code per byte with a byte width of 1: bytes 0x41
                    // 0x42 give codes 65 and 66.
                    Codes.Add(b);
                    CodeWidths.Add(1);
                }
                return;
            }

            string error = _cmap.Decode(text, Codes, CodeWidths);
            if (error != null && errors != null) {
                // Only compares against the last stored message, so repeated decoding of bad
                // strings adds one copy in a row. Decoding still proceeds when errors is null.
                if (errors.Count == 0 || errors[errors.Count - 1] != error) {
                    errors.Add(error);
                }
            }
        }

        /// <summary>
        /// Vertical displacements of the codes.
        /// </summary>
        public List<int> GetHeights(List<int> codes) {
            _values.Clear();
            for (int i = 0; i < codes.Count; i++) {
                FontObject.VerticalMetric metric = Font.GetVerticalMetric(codes[i]);
                // The Y displacement is rounded to the nearest integer with Math.Round's default
                // midpoint-to-even rule.
                _values.Add((int)Math.Round(metric.Displacement.Y));
            }
            return _values;
        }

        /// <summary>
        /// Widths of the codes in glyph space units.
        /// </summary>
        public List<int> GetWidths(List<int> codes, List<int> codeWidths) {
            _values.Clear();
            IDictionary<int, int> widths = Font.NativeWidths;
            int defaultWidth = Font.DefaultWidth;
            for (int i = 0; i < codes.Count; i++) {
                int width = 0;
                int cid = codes[i];
                if (_cmap != null) {
                    // For composite fonts the code and its byte length are mapped to a CID before
                    // the width lookup.
                    cid = _cmap.MapToCID(cid, codeWidths[i]);
                }
                // Only a one-byte code 32 is redirected. With Type2SpaceCID 3, that space takes
                // the width stored for CID 3.
                if (cid == 32 && codeWidths[i] == 1 && Type2SpaceCID >= 0) {
                    cid = Type2SpaceCID;
                }
                if (widths.TryGetValue(cid, out width)) {
                    _values.Add(width);
                } else {
                    // Codes missing from NativeWidths take the font's DefaultWidth.
                    _values.Add(defaultWidth);
                }
            }
            return _values;
        }

        /// <summary>
        /// Advances in text space units.
        /// </summary>
        public List<double> GetAdvances(List<int> widths) {
            _advances.Clear();
            for (int i = 0; i < widths.Count; i++) {
                // Glyph widths are in thousandths of text space: 500 gives 0.5.
                _advances.Add(widths[i] / 1000d);
            }
            return _advances;
        }

        /// <summary>
        /// Characters of the codes.
        /// </summary>
        public StringBuilder GetText(List<int> codes) {
            _text.Clear();
            IDictionary<char, char> map = Font.EncodingToChar;
            for (int i = 0; i < codes.Count; i++) {
                char c;
                if (map.TryGetValue((char)codes[i], out c)) {
                    _text.Append(c);
                } else {
                    // Codes missing from EncodingToChar become U+FFFD, so the output keeps one
                    // character per code.
                    _text.Append('\uFFFD');
                }
            }
            return _text;
        }

        /// <summary>
        /// Unicode strings of the codes, null where unknown.
        /// </summary>
        public List<string> GetUnicode(List<int> codes) {
            _unicode.Clear();
            IDictionary<char, string> map = Font.EncodingToString;
            for (int i = 0; i < codes.Count; i++) {
                string s;
                if (map.TryGetValue((char)codes[i], out s)) {
                    _unicode.Add(s);
                } else {
                    // A null entry keeps the list aligned with the codes, so index i still refers
                    // to codes[i].
                    _unicode.Add(null);
                }
            }
            return _unicode;
        }
        #endregion
    }
}
