/*
 * Turns the bytes of a PDF text string into character codes for one font, then answers per-code
 * questions about them: glyph widths, vertical displacements, advances and Unicode text. Simple
 * fonts take each byte as one code. Composite fonts decode through a CMap built in the
 * constructor, which also maps codes to CIDs for width lookup. DecodeMultibyte fills the public
 * Codes and CodeWidths lists, which are then passed to the Get methods. Each Get method clears and
 * returns one reused collection, so a result holds only until the next call that uses the same
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations {
    class FontEncoding {
        public readonly FontObject Font;
        public readonly bool Simple;
        public readonly bool Vertical;
        public readonly bool ApplyWordSpacing;
        public readonly int Type2SpaceCID;
        public readonly List<int> Codes = new List<int>();
        public readonly List<int> CodeWidths = new List<int>();
        /// <summary>
        /// Null for simple fonts; GetWidths checks this before mapping codes to CIDs.
        /// </summary>
        private readonly CMap cMap;
        /// <summary>
        /// Shared by GetHeights and GetWidths, so calling either overwrites the list the other
        /// returned.
        /// </summary>
        private readonly List<int> metrics = new List<int>();
        private readonly List<double> advances = new List<double>();
        private readonly StringBuilder textBuilder = new StringBuilder();
        private readonly List<string> unicodes = new List<string>();

        public FontEncoding(FontObject font, List<string> errors) {
            Font = font;
            Simple = !font.IsComposite;
            Vertical = font.IsVertical;
            // Simple fonts always apply word spacing; a composite font does so only if some range
            // in the first entry of its CMap's ByteRanges contains code 32.
            ApplyWordSpacing = Simple;
            Type2SpaceCID = Font.CIDType2SpaceCharID;

            if (!Simple) {
                cMap = CMap.Create(font, errors);
                if (cMap.ByteRanges.Count > 0) {
                    foreach (CMap.ByteRange range in cMap.ByteRanges[0]) {
                        // Each range overwrites the flag and the break keeps the first true, so
                        // the flag ends true if any range holds 32.
                        ApplyWordSpacing = range.Contains(32);
                        if (ApplyWordSpacing) {
                            break;
                        }
                    }
                }
            }
        }

        public void DecodeMultibyte(byte[] text, List<string> errors) {

            Codes.Clear();
            CodeWidths.Clear();

            if (Simple) {
                foreach (byte b in text) {
                    Codes.Add(b);
                    CodeWidths.Add(1);
                }
                return;
            }

            // Decode appends to the just-cleared lists and returns an error text or null.
            var error = cMap.Decode(text, Codes, CodeWidths);
            if (error != null && errors != null) {
                // An error equal to the last recorded one is skipped, so repeated calls on the
                // same bad string add one message rather than a run; errors may be null.
                if (errors.Count == 0 || errors[^1] != error) {
                    errors.Add(error);
                }
            }
        }

        public List<int> GetHeights(List<int> codes) {
            metrics.Clear();
            for (int codeIndex = 0; codeIndex < codes.Count; ++codeIndex) {
                double displacement = Font.GetVerticalMetric(codes[codeIndex]).Displacement.Y;
                metrics.Add((int) Math.Round(displacement));
            }
            return metrics;
        }

        public List<int> GetWidths(List<int> codes, List<int> codeWidths) {
            metrics.Clear();
            var dictionary = Font.NativeWidths;
            int defaultWidth = Font.DefaultWidth;
            for (int codeIndex = 0; codeIndex < codes.Count; ++codeIndex) {
                int num = 0;
                int key = codes[codeIndex];
                if (cMap != null) {
                    key = cMap.MapToCID(key, codeWidths[codeIndex]);
                }
                // Checked after CID mapping: a one-byte code mapped to 32, with Type2SpaceCID 3,
                // looks up the width of entry 3 instead; a negative Type2SpaceCID turns this off.
                if (key == 32 && codeWidths[codeIndex] == 1 && Type2SpaceCID >= 0) {
                    key = Type2SpaceCID;
                }
                if (dictionary.TryGetValue(key, out num)) {
                    metrics.Add(num);
                } else {
                    // Codes with no entry in NativeWidths take the font's DefaultWidth, keeping
                    // one width per code.
                    metrics.Add(defaultWidth);
                }
            }
            return metrics;
        }

        public List<double> GetAdvances(List<int> widths) {
            advances.Clear();
            for (int widthIndex = 0; widthIndex < widths.Count; ++widthIndex) {
                // Divides by 1000, so a width of 500 becomes an advance of 0.5.
                advances.Add(widths[widthIndex] / 1000d);
            }
            return advances;
        }

        public System.Text.StringBuilder GetText(List<int> codes) {
            textBuilder.Clear();
            var dictionary = Font.EncodingToChar;
            for (int codeIndex = 0; codeIndex < codes.Count; ++codeIndex) {
                if (dictionary.TryGetValue((char) codes[codeIndex], out char value)) {
                    textBuilder.Append(value);
                } else {
                    // Unmapped codes give U+FFFD, keeping one character per code.
                    textBuilder.Append('\uFFFD');
                }
            }
            return textBuilder;
        }

        public List<string> GetUnicode(List<int> codes) {
            unicodes.Clear();
            var dictionary = Font.EncodingToString;
            for (int codeIndex = 0; codeIndex < codes.Count; ++codeIndex) {
                if (dictionary.TryGetValue((char) codes[codeIndex], out string value)) {
                    unicodes.Add(value);
                } else {
                    // Null marks an unmapped code so the list stays index-aligned with codes.
                    unicodes.Add(null);
                }
            }
            return unicodes;
        }
    }
}
