/*
 * Groups text lines into a paragraph, accepting each new line only if it matches the paragraph in
 * page, font, size, line spacing, horizontal overlap, rotation, tabs and alignment, and then
 * summarises the group's style. Adopt is the entry point. When the paragraph holds one line, Adopt
 * fixes LineSpacing from the gap to the candidate. After that, Comparable requires each later line
 * to keep that spacing. The style properties scan Lines and pick the most common value, and
 * GetLineCSS and GetParaCSS turn those values into CSS text through TagUtils.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace WebAlvetor.ABCpdf11.Operations
{
    [DebuggerDisplay("{Text}")]
    internal sealed class TextParagraph
    {
        public int ParaID;
        public double LineSpacing;
        public TextBlock Block;
        public List<TextLine> Lines = new List<TextLine>();
        public bool LeftToRight = true;

        private TextParagraph() { }

        /// <summary>
        /// The public constructor seeds the paragraph with its first line, so the first-line
        /// properties below have a value to read.
        /// </summary>
        public TextParagraph(TextLine line) { Lines.Add(line); }

        public bool Adopt(TextLine line1, TextLine line2, double epsilon)
        {
            // A line carrying a list item prefix is never merged and so always starts a paragraph
            // of its own.
            if (line1 != null && line1.ListItemPrefix != null) return false;

            // With only one line the spacing is still unknown, so it is measured here rather than
            // checked against LineSpacing.
            if (Lines.Count == 1)
            {
                if (!Comparable(line1, Lines[0], epsilon)) return false;
                // The result is the first line's bottom minus the candidate's bottom. For example,
                // bottoms of 700 and 686 give a gap of 14.
                double line1OffsetFromPara = VerticalOffset(Lines[0], line1);
                if (line2 != null && Comparable(line2, line1, epsilon))
                {
                    // See if line2 is closer to line1 than line1 is to the paragraph
                    double line2OffsetFromLine1 = VerticalOffset(line1, line2);
                    // This looks ahead one line. If the paragraph-to-line1 gap is 20 and the
                    // line1-to-line2 gap is 14, then 14 < 20 and the two are not nearly equal, so
                    // line1 is refused and left to pair with line2.
                    if (line2OffsetFromLine1 < line1OffsetFromPara && !NearlyEqual(line1OffsetFromPara, line2OffsetFromLine1, epsilon)) return false;
                }
                // A gap larger than the allowed multiple of line1's font size is treated as a
                // paragraph break.
                if (line1OffsetFromPara > TagUtils.ArbitraryMaxLineSpacing * line1.FontSize) return false;
                // Comparable checks every later line against this value once Lines.Count exceeds
                // 1.
                LineSpacing = line1OffsetFromPara;
            }
            else if (!Comparable(line1, Lines[Lines.Count - 1], epsilon))
            {
                if (Lines.Count == 1) LineSpacing = 0;
                return false;
            }
            // Lines stays in the order lines were adopted. Text, TabLine and all first-line
            // properties depend on that order.
            Lines.Add(line1);
            return true;
        }
        /// <summary>
        /// The properties from here read only the first line and fall back to None, 0 or null when
        /// Lines is empty.
        /// </summary>
        public TagUtils.ListType ListType { get { return Lines.Count > 0 ? Lines[0].ListType : TagUtils.ListType.None; } }
        public int PageID { get { return Lines.Count > 0 ? Lines[0].PageID : 0; } }
        public int StreamID { get { return Lines.Count > 0 ? Lines[0].StreamID : 0; } }
        public int StreamOffset { get { return Lines.Count > 0 ? Lines[0].StreamOffset : 0; } }
        public int TabCount { get { return Lines.Count > 0 ? Lines[0].TabCount : 0; } }
        /// <summary>
        /// True as soon as any line has more than one tab.
        /// </summary>
        public bool Tabbed
        {
            get
            {
                foreach (TextLine line in Lines)
                    if (line.TabCount > 1) return true;
                return false;
            }
        }
        /// <summary>
        /// Returns the LineNumber of the first line with more than one tab, or -1 when there is no
        /// such line.
        /// </summary>
        public int TabLine
        {
            get
            {
                foreach (TextLine line in Lines)
                    if (line.TabCount > 1) return line.LineNumber;
                return -1;
            }
        }
        public int Rotation { get { return Lines.Count > 0 ? Lines[0].Rotation : 0; } }
        public string CustomTag { get { return Block != null ? Block.CustomTag : null; } }
        public WebAlvetor.ABCpdf11.Objects.PixMap PixMap { get { return Lines.Count > 0 ? Lines[0].PixMap : null; } }
        public WebAlvetor.ABCpdf11.Objects.Annotation Annotation { get { return Lines.Count > 0 ? Lines[0].Annotation : null; } }

        /// <summary>
        /// Adds up the raw text lengths, so the line breaks that Text inserts are not counted.
        /// </summary>
        public int Characters { get { int characters = 0; foreach (TextLine line in Lines) characters += line.Text.Length; return characters; } }
        public XRect Rect { get { XRect rect = new XRect(); foreach (TextLine line in Lines) rect.Union(line.Rect); return rect; } }
        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // AppendLine adds a newline after every line, including the last.
                foreach (TextLine line in Lines) sb.AppendLine(line.Text);
                return sb.ToString();
            }
        }
        public string FontFamily
        {
            get
            {
                // Find most frequent font
                Dictionary<string, int> fontCounts = new Dictionary<string, int>();
                foreach (TextLine line in Lines)
                {
                    // Lines with a blank family are not counted, so the result is an empty string
                    // when every family is blank.
                    if (string.IsNullOrWhiteSpace(line.FontFamily)) continue;
                    int count = 0;
                    fontCounts.TryGetValue(line.FontFamily, out count);
                    fontCounts[line.FontFamily] = count + 1;                    
                }
                int max = -1;
                string frequent = string.Empty;
                // The strict > keeps whichever tied entry the dictionary enumerates first.
                foreach (KeyValuePair<string, int> font in fontCounts)
                    if (font.Value > max)
                    {
                        frequent = font.Key;
                        max = font.Value;
                    }
                return frequent;
            }
        }
        public bool FontItalic
        {
            get
            {
                int plainCount = 0;
                int italicCount = 0;
                foreach (TextLine line in Lines)
                    if (line.FontItalic) italicCount++; else plainCount++;
                // This is a strict majority, so a tie of 2 italic and 2 plain lines returns false.
                return italicCount > plainCount;
            }
        }
        public bool FontOblique
        {
            get
            {
                int plainCount = 0;
                int obliqueCount = 0;
                foreach (TextLine line in Lines)
                    if (line.FontOblique) obliqueCount++; else plainCount++;
                return obliqueCount > plainCount;
            }
        }
        public int FontWeight
        {
            get
            {
                // A sorted dictionary makes ties go to the lowest weight. For example, two lines
                // at 400 and two at 700 give 400.
                SortedDictionary<int, int> fontCounts = new SortedDictionary<int, int>();
                foreach (TextLine line in Lines)
                {
                    int count = 0;
                    fontCounts.TryGetValue(line.FontWeight, out count);
                    fontCounts[line.FontWeight] = count + 1;
                }
                int max = -1;
                // 400 is returned only when there are no lines.
                int weight = 400;
                foreach (KeyValuePair<int, int> font in fontCounts)
                {
                    if (font.Value > max)
                    {
                        weight = font.Key;
                        max = font.Value;
                    }
                }
                return weight;
            }
        }
        public double FontSize
        {
            get
            {
                // Sizes are exact double keys, so 11.99 and 12 are counted as different sizes.
                Dictionary<double, int> fontCounts = new Dictionary<double, int>();
                foreach (TextLine line in Lines)
                {
                    int count = 0;
                    fontCounts.TryGetValue(line.FontSize, out count);
                    fontCounts[line.FontSize] = count + 1;
                }
                int max = -1;
                double size = 0;
                foreach (KeyValuePair<double, int> font in fontCounts)
                {
                    if (font.Value > max)
                    {
                        size = font.Key;
                        max = font.Value;
                    }
                }
                return size;
            }
        }
        public string FontColor
        {
            get
            {
                Dictionary<string, int> fontCounts = new Dictionary<string, int>();
                foreach (TextLine line in Lines)
                {
                    int count = 0;
                    fontCounts.TryGetValue(line.FontColor, out count);
                    fontCounts[line.FontColor] = count + 1;
                }
                int max = -1;
                string color = string.Empty;
                foreach (KeyValuePair<string, int> font in fontCounts)
                {
                    if (font.Value > max)
                    {
                        color = font.Key;
                        max = font.Value;
                    }
                }
                return color;
            }
        }
        public string GetLineCSS()
        {
            if (Lines.Count == 0) return string.Empty;
            StringBuilder sb = new StringBuilder();
            // Each call below rescans Lines to work out its property.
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
            StringBuilder sb = new StringBuilder();
            // LineSpacing is rounded, so 13.6 becomes 14. A spacing that rounds to zero or below
            // writes nothing.
            int lineSpacing = (int)Math.Round(LineSpacing);
            if (lineSpacing > 0) { sb.Append(am.bkj(1512984528)); sb.Append(lineSpacing.ToString()); sb.Append(am.bkj(1512985750)); }
            return sb.ToString();
        }
        /// <summary>
        /// Callers pass the candidate as line1 and an existing paragraph line as line2.
        /// </summary>
        private bool Comparable(TextLine line1, TextLine line2, double epsilon)
        {
            if (line2.PageID != line1.PageID) return false;
            if (line2.FontFamily != line1.FontFamily) return false;
            if (!WithinTolerance(line2.FontSize, line1.FontSize, TagUtils.ArbitraryFontSizeLeniency)) return false;

            // In top-down reading, a candidate whose bottom lies above the existing line's bottom
            // is rejected.
            if (TagUtils.ReadingDirectionTopDown) { if (line1.RotatedRect.Bottom > line2.RotatedRect.Bottom) return false; }

            // Once spacing is fixed, the gap (existing bottom minus candidate bottom) must match
            // LineSpacing within a relative epsilon.
            if (Lines.Count > 1) { if (!NearlyEqual(line2.RotatedRect.Bottom - line1.RotatedRect.Bottom, LineSpacing, epsilon)) return false; }

            if (HorizontalOverlap(line2, line1) < 0) return false; // If they don't overlap horizontally, it's a separate paragraph
            if (line2.Rotation != line1.Rotation) return false;
            // When tab counts differ, or the lines are not consecutive tab columns, the result
            // depends only on matching style, and the list and alignment tests are skipped.
            if (line2.TabCount != line1.TabCount || (line2.TabCount > 1 && line2.TabNumber + 1 != line1.TabNumber))
            {
                return line2.FontItalic == line1.FontItalic && line2.FontOblique == line1.FontOblique && line2.FontWeight == line1.FontWeight && line2.FontColor == line1.FontColor;
            }

            // Two list items are never joined into one paragraph.
            if (ListType != TagUtils.ListType.None && line1.ListType != TagUtils.ListType.None) return false;

            if (Lines.Count == 1)
            {
                // A two-line pairing needs at least one shared edge or a shared centre.
                if (GetAlignments(line2, line1).Count == 0) return false;
            }
            else
            {
                // Later lines must share the paragraph's resolved alignment. Justify is excluded
                // because GetAlignments never produces it.
                TagUtils.TextAlign resolved = GetTextAlign(false);
                if (!GetAlignments(line2, line1).Contains(resolved)) return false;
            }
            return true;
        }
        private static double HorizontalOverlap(TextLine line1, TextLine line2) { return HorizontalOverlap(line1.RotatedRect, line2.RotatedRect); }
        /// <summary>
        /// Returns the overlap width divided by the narrower width. For example, [0,100] and
        /// [50,250] give (100-50)/100 = 0.5, and disjoint spans give a negative value.
        /// </summary>
        private static double HorizontalOverlap(XRect firstRect, XRect secondRect)
        {
            double denominator = Math.Min(firstRect.Width, secondRect.Width);
            double numeratorLeft = Math.Max(firstRect.Left, secondRect.Left);
            double numerator = Math.Min(firstRect.Right, secondRect.Right) - numeratorLeft;
            return numerator / denominator;
        }
        private static bool NearlyEqual(double value1, double value2, double epsilon)
        {
            // See if they're nearly equal
            if (value1 == 0 || value2 == 0) return value1 == value2;
            // This is a relative comparison: 14 and 14.5 give |1 - 14/14.5| ≈ 0.034.
            return Math.Abs(1.0 - (value1 / value2)) < epsilon;
        }
        /// <summary>
        /// Unlike NearlyEqual, this is an absolute difference.
        /// </summary>
        private static bool WithinTolerance(double value1, double value2, double epsilon) { return Math.Abs(value1 - value2) < epsilon; }
        /// <summary>
        /// The order of the arguments matters: a positive result means line2's bottom is lower than
        /// line1's.
        /// </summary>
        private static double VerticalOffset(TextLine line1, TextLine line2) { return line1.RotatedRect.Bottom - line2.RotatedRect.Bottom; }
        public TagUtils.TextAlign GetTextAlign(bool includeJustify)
        {
            // The paragraph's combined rectangle is rotated into the same frame as each line's
            // RotatedRect so the edges can be compared.
            XRect rect = TagUtils.RotateRect(Rect, Rotation);
            bool left = true;
            bool right = true;
            bool center = true;
            bool lineJustifyL = false;

            // Check the first -> penultimate line
            for (int i = 0; i < Lines.Count - 1; ++i)
            {
                TextLine line = Lines[i];
                // The tolerance scales with each line's own font size.
                double epsilon = TagUtils.ArbitraryTextAlignmentLeniency * line.FontSize;
                double left1 = Math.Abs(line.RotatedRect.Left - rect.Left);
                double right1 = Math.Abs(line.RotatedRect.Right - rect.Right);
                double centerLine = (line.RotatedRect.Left + line.RotatedRect.Width / 2);
                double centerRect = (rect.Left + rect.Width / 2);
                double offset = Math.Abs(centerLine - centerRect);
                left = left && left1 < epsilon;
                right = right && right1 < epsilon;
                center = center && offset < epsilon;
                // This is overwritten on every pass, so only the value from the second-to-last
                // line counts. It is true only if every checked line touched both edges.
                lineJustifyL = (i == Lines.Count - 2) && left && right;
            }

            if (lineJustifyL && includeJustify && Lines.Count > 1) return TagUtils.TextAlign.Justify;

            // A one-line paragraph skips the loop with all flags still true, so it resolves to the
            // reading direction's leading side.
            if (TagUtils.ReadingDirectionLeftRight)
            {
                if (left) return TagUtils.TextAlign.Left;
                if (right) return TagUtils.TextAlign.Right;
            }
            else
            {
                if (right) return TagUtils.TextAlign.Right;
                if (left) return TagUtils.TextAlign.Left;
            }
            // Centre is chosen only when neither edge matched on every checked line.
            if (center) return TagUtils.TextAlign.Center;

            return TagUtils.TextAlign.Left;
        }
        private static HashSet<TagUtils.TextAlign> GetAlignments(TextLine line1, TextLine line2)
        {
            HashSet<TagUtils.TextAlign> alignment = new HashSet<TagUtils.TextAlign>();
            // The tolerance uses only line1's font size.
            double epsilon = TagUtils.ArbitraryTextAlignmentLeniency * line1.FontSize;
            double left1 = Math.Abs(line1.RotatedRect.Left - line2.RotatedRect.Left);
            double right1 = Math.Abs(line1.RotatedRect.Right - line2.RotatedRect.Right);
            double centerLine = (line1.RotatedRect.Left + line1.RotatedRect.Width / 2);
            double centerRect = (line2.RotatedRect.Left + line2.RotatedRect.Width / 2);
            double offset = Math.Abs(centerLine - centerRect);
            bool left = left1 < epsilon;
            bool right = right1 < epsilon;
            // Each test is independent, so one pair can yield Left, Right and Center together, or
            // an empty set.
            bool center = offset < epsilon;
            if (left) alignment.Add(TagUtils.TextAlign.Left);
            if (right) alignment.Add(TagUtils.TextAlign.Right);
            if (center) alignment.Add(TagUtils.TextAlign.Center);
            return alignment;
        }

    }
}
