using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// A logical paragraph.
	/// </summary>
	[DebuggerDisplay("{Text}")]
	internal sealed class TextParagraph
	{
		/// <summary>
		/// Unique ID for this paragraph for associating paragraphs with HTML.
		/// </summary>
		public int ParaID = 0;

		/// <summary>
		/// Internal line spacing indicator.
		/// </summary>
		public double LineSpacing = 0;

		/// <summary>
		/// Ultimate font style string.
		/// </summary>
		public string FontStyle = null;

		/// <summary>
		/// Lines in this paragraph.
		/// </summary>
		public List<TextLine> Lines = new List<TextLine>();

		/// <summary>
		/// Initializes a new instance of the <see cref="TextParagraph"/> class.
		/// </summary>
		private TextParagraph()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TextParagraph"/> class.
		/// </summary>
		/// <param name="line">The line.</param>
		public TextParagraph(TextLine line)
		{
			Lines.Add(line);
		}

		/// <summary>
		/// Adopts the specified line.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <param name="epsilon">The epsilon.</param>
		/// <returns></returns>
		public bool Adopt(TextLine line, double epsilon)
		{
			// A line that starts a list item never joins an existing paragraph; it always begins a
			// new one.
			if (line != null && line.ListItemPrefix != null)
			{
				return false;
			}

			if (Lines.Count == 1)
			{
				// LineSpacing is taken from the first pair of lines and later lines must match it;
				// it is measured before the paragraph test because that test reads it once the
				// paragraph holds two or more lines.
				LineSpacing = TextLinesEqualLineSpacing(Lines[0], line);
			}

			// Only the last line is compared, so each new line must continue directly from the
			// line above it.
			if (!TextLinesAreParagraph(line, Lines[Lines.Count - 1], epsilon))
			{
				if (Lines.Count == 1)
				{
					// A rejected second line must not leave behind a spacing measured against it,
					// so a single-line paragraph always keeps a spacing of zero.
					LineSpacing = 0;
				}
				
				return false;
			}

			Lines.Add(line);

			return true;
		}

		/// <summary>
		/// Tries to move the last line from the first paragraph into the second.
		/// </summary>
		/// <param name="first">The first paragraph.</param>
		/// <param name="second">The second paragraph.</param>
		/// <param name="epsilon">The epsilon.</param>
		/// <returns></returns>
		public static bool TryKidnap(TextParagraph first, TextParagraph second, double epsilon)
		{
			if (first == null || second == null)
			{
				return false;
			}

			// The first paragraph must keep at least one line after giving one away.
			if (first.Lines.Count < 2 || second.Lines.Count < 1)
			{
				return false;
			}

			// The first line of the second paragraph is checked against the line that would become
			// its predecessor, using the second paragraph's own spacing and alignment rules.
			if (!second.TextLinesAreParagraph(second.Lines[0], first.Lines[first.Lines.Count - 1], epsilon))
			{
				return false;
			}

			// A one-line second paragraph has no spacing yet, so the gap between the moved line
			// and its first line stands in for it.
			double ls = second.Lines.Count > 1 ? second.LineSpacing : TextLinesEqualLineSpacing(first.Lines[first.Lines.Count - 1], second.Lines[0]);

			// The line moves only when the first paragraph is spaced at least as widely as the
			// second. For example, with 14 in the first and 12 in the second it moves; with 12 and
			// 14 it stays.
			if (first.LineSpacing < ls)
			{
				return false;
			}

			second.Lines.Insert(0, first.Lines[first.Lines.Count - 1]);
			second.LineSpacing = ls;
			first.Lines.RemoveAt(first.Lines.Count - 1);

			// A paragraph left with one line has no line pairs, so its spacing goes back to zero,
			// matching the rule kept by Adopt.
			if (first.Lines.Count <= 1)
			{
				first.LineSpacing = 0.0;
			}

			return true;
		}

		/// <summary>
		/// Gets the type of the list.
		/// </summary>
		/// <value>
		/// The type of the list.
		/// </value>
		public TagUtils.ListType ListType
		{
			get
			{
				if (Lines.Count <= 0)
				{
					return TagUtils.ListType.None;
				}

				return Lines[0].ListType;
			}
		}

		/// <summary>
		/// Gets the page ID.
		/// </summary>
		/// <value>
		/// The page ID.
		/// </value>
		public int PageID
		{
			get
			{
				if (Lines.Count <= 0)
				{
					return 0;
				}

				return Lines[0].PageID;
			}
		}

		/// <summary>
		/// Gets the stream ID.
		/// </summary>
		/// <value>
		/// The stream ID.
		/// </value>
		public int StreamID
		{
			get
			{
				if (Lines.Count <= 0)
				{
					return 0;
				}

				return Lines[0].StreamID;
			}
		}

		/// <summary>
		/// Gets the stream offset.
		/// </summary>
		/// <value>
		/// The stream offset.
		/// </value>
		public int StreamOffset
		{
			get
			{
				if (Lines.Count <= 0)
				{
					return 0;
				}

				return Lines[0].StreamOffset;
			}
		}

		/// <summary>
		/// Gets the line number.
		/// </summary>
		/// <value>
		/// The line number.
		/// </value>
		public int LineNumber
		{
			get
			{
				if (Lines.Count <= 0)
				{
					return 0;
				}

				// This returns the first line's TabNumber, not a separate line count.
				return Lines[0].TabNumber;
			}
		}

		/// <summary>
		/// Gets the tab count.
		/// </summary>
		/// <value>
		/// The tab count.
		/// </value>
		public int TabCount
		{
			get
			{
				if (Lines.Count <= 0)
				{
					return 0;
				}

				return Lines[0].TabCount;
			}
		}

		/// <summary>
		/// Gets the rotation.
		/// </summary>
		/// <value>
		/// The rotation.
		/// </value>
		public int Rotation
		{
			get
			{
				if (Lines.Count <= 0)
				{
					return 0;
				}

				return Lines[0].Rotation;
			}
		}

		/// <summary>
		/// Gets the characters.
		/// </summary>
		/// <value>
		/// The characters.
		/// </value>
		public int Characters
		{
			get
			{
				int count = 0;
				foreach (TextLine line in Lines)
				{
					count += line.Text.Length;
				}

				return count;
			}
		}

		/// <summary>
		/// Gets the rectangle.
		/// </summary>
		/// <value>
		/// The rectangle.
		/// </value>
		public XRect Rect
		{
			get
			{
				XRect rect = new XRect();

				foreach (TextLine line in Lines)
				{
					rect.Union(line.Rect);
				}

				return rect;
			}
		}

		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <value>
		/// The text.
		/// </value>
		public string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				foreach (TextLine line in Lines)
				{
					sb.AppendLine(line.Text);
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Gets the font family.
		/// </summary>
		/// <value>
		/// The font family.
		/// </value>
		public string FontFamily
		{
			get
			{
				Dictionary<string, int> stats = new Dictionary<string, int>();

				foreach (TextLine line in Lines)
				{
					int count = 0;
					stats.TryGetValue(line.FontFamily, out count);
					stats[line.FontFamily] = count + 1;
				}

				int cMax = -1;
				string fMax = string.Empty;

				foreach (KeyValuePair<string, int> pair in stats)
				{
					if (pair.Value > cMax)
					{
						fMax = pair.Key;
						cMax = pair.Value;
					}
				}

				return fMax;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [font italic].
		/// </summary>
		/// <value>
		///   <c>true</c> if [font italic]; otherwise, <c>false</c>.
		/// </value>
		public bool FontItalic
		{
			get
			{
				int c1 = 0;
				int c2 = 0;

				foreach (TextLine line in Lines)
				{
					if (line.FontItalic)
					{
						++c2;
					}
					else
					{
						++c1;
					}
				}

				// A tie, and an empty paragraph, both count as not italic.
				return c2 > c1;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [font oblique].
		/// </summary>
		/// <value>
		///   <c>true</c> if [font oblique]; otherwise, <c>false</c>.
		/// </value>
		public bool FontOblique
		{
			get
			{
				int c1 = 0;
				int c2 = 0;

				foreach (TextLine line in Lines)
				{
					if (line.FontOblique)
					{
						++c2;
					}
					else
					{
						++c1;
					}
				}

				return c2 > c1;
			}
		}

		/// <summary>
		/// Gets the font weight.
		/// </summary>
		/// <value>
		/// The font weight.
		/// </value>
		public int FontWeight
		{
			get
			{
				SortedDictionary<int, int> stats = new SortedDictionary<int, int>();

				foreach (TextLine line in Lines)
				{
					int count = 0;
					stats.TryGetValue(line.FontWeight, out count);
					stats[line.FontWeight] = count + 1;
				}

				int cMax = -1;
				// With no lines this default of 400 is returned. The dictionary is sorted, so on a
				// tie the lowest weight wins.
				int fMax = 400;

				foreach (KeyValuePair<int, int> pair in stats)
				{
					if (pair.Value > cMax)
					{
						fMax = pair.Key;
						cMax = pair.Value;
					}
				}

				return fMax;
			}
		}

		/// <summary>
		/// Gets the font size.
		/// </summary>
		/// <value>
		/// The font size.
		/// </value>
		public double FontSize
		{
			get
			{
				Dictionary<double, int> stats = new Dictionary<double, int>();

				foreach (TextLine line in Lines)
				{
					int count = 0;
					stats.TryGetValue(line.FontSize, out count);
					stats[line.FontSize] = count + 1;
				}

				int cMax = -1;
				double fMax = 0.0;

				foreach (KeyValuePair<double, int> pair in stats)
				{
					if (pair.Value > cMax)
					{
						fMax = pair.Key;
						cMax = pair.Value;
					}
				}

				return fMax;
			}
		}

		/// <summary>
		/// Gets the font color.
		/// </summary>
		/// <value>
		/// The font color.
		/// </value>
		public string FontColor
		{
			get
			{
				Dictionary<string, int> stats = new Dictionary<string, int>();

				foreach (TextLine line in Lines)
				{
					int count = 0;
					stats.TryGetValue(line.FontColor, out count);
					stats[line.FontColor] = count + 1;
				}

				int cMax = -1;
				string fMax = string.Empty;

				foreach (KeyValuePair<string, int> pair in stats)
				{
					if (pair.Value > cMax)
					{
						fMax = pair.Key;
						cMax = pair.Value;
					}
				}

				return fMax;
			}
		}

		/// <summary>
		/// Gets the text CSS.
		/// </summary>
		/// <returns></returns>
		public string GetTextCSS()
		{
			// The style is cached on first use; changing Lines afterwards does not refresh it
			// unless FontStyle is set back to null.
			if (FontStyle != null)
			{
				return FontStyle;
			}

			if (Lines.Count == 0)
			{
				return string.Empty;
			}
			
			StringBuilder sb = new StringBuilder();

			TagUtils.CssMakeFontSizeStyle(sb, this.FontSize);
			TagUtils.CssMakeFontFamilyStyle(sb, this.FontFamily);
			TagUtils.CssMakeFontStyleStyle(sb, this.FontItalic, this.FontOblique, false);
			TagUtils.CssMakeFontWeightStyle(sb, this.FontWeight, false);

			if (Lines.Count > 1)
			{
				// Line height is written only when there are two or more lines and the rounded
				// spacing is positive, e.g. 13.6 becomes line-height:14pt.
				int ls = (int)Math.Round(LineSpacing);
				
				if (ls > 0)
				{
					sb.Append("line-height:");
					sb.Append(ls.ToString());
					sb.Append("pt;");
				}
			}

			TagUtils.CssMakeColorStyle(sb, this.FontColor, false);

			FontStyle = sb.ToString();
			
			return FontStyle;
		}

		/// <summary>
		/// Lines are of the same paragraph.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <param name="c">The c.</param>
		/// <returns></returns>
		private bool TextLinesAreParagraph(TextLine a, TextLine b, double c)
		{
			if (b.PageID != a.PageID)
			{
				return false;
			}

			if (b.FontFamily != a.FontFamily)
			{
				return false;
			}

			if (!TextsEqual(b.FontSize, a.FontSize, TagUtils.ArbitraryFontSizeLeniency))
			{
				return false;
			}

			// In top-down reading order the candidate line must not sit above the previous one.
			if (TagUtils.ReadingDirectionTopDown && a.Rect.Bottom > b.Rect.Bottom)
			{
				return false;
			}

			if (Lines.Count > 1)
			{
				// From the third line on, the gap between bottoms must match the stored spacing to
				// within a relative tolerance c.
				if (!TextLinesAreLineSpaced(b.Rect.Bottom - a.Rect.Bottom, this.LineSpacing, c))
				{
					return false;
				}
			}

			// Overlap is a fraction of the narrower line's width; a negative value means the lines
			// share no horizontal span.
			if (TextLinesHorizontalOverlap(b, a) < 0.0)
			{
				return false;
			}

			if (b.Rotation != a.Rotation)
			{
				return false;
			}

			// With one line there is no established alignment, so any shared edge or centre is
			// enough. After that the pair must share the alignment the paragraph already has,
			// worked out without justify.
			if (Lines.Count == 1)
			{
				HashSet<TagUtils.TextAlign> set = TextLinesAlignments(b, a);
				
				if (set.Count == 0)
				{
					return false;
				}
			}
			else
			{
				TagUtils.TextAlign align = GetTextAlign(false);

				HashSet<TagUtils.TextAlign> set = TextLinesAlignments(b, a);					
				
				if (!set.Contains(align))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Texts the lines horizontal overlap.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns></returns>
		private static double TextLinesHorizontalOverlap(TextLine a, TextLine b)
		{
			double f1 = Math.Min(a.Rect.Width, b.Rect.Width);
			double f2 = Math.Max(a.Rect.Left, b.Rect.Left);
			// Example: lines spanning 0 to 100 and 50 to 250 overlap by 50 over a narrower width
			// of 100, giving 0.5. A zero-width line makes this divide by zero.
			double lap = ((Math.Min(a.Rect.Right, b.Rect.Right)) - f2) / f1;
			return lap;
		}

		/// <summary>
		/// Texts the lines are line spaced.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <param name="c">The c.</param>
		/// <returns></returns>
		private static bool TextLinesAreLineSpaced(double a, double b, double c)
		{
			// A zero gap or zero spacing matches only when both are exactly zero, which also
			// avoids dividing by zero.
			if (a == 0.0 || b == 0.0)
			{
				return a == b;
			}

			// Relative difference; for example a gap of 11 against a spacing of 12 gives about
			// 0.083, which is then compared with c.
			double lp = 1 - (a / b);
			return Math.Abs(lp) < c;
		}

		/// <summary>
		/// Texts the equal.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <param name="c">The c.</param>
		/// <returns></returns>
		private static bool TextsEqual(double a, double b, double c)
		{
			return Math.Abs(a - b) < c;
		}

		/// <summary>
		/// Texts the lines equal line spacing.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns></returns>
		private static double TextLinesEqualLineSpacing(TextLine a, TextLine b)
		{
			// The value is positive when a sits higher than b in bottom-up coordinates.
			return a.Rect.Bottom - b.Rect.Bottom;
		}

		/// <summary>
		/// Gets the type of the text align.
		/// </summary>
		/// <param name="includeJustify">if set to <c>true</c> [include justify].</param>
		/// <returns></returns>
		public TagUtils.TextAlign GetTextAlign(bool includeJustify)
		{
			XRect rect = this.Rect;

			bool resultLeft = true;
			bool resultRight = true;
			bool resultCenter = true;

			double leniency;

			bool shouldJustify = false;

			// The last line is skipped because it is usually short and would break the left and
			// right edge tests.
			for (int i = 0; i < Lines.Count - 1; ++i)
			{
				TextLine line = Lines[i];

				// The tolerance scales with each line's font size, so larger text allows more
				// drift.
				leniency = TagUtils.ArbitraryTextAlignmentLeniency * line.FontSize;

				double ld = Math.Abs(line.Rect.Left - rect.Left);
				double rd = Math.Abs(line.Rect.Right - rect.Right);

				double lcl = (line.Rect.Left + line.Rect.Width / 2.0);
				double lcp = (rect.Left + rect.Width / 2.0);
				double lcd = Math.Abs(lcl - lcp);

				resultLeft = resultLeft && ld < leniency;
				resultRight = resultRight && rd < leniency;
				resultCenter = resultCenter && lcd < leniency;

				// Justify needs every line but the last to touch both edges of the paragraph's
				// bounds. This value holds only after the loop reaches its final pass.
				shouldJustify = i == Lines.Count - 2 && resultLeft && resultRight;
			}

			if (shouldJustify && includeJustify && Lines.Count > 1)
			{
				return TagUtils.TextAlign.Justify;
			}
			// When several alignments fit, the order of preference is left, then right, then
			// centre. A single-line paragraph never enters the loop and so counts as left.
			if (resultLeft)
			{
				return TagUtils.TextAlign.Left;
			}
			else if (resultRight)
			{
				return TagUtils.TextAlign.Right;
			}
			else if (resultCenter)
			{
				return TagUtils.TextAlign.Center;
			}
			
			return TagUtils.TextAlign.Left;
		}

		/// <summary>
		/// Texts the lines alignments.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns></returns>
		private static HashSet<TagUtils.TextAlign> TextLinesAlignments(TextLine a, TextLine b)
		{
			HashSet<TagUtils.TextAlign> set = new HashSet<TagUtils.TextAlign>();

			// The tolerance uses a's font size only, so swapping the arguments can change the
			// result.
			double leniency = TagUtils.ArbitraryTextAlignmentLeniency * a.FontSize;

			double ld = Math.Abs(a.Rect.Left - b.Rect.Left);
			double rd = Math.Abs(a.Rect.Right - b.Rect.Right);

			double lcl = (a.Rect.Left + a.Rect.Width / 2.0);
			double lcp = (b.Rect.Left + b.Rect.Width / 2.0);
			double lcd = Math.Abs(lcl - lcp);

			bool resultLeft = ld < leniency;
			bool resultRight = rd < leniency;
			bool resultCenter = lcd < leniency;

			if (resultLeft)
			{
				set.Add(TagUtils.TextAlign.Left);
			}

			if (resultRight)
			{
				set.Add(TagUtils.TextAlign.Right);
			}

			if (resultCenter)
			{
				set.Add(TagUtils.TextAlign.Center);
			}

			return set;
		}
	}
}
