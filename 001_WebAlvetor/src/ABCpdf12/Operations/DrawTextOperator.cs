/*
 * Holds the data for one text-drawing operation in a page's content stream. Most values are kept
 * as strings, and numbers are parsed on demand. The per-character widths (in thousandths,
 * comma-separated) are parsed on first use, cached, and summed over character ranges.
 */
namespace WebAlvetor.ABCpdf12.Operations
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using Utilities = WebAlvetor.ABCpdf14.Internal.Utilities;

    [DebuggerDisplay("RawText = " + "{" + "RawText" + "}")]
    internal sealed class DrawTextOperator
    {
        public PageContents PageContents;
        public int PageID;
        public string StreamID;
        public string StreamOffset;
        public string StreamLength;
        public int TextSpanIndex;
        /// <summary>
        /// The copy constructor copies this list reference, so a copy and its original share the
        /// same span list.
        /// </summary>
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
        /// <summary>
        /// Cache for GetTextWidths; null until the first successful parse.
        /// </summary>
        private int[] mTextWidths;


        public DrawTextOperator()
        {
        }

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
            // The cache is reset so the copy parses widths1000 again itself and does not share the
            // original's array.
            this.mTextWidths = null;
        }

        /// <summary>
        /// Splits widths1000 on commas; an entry that does not parse gives 0 (int.TryParse sets 0
        /// on failure), e.g. "500,,250" gives [500, 0, 250]. A null widths1000 returns a new empty
        /// array that is not cached.
        /// </summary>
        public int[] GetTextWidths()
        {
            if (mTextWidths == null)
            {
                if (widths1000 == null) return new int[0];
                var vals = widths1000.Split(',');
                mTextWidths = new int[vals.Length];

                for (int ii = 0; ii < vals.Length; ii++)
                {
                    int.TryParse(vals[ii], out mTextWidths[ii]);
                }
            }
            return mTextWidths;
        }

        /// <summary>
        /// Sums widths from startPos for up to length entries and stops at the array's end, e.g.
        /// widths [500, 0, 250] with startPos 1 and length 5 gives 0 + 250 = 250.
        /// </summary>
        public int GetTextWidth(int startPos, int length)
        {
            int width = 0;
            var widths = GetTextWidths();
            for (int ii = 0; ii < length; ii++)
            {
                if (ii + startPos >= widths.Length) break;
                width += widths[ii + startPos];
            }
            return width;
        }

        /// <summary>
        /// Scales a decimal string by 1000 and rounds, e.g. "0.5" gives 500; a null string gives 0.
        /// </summary>
        private static int Get1000(string str)
        {
            double v = 0;
            if (str != null)
            {
                Utilities.TryParseDouble(str, out v);
            }
            return (int)System.Math.Round(v * 1000);
        }

        /// <summary>
        /// Returns 0 for null or for text that does not parse as an int.
        /// </summary>
        public static int GetInt(string str)
        {
            int v = 0;
            if (str != null)
            {
                int.TryParse(str, out v);
            }
            return v;
        }
    }
}
