/*
 * Groups text lines taken from a page into a paragraph and derives the paragraph's styling from
 * them. A paragraph starts from one line, and Adopt then decides for each further line whether it
 * continues the paragraph. It does this through IsContinuation, which compares the new line with
 * the last line held on page, font, rotation, vertical spacing, horizontal overlap, tabs and
 * alignment. The spacing fixed when the second line is adopted becomes the gap every later line
 * must match. Paragraph-wide font values are the most common value among the lines, and GetLineCSS
 * and GetParaCSS turn them into CSS declarations.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations
{
    [DebuggerDisplay("{Text}")]
    internal sealed class TextParagraph
    {
        public int ParaID;
        /// <summary>
        /// Gap between line bottoms, fixed by Adopt when the second line is taken. It stays 0 for a
        /// one-line paragraph, and GetParaCSS writes nothing for 0.
        /// </summary>
        public double LineSpacing = 0;
        public TextBlock Block;
        /// <summary>
        /// Never empty when built through the public constructor; most per-paragraph properties
        /// below read Lines[0].
        /// </summary>
        public List<TextLine> Lines = new();
        public bool LeftToRight = true;

        private TextParagraph()
        {
            // hide zero argument constructor, we don't want to accidentaly give this Zero lines
        }

        public TextParagraph(TextLine line)
        {
            Lines.Add(line);
        }

        /// <summary>
        /// Tries to append line1, the next line in reading order; line2 is the line after it, used
        /// only as a lookahead while the paragraph holds one line. Returns false and leaves the
        /// paragraph unchanged when line1 should not join; epsilon is the relative tolerance for
        /// spacing comparisons.
        /// </summary>
        public bool Adopt(TextLine line1, TextLine? line2, double epsilon)
        {
            // A line carrying a list item prefix is never appended to an existing paragraph.
            if (line1 != null && line1.ListItemPrefix != null)
                return false;

            // The second line sets the spacing that all later lines are measured against, so it
            // gets extra checks.
            if (this.Lines.Count == 1)
            {
                if (!this.IsContinuation(line1, this.Lines[0], epsilon))
                    return false;

                // Positive when line1 sits below the previous line, since the gap is the previous
                // bottom minus the new bottom.
                double lineSpacing = VerticalGap(this.Lines[0], line1);

                // If line2 would also follow line1 but sits clearly closer to it, line1 is
                // refused; e.g. gaps 20 then 14 with epsilon 0.05 give |1 - 20/14| = 0.43, not
                // equal, so false.
                if (line2 != null && this.IsContinuation(line2, line1, epsilon))
                {
                    double newLineSpacing = VerticalGap(line1, line2);
                    if (newLineSpacing < lineSpacing && !RelativelyEqual(lineSpacing, newLineSpacing, epsilon))
                        return false;
                }

                // Gaps wider than the ArbitraryMaxLineSpacing multiple of line1's font size are
                // refused.
                double maxLineSpacing = TagUtils.ArbitraryMaxLineSpacing * line1.FontSize;
                if (lineSpacing > maxLineSpacing)
                    return false;

                this.LineSpacing = lineSpacing;
            }
            else if (!this.IsContinuation(line1, this.Lines[this.Lines.Count - 1], epsilon))
            {
                // From the third line on only IsContinuation decides, and it holds the check
                // against LineSpacing.
                return false;
            }

            Lines.Add(line1);

            return true;
        }

        // para properties ---------------------------------------------------
        public TagUtils.ListType ListType => Lines.Count > 0 ? Lines[0].ListType : TagUtils.ListType.None;
        /// <summary>
        /// These take the first line's value and fall back to 0 or null only when Lines is empty.
        /// </summary>
        public int PageID => Lines.Count > 0 ? Lines[0].PageID : 0;
        public int StreamID => Lines.Count > 0 ? Lines[0].StreamID : 0;
        public int StreamOffset => Lines.Count > 0 ? Lines[0].StreamOffset : 0;
        public int TabCount => Lines.Count > 0 ? Lines[0].TabCount : 0;
        /// <summary>
        /// True when any line reports more than one tab.
        /// </summary>
        public bool Tabbed { get { foreach (TextLine line in Lines) { if (line.TabCount > 1) return true; } return false; } }
        /// <summary>
        /// LineNumber of the first line with more than one tab, or -1 when none has.
        /// </summary>
        public int TabLine { get { foreach (TextLine line in Lines) { if (line.TabCount > 1) return line.LineNumber; } return -1; } }
        public int Rotation => Lines.Count > 0 ? Lines[0].Rotation : 0;
        public string? CustomTag => Block != null ? Block.CustomTag : null;
        public PixMap? PixMap => Lines.Count > 0 ? Lines[0].PixMap : null;
        public Annotation? Annotation => Lines.Count > 0 ? Lines[0].Annotation : null;
        public int Characters
        {
            get
            {
                // Sums line lengths only; the newlines added by Text are not counted.
                return Lines.Aggregate(0, (acc, line) => acc + line.Text.Length);
            }
        }
        public XRect Rect
        {
            get
            {
                // Grows a default XRect by each line's unrotated rectangle; GetTextAlign rotates
                // the result before measuring.
                XRect rect = new();
                foreach (TextLine line in Lines)
                {
                    rect.Union(line.Rect);
                }
                return rect;
            }
        }
        public string Text
        {
            get
            {
                StringBuilder paraText = new();
                foreach (TextLine line in Lines)
                {
                    // AppendLine adds a newline after every line, the last one included.
                    paraText.AppendLine(line.Text);
                }
                return paraText.ToString();
            }
        }
        public string FontFamily
        {
            get
            {
                Dictionary<string, int> fontFamilyCount = new();
                // Blank family names are not counted, so a paragraph with none returns
                // String.Empty.
                foreach (TextLine line in Lines) if (!String.IsNullOrWhiteSpace(line.FontFamily))
                {
                    int count = 0;
                    fontFamilyCount.TryGetValue(line.FontFamily, out count);
                    fontFamilyCount[line.FontFamily] = count + 1;
                }

                int bestCount = -1;
                string bestFamily = String.Empty;
                foreach (KeyValuePair<string, int> countPair in fontFamilyCount)
                {
                    // On a tie the value met first in enumeration is kept, because an equal count
                    // is skipped.
                    if (countPair.Value <= bestCount)
                        continue;
                    bestFamily = countPair.Key;
                    bestCount = countPair.Value;
                }
                return bestFamily;
            }
        }
        public bool FontItalic
        {
            get
            {
                int falseCount = 0;
                int trueCount = 0;
                foreach (TextLine line in Lines)
                {
                    if (line.FontItalic)
                        trueCount++;
                    else
                        falseCount++;
                }

                // A tie between italic and non-italic lines gives false; FontOblique below counts
                // the same way.
                return trueCount > falseCount;
            }
        }
        public bool FontOblique
        {
            get
            {
                int falseCount = 0;
                int trueCount = 0;
                foreach (TextLine line in Lines)
                {
                    if (line.FontOblique)
                        trueCount++;
                    else
                        falseCount++;
                }

                return trueCount > falseCount;
            }
        }
        public int FontWeight
        {
            get
            {
                // SortedDictionary enumerates weights in ascending order, so on a tie the lightest
                // weight wins; with no lines the result is 400.
                SortedDictionary<int, int> fontWeightCount = new();
                foreach (TextLine line in Lines)
                {
                    int count = 0;
                    fontWeightCount.TryGetValue(line.FontWeight, out count);
                    fontWeightCount[line.FontWeight] = count + 1;
                }

                int bestCount = -1;
                int bestFontWeight = 400;
                foreach (KeyValuePair<int, int> weightPair in fontWeightCount)
                {
                    if (weightPair.Value <= bestCount)
                        continue;
                    bestFontWeight = weightPair.Key;
                    bestCount = weightPair.Value;
                }
                return bestFontWeight;
            }
        }
        public double FontSize
        {
            get
            {
                // Sizes are counted as exact doubles, so 12 and 12.01 are separate entries.
                Dictionary<double, int> fontSizeCount = new();
                foreach (TextLine line in Lines)
                {
                    int count = 0;
                    fontSizeCount.TryGetValue(line.FontSize, out count);
                    fontSizeCount[line.FontSize] = count + 1;
                }

                int bestCount = -1;
                double bestFontSize = 0.0;
                foreach (KeyValuePair<double, int> sizePair in fontSizeCount)
                {
                    if (sizePair.Value <= bestCount)
                        continue;
                    bestFontSize = sizePair.Key;
                    bestCount = sizePair.Value;
                }
                return bestFontSize;
            }
        }
        public string FontColor
        {
            get
            {
                // Colors are compared as exact strings; with no lines the result is String.Empty.
                Dictionary<string, int> fontcolorCount = new();
                foreach (TextLine line in Lines)
                {
                    int count = 0;
                    fontcolorCount.TryGetValue(line.FontColor, out count);
                    fontcolorCount[line.FontColor] = count + 1;
                }

                int bestCount = -1;
                string bestFontColor = String.Empty;
                foreach (KeyValuePair<string, int> colorPair in fontcolorCount)
                {
                    if (colorPair.Value <= bestCount)
                        continue;
                    bestFontColor = colorPair.Key;
                    bestCount = colorPair.Value;
                }
                return bestFontColor;
            }
        }

        public string GetLineCSS()
        {
            if (Lines.Count == 0)
                return String.Empty;

            StringBuilder cssText = new();
            // Each value passed here is the most common one across the lines, not the first
            // line's.
            TagUtils.CssMakeFontSizeStyle(cssText, FontSize);
            TagUtils.CssMakeFontFamilyStyle(cssText, FontFamily);
            TagUtils.CssMakeFontStyleStyle(cssText, FontItalic, FontOblique, false);
            TagUtils.CssMakeFontWeightStyle(cssText, FontWeight, false);
            TagUtils.CssMakeColorStyle(cssText, FontColor, false);
            return cssText.ToString();
        }

        public string GetParaCSS()
        {
            if (Lines.Count == 0)
                return String.Empty;

            StringBuilder cssText = new();
            // LineSpacing is written as a percentage of the font size, so a spacing of 14.4 at
            // size 12 is written as "line-height:120%;". Zero or below writes nothing.
            double fontSize = this.FontSize;
            // The fontSize check keeps a zero size from dividing by zero; the ratio is rounded to
            // a whole percent.
            int lineSpacing = fontSize > 0 ? (int)Math.Round(this.LineSpacing / fontSize * 100) : 0;
            if (lineSpacing > 0)
            {
                cssText.Append(@"line-height:");
                cssText.Append(lineSpacing.ToString());
                cssText.Append("%;");
            }
            return cssText.ToString();
        }

        /// <summary>
        /// Decides whether line1 can follow line2, the last line held; checks run in order and the
        /// first failing one returns false.
        /// </summary>
        private bool IsContinuation(TextLine line1, TextLine line2, double epsilon)
        {
            if (line1.PageID != line2.PageID)
                return false;

            if (line1.FontFamily != line2.FontFamily)
                return false;

            // Sizes must differ by less than ArbitraryFontSizeLeniency, an absolute margin rather
            // than a ratio.
            if (!AbsolutelyEqual(line1.FontSize, line2.FontSize, TagUtils.ArbitraryFontSizeLeniency))
                return false;

            
            // With top-down reading the new line's bottom must not exceed the previous line's
            // bottom.
            if (TagUtils.ReadingDirectionTopDown)
            {
                if (line1.RotatedRect.Bottom > line2.RotatedRect.Bottom)
                    return false;
            }


            // Once spacing is fixed, the previous bottom minus the new bottom must match
            // LineSpacing; e.g. 14.4 against 14.0 gives |1 - 14.4/14| ≈ 0.029, which passes for
            // epsilon 0.05.
            if (this.Lines.Count > 1)
            {
                if (!RelativelyEqual(line2.RotatedRect.Bottom - line1.RotatedRect.Bottom, this.LineSpacing, epsilon))
                    return false;
            }

            // The lines must share some horizontal extent; edges that only touch give 0 and still
            // pass.
            if (HorizontalOverlap(line1, line2) < 0)
                return false;

            if (line1.Rotation != line2.Rotation)
                return false;


            // When tab counts differ, or tabbed lines are not consecutive (new TabNumber one more
            // than the previous), the result rests on matching italic, oblique, weight and color
            // alone. The list and alignment checks below are then skipped.
            if (line1.TabCount != line2.TabCount || (line1.TabCount > 1 && line2.TabNumber + 1 != line1.TabNumber))
            {
                return line1.FontItalic == line2.FontItalic
                    && line1.FontOblique == line2.FontOblique
                    && line1.FontWeight == line2.FontWeight
                    && line1.FontColor == line2.FontColor;
            }

            // A list paragraph cannot take another line that is itself a list item.
            if (this.ListType != TagUtils.ListType.None && line1.ListType != TagUtils.ListType.None)
                return false;


            // A second line only needs to share some alignment with the first; later lines must
            // share the paragraph's own alignment, with justify excluded.
            if (Lines.Count == 1)
            {
                if (GetAlignments(line2, line1).Count == 0)
                    return false;
            }
            else
            {
                TagUtils.TextAlign textAlign = GetTextAlign(false);
                if (!GetAlignments(line2, line1).Contains(textAlign))
                    return false;
            }
            return true;
        }

        private static double HorizontalOverlap(TextLine line1, TextLine line2)
        {
            return HorizontalOverlap(line1.RotatedRect, line2.RotatedRect);
        }

        /// <summary>
        /// Overlap width divided by the narrower width: spans 0–100 and 50–80 give 30/30 = 1, while
        /// 0–40 and 60–100 give (40-60)/40 = -0.5, a gap.
        /// </summary>
        private static double HorizontalOverlap(XRect rect1, XRect rect2)
        {
            double minWidth = Math.Min(rect1.Width, rect2.Width);
            double maxLeft = Math.Max(rect1.Left, rect2.Left);
            double overlap = (Math.Min(rect1.Right, rect2.Right) - maxLeft) / minWidth;
            return overlap;
        }

        /// <summary>
        /// A zero cannot be divided by, so a zero is equal only to zero; otherwise the ratio must
        /// be within epsilon of 1.
        /// </summary>
        private static bool RelativelyEqual(double size1, double size2, double epsilon)
        {
            if (size1 == 0 || size2 == 0)
                return size1 == size2;
            return Math.Abs(1.0 - size1 / size2) < epsilon;
        }

        private static bool AbsolutelyEqual(double value1, double value2, double epsilon)
        {
            return Math.Abs(value1 - value2) < epsilon;
        }

        private static double VerticalGap(TextLine line1, TextLine line2)
        {
            return line1.RotatedRect.Bottom - line2.RotatedRect.Bottom;
        }

        /// <summary>
        /// Checks every line except the last against the paragraph's rotated bounding box, with a
        /// tolerance of ArbitraryTextAlignmentLeniency times that line's font size. With one line
        /// the loop never runs, all flags stay true, and the reading direction alone picks Left or
        /// Right.
        /// </summary>
        public TagUtils.TextAlign GetTextAlign(bool includeJustify)
        {
            XRect lineRect = TagUtils.RotateRect(this.Rect, this.Rotation);

            bool isLeftAligned = true;
            bool isRightAligned = true;
            bool isCenterAligned = true;

            bool isJustifyAligned = false;
            bool isJustifyEpsilon = false;
            for (int i = 0; i < Lines.Count - 1; i++)
            {
                TextLine line = this.Lines[i];

                double epsilon = TagUtils.ArbitraryTextAlignmentLeniency * line.FontSize;

                double leftLeft = Math.Abs(line.RotatedRect.Left - lineRect.Left);
                double rightRight = Math.Abs(line.RotatedRect.Right - lineRect.Right);
                double lineCenterX = line.RotatedRect.Left + line.RotatedRect.Width / 2;
                double rectCenterX = lineRect.Left + lineRect.Width / 2;
                double centerCenter = Math.Abs(lineCenterX - rectCenterX);

                isLeftAligned = isLeftAligned && leftLeft < epsilon;
                isRightAligned = isRightAligned && rightRight < epsilon;
                isCenterAligned = isCenterAligned && centerCenter < epsilon;
                // Justify is only possible when the loop reaches the second-to-last line with left
                // and right edges both still aligned.
                isJustifyEpsilon = i == (Lines.Count - 1) - 1;
                isJustifyAligned = isJustifyEpsilon && isLeftAligned && isRightAligned;

            }
            if (isJustifyAligned && includeJustify && Lines.Count > 1)
                return TagUtils.TextAlign.Justify;

            // When both edges align, the reading direction decides which one is reported.
            if (TagUtils.ReadingDirectionLeftRight)
            {
                if (isLeftAligned)
                    return TagUtils.TextAlign.Left;
                if (isRightAligned)
                    return TagUtils.TextAlign.Right;

            }
            else // Right-to-Left
            {
                if (isRightAligned)
                    return TagUtils.TextAlign.Right;
                if (isLeftAligned)
                    return TagUtils.TextAlign.Left;
            }
            if (isCenterAligned)
                return TagUtils.TextAlign.Center;

            // When no edge or center is shared, the result falls back to Left.
            return TagUtils.TextAlign.Left;
        }

        /// <summary>
        /// Returns every alignment the two lines share, with the tolerance taken from line1's font
        /// size; an empty set means they share none.
        /// </summary>
        private static HashSet<TagUtils.TextAlign> GetAlignments(TextLine line1, TextLine line2)
        {
            HashSet<TagUtils.TextAlign> alignments = new();
            double epsilon = TagUtils.ArbitraryTextAlignmentLeniency * line1.FontSize;

            double leftLeft = Math.Abs(line1.RotatedRect.Left - line2.RotatedRect.Left);
            double rightRight = Math.Abs(line1.RotatedRect.Right - line2.RotatedRect.Right);
            double lineCenterX = line1.RotatedRect.Left + line1.RotatedRect.Width / 2;
            double line2CenterX = line2.RotatedRect.Left + line2.RotatedRect.Width / 2;
            double centerCenter = Math.Abs(lineCenterX - line2CenterX);

            bool isLeftAligned;
            bool isRightAligned;
            bool isCenterAligned;
            isLeftAligned = leftLeft < epsilon;
            isRightAligned = rightRight < epsilon;
            isCenterAligned = centerCenter < epsilon;

            if (isLeftAligned == true)
                alignments.Add(TagUtils.TextAlign.Left);
            if (isRightAligned == true)
                alignments.Add(TagUtils.TextAlign.Right);
            if (isCenterAligned == true)
                alignments.Add(TagUtils.TextAlign.Center);
            

            return alignments;
        }
    }
}
