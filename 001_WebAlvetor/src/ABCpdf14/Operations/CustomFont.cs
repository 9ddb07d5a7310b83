/*
 * Builds a PDF Type 3 font whose glyphs are the pages of another Doc, and embeds that font into a
 * target Doc. The constructor turns each page into a form XObject and gives the pages consecutive
 * character codes, starting at the supplied char. It takes Unicode values from bookmarks titled
 * "U+" plus hex that point at those pages, and grows BBox to cover every media box. Embed then
 * copies glyph XObjects from other documents into the target. It writes the font dictionary with
 * widths, encoding differences, CharProcs and a ToUnicode CMap, and returns the new font object's
 * ID.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Operations {

    public class CustomFont {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Glyph> glyphs = new List<Glyph>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect bbox = new XRect();

        public CustomFont() { }

        /// <summary>
        /// Needs at least one page. A bookmark titled "U+2713" maps that bookmark's page ID to
        /// 0x2713. Titles whose hex part fails to parse are ignored, and a later bookmark for the
        /// same page overwrites an earlier one.
        /// </summary>
        public CustomFont(Doc icons, char first) {
            if (icons.PageCount == 0) throw new Exception("ABC4000006");

            var unicodeMap = new Dictionary<int, int>();
            if (icons.Bookmark != null) {
                foreach (var bm in icons.Bookmark) {
                    if (bm.Title.StartsWith("U+")) {
                        var unicode = 0;
                        if (Int32.TryParse(bm.Title.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode)) unicodeMap[bm.PageID] = unicode;
                    }
                }
            }

            for (var i = 0; i < icons.PageCount; i++) {
                // PageNumber is set first so that MediaBox and Page refer to this page for the
                // union, the XObject and the glyph box.
                icons.PageNumber = i + 1;
                BBox.Union(icons.MediaBox);

                var p = icons.ObjectSoup[icons.Page] as Page;
                var fxo = p.MakeFormXObject();

                var unicode = 0;
                // A page with no U+ bookmark keeps Unicode 0, which the ToUnicode map in Embed
                // later replaces with the character code itself.
                unicodeMap.TryGetValue(p.ID, out unicode);
                // first++ hands out codes in page order: with first 'a', page 1 gets 'a', page 2
                // gets 'b', and so on.
                var glyph = new Glyph(first++, unicode, icons.MediaBox, fxo);
                Glyphs.Add(glyph);
            }
        }

        public List<Glyph> Glyphs {
            get { return glyphs; }
            set { glyphs = value; }
        }

        public XRect BBox {
            get { return bbox; }
            set { bbox = value; }
        }

        /// <summary>
        /// Throws if there are no glyphs or the shared box has no area. Each advance width is a
        /// box's right edge times (1 + spacing), so Right 10 with spacing 0.2 gives 12.
        /// </summary>
        public int Embed(Doc doc, bool color, double spacing) {
            if (Glyphs.Count == 0) throw new Exception("ABC4000034");
            if (!BBox.HasArea) throw new Exception("ABC4000035");

            #region Helpers

            IndirectObject t3fontRef = null;
            // Finds the code range for FirstChar and LastChar and indexes glyphs by code. If two
            // glyphs share a code, the later one wins in the cache.
            int minChar = Int32.MaxValue, maxChar = Int32.MinValue;
            var glyphCache = new Dictionary<char, Glyph>();
            foreach (var glyph in Glyphs) {
                minChar = Math.Min(minChar, glyph.Char);
                maxChar = Math.Max(maxChar, glyph.Char);
                glyphCache[glyph.Char] = glyph;
            }

            // Writes each UTF-16 unit of value as hex in the given format between angle brackets,
            // the form the CMap's bfchar entries use.
            void AppendHex(StringBuilder sb, string value, string format) {
                sb.Append('<');
                foreach (var c in value) sb.Append(((int)c).ToString(format));
                sb.Append('>');
            }
            #endregion

            #region Copy to Doc

            // Glyph images from other object soups are grouped by soup, so each soup's subset is
            // copied into doc once. Images already in doc's soup stay in place and are later found
            // by their own ID.
            var subSets = new Dictionary<ObjectSoup, ObjectSoupSubset>();
            foreach (var glyph in Glyphs) {
                if (!object.ReferenceEquals(glyph.Image.Soup, doc.ObjectSoup)) {
                    ObjectSoupSubset ss = null;
                    subSets.TryGetValue(glyph.Image.Soup, out ss);
                    if (ss == null) {
                        subSets[glyph.Image.Soup] = ss = new ObjectSoupSubset(glyph.Image.Soup);
                    }
                    ss.AddFamily(glyph.Image);
                }
            }

            foreach (var ss in subSets.Values) {
                ss.CopyTo(doc.ObjectSoup);
            }
            #endregion

            #region Create Document

            {
                var widths = new StringBuilder();
                // Widths lists every code from minChar to maxChar, and codes with no glyph use the
                // font box. Glyphs only at 'A' and 'C' give three widths, with 'B' taking
                // BBox.Right.
                for (var j = minChar; j <= maxChar; j++) {
                    Glyph glyph = null;
                    glyphCache.TryGetValue((char)j, out glyph);
                    var width = (glyph != null ? glyph.BBox : BBox).Right * (1 + spacing);
                    if (widths.Length > 0) widths.Append(' ');
                    widths.Append(NumAtom.Encode(width));
                }

                var differences = new ArrayAtom();
                // Sorting reorders the caller's Glyphs list in place, so Differences, CharProcs
                // and the ToUnicode entries all follow ascending code order.
                Glyphs.Sort((a, b) => a.Char.CompareTo(b.Char));
                var encoding = FontObject.GetEncoding(LanguageType.Latin, false);
                foreach (var glyph in Glyphs) {
                    var tmp = '\0';
                    // Each code must exist in the Latin encoding table, otherwise the embed stops
                    // with an exception. The mapped value goes into Differences ahead of the
                    // glyph's name.
                    if (!encoding.TryGetValue(glyph.Char, out tmp)) {
                        throw new Exception($"Invalid code, {(int)glyph.Char}, in CustomFont");
                    }
                    differences.Add(new NumAtom(tmp));
                    differences.Add(new NameAtom(glyph.Name));
                }

                // Scales glyph space so the box's right edge is one unit wide and its top is one
                // unit high. A box 500 wide and 250 high gives scale factors 0.002 and 0.004.
                var matrix = new XTransform(1 / BBox.Right, 0, 0, 1 / BBox.Top, 0, 0);
                var font = FormattableString.Invariant($@"<<
/Type /Font
/Subtype /Type3
/FontBBox [{BBox.Left} {BBox.Bottom} {BBox.Right} {BBox.Top}]
/FontMatrix [{matrix}]
/FirstChar {minChar}
/LastChar {maxChar}
/Widths [{widths}]
/Encoding << /Type /Encoding /Differences [{differences}] >>
>>
");
                // Keeps the new font object so its CharProcs, Resources and ToUnicode entries can
                // be attached after it is added.
                t3fontRef = doc.ObjectSoup[doc.AddObject(font)];
                var charProcs = new DictAtom(); Atom.SetItem(t3fontRef.Atom, "CharProcs", charProcs);
                var resources = new DictAtom(); Atom.SetItem(t3fontRef.Atom, PageObject.keyResources, resources);
                var xobjects = new DictAtom(); Atom.SetItem(resources, XObjectContent.Key, xobjects);

                foreach (var glyph in Glyphs) {
                    var cpstream = new StreamObject(doc.ObjectSoup);
                    var bbox = glyph.BBox;
                    var advance = bbox.Right * (1 + spacing);
                    // In color mode the procedure uses d0, so the XObject's own colors are kept.
                    // Otherwise d1 with the glyph box makes the glyph a shape painted in the
                    // current fill color, as PDF Type 3 glyphs define. Either way the procedure
                    // draws the XObject by the name registered in the font's XObject resources.
                    if (color) {
                        cpstream.SetData(Encoding.ASCII.GetBytes(FormattableString.Invariant($"{advance} 0 d0\r\n/{glyph.Name} Do\r\n")));

                    } else {
                        cpstream.SetData(Encoding.ASCII.GetBytes(FormattableString.Invariant($"{advance} 0 {bbox.Left} {bbox.Bottom} {bbox.Right} {bbox.Top} d1\r\n/{glyph.Name} Do\r\n")));
                    }
                    charProcs[glyph.Name] = new RefAtom(cpstream);

                    // A glyph from another soup is looked up through its subset's ID remap, which
                    // finds the copy made earlier in doc.
                    var soupId = glyph.Image.Soup == doc.ObjectSoup ? glyph.Image.ID : subSets[glyph.Image.Soup].RemapIDs[glyph.Image.ID];
                    var fxo = doc.ObjectSoup[soupId] as FormXObject;
                    xobjects.Add(glyph.Name, new RefAtom(fxo));
                }

                // The CMap declares one-byte codes 00 to FF and maps each glyph code to its
                // Unicode value, or to the code itself when Unicode is 0. ConvertFromUtf32 yields
                // a surrogate pair above FFFF, so code 0x41 with Unicode 0x1F600 is written <41>
                // <D83DDE00>. It throws on values outside the Unicode scalar range.
                var toUnicode = new StringBuilder("/CIDInit /ProcSet findresource begin");
                toUnicode.AppendLine();
                toUnicode.AppendLine("12 dict begin");
                toUnicode.AppendLine("begincmap");
                toUnicode.AppendLine("/CIDSystemInfo");
                toUnicode.AppendLine("<< /Registry (Adobe)");
                toUnicode.AppendLine("/Ordering (UCS)");
                toUnicode.AppendLine("/Supplement 0");
                toUnicode.AppendLine(">> def");
                toUnicode.AppendLine("/CMapName /Adobe-Identity-UCS def");
                toUnicode.AppendLine("/CMapType 2 def");
                toUnicode.AppendLine("1 begincodespacerange");
                toUnicode.AppendLine("<00> <FF>");
                toUnicode.AppendLine("endcodespacerange");
                toUnicode.AppendLine($"{Glyphs.Count} beginbfchar");
                foreach (var glyph in Glyphs) {
                    var c = glyph.Char;
                    AppendHex(toUnicode, c.ToString(), "X2");
                    toUnicode.Append(' ');
                    AppendHex(toUnicode, char.ConvertFromUtf32(glyph.Unicode != 0 ? glyph.Unicode : glyph.Char), "X4");
                    toUnicode.AppendLine();
                }
                toUnicode.AppendLine("endbfchar");
                toUnicode.AppendLine("endcmap");
                toUnicode.AppendLine("CMapName currentdict /CMap defineresource pop");
                toUnicode.AppendLine("end");
                toUnicode.AppendLine("end");
                var tounicode = new StreamObject(doc.ObjectSoup);
                tounicode.SetText(toUnicode.ToString());
                Atom.SetItem(t3fontRef.Atom, PDFName.ToUnicode, new RefAtom(tounicode));
                return t3fontRef.ID;
            }
            #endregion
        }

        /// <summary>
        /// One glyph: its character code, its Unicode value (0 when none), its advance box and the
        /// form XObject drawn for it. That XObject may still live in another document's soup until
        /// Embed copies it.
        /// </summary>
        public class Glyph {
            public readonly char Char;
            public readonly int Unicode;
            public readonly XRect BBox;
            public readonly FormXObject Image;
            public Glyph(char c, int unicode, XRect bbox, FormXObject image) {
                Char = c;
                Unicode = unicode;
                BBox = bbox.Clone();
                Image = image;
            }
            /// <summary>
            /// The name comes from the character code, not Unicode, so each character code gets
            /// its own name even when glyphs share a Unicode value or are left at 0.
            /// </summary>
            public string Name => $"x{(int)Char:X4}";
        }

    }


}
