/*
 * Holds one text-drawing operation taken from page content, kept mostly as strings: text matrix,
 * font, render mode, colors, raw text and per-character widths, plus its page and stream position.
 * The copy constructor duplicates the fields but shares the TextSpan list and other references.
 * GetTextWidths parses the comma-separated widths on first use and caches them, and GetTextWidth
 * sums a run of them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Operations {
    [System.Diagnostics.DebuggerDisplay("RawText = {RawText}")]
    sealed class DrawTextOperator {
        public PageContents PageContents;
        public int PageID;
        public string StreamID;
        public string StreamOffset;
        public string StreamLength;
        public int TextSpanIndex;
        public List<DrawTextOperator> TextSpan;
        public string Trm;
        public string Tf;
        public string Tr;
        public string fill;
        public string nonStroke;
        public string RawText;
        public string widths1000;
        public string textLength;
        public ClipState ClipState;
        public TextObject TextObject;
        int[] textWidths;
        public DrawTextOperator() { }

        public DrawTextOperator(DrawTextOperator copy) {
            this.PageContents = copy.PageContents;
            PageID = copy.PageID;
            StreamID = copy.StreamID;
            StreamOffset = copy.StreamOffset;
            StreamLength = copy.StreamLength;
            TextSpanIndex = copy.TextSpanIndex;
            TextSpan = copy.TextSpan;
            Trm = copy.Trm;
            Tf = copy.Tf;
            Tr = copy.Tr;
            fill = copy.fill;
            nonStroke = copy.nonStroke;
            RawText = copy.RawText;
            widths1000 = copy.widths1000;
            textLength = copy.textLength;
            ClipState = copy.ClipState;
            TextObject = copy.TextObject;
            // The cache is reset so the copy parses widths1000 into its own array on first use
            // instead of sharing the source's array.
            textWidths = null;
        }

        /// <summary>
        /// A null widths1000 returns a new empty array and caches nothing. An entry that fails to
        /// parse becomes 0, so "500,250,x" gives [500, 250, 0].
        /// </summary>
        public int[] GetTextWidths() {
            if (textWidths == null) {
                if (widths1000 == null) {
                    return new int[0];
                }
                string[] strArray = widths1000.Split(',');
                textWidths = new int[strArray.Length];
                for (int i = 0; i < strArray.Length; i++) {
                    Int32.TryParse(strArray[i], out textWidths[i]);
                }
            }
            return textWidths;
        }

        /// <summary>
        /// Sums length entries starting at startPos and stops at the end of the array. With widths
        /// [500, 250, 0], start 1 and length 5 gives 250, and a length of zero or less gives 0.
        /// </summary>
        public int GetTextWidth(int startPos, int length) {
            int width = 0;
            var textWidths = GetTextWidths();
            for (int i = 0; i < length; i++) {
                if (i + startPos >= textWidths.Length) {
                    break;
                } else {
                    width += textWidths[i + startPos];
                }
            }


            return width;
        }

        private static int MillifromUnit1000Int(string v) {
            double d = 0.0;
            if (v != null) {
                Utilities.TryParseDouble(v, out d);
            }
            return (int)Math.Round(d * 1000.0);
        }

        /// <summary>
        /// Returns 0 for null or for text that doesn't parse as an integer.
        /// </summary>
        public static int GetInt(string str) {
            int ret = 0;
            if (str != null) {
                Int32.TryParse(str, out ret);
            }
            return ret;
        }
    }
}
