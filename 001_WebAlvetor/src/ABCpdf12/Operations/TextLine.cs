/*
 * Holds one line of extracted text with its page, stream position, bounds, dominant font, color
 * and list-item data. The first two constructors build lines from a pixmap region or from an
 * annotation and fill in fixed font defaults. The third builds a line from a text selection. It
 * can trim whitespace-only fragments from both ends, joins the remaining rectangles, and chooses
 * the font name, size and color that cover the most characters. It then derives list-item data, a
 * font family and style, and a rectangle rotated by the rotation rounded to a multiple of 90.
 */
using System;
using WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Util;

namespace WebAlvetor.ABCpdf12.Operations {

    [DebuggerDisplay("{" + nameof(Text) + "}")]
    sealed internal class TextLine {
        public int LineNumber;
        public string Text;
        public int PageID;
        public XRect Rect;
        public IList<TextFragment> Fragments;
        public PixMap PixMap;
        public Annotation Annotation;
        public int StreamID;
        public int StreamOffset;
        public int TabNumber;
        public int TabCount;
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
        public XRect RotatedRect;

        /// <summary>
        /// Fragments is left null, and Rotation is 0, so RotatedRect is simply Rect.
        /// </summary>
        public TextLine(int lineNumber, int pageID, int streamID, int offset, PixMap pixMap, XRect rect, string text) {
            LineNumber = lineNumber;
            Text = text;
            PageID = pageID;
            Rect = rect;
            PixMap = pixMap;
            StreamID = streamID;
            StreamOffset = offset;
            FontName = SR.B("MUhlbHZldGljYQ==");
            FontFamily = SR.B("TWljcm9zb2Z0IFNhbnMgU2VyaWYR");
            FontColor = SR.B("IzAwMDAwMA==");
            FontSize = 12.0;
            FontWeight = 400;
            Rotation = 0;
            RotatedRect = Rect;
        }

        /// <summary>
        /// The rectangle comes from the annotation; the stream ID and offset stay 0.
        /// </summary>
        public TextLine(int lineNumber, int pageID, Annotation annotation, string text) {
            LineNumber = lineNumber;
            Text = text;
            PageID = pageID;
            Rect = annotation.Rect;
            Annotation = annotation;
            FontName = SR.B("MUhlbHZldGljYQ==");
            FontFamily = SR.B("QVJJQUwxMS1AQVJJQUwTA");
            FontColor = SR.B("IzAwMDAwMA==");
            FontSize = 12.0;
            FontWeight = 400;
            Rotation = 0;
            RotatedRect = Rect;
        }

        public TextLine(Dictionary<string, XFont[]> fontCache, TextOperation op, int lineNumber, int tabNumber, int tabCount, string text, int offset, bool trim) {
            LineNumber = lineNumber;
            Text = text;
            // Selects the fragments that cover Text.Length characters starting at offset in the
            // operation's text.
            Fragments = op.Select(offset, Text.Length);
            // Trimming removes whole fragments that are empty or all whitespace, and only at the
            // two ends; whitespace between words stays.
            if (trim) {
                while (Fragments.Count > 0) {
                    if (!string.IsNullOrWhiteSpace(Fragments[0].Text))
                        break;
                    Fragments.RemoveAt(0);
                }
                while (Fragments.Count > 0) {
                    if (!string.IsNullOrWhiteSpace(Fragments[Fragments.Count - 1].Text))
                        break;
                    Fragments.RemoveAt(Fragments.Count - 1);
                }
            }
            // A line with no fragments left reports page 0 and stream 0, and keeps an empty rect.
            PageID = Fragments.Count > 0 ? Fragments[0].PageID : 0;
            Rect = new XRect();

            StreamID = Fragments.Count > 0 ? Fragments[0].StreamID : 0;
            StreamOffset = offset;

            TabNumber = tabNumber;
            TabCount = tabCount;
            // Each tally is weighted by character count, so a long run outweighs several short
            // ones.
            Dictionary<string, int> fontNames = new Dictionary<string, int>(); 
            Dictionary<double, int> fontSizes = new Dictionary<double, int>();
            Dictionary<string, int> fontColors = new Dictionary<string, int>(); 
            foreach (TextFragment fragment in Fragments) {
                Rect.Union(fragment.Rect);
                Objects.FontObject font = fragment.Font;
                if (font != null) {
                    string n = font.BaseFont;
                    int nOccurrances = 0;
                    fontNames.TryGetValue(n, out nOccurrances);
                    fontNames[n] = nOccurrances + fragment.Text.Length;
                }
                double s = fragment.FontSize;
                int sOccurrances = 0;
                fontSizes.TryGetValue(s, out sOccurrances);
                fontSizes[s] = sOccurrances + fragment.Text.Length;
                string c = fragment.FontColor.String;
                int cOccurrances = 0;
                fontColors.TryGetValue(c, out cOccurrances);
                fontColors[c] = cOccurrances + fragment.Text.Length;
            }

            // Picks the most frequent value, and the first one seen wins a tie. With no fragments,
            // FontSize stays 0 and FontName and FontColor stay null, because this constructor sets
            // no defaults.
            int bestOccurrance = 0;
            foreach (KeyValuePair<string, int> kvp in fontNames) {
                if (kvp.Value > bestOccurrance) {
                    bestOccurrance = kvp.Value;
                    FontName = kvp.Key;
                }
            }
            bestOccurrance = 0;
            foreach (KeyValuePair<double, int> kvp in fontSizes) {
                if (kvp.Value > bestOccurrance) {
                    bestOccurrance = kvp.Value;
                    FontSize = kvp.Key;
                }
            }
            bestOccurrance = 0;
            foreach (KeyValuePair<string, int> kvp in fontColors) {
                if (kvp.Value > bestOccurrance) {
                    bestOccurrance = kvp.Value;
                    FontColor = kvp.Key;
                }
            }
            TagUtils.GetListSymbol(Text, ref ListItemPrefix, ref ListType);
            // Skipped when no font was resolved, so the family and style fields keep their default
            // values.
            if (!string.IsNullOrEmpty(FontName))
                TagUtils.GetFontFamilyAndStyle(fontCache, FontName, out FontFamily, out FontItalic, out FontOblique, out FontWeight);

            if (Fragments != null && Fragments.Count > 0)
                Rotation = Fragments[0].Rotation;

            // Snaps the rotation to the nearest multiple of 90. Example: 87 gives 90, 44 gives 0,
            // and 350 gives 360.
            int r90 = (int)Math.Round(Rotation / 90.0) * 90;
            RotatedRect = TagUtils.RotateRect(Rect, r90);
        }
    }
}
