/*
 * Summarizes one line of text for tagging: its position, text, bounds, dominant font, color and
 * size, list prefix and rotation. The first constructor takes geometry from the caller and sets
 * fixed font defaults, with size 12 and weight 400. The second selects the fragments covering
 * Text.Length characters from StreamOffset in the TextOperation and unions their rectangles. It
 * then picks each font property by a vote weighted by character count, and asks TagUtils for the
 * list symbol and for family and style from the font name.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Atoms;
using System.Linq;

namespace WebAlvetor.ABCpdf9.Operations
{
    [System.Diagnostics.DebuggerDisplay("{Text}")]
    internal sealed class TextLine
    {
        public int TabNumber;
        public PixMap PixMap;

        public TextLine(int lineNumber, int pageID, int streamID, int offset, PixMap pixMap, XRect rect, string text)
        {
            LineNumber = lineNumber;
            Text = text;
            StreamOffset = offset;
            PageID = pageID;
            StreamID = streamID;
            Rect = rect;
            PixMap = pixMap;
            FontName = am.bkj(1512982572);
            FontFamily = am.bkj(1512982588);
            FontColor = am.bkj(1512982534);
            FontSize = 12;
            FontWeight = 400;
        }

        public TextLine(Dictionary<string, XFont[]> fontCache, TextOperation op, int lineNumber, int tabNumber, int tabCount, string text, int offset)
        {
            LineNumber = lineNumber;
            TabNumber = tabNumber;
            TabCount = tabCount;
            Text = text;
            StreamOffset = offset;
            // Page and stream come from the first selected fragment, or are 0 when no fragment is
            // selected.
            Fragments = op.Select(StreamOffset, Text.Length);
            PageID = (Fragments.Count > 0) ? Fragments[0].PageID : 0;
            StreamID = (Fragments.Count > 0) ? Fragments[0].StreamID : 0;
            Rect = new XRect();
            foreach (TextFragment frag in Fragments)
            {
                Rect.Union(frag.Rect);
            }
            Dictionary<string, int> nameCounts = new Dictionary<string, int>();
            Dictionary<double, int> sizeCounts = new Dictionary<double, int>();
            Dictionary<string, int> colourCounts = new Dictionary<string, int>();
            // Each fragment votes with its text length for its font's BaseFont, its size and its
            // color string. Every fragment must resolve a Font, since BaseFont is read from it
            // directly, and a fragment with empty text adds nothing.
            foreach (TextFragment frag in Fragments)
            {
                string name = frag.Font.BaseFont;
                int count = 0;
                nameCounts.TryGetValue(name, out count);
                nameCounts[name] = count + frag.Text.Length;
                double size = frag.FontSize;
                count = 0;
                sizeCounts.TryGetValue(size, out count);
                sizeCounts[size] = count + frag.Text.Length;
                string col = frag.FontColor.String;
                count = 0;
                colourCounts.TryGetValue(col, out count);
                colourCounts[col] = count + frag.Text.Length;
            }
            // Only a strictly larger count replaces the winner, so among equal counts the first
            // one enumerated wins, and a key with a count of 0 never wins. With no fragments, the
            // name and color stay null and the size stays 0.
            int maxCount1 = 0;
            foreach (var kv in nameCounts)
            {
                if (kv.Value > maxCount1)
                {
                    maxCount1 = kv.Value;
                    FontName = kv.Key;
                }
            }
            int maxCount2 = 0;
            foreach (var kv in sizeCounts)
            {
                if (kv.Value > maxCount2)
                {
                    maxCount2 = kv.Value;
                    FontSize = kv.Key;
                }
            }
            int maxCount3 = 0;
            foreach (var kv in colourCounts)
            {
                if (kv.Value > maxCount3)
                {
                    maxCount3 = kv.Value;
                    FontColor = kv.Key;
                }
            }
            TagUtils.ListType ltForSure = TagUtils.ListType.None;
            string sym = TagUtils.GetListSymbol(Text, ref ltForSure);
            // The symbol counts only when text follows it and the next character is whitespace. If
            // GetListSymbol returned "1." for "1. Item", Text[2] is a space and the prefix is
            // kept, while "1.Item" gets no prefix.
            if (sym != null && sym.Length < Text.Length && char.IsWhiteSpace(Text[sym.Length]))
            {
                ListItemPrefix = sym;
                ListType = ltForSure;
            }

            TagUtils.GetFontFamilyAndStyle(fontCache, FontName, out FontFamily, out FontItalic, out FontOblique, out FontWeight);
            if (Fragments != null && Fragments.Count > 0)
            {
                // Rotation is taken from the first fragment, and stays 0 when there are no
                // fragments.
                Rotation = Fragments[0].Rotation;
            }
        }

        public int LineNumber;
        public int TabCount;
        public string Text;
        public int StreamOffset;

        public IList<TextFragment> Fragments;
        public int PageID;
        public int StreamID;
        public XRect Rect;
        public string FontName;
        public double FontSize;
        public string FontColor;
        public string ListItemPrefix;
        public TagUtils.ListType ListType;
        public string FontFamily;
        public bool FontItalic;
        public bool FontOblique;
        public int FontWeight;
        public int Rotation;
    }
}
