using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Collection of utility methods and constants merely to make code more readable
	/// and compact.
	/// </summary>
	static class TagUtils
	{
		internal enum ListType
		{
			None,
			Disc,
			Square,
			Circle,
			Decimal,
			LowerRoman,
			UpperRoman,
			LowerAlpha,
			UpperAlpha
		}
		internal enum TextAlign
		{
			None,
			Left,
			Right,
			Center,
			Justify
		}

		public static int ArbitraryMaxLinesInHeader = 4;
		public static int ArbitraryMaxLinesInTableHeader = 3;
		public static int ArbitraryMaxLineSpacing = 5;
		public static double ArbitraryTextAlignmentLeniency = 2;
		public static double ArbitraryGroupAlignmentLeniency = 0.05;
		public static double ArbitraryFontSizeLeniency = 0.49;   // Font sizes within this range are considered the same
		public static double ArbitraryTableOverlapMinimum = 0.1; // Don't join unless there's a certain amount of interaction
		public static int ArbitraryMinimumTableWidth = 2;
		public static int ArbitraryMinimumTableHeight = 3;
		public static int ArbitraryMinimumListItems = 2;
		public static double ArbitraryMinimumTabGroupOverlap = 0.70;
		//Number of repetitions before content is considered to be a "repetitive header/footer"
		public static int ArbitraryRepeatedContentMinimumRepeatedPages = 3;
		//Maximum number of pages between repetitions, before text is considered to repeat.
		public static int ArbitraryRepeatedContentMaxPageSeparation = 2;
		//font sizes will be considered different if the size change exceeds this factor (compared to the mean font size on the page).
		public static double ArbitrarySignificantFontSizeFactor = 0.01;
		public static int ArbitraryMaxHeaderLevel = 6;
		public static double ArbitraryMaxSeparation = 1;
		public static bool ReadingDirectionTopDown = true;  // top down(true)
		public static bool ReadingDirectionLeftRight = true; // left right(true)


		//---------------------------------------------------------------------
		#region Strings -----------------------------------------------------------

		public static bool IsWhiteSpace(char c)
		{
			// U+FFFD, the replacement character, counts as whitespace so that glyphs that could
			// not be mapped to text do not block trimming or marker detection.
			return Char.IsWhiteSpace(c) || c == '\uFFFD';
		}
		public static int CountWhiteSpaceAtStart(string text)
		{
			int result = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (!IsWhiteSpace(text[i])) break;
				result++;
			}
			return result;
		}
		public static int CountWhiteSpaceAtEnd(string text, int minimum)
		{
			int result = 0;
			// Stops at index minimum, so the scan never runs back into the leading whitespace
			// already counted by CountWhiteSpaceAtStart; a minimum of 0 scans the whole string.
			for (int i = text.Length - 1; i >= minimum; i--)
			{
				if (!IsWhiteSpace(text[i])) break;
				result++;
			}
			return result;
		}
		#endregion

		//---------------------------------------------------------------------
		#region Rectangles --------------------------------------------------------

		public static XRect RotateRect(XRect rect, int angle)
		{
			// C# keeps the sign of the dividend, so 450 becomes 90 and -450 becomes -90; any angle
			// that is not a multiple of 90 throws.
			switch (angle % 360)
			{
				case 0: return rect;
				case 90:
				// A quarter turn moves each side into the next slot, so the rectangle's Top
				// becomes the new Left, and so on round the four sides.
				case -270: return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
				case 180:
				case -180: return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
				case 270:
				case -90: return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
				default: throw new ArgumentException("Unexpected rotation value.");
			}
		}
		#endregion
		//---------------------------------------------------------------------
		#region List utilities
		public static string GetListTag(ListType marker, bool open)
		{
			switch (marker)
			{
				case ListType.Disc: return open ? TagNames.UnListItemOpen : TagNames.UnListItemClose;
				case ListType.Square: return open ? TagNames.UnListItemOpen : TagNames.UnListItemClose;
				case ListType.Circle: return open ? TagNames.UnListItemOpen : TagNames.UnListItemClose;
				case ListType.Decimal: return open ? TagNames.OrListItemOpen : TagNames.OrListItemClose;
				case ListType.LowerRoman: return open ? TagNames.OrListItemOpen : TagNames.OrListItemClose;
				case ListType.UpperRoman: return open ? TagNames.OrListItemOpen : TagNames.OrListItemClose;
				case ListType.LowerAlpha: return open ? TagNames.OrListItemOpen : TagNames.OrListItemClose;
				case ListType.UpperAlpha: return open ? TagNames.OrListItemOpen : TagNames.OrListItemClose;
			}
			// ListType.None and any unlisted value give an empty tag, not null, so callers can
			// append the result without a check.
			return string.Empty;
		}
		public static bool GetListSymbol(string text, bool trim)
		{
			ListType marker = ListType.None;
			string symbol = null;
			// When trim is false, leading whitespace stays and makes every marker test below fail,
			// because each test looks at text[0].
			int s = trim ? CountWhiteSpaceAtStart(text) : 0;
			if (s > 0) text = text.Substring(s);
			return GetListSymbol(text, ref symbol, ref marker);
		}
		public static bool GetListSymbol(string text, ref string symbol, ref ListType marker)
		{
			bool result = false;
			ListType found = ListType.None;
			string f = GetListSymbol(text, ref found);
			if (f != null && text.Length >= f.Length)
			{
				// A marker only counts when it is the whole text or is followed by whitespace, so
				// "A.B" or "1.5" are not taken as list items.
				if (text.Length == f.Length || Char.IsWhiteSpace(text[f.Length]))
				{
					symbol = f;
					marker = found;
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// Examines text to see if it basically contains a list symbol.
		/// If there isn't one, null is returned.
		/// </summary>
		/// <param name="text">text</param>
		/// <returns>symbol string</returns>
		public static string GetListSymbol(string text, ref ListType marker)
		{
			if (text == null || text.Length == 0) return null; // Don't need to test
			// Bullets are easy to spot ...

			if (text[0] >= 0x2022 && text[0] <= 0x2026) { marker = ListType.Disc; return new string(text[0], 1); }
			// Characters from U+2700 to U+27BF are all reported as Disc, whatever their actual
			// shape.
			if (text[0] >= 0x2700 && text[0] <= 0x27bf) { marker = ListType.Disc; return new string(text[0], 1); }

			// Look for Roman numerals. Ambiguous with alpha (i, v, x, are all alpha) but so's life ...

			if (text.Length > 3)
			{
				// It's either in the first few characters ...
				int end = Math.Min(text.Length, 4 + 2);

				// The loop looks at no more than the first five characters, so a Roman marker can
				// have at most four letters before its '.'. With i > 1 below, it needs at least
				// two, so "ii." matches but a single "i." falls through to the alpha test as
				// LowerAlpha.
				for (int i = 0; i < end - 1; i++)
				{
					if (text[i] != 'i' && text[i] != 'v' && text[i] != 'x')
					{
						// We don't have a match. Check for the end marker ...
						if (i > 1 && text[i] == '.')
						{
							// Found one ...
							marker = ListType.LowerRoman;
							return text.Substring(0, i);
						}
						else
						{
							// No joy ...
							break;
						}
					}
				}
				for (int i = 0; i < end - 1; i++)
				{
					if (text[i] != 'I' && text[i] != 'V' && text[i] != 'X')
					{
						// We don't have a match. Check for the end marker ...
						if (i > 1 && text[i] == '.')
						{
							// Found one ...
							marker = ListType.UpperRoman;
							return text.Substring(0, i);
						}
						else
						{
							// No joy ...
							break;
						}
					}
				}
			}
			// Look for something that will be a formal numbered list. What we don't want to do is
			// to match every sentence that starts with "A."  We're going to require some consistency
			// in caps and at least two in a row, but because of changing levels, we won't require
			// it to the end of the page. 

			if (text.Length > 2)
			{
				// Only one letter followed by '.' or ')' is accepted, e.g. "a)" gives "a)"; the
				// text must be longer than two characters, so "a." alone is not a marker.
				if (Char.IsLetter(text[0]) && Char.IsLower(text[0]))
				{
					if ((text[1] == '.' || text[1] == ')'))
					{
						marker = ListType.LowerAlpha;
						return text.Substring(0, 2);
					}
				}
				if (Char.IsLetter(text[0]) && Char.IsUpper(text[0]))
				{
					if ((text[1] == '.' || text[1] == ')'))
					{
						marker = ListType.UpperAlpha;
						return text.Substring(0, 2);
					}
				}
				if (Char.IsNumber(text[0]))
				{
					if ((text[1] == '.' || text[1] == ')'))
					{
						marker = ListType.Decimal;
						return text.Substring(0, 2);
					}
				}
				// Two digits cover markers such as "12."; this test runs after the one-digit test,
				// which already failed because text[1] is a digit. Three or more digits are not
				// recognized.
				if (Char.IsNumber(text[0]) && Char.IsNumber(text[1]))
				{
					if ((text[2] == '.' || text[2] == ')'))
					{
						marker = ListType.Decimal;
						return text.Substring(0, 3);
					}
				}
			}
			return null;
		}
		#endregion
		#region Fonts and CSS

		public static void GetFontFamilyAndStyle(Dictionary<string, XFont[]> fontCache, string fontName, out string fontFamily, out bool italic, out bool oblique, out int weight)
		{
			fontFamily = fontName;
			italic = oblique = false;
			weight = 400;
			XFont[] fonts = null;
			// Lookups are cached by name, including empty results, so a font that cannot be found
			// is searched only once. fontName must not be null here because it is used as a
			// dictionary key, even though the fallback below checks for null.
			if (!fontCache.TryGetValue(fontName, out fonts))
			{
				fonts = XFont.FindByName(fontName);
				fontCache[fontName] = fonts;
			}
			if (fonts.Length > 0)
			{
				fontFamily = fonts[0].FamilyName;
				if (fonts[0].Italic) italic = true;
				weight = fonts[0].Weight;
			}
			else
			{
				if (fontName != null)
				{
					//Split into base font name and style suffix
					int styleOffset = fontName.LastIndexOf('-');
					// Names such as "Arial-BoldItalic" split at the last '-' into the family
					// "Arial" and the style "-BoldItalic". A '-' at index 0 does not count as a
					// separator.
					string style = styleOffset > 0 ? fontName.Substring(styleOffset) : string.Empty;
					string baseFontName = styleOffset > 0 ? fontName.Substring(0, styleOffset) : fontName;
					fontFamily = baseFontName;
					if (style.Contains("Italic")) italic = true; //cancels oblique
					if (style.Contains("Oblique")) oblique = true;
					if (style.Contains("Bold")) weight = 700;
					// Later tests override earlier ones, so a suffix holding both "Bold" and
					// "Light" ends up with weight 300.
					if (style.Contains("Medium")) weight = 600;
					if (style.Contains("Light")) weight = 300;
				}
			}
		}
		public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints)
		{
			sb.Append("font-size: ");
			// The invariant culture keeps a dot as the decimal separator, as CSS requires.
			sb.Append(fontSizePoints.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append("pt; ");
		}
		public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force)
		{
			XColor color = new XColor();
			color.String = pdfColor;
			color.ColorSpace = ColorOperatorType.DeviceRGB;
			// After the switch to DeviceRGB, black is left out unless force is set, because black
			// is taken as the default text colour.
			if (color.String != "0,0,0" || force)
			{
				sb.Append("color: rgb(");
				sb.Append(color.String.Replace(' ', ','));
				sb.Append("); ");
			}
		}
		public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force)
		{
			if (italic) sb.Append("italic");
			else if (oblique) sb.Append("oblique");
			else if (force) sb.Append("normal");
			// Only the keyword and a trailing space are written, with no "font-style:" property
			// name, so the caller must supply the context around it.
			if (italic | oblique | force) sb.Append(' ');
		}
		public static void CssMakeFontFamilyStyle(StringBuilder sb, string family)
		{
			if (string.IsNullOrWhiteSpace(family)) return;
			sb.Append("font-family: ");
			sb.Append(family);
			sb.Append("; ");
		}
		public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force)
		{
			if (weight != 400 || force)
			{
				sb.Append("font-weight: ");
				sb.Append(weight);
				sb.Append("; ");
			}
		}
		public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force)
		{
			// Left alignment is left out as the default unless force is set; None is never
			// written, even when forced.
			if (align != TextAlign.None && (align != TextAlign.Left || force))
			{
				sb.Append("text-align: ");
				sb.Append(align.ToString().ToLower());
				sb.Append("; ");
			}
		}
		public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation)
		{
			string xform = string.Empty;
			switch (rotation)
			{
				case 90: xform = " rotate(90deg)"; break;
				case 180: xform = " rotate(180deg)"; break;
				case 270: xform = " rotate(270deg)"; break;
			}
			// PDF y runs upward, so subtracting Top from pageHeight gives a CSS top measured
			// downward. Values are truncated, not rounded. Any rotation other than 90, 180 or 270
			// adds no transform.
			sb.Append(string.Format("left:{0}px; top:{1}px;{2}", (int)rect.Left, (int)(pageHeight - rect.Top), xform));
		}
		public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation)
		{
			string xform = string.Empty;
			switch (rotation)
			{
				case 90: xform = " rotate(90deg)"; break;
				case 180: xform = " rotate(180deg)"; break;
				case 270: xform = " rotate(270deg)"; break;
			}
			sb.Append(string.Format("left: {0}px; top: {1}px; width: {2}px; height: {3}px;{4}", (int)rect.Left, (int)(pageHeight - rect.Top), (int)rect.Width, (int)rect.Height, xform));
		}
		#endregion

		//---------------------------------------------------------------------
		#region Parse utils -------------------------------------------------------
		public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth)
		{
			List<int> kids = new List<int>();
			if (block.Kids != null)
			{
				foreach (TextBlock kid in block.Kids)
				{
					// Children are written first, so their outlines come before the parent's in
					// the HTML.
					MakeHtmlOutlines(sb, kid, pageHeight, depth + 1, maxDepth);
					if (kid.Para != null) kids.Add(kid.Para.ParaID);
				}
			}
			string[] colors = "red,green,blue,orange,purple,brown,gold,pink".Split(',');
			string color = colors[depth % colors.Length];
			// The tag records the block kind, its id and the ParaIDs of child paragraphs; children
			// without a Para are left out of that list.
			string extra = GlyphForSSE.RecID + "=" + (block.Para != null ? GlyphForSSE.RecIDParagraph : block.IsColumn ? GlyphForSSE.RecIDColumn : GlyphForSSE.RecIDTable) + ":" + block.BlockID + "/" + string.Join(",", kids) + "/";
			string safe = string.Format("translate({0},{1}){2}{3}{4}", color, extra, GlyphForSSE.SSE_SuffixToggle, GlyphForSSE.SSE_Suffix, GlyphForSSE.SSE_Suffix); // encodes a tag using SSE
			RectV rect = new RectV(block.Rect.Left, pageHeight - block.Rect.Top, block.Rect.Width, block.Rect.Height);
			// Outer blocks are grown more than inner ones, by maxDepth - depth + 1 on each side;
			// for example depth 0 with maxDepth 3 grows by 4, so nested borders do not overlap.
			rect.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
			sb.AppendLine(string.Format("<div style='position: absolute; left:{0}px; top: {1}px; width: {2}px; height: {3}px; border-color: {4}; border-width: {5}px; border-style: solid;' tag=\"{6}\"></div>", rect.X, rect.Y, rect.Width, rect.Height, color, 1, safe));
		}
		#endregion

		public static bool IsFormXObject(Doc doc, int id)
		{
			return doc.ObjectSoup[id] is FormXObject;
		}
	}
}
