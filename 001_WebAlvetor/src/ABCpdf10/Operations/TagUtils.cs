/*
 * Shared helpers for turning extracted PDF text into tagged HTML-like output. They classify
 * whitespace, recognise list markers at the start of a line and map them to list tags, and resolve
 * a font name to a family, style and weight through a cache the caller owns. Other helpers append
 * CSS declarations and positioned outline divs to a caller's StringBuilder. The position writers
 * convert PDF coordinates, whose y axis grows upwards, to top-down pixel offsets by subtracting
 * from the page height.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf10.Atoms;

namespace WebAlvetor.ABCpdf10.Operations
{
	internal static class TagUtils
	{
		/// <summary>
		/// Lower-cased names become CSS text-align values in CssMakeTextAlignStyle; None writes
		/// nothing.
		/// </summary>
		internal enum TextAlign
		{
			None,
			Left,
			Right,
			Center,
			Justify,
		}

		/// <summary>
		/// Each value other than None maps to a style-* class in GetListTag; GetListSymbol chooses
		/// it from the text.
		/// </summary>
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
			UpperAlpha,
		}

		/// <summary>
		/// Public mutable static tuning thresholds; none is read by the methods of this class, and
		/// being static, any change applies to every user in the process.
		/// </summary>
		public static int ArbitraryMaxLinesInHeader = 4;
		public static int ArbitraryMaxLinesInTableHeader = 3; 
		public static int ArbitraryMaxLineSpacing = 5;
		public static double ArbitraryTextAlignmentLeniency = 2;
		public static double ArbitraryGroupAlignmentLeniency = 0.05;
		public static double ArbitraryFontSizeLeniency = 0.49;
		public static double ArbitraryTableOverlapMinimum = 0.1;
		public static int ArbitraryMinimumTableWidth = 2;
		public static int ArbitraryMinimumTableHeight = 3;
		public static int ArbitraryMinimumListItems = 2;

		public static double ArbitraryMinimumTabGroupOverlap = 0.7;

		public static int ArbitraryRepeatedContentMinimumRepeatedPages = 3;
		public static int ArbitraryRepeatedContentMaxPageSeparation = 2;
		public static double ArbitrarySignificantFontSizeFactor = 0.01;
		public static int ArbitraryMaxHeaderLevel = 6;

		public static double ArbitraryMaxSeparation = 1; //This is a theoretical maximum distance between blocks at the same spot

		//Usually CSS has ltr and ttb for reading direction default
		public static bool ReadingDirectionTopDown = true;
		public static bool ReadingDirectionLeftRight = true;

		/// <summary>
		/// Counts U+FFFD, the Unicode replacement character, as whitespace alongside
		/// Char.IsWhiteSpace, so undecodable glyphs are trimmed like spaces.
		/// </summary>
		public static bool IsWhiteSpace(char c)
		{
			return (Char.IsWhiteSpace(c) || c == '\uFFFD');
		}

		public static int CountWhiteSpaceAtStart(string text)
		{
			int count = 0;
			// Counts only the leading run; an empty string, or one that starts with a non-space,
			// gives 0.
			for (int p = 0; p < text.Length; p++)
			{
				if (!IsWhiteSpace(text[p])) break;
				count += 1;
			}
			return count;
		}

		public static int CountWhiteSpaceAtEnd(string text, int minimum)
		{
			int count = 0;
			// Scans backwards but never below index minimum, so the result is at most Length -
			// minimum; e.g. "ab  " gives 2 with minimum 0 and 1 with minimum 3.
			for (int p = text.Length - 1; p >= minimum; p--)
			{
				if (!IsWhiteSpace(text[p])) break;
				count += 1;
			}
			return count;
		}

		public static XRect RotateRect(XRect rect, int angle)
		{
			// The C# remainder keeps the sign, so 450 becomes 90 and -450 becomes -90; any angle
			// that is not a multiple of 90 reaches the throw.
			int angle2 = angle % 360;

			switch (angle2)
			{
				case 0: { return rect; }
				// Each case permutes the four sides; 90 and -270 give the same result, as do 270
				// and -90, and 180 and -180.
				case 90: { return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right); }
				case 180: { return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom); }
				case 270: { return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left); }
				case -90: { return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left); }
				case -180: { return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom); }
				case -270: { return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right); }
			}

			throw new ArgumentException("$ErrNotPosNegNinetyDegrees");
		}

		public static string GetListTag(ListType marker, bool open)
		{
			// Every list type, ordered ones included, opens a ul element whose class names the
			// marker style, and all close with the same end tag; None yields an empty string both
			// ways.
			switch (marker)
			{
				case ListType.Disc:       return (!open) ? "</ul>" : "<ul class=\"style-disc\">";
				case ListType.Square:     return (!open) ? "</ul>" : "<ul class=\"style-square\">";
				case ListType.Circle:     return (!open) ? "</ul>" : "<ul class=\"style-circle\">";
				case ListType.Decimal:    return (!open) ? "</ul>" : "<ul class=\"style-decimal\">";
				case ListType.LowerRoman: return (!open) ? "</ul>" : "<ul class=\"style-lower-roman\">";
				case ListType.UpperRoman: return (!open) ? "</ul>" : "<ul class=\"style-upper-roman\">";
				case ListType.LowerAlpha: return (!open) ? "</ul>" : "<ul class=\"style-lower-alpha\">";
				case ListType.UpperAlpha: return (!open) ? "</ul>" : "<ul class=\"style-upper-alpha\">";
				default: return string.Empty;
			}
		}

		/// <summary>
		/// Only reports whether the text starts with a recognised list marker, discarding symbol
		/// and type; with trim set, leading whitespace is skipped first.
		/// </summary>
		public static bool GetListSymbol(string text, bool trim)
		{
			ListType type = ListType.None;
			string symbol = null;
			int preSpace = (trim) ? CountWhiteSpaceAtStart(text) : 0;
			if (preSpace > 0) text = text.Substring(preSpace);
			return GetListSymbol(text, ref symbol, ref type);
		}

		/// <summary>
		/// A marker counts only if it is the whole text or is followed by whitespace, so "a. Item"
		/// matches while "a.b" and "12.5" do not; on failure symbol and marker are left untouched.
		/// </summary>
		public static bool GetListSymbol(string text, ref string symbol, ref ListType marker)
		{
			bool isSymbol = false;
			ListType type = ListType.None;
			string origSymbol = GetListSymbol(text, ref type);

			if (origSymbol != null && origSymbol.Length <= text.Length) //Guard, no way
			{
				if ((origSymbol.Length == text.Length || char.IsWhiteSpace(text[origSymbol.Length])))
				{
					symbol = origSymbol;
					marker = type;
					isSymbol = true;
				}
			}

			return isSymbol;
		}

		public static string GetListSymbol(string text, ref ListType marker)
		{
			// Checks run in a fixed order (bullets, Roman numerals, single letters, one or two
			// digits) and the first match wins; marker is written only when a symbol is returned.
			if (text == null || text.Length == 0) return null;
			// Any single character from '•' through '…', or in the Unicode Dingbats block U+2700
			// to U+27BF, is a disc bullet and is returned alone.
			if (text[0] >= '•' && text[0] <= '…')
			{
				marker = ListType.Disc;
				return new String(text[0], 1);
			}
			else if (text[0] >= '\u2700' && text[0] <= '\u27BF')
			{
				marker = ListType.Disc;
				return new String(text[0], 1);
			}

			//Following are simplistic from Roman forward ...
			if (text.Length > 3)
			{
				// Looks at no more than the first five characters and needs at least two of i, v,
				// x (or I, V, X) before a '.', so "iv. Intro" gives LowerRoman "iv.", while "i.
				// Intro" falls through to LowerAlpha "i.".
				int end = Math.Min(text.Length, 6);

				for (int i = 0; i < end - 1; i++)
				{
					if (text[i] != 'i' && text[i] != 'v' && text[i] != 'x')
					{
						if (i > 1 && text[i] == '.')
						{
							marker = ListType.LowerRoman;
							return text.Substring(0, (i + 1));
						}
						break;
					}
				}

				for (int i = 0; i < end - 1; i++)
				{
					if (text[i] != 'I' && text[i] != 'V' && text[i] != 'X')
					{
						if (i > 1 && text[i] == '.')
						{
							marker = ListType.UpperRoman;
							return text.Substring(0, (i + 1));
						}
						break;
					}
				}
			}

			// A single letter or digit followed by '.' or ')' needs at least three characters of
			// text; "b) x" gives LowerAlpha "b)".
			if (text.Length > 2)
			{
				if (Char.IsLetter(text[0]) && Char.IsLower(text[0])) //Lower alpha
				{
					if (text[1] == '.' || text[1] == ')')
					{
						marker = ListType.LowerAlpha;
						return text.Substring(0, 2);
					}
				}

				if (Char.IsLetter(text[0]) && Char.IsUpper(text[0])) //Upper alpha
				{
					if (text[1] == '.' || text[1] == ')')
					{
						marker = ListType.UpperAlpha;
						return text.Substring(0, 2);
					}
				}

				if (Char.IsNumber(text[0]))
				{
					if (text[1] == '.' || text[1] == ')')
					{
						marker = ListType.Decimal;
						return text.Substring(0, 2);
					}
				}

				//Two digits
				if (text.Length < 2) return null;
				// Two digits then '.' or ')' are Decimal, e.g. "12) Total" gives "12)";
				// three-digit numbers are not recognised.
				if (Char.IsNumber(text[0]) && Char.IsNumber(text[1]))
				{
					if (text[2] == '.' || text[2] == ')')
					{
						marker = ListType.Decimal;
						return text.Substring(0, 3);
					}
				}
			}

			return null;
		}
		/// <summary>
		/// On a cache miss the name is searched with XFont.FindByName and the result is stored, an
		/// empty one included, so later calls for the same name skip the search.
		/// </summary>
		public static void GetFontFamilyAndStyle(Dictionary<string, XFont[]> fontCache, string fontName, out string fontFamily, out bool italic, out bool oblique, out int weight)
		{
			fontFamily = fontName;
			italic = oblique = false;
			// Defaults used when nothing better is found: the name itself as family, upright,
			// weight 400.
			weight = 400;

			XFont[] faces = null;
			if (!fontCache.TryGetValue(fontName, out faces))
			{
				faces = XFont.FindByName(fontName);
				fontCache[fontName] = faces;
			}

			// When faces are found, the first one supplies family, italic and weight; oblique is
			// never set on this path.
			if (faces.Length > 0)
			{
				fontFamily = faces[0].FamilyName;
				if (faces[0].Italic) italic = true;
				weight = faces[0].Weight;
			}
			else if (fontName != null)
			{
				/*
					weight
						300 - light
						400 - regular or normal / default
						600 - demi-bold
						700 - bold
				*/

				//Need some stabs to guess faces, since we don't have ok access to them here - basing this on web behavior
				// Old-Standard-TT
				// OldStandard-Italic

				int dash = fontName.LastIndexOf('-');
				// Otherwise the name is split at its last dash: "OldStandard-BoldItalic" gives
				// family "OldStandard" and style "-BoldItalic", hence italic and weight 700; with
				// no dash, or a dash only at index 0, the whole name stays the family.
				string style = dash > 0 ? fontName.Substring(dash) : string.Empty; //-Medium-
				string family = dash > 0 ? fontName.Substring(0, dash) : fontName;

				fontFamily = family;

				if (style.Contains("Italic")) italic = true;
				if (style.Contains("Oblique")) oblique = true;

				// Later matches override earlier ones, so "DemiBold" ends at 600 and a style
				// naming both Bold and Light ends at 300.
				if (style.Contains("Bold")) weight = 700; //This order important
				if (style.Contains("Demi")) weight = 600;
				if (style.Contains("Light")) weight = 300;
			}
		}

		public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints)
		{
			// E.g. 10.5 appends "font-size:10.5pt;".
			sb.Append("font-size:");
			// Uses the invariant culture, so the CSS always gets a dot decimal separator.
			sb.Append(fontSizePoints.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append("pt;");
		}

		/// <summary>
		/// The comparison with black uses the string read back from XColor after its colour space
		/// is set to DeviceRGB, not the input string.
		/// </summary>
		public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force)
		{
			XColor color = new XColor();
			color.String = pdfColor;
			color.ColorSpace = ColorOperatorType.DeviceRGB;
			// Black is the default and is omitted unless forced. Spaces become commas inside rgb(),
			// so "255 0 0" is written as color:rgb(255,0,0).
			if (color.String != "0 0 0" || force)
			{
				sb.Append("color:rgb(");
				sb.Append(color.String.Replace(' ', ','));
				sb.Append(");");
			}
		}

		public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force)
		{
			// Writes only the bare keyword and a trailing space, with no property name; when no
			// flag is set it appends nothing.
			if (italic) sb.Append("italic");
			else if (oblique) sb.Append("oblique");
			else if (force) sb.Append("normal");
			if (italic || oblique || force) sb.Append(' ');
		}

		public static void CssMakeFontFamilyStyle(StringBuilder sb, string family)
		{
			sb.Append("font-family:");
			sb.Append(family);
			sb.Append(";");
		}

		public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force)
		{
			// Weight 400 is treated as the default and omitted unless forced; 700 appends
			// "font-weight:700;".
			if ((weight != 400) || force)
			{
				sb.Append("font-weight:");
				sb.Append(weight);
				sb.Append(";");
			}
		}

		public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force)
		{
			// None never writes and Left is omitted unless forced; other values use their
			// lower-cased name, e.g. Center gives "text-align:center;".
			if (align != TextAlign.None && (align != TextAlign.Left || force))
			{
				sb.Append("text-align:");
				sb.Append(align.ToString().ToLower());
				sb.Append(";");
			}
		}

		public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation)
		{
			string rotationStyle = string.Empty;
			// Only 90, 180 and 270 add a rotate transform; any other value, negatives included,
			// adds none.
			switch (rotation)
			{
				case 90: { rotationStyle = "transform: rotate(90deg);"; break; }
				case 180: { rotationStyle = "transform: rotate(180deg);"; break; }
				case 270: { rotationStyle = "transform: rotate(270deg);"; break; }
			}

			// top is measured from the page top: with pageHeight 792 and rect.Top 700 it is 92px;
			// the int casts truncate toward zero.
			sb.Append(string.Format("left:{0}px;top:{1}px;{2}", (int)rect.Left, (int)(pageHeight - rect.Top), rotationStyle));
		}

		public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation)
		{
			string rotationStyle = string.Empty;
			switch (rotation)
			{
				case 90: { rotationStyle = "transform: rotate(90deg);"; break; }
				case 180: { rotationStyle = "transform: rotate(180deg);"; break; }
				case 270: { rotationStyle = "transform: rotate(270deg);"; break; }
			}

			// Width and height are truncated to whole pixels the same way as left and top.
			sb.Append(string.Format("left:{0}px;top:{1}px;width:{2}px;height:{3}px;{4}", (int)rect.Left, (int)(pageHeight - rect.Top), (int)rect.Width, (int)rect.Height, rotationStyle));
		}

		/// <summary>
		/// Children are emitted first, so descendants' divs precede their ancestors' in the output;
		/// each child that has a paragraph adds its ParaID to this block's class name.
		/// </summary>
		public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth)
		{
			List<int> childList = new List<int>();
			if (block.Kids != null) foreach (TextBlock child in block.Kids)
			{
				MakeHtmlOutlines(sb, child, pageHeight, depth + 1, maxDepth);
				if (child.Para != null) childList.Add(child.Para.ParaID);
			}

			string[] colors = AC.kContentOutlineColors.Split(',');
			// The colour class cycles through the comma-separated list by depth.
			string color = colors[depth % colors.Length];

			// Paragraph beats column beats plain block, followed by BlockID, an underscore and
			// dot-joined child paragraph ids, e.g. "paraOutline 7_3.4 ".
			string className = 
			(
				((block.Para != null) ? "paraOutline " : ((block.IsColumn) ? "columnOutline " : "blockOutline ")) + block.BlockID + '_' +
				string.Join(".", childList) + " "
			);
			// The embedded style element holds an empty rule on the colour and class-name
			// selectors; the doubled braces are string.Format escapes.
			string style = string.Format("<style type=\"text/css\">.{0}.{1} {{}}</style>", color, className);

			System.Drawing.Rectangle inflateRect = new System.Drawing.Rectangle((int)block.Rect.Left, (int)(pageHeight - block.Rect.Top), (int)(block.Rect.Width), (int)(block.Rect.Height));
			// Inflate grows every side, so shallower blocks get wider margins: with maxDepth 3,
			// depth 0 adds 4px per side (width +8) and depth 3 adds 1px.
			inflateRect.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
			// The div's classes are the colour name and the literal 1; className appears only
			// inside the style element.
			sb.AppendLine(string.Format("<div class=\"{4} {5}\" style=\"position:absolute;left:{0}px;top:{1}px;width:{2}px;height:{3}px;\">{6}</div>", (int)inflateRect.Left, (int)inflateRect.Top, (int)inflateRect.Width, (int)inflateRect.Height, color, 1, style));
		}
		
		public static bool IsFormXObject(Doc doc, int id)
		{
			// True only when the object stored at id in the document's ObjectSoup is a
			// FormXObject.
			return doc.ObjectSoup[id] is FormXObject;
		}
	}
}
