/*
 * Groups extracted text lines into one paragraph and works out its alignment and styling. A
 * paragraph starts from a single line. Adopt takes a candidate line and an optional lookahead
 * line, and appends the candidate only if EqualResult accepts it. EqualResult checks page, font
 * family and size, rotation, horizontal overlap, tabs, list state and alignment. The first
 * accepted gap fixes LineSpacing, which every later line must match and which GetParaCSS emits.
 * Layout values come from the first line, while font values are majority votes across lines that
 * feed GetLineCSS.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
    [DebuggerDisplay("{Text}")]
    internal sealed class TextParagraph
    {
        public int ParaID;
        /// <summary>
        /// Gap between the rotated bottoms of the first two lines. It stays zero until a second
        /// line joins, and later candidates must reproduce it within the relative epsilon.
        /// </summary>
        public double LineSpacing;
        public TextBlock Block;
        /// <summary>
        /// Kept in adoption order; the first entry supplies the page, stream, tab, rotation, list,
        /// pixmap and annotation values below.
        /// </summary>
        public List<TextLine> Lines = new List<TextLine>();
        public bool LeftToRight = true;

        private TextParagraph() { }
        public TextParagraph(TextLine line)
        {
            Lines.Add(line);
        }
        /// <summary>
        /// Appends line1 and returns true when it continues the paragraph; line2 is a lookahead and
        /// may be null. A line carrying a list-item prefix is never adopted.
        /// </summary>
        public bool Adopt(TextLine line1, TextLine line2, double epsilon)
        {
            if (line1?.ListItemPrefix != null) return false;
            // With one line, the candidate is compared to that line and the gap is measured;
            // otherwise the candidate is compared to the last line, and EqualResult also tests the
            // gap.
            if (Lines.Count == 1)
            {
                if (!EqualResult(line1, Lines[0], epsilon)) return false;
                var d1 = DifferenceLines(Lines[0], line1);
                // If line2 pairs with line1 at a clearly smaller gap, line1 is left to head a
                // paragraph with line2. For example, d1 = 20 and d2 = 12 rejects line1.
                if (line2 != null && EqualResult(line2, line1, epsilon))
                {
                    var d2 = DifferenceLines(line1, line2);
                    if (d2 < d1 && !NearlyEqual(d1, d2, epsilon)) return false;
                }
                // A gap above the configured multiple of the candidate's font size is treated as a
                // break between paragraphs.
                if (d1 > TagUtils.ArbitraryMaxLineSpacing * line1.FontSize) return false;
                LineSpacing = d1;
            }
            else if (!EqualResult(line1, Lines[Lines.Count - 1], epsilon))
            {
                return false;
            }
            Lines.Add(line1);
            return true;
        }
        public TagUtils.ListType ListType => Lines.Count > 0 ? Lines[0].ListType : TagUtils.ListType.None;

        public int PageID => Lines.Count > 0 ? Lines[0].PageID : 0;

        public int StreamID => Lines.Count > 0 ? Lines[0].StreamID : 0;

        public int StreamOffset => Lines.Count > 0 ? Lines[0].StreamOffset : 0;

        public int TabCount => Lines.Count > 0 ? Lines[0].TabCount : 0;

        /// <summary>
        /// True when any line, not only the first, has more than one tab.
        /// </summary>
        public bool Tabbed
        {
            get
            {
                foreach (var line in Lines)
                    if (line.TabCount > 1) return true;
                return false;
            }
        }

        /// <summary>
        /// Line number of the first line with more than one tab, or -1 if there is none.
        /// </summary>
        public int TabLine
        {
            get
            {
                foreach (var line in Lines)
                    if (line.TabCount > 1) return line.LineNumber;
                return -1;
            }
        }

        public int Rotation => Lines.Count > 0 ? Lines[0].Rotation : 0;

        public string CustomTag => Block?.CustomTag;

        public PixMap PixMap => Lines.Count > 0 ? Lines[0].PixMap : null;

        public Annotation Annotation => Lines.Count > 0 ? Lines[0].Annotation : null;

        public int Characters
        {
            get
            {
                var count = 0;
                foreach (var line in Lines) count += line.Text.Length;
                return count;
            }
        }

        public XRect Rect
        {
            get
            {
                var rect = new XRect();
                foreach (var line in Lines) rect.Union(line.Rect);
                return rect;
            }
        }

        /// <summary>
        /// Each line is followed by a newline, including the last one.
        /// </summary>
        public string Text
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var line in Lines) sb.AppendLine(line.Text);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Most frequent non-blank family; an empty string when no line has one.
        /// </summary>
        public string FontFamily
        {
            get
            {
                var dict = new Dictionary<string, int>();
                foreach (var line in Lines) if (!string.IsNullOrWhiteSpace(line.FontFamily)) { dict.TryGetValue(line.FontFamily, out int c); dict[line.FontFamily] = c + 1; }
                var max = -1; var item = string.Empty;
                foreach (var kv in dict) if (kv.Value > max) { item = kv.Key; max = kv.Value; }
                return item;
            }
        }

        /// <summary>
        /// Strict majority of lines; a tie gives false.
        /// </summary>
        public bool FontItalic
        {
            get
            {
                var c1 = 0; var c2 = 0;
                foreach (var line in Lines) if (line.FontItalic) ++c2; else ++c1;
                return c2 > c1;
            }
        }

        public bool FontOblique
        {
            get
            {
                var c1 = 0; var c2 = 0;
                foreach (var line in Lines) if (line.FontOblique) ++c2; else ++c1;
                return c2 > c1;
            }
        }

        /// <summary>
        /// The sorted keys plus the strict greater-than comparison mean a tie goes to the lowest
        /// weight. An empty paragraph gives 400.
        /// </summary>
        public int FontWeight
        {
            get
            {
                var dict = new SortedDictionary<int, int>();
                foreach (var line in Lines) { dict.TryGetValue(line.FontWeight, out int c); dict[line.FontWeight] = c + 1; }
                var max = -1; var item = 400;
                foreach (var kv in dict) if (kv.Value > max) { item = kv.Key; max = kv.Value; }
                return item;
            }
        }

        /// <summary>
        /// Most frequent size; 0.0 when there are no lines.
        /// </summary>
        public double FontSize
        {
            get
            {
                var dict = new Dictionary<double, int>();
                foreach (var line in Lines) { dict.TryGetValue(line.FontSize, out int c); dict[line.FontSize] = c + 1; }
                var max = -1; var item = 0.0;
                foreach (var kv in dict) if (kv.Value > max) { item = kv.Key; max = kv.Value; }
                return item;
            }
        }

        public string FontColor
        {
            get
            {
                var dict = new Dictionary<string, int>();
                foreach (var line in Lines) { dict.TryGetValue(line.FontColor, out int c); dict[line.FontColor] = c + 1; }
                var max = -1; var item = string.Empty;
                foreach (var kv in dict) if (kv.Value > max) { item = kv.Key; max = kv.Value; }
                return item;
            }
        }

        public string GetLineCSS()
        {
            if (Lines.Count == 0) return string.Empty;
            var sb = new StringBuilder();
            TagUtils.CssMakeFontSizeStyle(sb, FontSize);
            TagUtils.CssMakeFontFamilyStyle(sb, FontFamily);
            TagUtils.CssMakeFontStyleStyle(sb, FontItalic, FontOblique, false);
            TagUtils.CssMakeFontWeightStyle(sb, FontWeight, false);
            TagUtils.CssMakeColorStyle(sb, FontColor, false);
            return sb.ToString();
        }

        public string GetParaCSS()
        {
            if (Lines.Count == 0) return string.Empty;
            var sb = new StringBuilder();
            // For example, LineSpacing 13.6 gives "line-height:14pt;". A single-line paragraph has
            // zero spacing and gives an empty string.
            var spacing = (int)Math.Round(LineSpacing);
            if (spacing > 0) { sb.Append("line-height:"); sb.Append(spacing); sb.Append("pt;"); }
            return sb.ToString();
        }

        /// <summary>
        /// line1 is the candidate and line2 is the line it would follow. The result also depends on
        /// this paragraph's line count, LineSpacing, ListType and current alignment.
        /// </summary>
        private bool EqualResult(TextLine line1, TextLine line2, double epsilon)
        {
            if (line2.PageID != line1.PageID) return false;
            if (line2.FontFamily != line1.FontFamily) return false;
            if (!Equal(line2.FontSize, line1.FontSize, TagUtils.ArbitraryFontSizeLeniency)) return false;
            // In top-down reading order, a candidate whose rotated bottom is greater than the
            // existing line's is out of sequence.
            if (TagUtils.ReadingDirectionTopDown && line1.RotatedRect.Bottom > line2.RotatedRect.Bottom) return false;
            // Once the spacing is fixed, each new gap must match it relatively, not absolutely.
            if (Lines.Count > 1 && !NearlyEqual(line2.RotatedRect.Bottom - line1.RotatedRect.Bottom, LineSpacing, epsilon)) return false;
            // Negative overlap means the two lines share no horizontal extent.
            if (LineOverlap(line2, line1) < 0.0) return false;
            if (line2.Rotation != line1.Rotation) return false;
            // On a tab mismatch, or non-consecutive tab numbers in tabbed lines, only the italic,
            // oblique, weight and colour matches decide. The list and alignment checks are
            // skipped.
            if (line2.TabCount != line1.TabCount || (line2.TabCount > 1 && line2.TabNumber + 1 != line1.TabNumber)) return line2.FontItalic == line1.FontItalic && line2.FontOblique == line1.FontOblique && line2.FontWeight == line1.FontWeight && line2.FontColor == line1.FontColor;
            // A new list item cannot join a paragraph that is already a list.
            if (ListType != TagUtils.ListType.None && line1.ListType != TagUtils.ListType.None) return false;

            // A second line only needs some shared edge or centre. After that, the paragraph's
            // established alignment must be among the pair's shared ones.
            if (Lines.Count == 1)
            {
                if (FindMatchingAlignment(line2, line1).Count == 0) return false;
            }
            else
            {
                var align = GetTextAlign(false);
                var alignments = FindMatchingAlignment(line2, line1);
                if (!alignments.Contains(align)) return false;
            }

            return true;
        }

        private static double LineOverlap(TextLine line1, TextLine line2)
        {
            return LineOverlap(line1.RotatedRect, line2.RotatedRect);
        }

        /// <summary>
        /// Overlap as a fraction of the narrower width. For example, spans 0–100 and 80–120 give
        /// (100−80)/40 = 0.5, while 0–10 and 20–30 give −1.
        /// </summary>
        private static double LineOverlap(XRect rect1, XRect rect2)
        {
            double width = Math.Min(rect1.Width, rect2.Width);
            double left = Math.Max(rect1.Left, rect2.Left);
            return (Math.Min(rect1.Right, rect2.Right) - left) / width;
        }

        /// <summary>
        /// Relative comparison, so tolerance scales with the values. For example, 12 vs 12.5 gives
        /// |1−0.96| = 0.04, which passes when epsilon is 0.05. A zero on either side requires exact
        /// equality.
        /// </summary>
        private static bool NearlyEqual(double d1, double d2, double epsilon)
        {
            if (d1 == 0 || d2 == 0) return d1 == d2;
            return Math.Abs(1 - d1 / d2) < epsilon;
        }

        /// <summary>
        /// Absolute difference, used for font sizes.
        /// </summary>
        private static bool Equal(double d1, double d2, double epsilon)
        {
            return Math.Abs(d1 - d2) < epsilon;
        }

        private static double DifferenceLines(TextLine line1, TextLine line2)
        {
            return line1.RotatedRect.Bottom - line2.RotatedRect.Bottom;
        }

        /// <summary>
        /// Compares each line's rotated rectangle with the paragraph's bounds, which are passed
        /// through TagUtils.RotateRect when the rotation is a multiple of 90. Each test uses a
        /// tolerance proportional to that line's font size.
        /// </summary>
        public TagUtils.TextAlign GetTextAlign(bool includeJustify)
        {
            var sirect = (Rotation % 90 == 0) ? TagUtils.RotateRect(Rect, Rotation) : Rect;

            var l = true;
            var r = true;
            var c = true;
            var j = false;
            // The last line is skipped because a paragraph's final line is often short. With one
            // line the loop does not run, so l, r and c stay true.
            for (var i = 0; i < Lines.Count - 1; ++i)
            {
                var line = Lines[i];
                var o = TagUtils.ArbitraryTextAlignmentLeniency * line.FontSize;
                var dL = Math.Abs(line.RotatedRect.Left - sirect.Left);
                var dR = Math.Abs(line.RotatedRect.Right - sirect.Right);
                var liCenter = line.RotatedRect.Left + line.RotatedRect.Width / 2.0;
                var coCenter = sirect.Left + sirect.Width / 2.0;
                var dC = Math.Abs(liCenter - coCenter);
                l = l && dL < o;
                r = r && dR < o;
                c = c && dC < o;
                // Justify is reported only when every line before the last was flush on both
                // sides.
                j = i == Lines.Count - 2 && l && r;
            }
            if (j && includeJustify && Lines.Count > 1) return TagUtils.TextAlign.Justify;

            // When both edges fit, the reading direction decides which one wins; centre is tried
            // only after both, and left is the fallback.
            if (TagUtils.ReadingDirectionLeftRight)
            {
                if (l) return TagUtils.TextAlign.Left;
                if (r) return TagUtils.TextAlign.Right;
            }
            else
            {
                if (r) return TagUtils.TextAlign.Right;
                if (l) return TagUtils.TextAlign.Left;
            }
            if (c) return TagUtils.TextAlign.Center;
            return TagUtils.TextAlign.Left;
        }

        /// <summary>
        /// Returns every alignment the two lines share, using a tolerance scaled by line1's font
        /// size. An empty set means no shared edge or centre.
        /// </summary>
        private static HashSet<TagUtils.TextAlign> FindMatchingAlignment(TextLine line1, TextLine line2)
        {
            var results = new HashSet<TagUtils.TextAlign>();
            var o = TagUtils.ArbitraryTextAlignmentLeniency * line1.FontSize;
            var dL = Math.Abs(line1.RotatedRect.Left - line2.RotatedRect.Left);
            var dR = Math.Abs(line1.RotatedRect.Right - line2.RotatedRect.Right);
            var co1 = line1.RotatedRect.Left + line1.RotatedRect.Width / 2.0;
            var co2 = line2.RotatedRect.Left + line2.RotatedRect.Width / 2.0;
            var dC = Math.Abs(co1 - co2);
            var l = dL < o; var r = dR < o; var c = dC < o;
            if (l) results.Add(TagUtils.TextAlign.Left);
            if (r) results.Add(TagUtils.TextAlign.Right);
            if (c) results.Add(TagUtils.TextAlign.Center);
            return results;
        }
    }
}
