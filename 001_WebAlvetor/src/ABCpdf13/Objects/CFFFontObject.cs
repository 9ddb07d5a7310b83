/*
 * Shrinks a font's embedded font program down to the glyphs a text needs. FromFont follows the
 * font to its descendant font (for composite fonts) or to itself, then to the font descriptor and
 * the font-file stream, and returns null at any missing link or unsupported subtype. Subset calls
 * Load on first use, which decompresses the stream data, recompresses it with Flate and records
 * that compressed Length as the size to beat. Subset then maps the text to codes or glyph names
 * and asks CFFSubsetter for new data. Only when the recompressed result is smaller are copies of
 * the file, descriptor and descendant added to the soup and linked into the font.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Objects {
    /// <summary>
    /// Holds the resolved objects of one font, plus the subsetting state that Load fills and Subset
    /// updates.
    /// </summary>
    internal sealed class CFFFontObject {
            public FontObject Font;
            /// <summary>
            /// For a simple font this is the same object as Font, so their IDs match, which Subset
            /// relies on.
            /// </summary>
            public FontObject DescendentFont;
            public IndirectObject FontDescriptor;
            public StreamObject FontFile;
            /// <summary>
            /// True when the font name equals one of two fixed names. In that case Subset collects
            /// character codes instead of glyph names, and the symbolic-flag rejection is skipped.
            /// </summary>
            public Boolean IsIdentity;
            /// <summary>
            /// The decompressed font bytes that subset output is compared against.
            /// </summary>
            public byte[] FontFileData;
            /// <summary>
            /// The compressed length of FontFile, the size a subset must beat.
            /// </summary>
            public int Length;
            public CFFSubsetter Subsetter;

            /// <summary>
            /// Unicode means txt holds Unicode characters. Encodings means each char of txt is a
            /// font character code.
            /// </summary>
            public enum TextType {
                Unicode,
                Encodings
            }

            /// <summary>
            /// A private constructor, so instances come only from FromFont.
            /// </summary>
            CFFFontObject() {
            }

            public static CFFFontObject FromFont(FontObject font) {
                
                if (font == null)
                    return null;
                string fontName = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, am.bkj(1512964595))));
                Boolean isIdentity = fontName == am.bkj(1512964546) || fontName == am.bkj(1512964563);
                if (!isIdentity && ((font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic))
                    return null;
                
                FontObject df = null;
                // For a composite font, the descendant is the first element of a resolved array
                // entry. Anything other than a FontObject there gives null.
                if (font.IsComposite)
                {
                    Atom t = font.Resolve(Atom.GetItem(font.Atom, am.bkj(1512964512)));
                    df = font.ResolveObj(Atom.GetItem(t, 0)) as FontObject;
                    if (df == null)
                        return null;
                    
                }
                else
                {
                    string subtype = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, am.bkj(1512964490))));
                    if (!(subtype == am.bkj(1512964484) || subtype == am.bkj(1512964496)))
                         return null;
                    df = font;
                }
                
                // The descriptor is read from df, so for composite fonts it belongs to the
                // descendant.
                IndirectObject fontDescriptor = font.ResolveObj(Atom.GetItem(df.Atom, am.bkj(1512964450)));
                if (fontDescriptor == null)
                    return null;
                
                StreamObject fontFile = font.ResolveObj(Atom.GetItem(fontDescriptor.Atom, am.bkj(1512964471))) as StreamObject;
                if (fontFile == null)
                    return null;
                string fontFileSubtype = Atom.GetName(font.Resolve(Atom.GetItem(fontFile.Atom, am.bkj(1512964490))));
                if (!(fontFileSubtype == am.bkj(1512964423) || fontFileSubtype == am.bkj(1512964432)))
                    return null;
                
                CFFFontObject result =	new CFFFontObject();
                result.Font = font;
                result.DescendentFont = df;
                result.FontDescriptor = fontDescriptor;
                result.FontFile = fontFile;
                result.IsIdentity = isIdentity;
                return result;
            }

            /// <summary>
            /// Throws when the stream cannot be decompressed. The stream is recompressed with Flate
            /// so that Length is measured the same way as the subset stream at the size comparison.
            /// </summary>
            public void Load() {
                if (!FontFile.Decompress())
                    throw new Exception(am.bkj(1512964388));
                FontFileData = FontFile.GetData();
                FontFile.CompressFlate();
                Length = FontFile.Length;
                Subsetter = new CFFSubsetter(new MemoryStream(FontFileData));
            }

            public bool Subset(string txt, TextType type)
            {
                if (Subsetter == null)
                    Load();
                System.Collections.Generic.HashSet<string> glyphNames = null; // Glyph names to subset to.
                System.Collections.Generic.HashSet<uint> glyphIds = null; // Character codes to subset to.
                if (IsIdentity)
                {
                    // Keeps every code whose mapped char occurs in txt, plus every code that maps
                    // to a string. Example: txt "ab" with EncodingToChar {3:'a',4:'b',5:'c'} gives
                    // {3,4} plus all EncodingToString keys.
                    if (type == TextType.Unicode) 
                    {
                        glyphIds = new System.Collections.Generic.HashSet<uint>();
                        var chars = new System.Collections.Generic.HashSet<char>(txt);
                        foreach (var pair in Font.EncodingToChar)
                        {
                            if (chars.Contains(pair.Value))
                            {
                                glyphIds.Add(pair.Key);
                            }
                        }
                        foreach (var stringPair in Font.EncodingToString) 
                        {
                            glyphIds.Add(stringPair.Key);
                        }
                    } 
                    else 
                    {
                        // Each char's numeric value is used directly as a code.
                        glyphIds = new System.Collections.Generic.HashSet<uint>();
                        foreach (char c in txt)
                        {
                            glyphIds.Add(c);
                        }
                    }
                }
                else if (type == TextType.Unicode)
                {
                    glyphNames = Subsetter.UnicodeToGlyphNames(txt);
                }
                else // If not using unicode, we need to convert character codes to GID-name.
                {
                    // GetInfo returns comma-separated lists. A map with fewer than 256 entries
                    // makes the subsetter resolve names from diffs instead.
                    string[] cff_map = Font.Doc.GetInfo(Font.ID, am.bkj(1512964377)).Split(',');
                    string[] diffs = Font.Doc.GetInfo(Font.ID, am.bkj(1512965868)).Split(',');

                    if (cff_map == null || cff_map.Length < 256)
                    {
                        // Cannot resolve encodings, get unicode chars via diffs and CFF map.
                        glyphNames = Subsetter.EncodingToGlyphNames(txt, diffs);
                    }
                    else
                    {
                        glyphNames = new System.Collections.Generic.HashSet<string>();
                        for (int i = 0; i < txt.Length; i++)
                        {
                            char code = txt[i];
                            // For each code, a non-empty diffs name wins, and otherwise the
                            // cff_map name at that code is used. Example: for code 65 with
                            // diffs[65] empty, cff_map[65] is used. Codes past cff_map's length
                            // add nothing.
                            string diff = (diffs != null && code < diffs.Length) ? diffs[code] : null;
                            if (!string.IsNullOrEmpty(diff))
                            {
                                glyphNames.Add(diff);
                            }
                            else if (code < cff_map.Length)
                            {
                                glyphNames.Add(cff_map[code]);
                            }
                        }
                    }
                }
                
                {
                    // Only one of the two sets is filled; the other is null.
                    byte[] newData = Subsetter.Subset(glyphNames, glyphIds);
                    bool subsetApplied = !ArraysEqual(newData, FontFileData);
                    if (subsetApplied) // Font file has been changed.
                    {
                        // The stream is cloned before its data is replaced, so the original stream
                        // object keeps its bytes.
                        FontFile = FontFile.Clone() as StreamObject;
                        Font.Soup.Add(FontFile); // Track any changes to the new font.
                        FontFile.ClearData(); // Discard original data, and replace it with the subset data
                        FontFile.SetData(newData);
                        FontFile.CompressFlate(); // Recompress.
                        // The subset only counts as applied when the recompressed clone is smaller
                        // than the recorded Length.
                        subsetApplied = FontFile.Length < Length;
                        if(subsetApplied) // Worthwhile subsetting?
                        {
                            // Font and DescendentFont differ only for composite fonts. There the
                            // copied descendant must be linked from the top-level font, and the
                            // copied descriptor from that descendant.
                            bool fontIsDescendant = !(Font.ID == DescendentFont.ID);
                            if (fontIsDescendant)
                            {
                                // A new DescendentFont instance is required, assigned to the top-level font.
                                DescendentFont = DescendentFont.Clone() as FontObject;
                                Font.Soup.Add(DescendentFont);
                                Font.Descendent = DescendentFont.ID;
                            }
                            // The descriptor is copied, one entry is removed from the copy, and
                            // the copy is pointed at the new file through a reference.
                            FontDescriptor = FontDescriptor.Clone();
                            Font.Soup.Add(FontDescriptor);
                            Atom.RemoveItem(FontDescriptor.Atom, am.bkj(1512965834));
                            if (fontIsDescendant)
                                DescendentFont.FontDescriptor = FontDescriptor.ID;
                            else
                                Font.FontDescriptor = FontDescriptor.ID;
                            Atom.SetItem(FontDescriptor.Atom, am.bkj(1512964471), new RefAtom(FontFile));
                        }
                    }
                    // Later calls compare against the subset bytes only when the subset was
                    // applied.
                    FontFileData = subsetApplied ? newData : FontFileData;
                    Length = FontFile.Length;
                    return subsetApplied;
                }
            }
            /// <summary>
            /// Compares the lengths first, then byte by byte. Neither array may be null.
            /// </summary>
            public static bool ArraysEqual(byte[] data1, byte[] data2)
            {
                if (data1.Length != data2.Length)
                {
                    return false;
                }
                
                for (var i = 0; i < data1.Length; i++)
                {
                    if (data1[i] != data2[i])
                    {
                        return false;
                    }
                }
                return true;
            }
        
        }
}
