/*
 * Shared helpers for turning extracted PDF text into HTML. They recognise list markers at the
 * start of a line and map them to ul/ol tags. They resolve a PDF font name to a CSS family, style
 * and weight, caching font lookups in a dictionary the caller owns, and they append CSS
 * declarations to a caller's StringBuilder. Rectangle helpers permute sides for quarter-turn
 * rotations and convert bottom-up PDF coordinates to top-down CSS offsets, and MakeHtmlOutlines
 * draws coloured outline divs for a block tree. The public static thresholds and reading-direction
 * flags are mutable and process-wide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf11.Operations {
	internal static class TagUtils {		

		internal enum ListType { None, Disc, Square, Circle, Decimal, LowerRoman, UpperRoman, LowerAlpha, UpperAlpha }
		internal enum TextAlign { None, Left, Right, Center, Justify };

		/// <summary>
		/// These thresholds are public mutable statics, so a change made by any caller applies to
		/// all later work in the process.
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
		public static double ArbitraryMaxSeparation = 1;

		public static bool ReadingDirectionTopDown = true;
		public static bool ReadingDirectionLeftRight = true;

		/// <summary>
		/// Treats U+FFFD, the replacement character, as white space too, so undecodable glyphs
		/// count as blanks in the counts below.
		/// </summary>
		public static bool IsWhiteSpace(char c) {
			return char.IsWhiteSpace(c) || c == 0xFFFD;
		}

		/// <summary>
		/// Counts leading blanks up to the first non-blank, so an empty string gives 0 and an
		/// all-blank string gives its full length.
		/// </summary>
		public static int CountWhiteSpaceAtStart(string text) {
			int res = 0;

			for (int i = 0; i < text.Length; i++)
				if (IsWhiteSpace(text[i]))
					res++;
				else
					break;

			return res;
		}

		/// <summary>
		/// Scans backwards and never looks below index minimum, so passing the leading count as
		/// minimum keeps an all-blank string from being counted twice; e.g. "ab  " with minimum 0
		/// gives 2.
		/// </summary>
		public static int CountWhiteSpaceAtEnd(string text, int minimum) {
			int res = 0;

			for (int i = text.Length - 1; i >= minimum; i--)
				if (IsWhiteSpace(text[i]))
					res++;
				else
					break;

			return res;
		}

		/// <summary>
		/// Permutes the four sides for a quarter-turn. C#'s % keeps the sign, so 450 becomes 90 and
		/// -90 stays -90, and each negative angle reuses the positive case it equals (-90 like
		/// 270). Any angle that is not a multiple of 90 throws ArgumentException.
		/// </summary>
		public static XRect RotateRect (XRect rect, int angle) {			

			int normalized = angle % 360;
			switch (normalized) {
				case 0: return rect;
				case 90: return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
				case 180: return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
				case 270: return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
				case -90: return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
				case -180: return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
				case -270: return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
				default: break;
			}

			throw new ArgumentException(nameof(angle));
		}

		/// <summary>
		/// Bullet styles map to ul and numbered or lettered styles to ol; None yields an empty
		/// string for both opening and closing.
		/// </summary>
		public static string GetListTag(ListType marker, bool open) {
			switch (marker) {
				case ListType.Disc: return open ? "<ul>" : "</ul>";
				case ListType.Square: return open ? "<ul style=list-style-type:square>" : "</ul>";
				case ListType.Circle: return open ? "<ul style=list-style-type:circle>" : "</ul>";
				case ListType.Decimal: return open ? "<ol style=list-style-type:decimal>" : "</ol>";
				case ListType.LowerRoman: return open ? "<ol style=list-style-type:lower-roman>" : "</ol>";
				case ListType.UpperRoman: return open ? "<ol style=list-style-type:upper-roman>" : "</ol>";
				case ListType.LowerAlpha: return open ? "<ol style=list-style-type:lower-alpha>" : "</ol>";
				case ListType.UpperAlpha: return open ? "<ol style=list-style-type:upper-alpha>" : "</ol>";
				default: return string.Empty;
			}
		}		

		/// <summary>
		/// With trim, leading blanks (including U+FFFD) are dropped first so an indented marker is
		/// still found; the symbol and marker found are discarded and only the yes/no result is
		/// returned.
		/// </summary>
		public static bool GetListSymbol(string text, bool trim) {
			ListType marker = ListType.None;
			string symbol = null;
			int whiteSpaceCount = trim ? CountWhiteSpaceAtStart(text) : 0;
			if (whiteSpaceCount > 0)
				text = text.Substring(whiteSpaceCount);

			return GetListSymbol(text, ref symbol, ref marker);
		}

		/// <summary>
		/// Accepts a marker only when it is the whole text or is followed by white space, so "a.b"
		/// yields "a." from the lookup below but returns false; symbol and marker are left
		/// untouched on failure.
		/// </summary>
		public static bool GetListSymbol(string text, ref string symbol, ref ListType marker) {
			bool result = false;

			ListType localMarker = ListType.None;
			string localSymbol = GetListSymbol(text, ref localMarker);
			if (localSymbol != null && localSymbol.Length <= text.Length)
				if (localSymbol.Length == text.Length || char.IsWhiteSpace(text[localSymbol.Length])) {
					symbol = localSymbol;
					marker = localMarker;
					result = true;
				}

			return result;
		}

		/// <summary>
		/// Checks in a fixed order and sets marker only on success: bullet code-point ranges, then
		/// roman numerals, then a single letter or digit followed by '.' or ')', then two digits
		/// followed by either; otherwise null.
		/// </summary>
		public static string GetListSymbol(string text, ref ListType marker) {

			if (text == null || text.Length == 0)
				return null;

			if (text[0] >= 0x2022 && text[0] <= 0x2026) {
                marker = ListType.Disc;
				return new String(text[0], 1);
			}

			// Dingbat range; any such character is treated as a disc bullet as well.
			if (text[0] >= 0x2700 && text[0] <= 0x27AF) {
                marker = ListType.Disc;
				return new String(text[0], 1);
			}

			// Roman markers need at least two of i, v, x before a '.' within the first five
			// characters, so "viii. item" returns "viii" without the dot, while "i. item" falls
			// through to the lower-alpha case and returns "i.".
			if (text.Length > 3) {
				int max = Math.Min(text.Length, 6);
				for (int i = 0; i < max - 1; i++) {
					if (text[i] != 'i' && text[i] != 'v' && text[i] != 'x') {
						if (i > 1 && text[i] == '.') {
                            marker = ListType.LowerRoman;
							return text.Substring(0, i);
						} else {
							break;
						}
					}
				}

				for (int i = 0; i < max - 1; i++) {
					if (text[i] != 'I' && text[i] != 'V' && text[i] != 'X') {
						if (i > 1 && text[i] == '.') {
                            marker = ListType.UpperRoman;
							return text.Substring(0, i);
						} else {
							break;
						}
					}
				}
			}

			// Single-character markers keep their '.' or ')' in the result, e.g. "b) text" gives
			// "b)" and "7. text" gives "7.".
			if (text.Length > 2) {
				if (char.IsLetter(text[0]) && char.IsLower(text[0])) {
					if (text[1] == '.' || text[1] == ')') {
                        marker = ListType.LowerAlpha;
                        return text.Substring(0, 2);
					}
				}
				if (char.IsLetter(text[0]) && char.IsUpper(text[0])) {
					if (text[1] == '.' || text[1] == ')') {
                        marker = ListType.UpperAlpha;
                        return text.Substring(0, 2);
					}
				}

				if (char.IsNumber(text[0])) {
					if (text[1] == '.' || text[1] == ')') {
                        marker = ListType.Decimal;
						return text.Substring(0, 2);
					}
				}

				// Two-digit numbers, e.g. "12. text" gives "12."; three or more digits are not
				// recognised, since text[2] must be '.' or ')'.
				if (char.IsNumber(text[0]) && char.IsNumber(text[1])) {
					if (text[2] == '.' || text[2] == ')') {
                        marker = ListType.Decimal;
						return text.Substring(0, 3);
					}
				}
			}

			return null;
		}

        /// <summary>
        /// Starts from defaults: family equals the name, upright, weight 400. Lookups go through
        /// fontCache, and whatever FindByName returns is cached, so an unknown name is searched
        /// only once. A found font's first match supplies family, italic and weight; otherwise the
        /// name is split at its last '-'.
        /// </summary>
        public static void GetFontFamilyAndStyle(Dictionary<string, XFont[]> fontCache, string fontName, out string fontFamily, out bool italic, out bool oblique, out int weight) {
			fontFamily = fontName;
			italic = oblique = false;
			weight = 400;

			XFont[] fonts = null;
			if (!fontCache.TryGetValue(fontName, out fonts)) {
				fonts = XFont.FindByName(fontName);
				fontCache[fontName] = fonts;
			}
			if (fonts.Length > 0) {
				fontFamily = fonts[0].FamilyName;
				if (fonts[0].Italic)
					italic = true;
				weight = fonts[0].Weight;
			} else if (fontName != null) {			
				// suffixIndex > 0 means a leading '-' is not treated as a separator. E.g.
				// "Arial-BoldItalic" gives family "Arial", italic true and weight 700.
				int suffixIndex = fontName.LastIndexOf('-');
				string suffix = suffixIndex > 0 ? fontName.Substring(suffixIndex) : string.Empty;
				string family = suffixIndex > 0 ? fontName.Substring(0, suffixIndex) : fontName;
				fontFamily = family;
				// nameof yields the lowercase words "italic" and "oblique", and the match ignores
				// case, so a suffix such as "-Italic" matches them.
				if (suffix.IndexOf(nameof(italic), StringComparison.OrdinalIgnoreCase) >= 0)
					italic = true;
				if (suffix.IndexOf(nameof(oblique), StringComparison.OrdinalIgnoreCase) >= 0)
					oblique = true;
				// These checks are case-sensitive and later ones win: "SemiBold" also contains
				// "Bold", so 700 is replaced by 600, and "Light" overrides both.
				if (suffix.Contains("Bold"))
					weight = 700;
				if (suffix.Contains("SemiBold"))
					weight = 600;
				if (suffix.Contains("Light"))
					weight = 300;

			}
		}

		public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints) {
			sb.Append(" font-size:");
			// The value is formatted with the invariant culture, so the CSS always uses a period
			// as the decimal separator.
			sb.Append(fontSizePoints.ToString(CultureInfo.InvariantCulture));
			sb.Append("pt;");
		}

		/// <summary>
		/// The comparison uses the string after conversion, so any input that converts to RGB black
		/// is omitted unless force is set.
		/// </summary>
		public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force) {
            XColor c = new XColor();
			c.String = pdfColor;
			// Setting the colour space converts any input colour to RGB components, so the output
			// is always three values such as "255,0,0" inside rgb().
			c.ColorSpace = ColorOperatorType.DeviceRGB;
			if (c.String != "0 0 0" || force) {
				//don't print black text because it is the default and makes the html less readable
				sb.Append(" color:rgb(");
				sb.Append(c.String.Replace(' ', ','));
				sb.Append(");");
			}
		}

		/// <summary>
		/// italic takes precedence over oblique; with neither set and force false nothing is
		/// written.
		/// </summary>
		public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force) {
			if (italic)
				sb.Append(" font-style:italic;");
			else if (oblique)
				sb.Append(" font-style:oblique;");
			else if (force)
				sb.Append(" font-style:normal;");

			// A trailing space is added after the font-style declaration.
			if (italic || oblique || force)
				sb.Append(' ');
		}

		/// <summary>
		/// Null, empty or blank names write nothing; the family name is written unquoted.
		/// </summary>
		public static void CssMakeFontFamilyStyle(StringBuilder sb, string family) {
			if (string.IsNullOrWhiteSpace(family))
				return;

			sb.Append(" font-family:");
			sb.Append(family);
			sb.Append(";");
		}

		/// <summary>
		/// 400 is the normal weight and is omitted unless force is set.
		/// </summary>
		public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force) {
			if (weight != 400 || force) {
				sb.Append(" font-weight:");
				sb.Append(weight);
				sb.Append(";");
			}
		}

		/// <summary>
		/// None is never written and Left only when forced; the enum name is lower-cased, e.g.
		/// Justify becomes "justify".
		/// </summary>
		public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force) {
			if (align != TextAlign.None && (align != TextAlign.Left || force)) {
				sb.Append(" text-align:");
				sb.Append(align.ToString().ToLower());
				sb.Append(";");
			}
		}

		/// <summary>
		/// PDF y grows upward, so the CSS top is pageHeight minus rect.Top: with a 792pt page and
		/// Top 700, top is 92pt. Values are truncated to whole points, and rotations other than 90,
		/// 180 and 270 leave the transform empty.
		/// </summary>
		public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation) {			

			string rotate = string.Empty;
			switch (rotation) {
				case 90: rotate = " rotate(90deg)"; break;
				case 180: rotate = " rotate(180deg)"; break;
				case 270: rotate = " rotate(270deg)"; break;
				default: break;
			}
			//Make absolutety positioned div to contain the text
			string values = string.Format(" position: absolute; left: {0}pt; top: {1}pt; transform-origin: top left; transform:{2}; font-size: 0px;",
				(int)rect.Left,
				(int)(pageHeight - rect.Top),
				rotate
				); 
			sb.Append(values);
		}

		/// <summary>
		/// Same offsets and rotation as CssMakeTextBoxStyle1, but adds truncated width and height
		/// and leaves out the position declaration, which the caller must supply.
		/// </summary>
		public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation) {
			
			string rotate = string.Empty;
			switch (rotation) {
				case 90: rotate = " rotate(90deg)"; break;
				case 180: rotate = " rotate(180deg)"; break;
				case 270: rotate = " rotate(270deg)"; break;
				default: break;
			}
			string values = string.Format(" transform-origin: top left; transform:{4}; font-size: 0px; left: {0}pt; top: {1}pt; width: {2}pt; height: {3}pt;"
				, (int)rect.Left
				, (int)(pageHeight - rect.Top)
				, (int)rect.Width
				, (int)rect.Height
				, rotate);
			sb.Append(values);
		}

		/// <summary>
		/// Recurses into kids first, so each child's div is written before its parent's. The border
		/// is inflated by maxDepth - depth + 1 on every side, so outer blocks sit further out: with
		/// maxDepth 3, depth 0 grows by 4 and depth 3 by 1. Colours cycle through six names by
		/// depth.
		/// </summary>
		public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth) {
			List<int> kidParaIDs = new List<int>();
			if (block.Kids != null) {
				foreach (TextBlock kid in block.Kids) {
					MakeHtmlOutlines(sb, kid, pageHeight, depth + 1, maxDepth);
					if (kid.Para != null)
						kidParaIDs.Add(kid.Para.ParaID);
				}
			}

			string[] colors = "indigo,tomato,lightcoral,yellow,paleturquoise,plum".Split(',');
			string color = colors[depth % colors.Length];

			string para = (block.Para != null ? "Para: " : block.IsColumn ? "Column: " : "TextBlock: ") + block.BlockID + ", Kids: '" + string.Join(",", kidParaIDs) + "'";
			string title = string.Format(@"title='{0}, {1}'", color, para);

            // Same top-down conversion as the text box styles, but in pixels.
            var globalBorder = new System.Drawing.Rectangle((int)block.Rect.Left, (int)(pageHeight - block.Rect.Top), (int)block.Rect.Width, (int)block.Rect.Height);
            globalBorder.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
            sb.AppendLine(string.Format("<div style='position: absolute; left:{0}px; top:{1}px; width:{2}px; height:{3}px; border:{5}px solid {4};' class='pdftext' {6}><div></div></div>", globalBorder.Left, globalBorder.Top, globalBorder.Width, globalBorder.Height, color, 1, title));
        }

        /// <summary>
        /// True only when the object at id in the document's object table is a Form XObject.
        /// </summary>
        public static bool IsFormXObject(Doc doc, int id) {
			return doc.ObjectSoup[id] is Objects.FormXObject;
		}
    }

}
