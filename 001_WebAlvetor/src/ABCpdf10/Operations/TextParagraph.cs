/*
 * Groups consecutive text lines into one paragraph and works out the paragraph's styling from
 * them. A paragraph starts from a single TextLine. Adopt then decides, one candidate at a time,
 * whether the next line continues it, using SimilarLine's checks on page, font, vertical gap,
 * horizontal overlap, rotation and alignment. The first successful Adopt fixes LineSpacing, and
 * every later line must match that spacing within epsilon. The font properties take a majority
 * vote over the lines, and GetLineCSS and GetParaCSS turn those results into CSS text.
 */
using System;
using System.Collections.Generic;
using System.Text;

using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations {
	/// <summary>
	/// The debugger shows the joined text of all lines.
	/// </summary>
	[System.Diagnostics.DebuggerDisplayAttribute("{" + "Text" + "}")]
	internal sealed class TextParagraph {

		// members
        public int ParaID;
		/// <summary>
		/// Set by the first successful Adopt as first line bottom minus second line bottom in
		/// rotated coordinates; it stays 0 while the paragraph holds one line.
		/// </summary>
		public double LineSpacing;
		/// <summary>
		/// Read here only by CustomTag; a null block gives a null tag.
		/// </summary>
		public TextBlock Block;
		public List<TextLine> Lines = new List<TextLine>();

		// privates
		private TextParagraph() {
		}

        // constructor
        public TextParagraph(TextLine line) {
            // A paragraph built this way starts with one line, so Adopt can read Lines[0].
            Lines.Add(line);
        }

        // methods
        public bool Adopt(TextLine line1, TextLine line2, double epsilon) {
            // A line with a list item prefix always starts a new paragraph, so it is never
            // adopted.
            if (line1 != null && line1.ListItemPrefix != null) {
                return false;
            }
            if (Lines.Count == 1) {
                if (!SimilarLine(line1, Lines[0], epsilon)) {
                    return false;
                }
                double ls = LineOffset(Lines[0], line1);
                // If line2 sits closer to line1 than line1 sits to the first line, line1 more
                // likely belongs with line2. For example, with ls 20, l2 14 and epsilon 0.1,
                // |1-20/14| = 0.43 is not similar and 14 < 20, so line1 is refused; with l2 19,
                // |1-20/19| = 0.05 passes.
                if (line2 != null && SimilarLine(line2, line1, epsilon)) {
                    double l2 = LineOffset(line1, line2);
                    if (l2 < ls && !SimilarNum(ls, l2, epsilon)) {
                        return false;
                    }
                }
                LineSpacing = ls;
            } else {
                // For the third and later lines the candidate is compared with the last line, and
                // SimilarLine now also requires the gap to equal LineSpacing.
                if (!SimilarLine(line1, Lines[Lines.Count - 1], epsilon)) {
                    if (Lines.Count == 1) {
                        LineSpacing = 0;
                    }
                    return false;
                }
            }
            Lines.Add(line1);
            return true;
        }


        // properties
        public TagUtils.ListType ListType {
            get {
                if (Lines.Count <= 0) {
                    return TagUtils.ListType.None;
                }
                return Lines[0].ListType;
            }
        }
        public int PageID {
            get {
                if (Lines.Count <= 0) {
                    return 0;
                }
                return Lines[0].PageID;
            }
        }
        public int StreamID {
			get {
				if (Lines.Count <= 0) {
                    return 0;
                }
				return Lines[0].StreamID;
			}
		}
		public int StreamOffset {
			get {
				if (Lines.Count <= 0) {
                    return 0;
                }
				return Lines[0].StreamOffset;
			}
		}
		public int TabCount {
			get {
				if (Lines.Count <= 0) {
                    return 0;
                }
				return Lines[0].TabCount;
			}
		}
		/// <summary>
		/// True when any line has a TabCount above 1.
		/// </summary>
		public bool Tabbed {
			get {
				foreach (var line in Lines) {
					if (line.TabCount > 1) {
                        return true;
                    }
				}
				return false;
			}
		}
		/// <summary>
		/// LineNumber of the first line with more than one tab, or -1 when there is none.
		/// </summary>
		public int TabLine {
			get {
				foreach (var line in Lines) {
					if (line.TabCount > 1) {
                        return line.LineNumber;
                    }
				}
                return -1;
			}
		}

        public int Rotation {
            get {
                if (Lines.Count <= 0) {
                    return 0;
                }
                return Lines[0].Rotation;
            }
        }
        public string CustomTag {
            get {
                if (Block == null) {
                    return null;
                }
                return Block.CustomTag;
            }
        }
        public PixMap PixMap {
            get {
                if (Lines.Count <= 0) {
                    return null;
                }
                return Lines[0].PixMap;
            }
        }
        public Annotation Annotation {
            get {
                if (Lines.Count <= 0) {
                    return null;
                }
                return Lines[0].Annotation;
            }
        }
        /// <summary>
        /// Sum of the line text lengths, without the line breaks that Text adds.
        /// </summary>
        public int Characters {
            get {
                int i = 0;
                foreach (TextLine line in Lines) {
                    i += line.Text.Length;
                }
                return i;
            }
        }
        public XRect Rect {
			get {
				XRect rc = new XRect();
				foreach (TextLine line in Lines) {
					// Union of every line's unrotated rectangle.
					rc.Union(line.Rect);
				}
                return rc;
            }
		}
		public string Text {
			get {
				StringBuilder str = new StringBuilder();
                foreach (TextLine line in Lines) {
                    // AppendLine puts a line break after every line, so the result ends with one.
                    str.AppendLine(line.Text); // no localization
                }
				return str.ToString();
			}
		}

        /// <summary>
        /// Most frequent family. Only a strictly greater count replaces the best, so on a tie the
        /// key the enumeration reaches first wins. An empty paragraph gives String.Empty.
        /// </summary>
        public string FontFamily {
            get {
                Dictionary<string, int> counts = new Dictionary<string, int>();
                foreach (TextLine line in Lines) {
                    int i = 0;
                    counts.TryGetValue(line.FontFamily, out i);
                    counts[line.FontFamily] = i + 1;
                }
                int best = -1;
                string bestFamily = String.Empty;
                foreach (var parts in counts) {
                    if (parts.Value > best) {
                        bestFamily = parts.Key;
                        best = parts.Value;
                    }
                }
                return bestFamily;
            }
        }
        /// <summary>
        /// True only when italic lines strictly outnumber the others, so a 2 to 2 split gives
        /// false.
        /// </summary>
        public bool FontItalic {
            get {
                int i = 0;
                int ii = 0;
                foreach (TextLine line in Lines) {
                    if (line.FontItalic) {
                        ii += 1;
                    } else {
                        i += 1;
                    }
                }
                return ii > i;
            }
        }
        public bool FontOblique {
            get {
                int i = 0;
                int ii = 0;
                foreach (TextLine line in Lines) {
                    if (line.FontOblique) {
                        ii += 1;
                    } else {
                        i += 1;
                    }
                }
                return ii > i;
            }
        }
        /// <summary>
        /// SortedDictionary enumerates weights in ascending order, so a tie picks the lighter
        /// weight: two lines at 400 and two at 700 give 400. An empty paragraph gives 400.
        /// </summary>
        public int FontWeight {
            get {
                SortedDictionary<int, int> counts = new SortedDictionary<int, int>();
                foreach (TextLine line in Lines) {
                    int i = 0;
                    counts.TryGetValue(line.FontWeight, out i);
                    counts[line.FontWeight] = i + 1;
                }
                int best = -1;
                int bestWeight = 400;
                foreach (var parts in counts) {
                    if (parts.Value > best) {
                        bestWeight = parts.Key;
                        best = parts.Value;
                    }
                }
                return bestWeight;
            }
        }
        /// <summary>
        /// Sizes are counted by exact double value, so 11.99 and 12 are separate votes. An empty
        /// paragraph gives 0.
        /// </summary>
        public double FontSize {
            get {
                Dictionary<double, int> counts = new Dictionary<double, int>();
                foreach (TextLine line in Lines) {
                    int i = 0;
                    counts.TryGetValue(line.FontSize, out i);
                    counts[line.FontSize] = i + 1;
                }
                int best = -1;
                double bestSize = 0;
                foreach (var parts in counts) {
                    if (parts.Value > best) {
                        bestSize = parts.Key;
                        best = parts.Value;
                    }
                }
                return bestSize;
            }
        }
        /// <summary>
        /// Majority color chosen the same way as FontFamily; String.Empty when there are no lines.
        /// </summary>
        public string FontColor {
            get {
                Dictionary<string, int> counts = new Dictionary<string, int>();
                foreach (TextLine line in Lines) {
                    int i = 0;
                    counts.TryGetValue(line.FontColor, out i);
                    counts[line.FontColor] = i + 1;
                }
                int best = -1;
                string bestColor = String.Empty;
                foreach (var parts in counts) {
                    if (parts.Value > best) {
                        bestColor = parts.Key;
                        best = parts.Value;
                    }
                }
                return bestColor;
            }
        }

        /// <summary>
        /// Builds character-level CSS from the majority font size, family, style, weight and color.
        /// </summary>
        public string GetLineCSS() {
            if (Lines.Count == 0) {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();

            // font family and style
            TagUtils.CssMakeFontSizeStyle(sb, this.FontSize);
            TagUtils.CssMakeFontFamilyStyle(sb, this.FontFamily);
            TagUtils.CssMakeFontStyleStyle(sb, this.FontItalic, this.FontOblique, false);
            TagUtils.CssMakeFontWeightStyle(sb, this.FontWeight, false);
            
            // color
            TagUtils.CssMakeColorStyle(sb, this.FontColor, false);

            return sb.ToString();
        } // GetLineCSS
    
        /// <summary>
        /// Only line spacing goes into paragraph CSS. It is rounded to a whole number, so 14.6
        /// gives 15. A single-line paragraph or a spacing that rounds to 0 or below adds nothing.
        /// </summary>
        public string GetParaCSS() {
            if (Lines.Count == 0) {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();

            // line spacing
            int ls = (int)Math.Round(LineSpacing);
            if (ls > 0) {
                // The rounded spacing is placed between two resource strings.
                sb.Append(StringResources.Get(1512984528)); // no localization
                sb.Append(ls.ToString());
                sb.Append(StringResources.Get(1512985750)); // no localization
            }


            return sb.ToString();
        } // GetParaCSS

        /// <summary>
        /// line2 is the line already in the paragraph and line1 is the candidate. Each check must
        /// pass for the two to be treated as the same paragraph.
        /// </summary>
        bool SimilarLine(TextLine line1, TextLine line2, double epsilon) {
            if (line2.PageID != line1.PageID) {
                return false;
            }
            if (line2.FontFamily != line1.FontFamily) {
                return false;
            }
            // Font sizes are compared as an absolute difference within the fixed leniency, not
            // relative to size.
            if (!CloseNum(line2.FontSize, line1.FontSize, TagUtils.ArbitraryFontSizeLeniency)) {
                return false;
            }
            // With top-down reading, a candidate whose bottom is greater than the reference line's
            // bottom is rejected.
            if (TagUtils.ReadingDirectionTopDown && line1.RotatedRect.Bottom > line2.RotatedRect.Bottom) {
                return false;
            }
            if (this.Lines.Count > 1) {
                // Once two lines exist, the gap must match LineSpacing relatively within epsilon.
                if (!SimilarNum(line2.RotatedRect.Bottom - line1.RotatedRect.Bottom, this.LineSpacing, epsilon)) {
                    return false;
                }
            }
            // A negative value means the rotated rectangles do not overlap horizontally at all.
            if (HorzOverlap(line2, line1) < 0) {
                return false;
            }
            if (line2.Rotation != line1.Rotation) {
                return false;
            }
            // check line formatting
            if (this.Lines.Count == 1) {
                // With one line, any shared edge or centre is enough. Later lines must share the
                // alignment already computed for the paragraph (justify excluded), so a
                // left-aligned paragraph cannot take a line that only matches by centre.
                if (GetTextAlignments(line2, line1).Count == 0) {
                    return false;
                }
            } else {
                TagUtils.TextAlign tta = this.GetTextAlign(false);
                if (!GetTextAlignments(line2, line1).Contains(tta)) {
                    return false;
                }
            }
            return true;
        } // Similar

        static double HorzOverlap(TextLine a, TextLine b) {
            return HorzOverlap(a.RotatedRect, b.RotatedRect);
        }
        /// <summary>
        /// Overlap width divided by the narrower width. For a 0..100 and b 50..80 the result is
        /// (80-50)/30 = 1; for b 120..150 it is (100-120)/30 = -0.67.
        /// </summary>
        static double HorzOverlap(XRect a, XRect b) {
            double w = Math.Min(a.Width, b.Width);
            double c = Math.Max(a.Left, b.Left);
            return (Math.Min(a.Right, b.Right) - c) / w;
        }
        /// <summary>
        /// A relative comparison, so zero matches only zero exactly. For example, 21 against 20
        /// gives |1-1.05| = 0.05.
        /// </summary>
        static bool SimilarNum(double a, double b, double epsilon) {
            if (a == 0 || b == 0) {
                return a == b;
            }
            return Math.Abs(1.0 - a / b) < epsilon;
        }
        /// <summary>
        /// Absolute difference, unlike SimilarNum.
        /// </summary>
        static bool CloseNum(double a, double b, double epsilon) {
            return Math.Abs(a - b) < epsilon;
        }

        static double LineOffset(TextLine line1, TextLine line2) {
            return line1.RotatedRect.Bottom - line2.RotatedRect.Bottom;
        }


        /// <summary>
        /// Compares each line except the last with the paragraph's rotated bounding box, using a
        /// tolerance scaled by that line's font size. An alignment survives only if every checked
        /// line meets it. Priority is justify (when asked), left, right, centre, then left as the
        /// default. With a single line the loop never runs, so the result is Left.
        /// </summary>
        public TagUtils.TextAlign GetTextAlign(bool includeJustify) {
            XRect rotRect = TagUtils.RotateRect(this.Rect, this.Rotation);
            bool isLeft = true;
            bool isRight = true;
            bool isCenter = true;
            bool isJustify = false;

            // Leaving out the last line keeps a short final line from breaking right or justify
            // alignment.
            for (int n = 0; n < Lines.Count - 1; n++) { // exclude last line
                TextLine line = Lines[n];
                var diff = TagUtils.ArbitraryTextAlignmentLeniency * line.FontSize;
                double l = Math.Abs(line.RotatedRect.Left - rotRect.Left);
                double r = Math.Abs(line.RotatedRect.Right - rotRect.Right);
                double c1 = line.RotatedRect.Left + line.RotatedRect.Width / 2.0;
                double c0 = rotRect.Left + rotRect.Width / 2.0;
                double c = Math.Abs(c1 - c0);
                isLeft &= l < diff;
                isRight &= r < diff;
                isCenter &= c < diff;

                // Reassigned on each pass, so only the value at the second-to-last line counts; it
                // is true when left and right both held for all checked lines.
                isJustify = (n == Lines.Count - 2) && isLeft && isRight;
            }

            if (isJustify && includeJustify && Lines.Count > 1) {
                return TagUtils.TextAlign.Justify;
            } else if (isLeft) {
                return TagUtils.TextAlign.Left;
            } else if (isRight) {
                return TagUtils.TextAlign.Right;
            } else if (isCenter) {
                return TagUtils.TextAlign.Center;
            }
            return TagUtils.TextAlign.Left;
        } // GetTextAlign

        /// <summary>
        /// May return several alignments: two equal-width lines at the same position match left,
        /// right and centre. The set is empty when none of them match.
        /// </summary>
        static HashSet<TagUtils.TextAlign> GetTextAlignments(TextLine a, TextLine b) {
            HashSet<TagUtils.TextAlign> tas = new HashSet<TagUtils.TextAlign>();
            var diff = TagUtils.ArbitraryTextAlignmentLeniency * a.FontSize;
            double l = Math.Abs(a.RotatedRect.Left - b.RotatedRect.Left);
            double r = Math.Abs(a.RotatedRect.Right - b.RotatedRect.Right);
            double c1 = a.RotatedRect.Left + a.RotatedRect.Width / 2.0;
            double c2 = b.RotatedRect.Left + b.RotatedRect.Width / 2.0;
            double c = Math.Abs(c1 - c2);
            bool isLeft = l < diff;
            bool isRight = r < diff;
            bool isCenter = c < diff;
            if (isLeft) {
                tas.Add(TagUtils.TextAlign.Left);
            }
            if (isRight) {
                tas.Add(TagUtils.TextAlign.Right);
            }
            if (isCenter) {
                tas.Add(TagUtils.TextAlign.Center);
            }
            return tas;
        } // GetTextAlignments
	}
}
