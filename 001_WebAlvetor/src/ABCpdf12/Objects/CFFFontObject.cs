/*
 * Finds the embedded font program behind a font object and shrinks it to the glyphs a given text
 * needs. FromFont follows the font to its descendant (or to itself when simple), then to its
 * descriptor and font file stream, and returns null for any unsupported shape. Load decompresses
 * the stream into FontFileData and records the recompressed Length. Subset calls Load when needed
 * and feeds the subsetter glyph IDs or glyph names. Only when the subset compresses smaller does
 * it swap in cloned stream and descriptor objects, plus a cloned descendant for composite fonts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
    internal sealed class CFFFontObject
    {
        public FontObject Font;
        public FontObject DescendentFont;
        public IndirectObject FontDescriptor;
        public StreamObject FontFile;
        public bool IsIdentity;
        public byte[] FontFileData;
        /// <summary>
        /// Compressed length of the current font file stream; Subset keeps a result only when it is
        /// smaller.
        /// </summary>
        public int Length;
        /// <summary>
        /// Created by Load; Subset treats null as not loaded.
        /// </summary>
        public CFFSubsetter Subsetter;
        private CFFFontObject() { }

        public static CFFFontObject FromFont(FontObject font)
        {
            if (font == null) return null;
            // The font counts as identity-encoded when a named entry resolves to one of two
            // accepted names. Non-identity symbolic fonts are rejected.
            string str = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, "VlgCQq+WwnnZdrBW3G/NBrXNIyWLpilZbp4kO6k2tTA==")));
            bool isIdentity = str != null && (str == "IpYHJgdrP/ArJiLKCAdj0w==" || str == "+9+50ZSg+7t8FqeWglSsSQ==");
            if (!isIdentity && (font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic) return null;
            FontObject descendentFont = null;
            // Composite fonts take their first descendant. Simple fonts act as their own
            // descendant if their subtype is one of two accepted names.
            if (font.IsComposite) {
                Atom descendants = font.Resolve(Atom.GetItem(font.Atom, "//3G4KhwP8V3XTikwYTQgg=="));
                descendentFont = font.ResolveObj(Atom.GetItem(descendants, 0)) as FontObject;
                if (descendentFont == null) return null;
            }
            else {
                string str2 = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, "g6zsEabBSZJiPlgz60/Fqw==")));
                if (str2 != "HAXMdCHsoQDXE4Pn8zsXhQ==" && str2 != "kpcqhEbgUa1BqJ7Nt7AdcQ==") return null;
                descendentFont = font;
            }
            IndirectObject fontDescriptor = font.ResolveObj(Atom.GetItem(descendentFont.Atom, "79kBoyKg8ZFq/OvgCcHbXQ=="));
            if (fontDescriptor == null) return null;

            StreamObject fontFile = font.ResolveObj(Atom.GetItem(fontDescriptor.Atom, "80H5Jf5xynGrXG1XYGvsjg==")) as StreamObject;
            if (fontFile == null) return null;
            string str3 = Atom.GetName(font.Resolve(Atom.GetItem(fontFile.Atom, "g6zsEabBSZJiPlgz60/Fqw==")));
            // Only a font file stream whose subtype is one of two accepted names is supported.
            if (str3 != "pXjLck4dnuRvUaQtoOUfUQ==" && str3 != "xRKAEFkfeP7EZ8QSA7kHyA==") return null;
            return new CFFFontObject() { Font = font, DescendentFont = descendentFont, FontDescriptor = fontDescriptor, FontFile = fontFile, IsIdentity = isIdentity};
        }

        public void Load()
        {
            // Length is measured after recompressing, so Subset compares compressed sizes with
            // compressed sizes.
            if (!FontFile.Decompress()) throw new Exception("JffBTC/iCg63iGZrL/BAACc2OFNY0FFOEeooNfTTbK0=");
            FontFileData = FontFile.GetData();
            FontFile.CompressFlate();
            Length = FontFile.Length;
            Subsetter = new CFFSubsetter(new MemoryStream(FontFileData));
        }

        public bool Subset(string txt, TextType type)
        {
            if (Subsetter == null) Load();

            HashSet<string> names = null;
            HashSet<uint> uids = null;
            // Identity fonts are subset by glyph code. In Unicode mode this is each code whose
            // mapped character occurs in txt, plus every code that maps to a string; otherwise
            // each character of txt is itself a code.
            if (IsIdentity) {
                if (type == TextType.Unicode) {
                    uids = new HashSet<uint>();
                    HashSet<char> fontChars = new HashSet<char>(txt);
                    foreach (KeyValuePair<char, char> keyValuePair in Font.EncodingToChar) { if (fontChars.Contains(keyValuePair.Value)) uids.Add(keyValuePair.Key); }
                    foreach (KeyValuePair<char, string> keyValuePair in Font.EncodingToString) { uids.Add(keyValuePair.Key); }
                }
                else {
                    uids = new HashSet<uint>();
                    foreach (char c in txt) { uids.Add(c); }
                }
            }
            else {
                if (type == TextType.Unicode) names = Subsetter.UnicodeToGlyphNames(txt);
                else {
                    // Both info values are comma-separated name lists indexed by character code.
                    string[] encodingString = Font.Doc.GetInfo(Font.ID, "UtFZL7afgwSle3UJUugIUQ==").Split(new char[] { ',' });
                    string[] encodingDifferences = Font.Doc.GetInfo(Font.ID, "e10Q4klJAuknmOwkXSVlUg==").Split(new char[] { ',' });
                    // With fewer than 256 base names, the subsetter resolves names itself.
                    // Otherwise a non-empty difference name wins, else the base name; for example,
                    // code 65 with an empty difference entry uses encodingString[65].
                    if (encodingString == null || encodingString.Length < 256) names = Subsetter.EncodingToGlyphNames(txt, encodingDifferences);
                    else {
                        names = new HashSet<string>();
                        for (int n = 0; n < txt.Length; n++) {
                            char c = txt[n];
                            string str = encodingDifferences != null && c < encodingDifferences.Length ? encodingDifferences[(int)c] : null;
                            if (!String.IsNullOrEmpty(str)) names.Add(str);
                            else if (c < encodingString.Length) names.Add(encodingString[c]);
                        }
                    }
                }
            }
            byte[] data = Subsetter.Subset(names, uids);
            // Identical bytes mean nothing was removed, so the font is left as is.
            bool saved = !ArraysEqual(data, FontFileData);
            if (saved) {
                // The stream is cloned so the original object is left untouched. The clone is kept
                // only if its compressed Length is below the old one.
                FontFile = FontFile.Clone() as StreamObject;
                Font.Soup.Add(FontFile);
                FontFile.ClearData(); FontFile.SetData(data); FontFile.CompressFlate();
                saved = FontFile.Length < Length;
                if (saved) {
                    // A composite font gets its own descendant clone, and the font points to it. A
                    // simple font is its own descendant, so the descriptor link is set on the
                    // font.
                    bool cloneFont = Font.ID != DescendentFont.ID;
                    if (cloneFont) { DescendentFont = DescendentFont.Clone() as FontObject; Font.Soup.Add(DescendentFont); Font.Descendent = DescendentFont.ID; }
                    FontDescriptor = FontDescriptor.Clone();
                    Font.Soup.Add(FontDescriptor);
                    Atom.RemoveItem(FontDescriptor.Atom, "i1S1Zk98HZUzCdJTlU7Rcg==");
                    if (cloneFont) DescendentFont.FontDescriptor = FontDescriptor.ID;
                    else Font.FontDescriptor = FontDescriptor.ID;
                    Atom.SetItem(FontDescriptor.Atom, "80H5Jf5xynGrXG1XYGvsjg==", new RefAtom(FontFile));
                }
            }
            // Only a kept subset becomes the new baseline.
            FontFileData = saved ? data : FontFileData;
            Length = FontFile.Length;
            return saved;
        }

        /// <summary>
        /// Compares length first, then each byte.
        /// </summary>
        public static bool ArraysEqual(byte[] data1, byte[] data2)
        {
            if (data1.Length != data2.Length) return false;
            for (int n = 0; n < data1.Length; n++)
            {
                if (data1[n] != data2[n]) return false;
            }
            return true;
        }

        /// <summary>
        /// Unicode means txt holds Unicode text; Encodings means its characters are font codes.
        /// </summary>
        public enum TextType { Unicode, Encodings }
    }
}
