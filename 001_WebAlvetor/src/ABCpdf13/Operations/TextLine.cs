/*
 * Describes one line of extracted page text, together with its place in the content stream and its
 * dominant styling. An image line is built from a PixMap and an annotation line from an
 * Annotation; both keep the default style values. A text line instead selects its fragments from a
 * TextOperation, optionally trims blank fragments at both ends, and unions their rects. It then
 * picks the font, size and colour that cover the most characters, and finally derives list
 * markers, font family and style, rotation and a rotated bounding rect.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf13.Operations
{
    [DebuggerDisplay("{Text}")]
    sealed class TextLine
    {
        public int LineNumber;
        public string Text;
        public int PageID;
        public XRect Rect;
        public IList<TextFragment> Fragments;
        public WebAlvetor.ABCpdf13.Objects.PixMap PixMap;
        public WebAlvetor.ABCpdf13.Objects.Annotation Annotation;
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
        /// RotatedRect is assigned the same XRect object as Rect, so a later change to one shows
        /// through the other.
        /// </summary>
        public TextLine(int lineNumber, int pageID, int streamID, int offset, PixMap pixMap, XRect rect, string text)
        {
            LineNumber = lineNumber;
            Text = text;
            PageID = pageID;
            Rect = rect;
            PixMap = pixMap;
            StreamID = streamID;
            StreamOffset = offset;
            FontName = "Helvetica";
            FontFamily = "sans-serif";
            FontColor = "black";
            FontSize = 12.0;
            FontWeight = 400;
            Rotation = 0;
            RotatedRect = Rect;
        }

        /// <summary>
        /// Rect comes from the annotation; StreamID and StreamOffset stay 0 because no stream
        /// position is supplied.
        /// </summary>
        public TextLine(int lineNumber, int pageID, Annotation annotation, string text)
        {
            LineNumber = lineNumber;
            Text = text;
            PageID = pageID;
            Rect = annotation.Rect;
            Annotation = annotation;
            FontName = "Arial";
            FontFamily = "sans-serif";
            FontColor = "black";
            FontSize = 12.0;
            FontWeight = 400;
            Rotation = 0;
            RotatedRect = Rect;
        }

        public TextLine(Dictionary<string, XFont[]> fontCache,
            TextOperation op, int lineNumber, int tabNumber, int tabCount, string text, int offset, bool trim)
        {
            LineNumber = lineNumber;
            Text = text;
            // Fragments are the pieces of op covering Text.Length characters from offset.
            Fragments = op.Select(offset, Text.Length);
            // Trimming removes whitespace-only fragments from each end, so they affect neither
            // Rect nor the style tallies; blank fragments between non-blank ones stay.
            if (trim)
            {
                while (Fragments.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(Fragments[0].Text))
                        break;
                    Fragments.RemoveAt(0);
                }
                while (Fragments.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(Fragments[Fragments.Count - 1].Text))
                        break;
                    Fragments.RemoveAt(Fragments.Count - 1);
                }
            }
            // PageID and StreamID come from the first remaining fragment, or 0 when trimming left
            // none.
            PageID = Fragments.Count > 0 ? Fragments[0].PageID : 0;
            Rect = new XRect();
            StreamID = Fragments.Count > 0 ? Fragments[0].StreamID : 0;
            StreamOffset = offset;
            TabNumber = tabNumber;
            TabCount = tabCount;
            // Each tally adds the fragment's character count, not 1: "Hello" in one font adds 5
            // and "a" in another adds 1, so the first font wins.
            var fontFreqTable = new Dictionary<string, int>();
            var fontSizeFreqTable = new Dictionary<double, int>();
            var fontColorFreqTable = new Dictionary<string, int>();
            foreach (var frag in Fragments)
            {
                Rect.Union(frag.Rect);
                var font = frag.Font;
                // A fragment whose font resource is not found adds nothing to the font-name tally.
                if (font != null)
                {
                    var fontName = font.BaseFont;
                    var count = 0;
                    fontFreqTable.TryGetValue(fontName, out count);
                    fontFreqTable[fontName] = count + frag.Text.Length;
                }

                double fontSize = frag.FontSize;
                int count2 = 0;
                fontSizeFreqTable.TryGetValue(fontSize, out count2);
                fontSizeFreqTable[fontSize] = count2 + frag.Text.Length;
                string fontColor = frag.FontColor.String;
                int count3 = 0;
                fontColorFreqTable.TryGetValue(fontColor, out count3);
                fontColorFreqTable[fontColor] = count3 + frag.Text.Length;
            }
            // The strict > lets the first key enumerated win a tie. With an empty tally FontName
            // and FontColor stay null and FontSize stays 0.
            var maxFound = 0;
            foreach (var kv in fontFreqTable)
            {
                if (kv.Value > maxFound)
                {
                    maxFound = kv.Value;
                    FontName = kv.Key;
                }
            }
            maxFound = 0;
            foreach (var kv in fontSizeFreqTable)
            {
                if (kv.Value > maxFound)
                {
                    maxFound = kv.Value;
                    FontSize = kv.Key;
                }
            }
            maxFound = 0;
            foreach (var kv in fontColorFreqTable)
            {
                if (kv.Value > maxFound)
                {
                    maxFound = kv.Value;
                    FontColor = kv.Key;
                }
            }

            TagUtils.GetListSymbol(Text, ref ListItemPrefix, ref ListType);

            // When no font was found, FontFamily, FontItalic, FontOblique and FontWeight keep
            // their defaults.
            if (!string.IsNullOrEmpty(FontName))
                TagUtils.GetFontFamilyAndStyle(fontCache, FontName, out FontFamily, out FontItalic, out FontOblique, out FontWeight);
            // Rotation is taken from the first fragment only.
            if (Fragments != null && Fragments.Count > 0)
                Rotation = Fragments[0].Rotation;
            // Rounds to the nearest quarter turn: 80 gives 80/90 ≈ 0.89, which rounds to 1, so 90;
            // 30 gives 0.
            int cornerRotation = (int)Math.Round(Rotation / 90d) * 90;
            RotatedRect = TagUtils.RotateRect(Rect, cornerRotation);
        }
    }
}
