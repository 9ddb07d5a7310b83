/*
 * Shared helpers for producing tagged or HTML text output. They hold tuning values, detect list
 * markers at the start of text and return list tags, and derive a font family, style and weight
 * from a font name, using a caller-owned cache. They also append CSS fragments to a StringBuilder,
 * write nested outline boxes for a TextBlock tree, and test whether an object is a form XObject.
 * TaggedTextItem is the base for items that carry a marked-content ID and resolve the object they
 * belong to.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace WebAlvetor.ABCpdf9.Operations {
	internal static class TagUtils {

		#region constants

		/// <summary>
		/// These values are static fields rather than constants, so a change at run time affects
		/// every user in the process.
		/// </summary>
		public static int ArbitraryMaxLinesInHeader = 4;
		public static double ArbitraryTextAlignmentLeniency = 2;
		public static double ArbitraryGroupAlignmentLeniency = 0.05;
		public static double ArbitraryFontSizeLeniency = 0.49;

		public static bool ReadingDirectionTopDown = true;
		public static bool ReadingDirectionLeftRight = true;

		#endregion

		#region List tags

		internal enum ListType {
			None = 0,
			Disc = 1,
			Square = 2,
			Circle = 3,
			Decimal = 4,
			LowerRoman = 5,
			UpperRoman = 6,
			LowerLatin = 7,
			UpperLatin = 8
		}

		/// <summary>
		/// The open flag selects a tag specific to the marker. The closing string is the same for
		/// every marker shown, and None or any unlisted value gives an empty string.
		/// </summary>
		public static string GetListTag(ListType marker, bool open) {
			switch (marker) {
				case ListType.Disc:
					return open ? Local.GetString(1512986113) : Local.GetString(1512986165);
				case ListType.Square:
					return open ? Local.GetString(1512986623) : Local.GetString(1512986165);
				case ListType.Circle:
					return open ? Local.GetString(1512986539) : Local.GetString(1512986165);
				case ListType.Decimal:
					return open ? Local.GetString(1512986503) : Local.GetString(1512986165);
				case ListType.LowerRoman:
					return open ? Local.GetString(1512986480) : Local.GetString(1512986165);
				case ListType.UpperRoman:
					return open ? Local.GetString(1512986401) : Local.GetString(1512986165);
				case ListType.LowerLatin:
					return open ? Local.GetString(1512986390) : Local.GetString(1512986165);
				case ListType.UpperLatin:
					return open ? Local.GetString(1512986390) : Local.GetString(1512986165);
				default:
					return string.Empty;
			}
		}

		#endregion

		#region text marker detection

		/// <summary>
		/// Tests run in a fixed order, and the first match wins. marker is written only on a match;
		/// otherwise it is left unchanged and null is returned. Example: for "i. x" the lower-roman
		/// scan stops because '.' is at index 1, not above 1, so the lower-case letter rule returns
		/// "i." as LowerLatin.
		/// </summary>
		public static string GetListSymbol(string text, ref ListType marker) {
			if (text == null || text.Length == 0)
				return null;

			// unicode list characters (generically defined as lists or dingbats)
			if (text[0] >= 0x2022 && text[0] <= 0x2026) {
				marker = ListType.Disc;
				return new string(text[0], 1);
			}
			if (text[0] >= 0x2700 && text[0] <= 0x27BF) {
				marker = ListType.Disc;
				return new string(text[0], 1);
			}
	
			// At least two numeral characters must come before the period, and the period must lie
			// within the first five characters. Example: "iv. item" returns "iv" as LowerRoman,
			// without the period.
			if (text.Length > 3) {
				// period terminated roman numerals
				int marklen = Math.Min(text.Length, 6);
				for (int i = 0; i < marklen - 1; i++) {
					char textchar = text[i];
					if (textchar == 'i' || textchar == 'v' || textchar == 'x')
						continue;
					if (i > 1 && textchar == '.') {
						marker = ListType.LowerRoman;
						return text.Substring(0, i);
					}
					break;
				}
				for (int i = 0; i < marklen - 1; i++) {
					char textchar = text[i];
					if (textchar == 'I' || textchar == 'V' || textchar == 'X')
						continue;
					if (i > 1 && textchar == '.') {
						marker = ListType.UpperRoman;
						return text.Substring(0, i);
					}
					break;
				}
			}

			if (text.Length > 2) {
				// period or parenthesis terminated letters
				if (Char.IsLetter(text[0]) && Char.IsLower(text[0])) { 
					if (text[1] == '.' || text[1] == ')') {
						marker = ListType.LowerLatin;
						return text.Substring(0, 2);
					}
				}
				if (Char.IsLetter(text[0]) && Char.IsUpper(text[0])) { 
					if (text[1] == '.' || text[1] == ')') {
						marker = ListType.UpperLatin;
						return text.Substring(0, 2);
					}
				}
				// other number patterns
				if (Char.IsNumber(text[0])) { 
					if (text[1] == '.' || text[1] == ')') {
						marker = ListType.Decimal;
						return text.Substring(0, 2);
					}
				}
				if (text.Length < 2)
					return null;
				// Example: "12. text" matches neither single-character rule and returns "12" as
				// Decimal.
				if (Char.IsNumber(text[0]) && Char.IsNumber(text[1])) { 
					if (text[2] == '.' || text[2] == ')') {
						marker = ListType.Decimal;
						return text.Substring(0, 2);
					}
				}
			}
			return null;
		}

		#endregion

		#region font utils

		/// <summary>
		/// The defaults are the name itself, no italic or oblique, and weight 400. The cache stores
		/// lookup results, including empty ones, so each name is searched at most once. A null name
		/// returns the defaults with a null family.
		/// </summary>
		public static void GetFontFamilyAndStyle(Dictionary<string, XFont[]> fontCache, string fontName, out string fontFamily, out bool italic, out bool oblique, out int weight) {
			fontFamily = fontName;
			italic = oblique = false;
			weight = 400;

			XFont[] fonts = null;
			if (fontName != null && !fontCache.TryGetValue(fontName, out fonts)) {
				fonts = XFont.FindByName(fontName);
				fontCache[fontName] = fonts;
			}
			// When a font is found, the first match supplies the family, italic flag and weight.
			// Oblique stays false on this path.
			if (fonts != null && fonts.Length > 0) {
				fontFamily = (string)fonts[0].FamilyName;
				if (fonts[0].Italic) {
					italic = true;
				}
				weight = fonts[0].Weight;
				return;
			}

			// Just get basic data
			if (fontName != null) {
				// The suffix starts at the last dash, including the dash. A dash at index 0 or no
				// dash at all leaves the whole name as the family, with no attributes. Weight
				// checks run in sequence, so the last one that matches sets the weight.
				int indexDash = fontName.LastIndexOf('-');
				string attribute = (indexDash > 0) ? fontName.Substring(indexDash) : string.Empty;
				string family = (indexDash > 0) ? fontName.Substring(0, indexDash) : fontName;

				fontFamily = family;
				if (attribute.Contains(Local.GetString(1512985799))) {
					italic = true;
				}

				if (attribute.Contains(Local.GetString(1512985808))) {
					oblique = true;
				}

				if (attribute.Contains(Local.GetString(1512985762))) {
					weight = 700;
				}

				if (attribute.Contains(Local.GetString(1512985785))) {
					weight = 600;
				}

				if (attribute.Contains(Local.GetString(1512985780))) {
					weight = 300;
				}
			}
		}

		#endregion

		#region css utils

		/// <summary>
		/// Uses the invariant culture, so the number always uses a period as the decimal separator.
		/// </summary>
		public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints) {
			sb.Append(Local.GetString(1512985728));
			sb.Append(fontSizePoints.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sb.Append(Local.GetString(1512985750));
		}

		/// <summary>
		/// The PDF color string is parsed and set to color space 3 before being read back, with
		/// spaces replaced by commas. One fixed value is omitted unless force is set.
		/// </summary>
		public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force) {
			XColor color = new XColor();
			color.String = pdfColor;
			color.ColorSpace = 3;

			if (color.String != Local.GetString(1512985709) || force) {
				sb.Append(Local.GetString(1512985721));
				sb.Append(color.String.Replace(' ', ','));
				sb.Append(Local.GetString(1512985679));
			}
		}

		/// <summary>
		/// Italic takes precedence over oblique. When neither applies, a style is written only if
		/// force is set.
		/// </summary>
		public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force) {
			if (italic) {
				sb.Append(Local.GetString(1512985669));
			} else if (oblique) {
				sb.Append(Local.GetString(1512985635));
			} else if (force) {
				sb.Append(Local.GetString(1512985614));
			}
		}

		public static void CssMakeFontFamilyStyle(StringBuilder sb, string family) {
			sb.Append(Local.GetString(1512985620));
			sb.Append(family);
			sb.Append(Local.GetString(1512986104));
		}

		/// <summary>
		/// Weight 400 is omitted unless force is set.
		/// </summary>
		public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force) {
			if (weight != 400 || force) {
				sb.Append(Local.GetString(1512986097));
				sb.Append(weight);
				sb.Append(Local.GetString(1512986104));
			}
		}

		internal enum TextAlign {
			None = 0,
			Left = 1,
			Right = 2,
			Center = 3,
			Justify = 4
		}

		/// <summary>
		/// None is never written, even with force. Left is written only with force. The value is
		/// the lower-cased enum name, for example "center".
		/// </summary>
		public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force) {
			if (align != TextAlign.None && (align != TextAlign.Left || force)) {
				sb.Append(Local.GetString(1512986053));
				sb.Append(align.ToString().ToLower());
				sb.Append(Local.GetString(1512986104));
			}
		}

		#endregion

		#region html utils

		/// <summary>
		/// Only rotations of 90, 180 and 270 add a transform. Y is flipped against the page height
		/// and truncated to an integer, so a top of 700 on a page 792 high gives 92.
		/// </summary>
		public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation) {
			string transform = string.Empty;
			switch (rotation) {
				case 90:
					transform = Local.GetString(1512986024);
					break;
				case 180:
					transform = Local.GetString(1512986036);
					break;
				case 270:
					transform = Local.GetString(1512986000);
					break;
			}
			sb.Append(string.Format(Local.GetString(1512985980), (int)rect.Left, (int)(pageHeight - rect.Top), transform));
		}

		/// <summary>
		/// Same placement rule as CssMakeTextBoxStyle1, with the truncated width and height added.
		/// </summary>
		public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation) {
			string transform = string.Empty;
			switch (rotation) {
				case 90:
					transform = Local.GetString(1512986024);
					break;
				case 180:
					transform = Local.GetString(1512986036);
					break;
				case 270:
					transform = Local.GetString(1512986000);
					break;
			}
			sb.Append(string.Format(Local.GetString(1512985888), (int)rect.Left, (int)(pageHeight - rect.Top), (int)rect.Width, (int)rect.Height, transform));
		}


		#endregion

		#region xPdf Style Html output

		/// <summary>
		/// Children are written before their parent, and only the para IDs of direct children are
		/// listed. Colors cycle by depth. Each box is inflated by maxDepth - depth + 1 on every
		/// side, so with maxDepth 3 a depth-0 block grows by 4 per side, or 8 in width.
		/// </summary>
		public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth) {
			List<int> paraIDs = new List<int>();
			if (block.Kids != null) {
				foreach (TextBlock kid in block.Kids) {
					MakeHtmlOutlines(sb, kid, pageHeight, depth + 1, maxDepth);
					if (kid.Para != null) {
						paraIDs.Add(kid.Para.ParaID);
					}
				}
			}

			string[] colors = Local.GetString(1512983211).Split(',');
			string color = colors[depth % colors.Length];

			string typeInit = Local.GetString(1512983228);
			if (block.Para != null) {
				typeInit = Local.GetString(1512983174);
			} else if (block.IsColumn) {
				typeInit = Local.GetString(1512983179);
			}
			string type = typeInit + string.Join(Local.GetString(1512983197), paraIDs.ToArray());

			string style = string.Format(Local.GetString(1512983146), color, type);
			Rectangle rect = new Rectangle((int)block.Rect.Left, (int)(pageHeight - block.Rect.Top), (int)block.Rect.Width, (int)block.Rect.Height);
			rect.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
			sb.AppendLine(string.Format(Local.GetString(1512983520), rect.Left, rect.Top, rect.Width, rect.Height, color, 1, style));
		}

		#endregion

		#region render support

		public static bool IsFormXObject(Doc doc, int id) {
			return (doc.ObjectSoup[id] is Objects.FormXObject);
		}

		#endregion
	}

	#region TaggedTextItem

	/// <summary>
	/// A marked-content item that can resolve its owner. PageOrXObjectID prefers a nonzero
	/// XObjectID and otherwise gives PageID.
	/// </summary>
	internal abstract class TaggedTextItem {
		public int Mcid;

		public abstract int PageID { get; }
		public abstract int StreamID { get; }
		public abstract int XObjectID { get; }

		public int PageOrXObjectID { get { return XObjectID != 0 ? XObjectID : PageID; } }
	}

	#endregion
}
