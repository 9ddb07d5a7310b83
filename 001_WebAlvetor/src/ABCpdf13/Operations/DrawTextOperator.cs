/*
 * Holds one text-drawing operation taken from page content, mostly as raw strings, together with
 * its stream position, the shared TextSpan list with its index in it, the clip state and the text
 * object. Glyph widths arrive as a comma-separated list of integers in widths1000 and are parsed
 * into an int array on first use.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Operations
{
    [DebuggerDisplay("RawText = {RawText}")]
    sealed class DrawTextOperator
    {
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
        private int[] mTextWidths;

        public DrawTextOperator() { }

        /// <summary>
        /// The copy shares the original's TextSpan list and leaves the width cache empty, so it
        /// parses widths1000 again on first use.
        /// </summary>
        public DrawTextOperator(DrawTextOperator copy)
        {
            this.PageContents = copy.PageContents;
            this.PageID = copy.PageID;
            this.StreamID = copy.StreamID;
            this.StreamOffset = copy.StreamOffset;
            this.StreamLength = copy.StreamLength;
            this.TextSpanIndex = copy.TextSpanIndex;
            this.TextSpan = copy.TextSpan;
            this.Trm = copy.Trm;
            this.Tf = copy.Tf;
            this.Tr = copy.Tr;
            this.fill = copy.fill;
            this.nonStroke = copy.nonStroke;
            this.RawText = copy.RawText;
            this.widths1000 = copy.widths1000;
            this.textLength = copy.textLength;
            this.ClipState = copy.ClipState;
            this.TextObject = copy.TextObject;
            this.mTextWidths = null;
        }

        /// <summary>
        /// Parses widths1000 once and caches the array, so later changes to widths1000 are not
        /// seen. A null widths1000 returns a new empty array without caching, and an entry that
        /// fails to parse stays 0, so "500,x,600" gives {500, 0, 600}.
        /// </summary>
        public int[] GetTextWidths()
        {
            if (mTextWidths == null)
            {
                if (widths1000 == null)
                    return new int[0];
                string[] widths = widths1000.Split(new char[] { ',' });
                mTextWidths = new int[widths.Length];
                for (int i = 0; i < widths.Length; i++)
                {
                    int.TryParse(widths[i], out mTextWidths[i]);
                }
            }
            return mTextWidths;
        }

        /// <summary>
        /// Adds up length widths starting at startPos and stops at the end of the array. For
        /// example, widths {500, 250, 600} with startPos 1 and length 5 give 850, and a length of 0
        /// gives 0.
        /// </summary>
        public int GetTextWidth(int startPos, int length)
        {
            int width = 0;
            int[] widths = GetTextWidths();
            for (int i = 0; i < length; i++)
            {
                if ((i + startPos) >= widths.Length)
                    break;
                width += widths[i + startPos];
            }
            return width;
        }

        /// <summary>
        /// Scales the parsed decimal by 1000 and rounds it to an int, so "0.75" gives 750, and null
        /// gives 0.
        /// </summary>
        static int ParseWidth1000(String value)
        {
            double doubleWidth = 0;
            if (value != null)
                WebAlvetor.ABCpdf14.Internal.Utilities.TryParseDouble(value, out doubleWidth);
            return (int)Math.Round(doubleWidth * 1000);
        }

        /// <summary>
        /// Returns 0 for null or for text that int.TryParse rejects.
        /// </summary>
        public static int GetInt(string str)
        {
            int i = 0;
            if (str != null)
                int.TryParse(str, out i);
            return i;
        }
    }
}
