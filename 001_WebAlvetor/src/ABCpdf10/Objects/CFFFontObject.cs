/*
 * Checks whether a PDF font carries an embedded font program of an accepted kind, and can replace
 * that program with a subset holding only the glyphs some text needs. FromFont walks from the
 * font, or from the first descendant of a composite font, to the font descriptor and its embedded
 * stream, returning null at any failed step. Load decompresses the stream and builds a
 * CFFSubsetter over its bytes. Subset turns the text into glyph IDs or glyph names and, when the
 * result compresses smaller, links cloned stream, descriptor and descendant objects into the soup.
 * Subset calls Load itself when Subsetter is null, and later calls compare against the last
 * accepted data and Length.
 */
namespace WebAlvetor.ABCpdf10.Objects
{
    using WebAlvetor.ABCpdf10.Atoms;
    using WebAlvetor.ABCpdf14.Internal;
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal sealed class CFFFontObject
    {
        /// <summary>
        /// Selects how Subset reads its text: Unicode characters to be mapped to glyphs, or raw
        /// character codes, which are glyph IDs for identity fonts and encoding indexes otherwise.
        /// </summary>
        public enum TextType { Unicode, Encodings };

        /// <summary>
        /// Private so that instances come only from FromFont, which fills every object field once
        /// all its checks pass.
        /// </summary>
        private CFFFontObject()
        {
        }

        /// <summary>
        /// Returns null rather than throwing for a null font, an unaccepted symbolic font, a
        /// composite font without a font in its descendant array, a simple font of another subtype,
        /// a missing descriptor, a missing stream, or a stream subtype outside the two accepted
        /// names.
        /// </summary>
        public static CFFFontObject FromFont(FontObject font)
        {
            if (font == null)
            {
                return null;
            }

            FontObject descendentFont;
            IndirectObject fontDescriptor;
            StreamObject fontFile;
            string sub = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, am.bkj(1512964595))));
            // True only when the name read from the font dictionary equals one of two fixed names;
            // a missing entry gives a null name and so false. Identity fonts skip the symbolic
            // check below and later have their text read as glyph IDs.
            bool isIdentity = sub != null && (am.bkj(1512964546) == sub || am.bkj(1512964563) == sub);
            if (isIdentity == false && (font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic)
            {
                return null; // symbolic font
            }

            descendentFont = null;
            if (font.IsComposite)
            {
                // Only the first element of the descendant array is used; if it does not resolve
                // to a FontObject the method gives up.
                Atom descendentFonts = font.Resolve(Atom.GetItem(font.Atom, am.bkj(1512964512)));
                descendentFont = font.ResolveObj(Atom.GetItem(descendentFonts, 0)) as FontObject;
                if (descendentFont == null)
                {
                    return null;
                }
            }
            else
            {
                string subtype2 = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, am.bkj(1512964490))));
                if (subtype2 != am.bkj(1512964484) && subtype2 != am.bkj(1512964496))
                {
                    return null; // not a TrueType or Simple font
                }
                // For a simple font the font itself holds the descriptor, so DescendentFont and
                // Font share one ID, which Subset relies on to tell the two cases apart.
                descendentFont = font;
            }

            fontDescriptor = font.ResolveObj(Atom.GetItem(descendentFont.Atom, am.bkj(1512964450)));
            if (fontDescriptor == null)
            {
                return null;
            }

            // The cast means a descriptor entry that resolves to anything other than a stream
            // counts as no embedded font.
            fontFile = font.ResolveObj(Atom.GetItem(fontDescriptor.Atom, am.bkj(1512964471))) as StreamObject;
            if (fontFile == null)
            {
                return null; // no embedded font
            }

            string subtype = Atom.GetName(font.Resolve(Atom.GetItem(fontFile.Atom, am.bkj(1512964490))));
            if (subtype != am.bkj(1512964423) && subtype != am.bkj(1512964432))
            {
                return null; // not a CFF font in a supported configuration
            }

            return new CFFFontObject
            {
                Font = font,
                DescendentFont = descendentFont,
                FontDescriptor = fontDescriptor,
                FontFile = fontFile,
                IsIdentity = isIdentity
            };
        }

        /// <summary>
        /// Throws if the stream can't be decompressed. FontFileData keeps the decompressed bytes,
        /// while Length is the size after recompression, which is the size a subset must beat to be
        /// accepted.
        /// </summary>
        public void Load()
        {
            if (FontFile.Decompress() == false)
            {
                throw new Exception("Failed to decompress font file data.");
            }
            FontFileData = FontFile.GetData();
            FontFile.CompressFlate(); // restore original font file compression
            Length = FontFile.Length;
            // The subsetter reads from FontFileData as it is at this point; Subset later replaces
            // FontFileData but never rebuilds the subsetter.
            Subsetter = new CFFSubsetter(new MemoryStream(FontFileData));
        }

        public bool Subset(string txt, TextType type)
        {
            if (Subsetter == null) Load();

            HashSet<string> glyphNames = null;

            // Exactly one of glyphIds or glyphNames is filled, depending on IsIdentity; the other
            // stays null when passed to the subsetter.
            HashSet<uint> glyphIds = null;
            if (IsIdentity)
            {
                // Keeps each code in EncodingToChar whose character occurs in txt, plus every code
                // in EncodingToString whatever the text. For txt "AB" with EncodingToChar {3:'A',
                // 4:'B', 5:'C'} and EncodingToString {9:"fi"}, the set is {3, 4, 9}.
                if (type == TextType.Unicode)
                {
                    glyphIds = new HashSet<uint>();
                    HashSet<char> txtChars = new HashSet<char>(txt);
                    foreach (var i in Font.EncodingToChar)
                    {
                        if (txtChars.Contains(i.Value)) glyphIds.Add(i.Key);
                    }
                    foreach (var i in Font.EncodingToString)
                    {
                        glyphIds.Add(i.Key);
                    }
                }
                else
                {
                    glyphIds = new HashSet<uint>();
                    for (int i = 0; i < txt.Length; i++)
                    {
                        var c = txt[i];
                        glyphIds.Add(c);
                    }
                }
            }
            else if (type == TextType.Unicode)
            {
                glyphNames = Subsetter.UnicodeToGlyphNames(txt);
            }
            else
            {
                // Both lists come from the document as comma-separated strings for this font; the
                // encodings list is indexed directly by character code only when it has at least
                // 256 entries.
                var encodings = Font.Doc.GetInfo(Font.ID, am.bkj(1512964377)).Split(',');
                var names = Font.Doc.GetInfo(Font.ID, am.bkj(1512965868)).Split(',');
                if (encodings == null || encodings.Length < 256)
                {
                    glyphNames = Subsetter.EncodingToGlyphNames(txt, names);
                }
                else
                {
                    glyphNames = new HashSet<string>();
                    for (int i = 0; i < txt.Length; i++)
                    {
                        var c = txt[i];
                        // A non-empty entry in names wins over the encodings entry at the same
                        // index, and a code beyond both lists adds nothing. For code 65 with
                        // names[65] empty and encodings[65] "A", the name "A" is kept.
                        string encodedName = names != null && c < names.Length ? names[c] : null;
                        if (!string.IsNullOrEmpty(encodedName))
                        {
                            // The names array is generally associated with 
                            // symbol fonts, or the option of disabling encoding.
                            // The better mapping appears to be with this array.
                            glyphNames.Add(encodedName);
                        }
                        else if (c < encodings.Length)
                        {
                            glyphNames.Add(encodings[c]);
                        }
                    }
                }
            }

            byte[] subsetFile = Subsetter.Subset(glyphNames, glyphIds);
            // When the subsetter returns bytes identical to the current data, nothing in the
            // document is touched and the method returns false.
            bool isSubset = !ArraysEqual(subsetFile, FontFileData);
            if (isSubset)
            {
                // The stream is cloned and added to the soup instead of being edited in place, so
                // any other object still referring to the original stream keeps the full font. The
                // new data is Flate compressed before its size is compared.
                FontFile = FontFile.Clone() as StreamObject;
                Font.Soup.Add(FontFile);
                FontFile.ClearData();
                FontFile.SetData(subsetFile);
                FontFile.CompressFlate();

                isSubset = FontFile.Length < Length; // reject larger subsets
                if (isSubset)
                {
                    // Equal IDs are only possible when FromFont set DescendentFont to Font, which
                    // it does for simple fonts.
                    bool isSimple = (Font.ID == DescendentFont.ID);
                    if (isSimple == false)
                    {
                        // The composite font is repointed to a cloned descendant so that the
                        // descriptor change below reaches only this font.
                        DescendentFont = DescendentFont.Clone() as FontObject;
                        Font.Soup.Add(DescendentFont);
                        Font.Descendent = DescendentFont.ID;
                    }

                    // The descriptor is cloned for the same reason, and one entry is dropped from
                    // the clone only.
                    FontDescriptor = FontDescriptor.Clone();
                    Font.Soup.Add(FontDescriptor);
                    Atom.RemoveItem(FontDescriptor.Atom, am.bkj(1512965834));
                    if (isSimple == false)
                    {
                        DescendentFont.FontDescriptor = FontDescriptor.ID;
                    }
                    else
                    {
                        Font.FontDescriptor = FontDescriptor.ID;
                    }

                    // Uses the same key FromFont read the stream from, so a later FromFont on this
                    // font finds the subset stream.
                    Atom.SetItem(FontDescriptor.Atom, am.bkj(1512964471), new RefAtom(FontFile));
                }
            }
            // FontFileData changes only for an accepted subset, while Length always comes from
            // FontFile, which is the cloned stream whenever the data differed.
            FontFileData = isSubset == true ? subsetFile : FontFileData;
            Length = FontFile.Length;
            return isSubset;
        }

        /// <summary>
        /// Compares lengths first, then bytes in order, returning at the first mismatch; two empty
        /// arrays are equal.
        /// </summary>
        public static bool ArraysEqual(byte[] data1, byte[] data2)
        {
            if (data1.Length != data2.Length) return false;
            for (int i = 0; i < data1.Length; i++)
            {
                if (data1[i] != data2[i]) return false;
            }
            return true;
        }

        public FontObject Font;
        public FontObject DescendentFont;
        public IndirectObject FontDescriptor;
        public StreamObject FontFile;
        public bool IsIdentity;
        public byte[] FontFileData;
        public int Length;

        public CFFSubsetter Subsetter;
    }
}
