/*
 * Builds a PDF font whose glyphs are the pages of another document. The constructor turns each
 * page of the icon Doc into a Glyph that holds a form XObject, the page media box and an optional
 * Unicode value read from bookmarks, and it grows the shared BBox to cover every page. Embed then
 * writes the glyph set into a target Doc in three steps. First it copies glyph XObjects that live
 * in another object soup. Next it builds one dictionary object holding widths, an encoding
 * differences array, a drawing stream per glyph, XObject references and a ToUnicode CMap. Last it
 * links a separate font object to that dictionary; Embed needs a non-empty Glyphs list and a BBox
 * with area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
    class CustomFont
    {
        /// <summary>
        /// One character of the font: Char is its code in the font, Unicode is the text value it
        /// stands for (0 when none was given), and Image is the form XObject that draws it within
        /// BBox.
        /// </summary>
        public class Glyph
        {
            public readonly char Char;
            public readonly int Unicode;
            public readonly XRect BBox;
            public readonly FormXObject Image;

            public Glyph(char c, int unicode, XRect bbox, FormXObject image)
            {
                Char = c;
                Unicode = unicode;
                BBox = bbox.Clone();
                Image = image;
            }

            public string Name
            {
                // The name comes from Unicode when that is non-zero and from Char otherwise, so
                // two glyphs with the same effective value get the same name. Embed uses this name
                // as the key in both the glyph stream and XObject dictionaries and in the
                // differences array.
                get { return am.bkj(1513030647) + (Unicode != 0 ? Unicode : (int)Char).ToString(am.bkj(1512994397)); }
            }
        }

        List<Glyph> mGlyphs = new List<Glyph>();

        /// <summary>
        /// Union of every page media box the constructor reads. Embed uses its Right and Top for
        /// the font matrix and its Right as the width of codes that have no glyph.
        /// </summary>
        XRect mBBox = new XRect();

        public CustomFont() { }

        public CustomFont(Doc icons, char first)
        {
            if (icons.PageCount == 0)
                throw new Exception(am.bkj(1513030607));

            // See if we have PUA data in the bookmarks
            Dictionary<int, int> glyphs = new Dictionary<int, int>();
            if (icons.Bookmark != null)
            {
                foreach (Bookmark bm in icons.Bookmark)
                {
                    // These titles carry a hex code point after their first two characters, so a
                    // tail of E001 gives 0xE001. The map is keyed by the bookmarked page's ID, so
                    // a later bookmark for the same page replaces an earlier one, and titles that
                    // fail to parse are ignored.
                    if (bm.Title.StartsWith(am.bkj(1513030569)))
                    {
                        int unicodeInt = 0;
                        if (int.TryParse(bm.Title.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out unicodeInt))
                        {
                            glyphs[bm.PageID] = unicodeInt;
                        }
                    }
                }
            }

            // Collect pages and merge bbox
            for (int p = 0; p < icons.PageCount; p++)
            {
                // Setting PageNumber moves the icon Doc's current page, which Page and MediaBox
                // then read, and the Doc is left on its last page afterwards.
                icons.PageNumber = p + 1;
                BBox.Union(icons.MediaBox);
                Page page = (Page)icons.ObjectSoup[icons.Page];
                FormXObject xobj = page.MakeFormXObject();

                int idx = 0;
                // A page without a parsed bookmark keeps idx 0, so its glyph name and text mapping
                // fall back to its Char.
                glyphs.TryGetValue(page.ID, out idx);

                // Characters are given out in page order starting at first, so first = 'A' with
                // three pages yields 'A', 'B' and 'C'.
                Glyph glyph = new Glyph(first++, idx, icons.MediaBox, xobj);
                Glyphs.Add(glyph);
            }
        }

        public List<Glyph> Glyphs
        {
            get { return mGlyphs; }
            set { mGlyphs = value; }
        }
        public XRect BBox
        {
            get { return mBBox; }
            set { mBBox = value; }
        }

        /// <summary>
        /// Writes the font into doc and returns the ID of the dictionary object built from dictstr,
        /// which the font object is linked to at the end. spacing scales each advance by (1 +
        /// spacing), and color chooses which form of glyph stream is written.
        /// </summary>
        public int Embed(Doc doc, bool color, double spacing)
        {
            if (Glyphs.Count == 0)
                throw new Exception(am.bkj(1513030566));

            if (!BBox.HasArea)
                throw new Exception(am.bkj(1513030543));

            StringBuilder sb;
            IndirectObject io = null;

            // first and last span the lowest and highest Char. When two glyphs share a Char, the
            // later one wins in lups.
            int first = int.MaxValue;
            int last = int.MinValue;
            Dictionary<char, Glyph> lups = new Dictionary<char, Glyph>();
            foreach (Glyph glyph in Glyphs)
            {
                first = Math.Min(first, glyph.Char);
                last = Math.Max(last, glyph.Char);
                lups[glyph.Char] = glyph;
            }

            // Make sure any required soups are copied
            Dictionary<ObjectSoup, ObjectSoupSubset> srcsubsets = new Dictionary<ObjectSoup, ObjectSoupSubset>();
            // Glyph images from another soup are grouped by source soup, so each soup is copied
            // once with every image's dependent objects. This must run before the XObject loop
            // below, which reads the new IDs from RemapIDs of these subsets.
            foreach (Glyph glyph in Glyphs)
            {
                if (glyph.Image.Soup != doc.ObjectSoup)
                {
                    ObjectSoupSubset srcset = null;
                    srcsubsets.TryGetValue(glyph.Image.Soup, out srcset);

                    if (srcset == null)
                    {
                        srcset = new ObjectSoupSubset(glyph.Image.Soup);
                        srcsubsets[glyph.Image.Soup] = srcset;
                    }
                    srcset.AddFamily(glyph.Image);
                }
            }
            foreach (ObjectSoupSubset srcset in srcsubsets.Values)
            {
                srcset.CopyTo(doc.ObjectSoup);
            }

            // Write Widths
            {
                StringBuilder text = new StringBuilder();
                // Writes one width per code from first to last inclusive, and a code without a
                // glyph gets the font BBox width. For example, glyphs 'A' and 'C' give three
                // entries, and with BBox.Right 100 and spacing 0.1 the entry for 'B' is 110.
                for (int i = first; i <= last; i++)
                {
                    Glyph glyph;
                    lups.TryGetValue((char)i, out glyph);
                    double w = ((glyph != null) ? glyph.BBox : BBox).Right * (1 + spacing);
                    if (text.Length > 0) text.Append(' ');
                    text.Append(NumAtom.Encode(w));
                }

                // Write Encoding
                ArrayAtom diffs = new ArrayAtom();
                // Sorting in place orders the differences, streams and CMap by Char, and it also
                // changes the order that later readers of Glyphs see.
                Glyphs.Sort((a, b) => a.Char.CompareTo(b.Char));
                IDictionary<char, char> encoding = FontObject.GetEncoding(LanguageType.Latin, false);
                foreach (Glyph glyph in Glyphs)
                {
                    char orig = '\0';
                    // Each Char must be present in the Latin encoding table, and its mapped value
                    // goes into the differences array just before the glyph name. A single missing
                    // character aborts the whole embed.
                    if (!encoding.TryGetValue(glyph.Char, out orig))
                        throw new Exception(am.bkj(1513030499) + (int)glyph.Char + am.bkj(1513030472));

                    diffs.Add(new NumAtom(orig));
                    diffs.Add(new NameAtom(glyph.Name));
                }

                // Write /Resources object
                XTransform fm = new XTransform(1 / BBox.Right, 0, 0, 1 / BBox.Top, 0, 0);
                // Invariant culture keeps '.' as the decimal separator in numbers written into PDF
                // syntax.
                System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
                string dictstr = am.bkj(1513030439) + BBox.Left.ToString(inv) + am.bkj(1512986946) + BBox.Bottom.ToString(inv) + am.bkj(1512986946) + BBox.Right.ToString(inv) + am.bkj(1512986946) + BBox.Top.ToString(inv) +
                    am.bkj(1513030421) + am.bkj(1513029858) + fm +
                    am.bkj(1513029876) + first +
                    am.bkj(1513029849) + last +
                    am.bkj(1513029807) + text +
                    am.bkj(1512969485) + am.bkj(1513029820) + diffs +
                    am.bkj(1513029708);

                // The object is created from the assembled text. Then a dictionary of glyph
                // drawing streams and a nested pair of dictionaries holding the glyph XObjects are
                // attached to it, all keyed by glyph name.
                io = doc.ObjectSoup[doc.AddObject(dictstr)];

                DictAtom imgens = new DictAtom();
                Atom.SetItem(io.Atom, am.bkj(1513016989), imgens);

                DictAtom imgrefs = new DictAtom();
                Atom.SetItem(io.Atom, am.bkj(1512976504), imgrefs);

                DictAtom imgxobjs = new DictAtom();
                Atom.SetItem(imgrefs, am.bkj(1512967730), imgxobjs);

                foreach (Glyph glyph in Glyphs)
                {
                    // Write /Im places
                    StreamObject place = new StreamObject(doc.ObjectSoup);
                    XRect bbox = glyph.BBox;
                    double right = bbox.Right * (1 + spacing);
                    // Both forms start with the glyph's scaled advance, and the non-color form
                    // also writes the glyph's BBox coordinates before the name.
                    if (color)
                    {
                        place.SetData(Encoding.ASCII.GetBytes(right.ToString(inv) + am.bkj(1513029720) + glyph.Name + am.bkj(1513029674)));
                    }
                    else
                    {
                        place.SetData(Encoding.ASCII.GetBytes(right.ToString(inv) + am.bkj(1513029664) + bbox.Left.ToString(inv) + am.bkj(1512986946) + bbox.Bottom.ToString(inv) + am.bkj(1512986946) + bbox.Right.ToString(inv) + am.bkj(1512986946) + bbox.Top.ToString(inv) + am.bkj(1513029694) + glyph.Name + am.bkj(1513029674)));
                    }

                    imgens[glyph.Name] = new RefAtom(place);

                    // Remap ID if we have access to object sources
                    int imgid = glyph.Image.Soup == doc.ObjectSoup
                        ? glyph.Image.ID
                        : srcsubsets[glyph.Image.Soup].RemapIDs[glyph.Image.ID];

                    // Get remapped object
                    FormXObject imgxobj = (FormXObject)doc.ObjectSoup[imgid];
                    // imgid is the image's own ID when it already lives in doc, and otherwise the
                    // ID that the subset copy above gave it, so this entry always points at an
                    // object in doc.
                    imgxobjs.Add(glyph.Name, new RefAtom(imgxobj));
                }

                // Make toUnicode cmap
                sb = new StringBuilder(am.bkj(1513029642));
                sb.AppendLine();
                sb.AppendLine(am.bkj(1513030113));
                sb.AppendLine(am.bkj(1513030133));
                sb.AppendLine(am.bkj(1512983789));
                sb.AppendLine(am.bkj(1513030085));
                sb.AppendLine(am.bkj(1513030048));
                sb.AppendLine(am.bkj(1513030047));
                sb.AppendLine(am.bkj(1513030007));
                sb.AppendLine(am.bkj(1513029977));
                sb.AppendLine(am.bkj(1513029925));
                sb.AppendLine(am.bkj(1513023157));
                sb.AppendLine(am.bkj(1513029941));
                sb.AppendLine(am.bkj(1513029918));
                // The count written here matches the number of mapping lines that follow, one per
                // glyph.
                sb.AppendLine($"{Glyphs.Count}" + am.bkj(1513031407));
                foreach (Glyph glyph in Glyphs)
                {
                    // The source side is Char in hex, and the target side is Unicode, or Char when
                    // Unicode is 0. ConvertFromUtf32 turns values above 0xFFFF into a surrogate
                    // pair, so 0x1F600 is written as the units 0xD83D and 0xDE00, and it throws
                    // for surrogate-range or out-of-range values.
                    AppendHex(sb, glyph.Char.ToString(), am.bkj(1513031410));
                    sb.Append(' ');
                    AppendHex(sb, Char.ConvertFromUtf32(glyph.Unicode != 0 ? glyph.Unicode : (int)glyph.Char), am.bkj(1513033587));
                    sb.AppendLine();
                }
                sb.AppendLine(am.bkj(1513031371));
                sb.AppendLine(am.bkj(1513031387));
                sb.AppendLine(am.bkj(1513031381));
                sb.AppendLine(am.bkj(1513031321));
                sb.AppendLine(am.bkj(1513031321));

                StreamObject touni = new StreamObject(doc.ObjectSoup);
                touni.SetText(sb.ToString());
                Atom.SetItem(io.Atom, am.bkj(1512979679), new RefAtom(touni));
            }

            // Write main Type3 Font object
            int fontid = doc.AddObject(am.bkj(1513031319));
            IndirectObject fontio = doc.ObjectSoup[fontid];
            Atom a = fontio.Atom;
            Atom.SetItem(a, am.bkj(1513010543), new NameAtom($"{(am.bkj(1512967825) + fontio.ID)}"));
            Atom.SetItem(io.Atom, am.bkj(1512964450), new RefAtom(fontio));

            return io.ID;

            // Writes every UTF-16 code unit of value with the given numeric format inside one pair
            // of angle brackets.
            void AppendHex(StringBuilder sb, string value, string format)
            {
                sb.Append('<');
                foreach (char c in value)
                {
                    sb.Append(((int)c).ToString(format));
                }
                sb.Append('>');
            }
        }
    }
}
