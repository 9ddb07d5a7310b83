/*
 * Static helpers for turning PDF text into tagged HTML-like output. They detect list markers at
 * the start of text, map them to UL/OL tags, resolve font names to family, style and weight, and
 * append CSS declarations to a caller's StringBuilder. The CSS writers leave out default values
 * (black, weight 400, left alignment, no italic) unless force is set, which keeps style strings
 * short. GetListSymbol has three layered overloads: the boolean one trims and discards its
 * results, the ref one also requires whitespace or the end of text after the marker, and the
 * string one does the recognition.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace WebAlvetor.ABCpdf13.Operations
{
    internal static class TagUtils
    {
        /// <summary>
        /// These thresholds are public static and writable, so a change made at run time affects
        /// every later caller in the process.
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

        internal enum ListType { None, Disc, Square, Circle, Decimal, LowerRoman, UpperRoman, LowerAlpha, UpperAlpha }
        internal enum TextAlign { None, Left, Right, Center, Justify }

        /// <summary>
        /// Treats U+FFFD as whitespace in addition to char.IsWhiteSpace, so the counting helpers
        /// below skip it like a space.
        /// </summary>
        public static bool IsWhiteSpace(char c)
        {
            return char.IsWhiteSpace(c) || c == '\xfffd';
        }

        /// <summary>
        /// Returns the length of the leading whitespace run: an empty string gives 0, and an
        /// all-whitespace string gives its full length.
        /// </summary>
        public static int CountWhiteSpaceAtStart(string text)
        {
            int whiteSpace = 0;
            for (int x = 0; x < text.Length; x++)
            {
                if (!IsWhiteSpace(text[x]))
                    break;
                whiteSpace++;
            }
            return whiteSpace;
        }

        /// <summary>
        /// Scans backward but never below index minimum, so passing the CountWhiteSpaceAtStart
        /// result keeps the two counts from overlapping: for "   " the start count is 3 and the end
        /// count with minimum 3 is 0, while "ab  " with minimum 0 gives 2.
        /// </summary>
        public static int CountWhiteSpaceAtEnd(string text, int minimum)
        {
            int whiteSpace = 0;
            for (int x = text.Length - 1; x >= minimum; x--)
            {
                if (!IsWhiteSpace(text[x]))
                    break;
                whiteSpace++;
            }
            return whiteSpace;
        }

        /// <summary>
        /// Reorders the four sides of the rectangle for quarter-turn rotations rather than rotating
        /// coordinates about a point.
        /// </summary>
        public static XRect RotateRect(XRect rect, int angle)
        {
            // The C# remainder keeps the sign, so 450 becomes 90 and -90 stays -90, which is why
            // each case lists a negative twin; anything not a multiple of 90, such as 45, reaches
            // the default and throws.
            angle %= 360;
            switch (angle)
            {
                case -270:
                case 90:
                    return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);

                case -180:
                case 180:
                    return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);

                case -90:
                case 270:
                    return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);

                case 0:
                    return rect;

                default:
                    throw new ArgumentException("Must be multiple of 90 degrees");
            }
        }

        /// <summary>
        /// Returns the opening tag when open is true and the matching close tag otherwise;
        /// ListType.None returns an empty string in both cases, so callers can append the result
        /// unconditionally.
        /// </summary>
        public static string GetListTag(ListType marker, bool open)
        {
            switch (marker)
            {
                case ListType.Disc:
                    return open ? "<UL type=\"disc\">" : "</UL>";

                case ListType.Square:
                    return open ? "<UL type=\"square\">" : "</UL>";

                case ListType.Circle:
                    return open ? "<UL type=\"circle\">" : "</UL>";

                case ListType.Decimal:
                    return open ? "<OL type=\"1\">" : "</OL>";

                case ListType.LowerRoman:
                    return open ? "<OL type=\"i\">" : "</OL>";

                case ListType.UpperRoman:
                    return open ? "<OL type=\"I\">" : "</OL>";

                case ListType.LowerAlpha:
                    return open ? "<OL type=\"a\">" : "</OL>";

                case ListType.UpperAlpha:
                    return open ? "<OL type=\"A\">" : "</OL>";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Answers only whether text starts with a list marker, optionally after leading
        /// whitespace; the symbol and marker that are found are discarded.
        /// </summary>
        public static bool GetListSymbol(string text, bool trim)
        {
            ListType marker = ListType.None;
            string symbol = null;
            int start = trim ? CountWhiteSpaceAtStart(text) : 0;
            if (start > 0)
                text = text.Substring(start);
            return GetListSymbol(text, ref symbol, ref marker);
        }

        /// <summary>
        /// Accepts the marker only when it is the whole text or is followed by whitespace: "a.
        /// item" yields "a." and LowerAlpha, while "a.b" is rejected. On failure, symbol and marker
        /// are left unchanged.
        /// </summary>
        public static bool GetListSymbol(string text, ref string symbol, ref ListType marker)
        {
            bool result = false;
            ListType tempMarker = ListType.None;
            string tempSymbol = GetListSymbol(text, ref tempMarker);
            if (tempSymbol != null && tempSymbol.Length <= text.Length)
            {
                if (tempSymbol.Length == text.Length || char.IsWhiteSpace(text[tempSymbol.Length]))
                {
                    symbol = tempSymbol;
                    marker = tempMarker;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the marker text and sets marker, or returns null and leaves marker untouched.
        /// Checks run in the order bullets, Roman numerals, single letters, then one or two digits,
        /// and the first match wins.
        /// </summary>
        public static string GetListSymbol(string text, ref ListType marker)
        {
            if (text == null || text.Length == 0)
                return null;
            // Characters from U+2022 to U+2026 are taken as bullets and mapped to Disc.
            if (text[0] >= '\u2022' && text[0] <= '\u2026')
            {
                marker = ListType.Disc;
                return new string(text[0], 1);
            }
            // The U+2700 to U+27BF block is treated the same way.
            if (text[0] >= '\u2700' && text[0] <= '\u27bf')
            {
                marker = ListType.Disc;
                return new string(text[0], 1);
            }
            // Roman numerals need at least two i/v/x (or I/V/X) characters before a dot, so "iv.
            // x" gives "iv.". "i. x" fails here because its dot is at index 1, and it falls
            // through to LowerAlpha as "i.".
            if (text.Length > 3)
            {
                // Only the first length - 1 characters are examined, so the dot must be at index 4
                // or lower.
                int length = Math.Min(text.Length, 6);
                for (int x = 0; x < length - 1; x++)
                {
                    char c = text[x];
                    if (c != 'i' && c != 'v' && c != 'x')
                    {
                        if (x > 1 && text[x] == '.')
                        {
                            marker = ListType.LowerRoman;
                            return text.Substring(0, x + 1);
                        }
                        break;
                    }
                }
                for (int x = 0; x < length - 1; x++)
                {
                    char c = text[x];
                    if (c != 'I' && c != 'V' && c != 'X')
                    {
                        if (x > 1 && text[x] == '.')
                        {
                            marker = ListType.UpperRoman;
                            return text.Substring(0, x + 1);
                        }
                        break;
                    }
                }
            }
            // Letter and digit markers need at least one character after the marker, so the bare
            // text "a." returns null.
            if (text.Length > 2)
            {
                if (char.IsLetter(text[0]) && char.IsLower(text[0]))
                {
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = ListType.LowerAlpha;
                        return text.Substring(0, 2);
                    }
                }
                if (char.IsLetter(text[0]) && char.IsUpper(text[0]))
                {
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = ListType.UpperAlpha;
                        return text.Substring(0, 2);
                    }
                }
                if (char.IsNumber(text[0]))
                {
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = ListType.Decimal;
                        return text.Substring(0, 2);
                    }
                }
                // Reached when a single digit is not followed by '.' or ')', e.g. "12) x" gives
                // "12)". Three-digit numbers are not recognised.
                if (text.Length >= 2)
                {
                    if (char.IsNumber(text[0]) && char.IsNumber(text[1]))
                    {
                        if (text[2] == '.' || text[2] == ')')
                        {
                            marker = ListType.Decimal;
                            return text.Substring(0, 3);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks the name up through fontCache first and stores even empty lookup results, so a
        /// name that failed is not searched again. On a hit, the first match supplies family,
        /// italic and weight, and oblique stays false.
        /// </summary>
        public static void GetFontFamilyAndStyle(Dictionary<string, XFont[]> fontCache, string fontName, out string fontFamily, out bool italic, out bool oblique, out int weight)
        {
            //decode font name
            fontFamily = fontName;
            italic = oblique = false;
            weight = 400;
            XFont[] fonts = null;
            if (!fontCache.TryGetValue(fontName, out fonts))
            {
                fonts = XFont.FindByName(fontName);
                fontCache[fontName] = fonts;
            }
            if (fonts.Length > 0)
            {
                fontFamily = fonts[0].FamilyName;
                if (fonts[0].Italic)
                    italic = true;
                weight = fonts[0].Weight;
            }
            else
            {
                if (fontName != null)
                {
                    // With no matching font, the name is split at its last hyphen:
                    // "Arial-BoldItalic" gives family "Arial" and style "-BoldItalic", hence
                    // italic and weight 700. A hyphen at index 0 is not treated as a separator.
                    int index = fontName.LastIndexOf('-');
                    string style = index > 0 ? fontName.Substring(index) : string.Empty;
                    string family = index > 0 ? fontName.Substring(0, index) : fontName;
                    fontFamily = family;
                    if (style.Contains("Italic"))
                        italic = true;
                    if (style.Contains("Oblique"))
                        oblique = true;
                    if (style.Contains("Bold"))
                        weight = 700;
                    // SemiBold is tested after Bold because it contains Bold, so it overrides 700
                    // with 600; Light is tested last and wins over both.
                    if (style.Contains("SemiBold"))
                        weight = 600;
                    if (style.Contains("Light"))
                        weight = 300;
                }
            }
        }

        public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints)
        {
            sb.Append("font-size:");
            sb.Append(fontSizePoints.ToString(CultureInfo.InvariantCulture));
            sb.Append("pt;");
        }

        /// <summary>
        /// Both the comparison and the output use color.String as read after the colour space is
        /// set to DeviceRGB. Spaces become commas, so a value of "1 0 0" writes color:rgb(1,0,0);,
        /// and exactly "0 0 0" is skipped unless force is set.
        /// </summary>
        public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force)
        {
            XColor color = new XColor();
            color.String = pdfColor;
            color.ColorSpace = ColorOperatorType.DeviceRGB;
            if (color.String != "0 0 0" | force)
            {
                sb.Append("color:rgb(");
                sb.Append(color.String.Replace(' ', ','));
                sb.Append(");");
            }
        }

        /// <summary>
        /// Writes only a bare keyword followed by a space, with no property name. Italic takes
        /// precedence over oblique, and nothing is written when neither is set and force is false.
        /// </summary>
        public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force)
        {
            if (italic)
                sb.Append("italic");
            else if (oblique)
                sb.Append("oblique");
            else if (force)
                sb.Append("normal");
            if (italic | oblique | force)
                sb.Append(' ');
        }

        /// <summary>
        /// Null, empty or whitespace-only family names add nothing.
        /// </summary>
        public static void CssMakeFontFamilyStyle(StringBuilder sb, string family)
        {
            if (string.IsNullOrWhiteSpace(family))
                return;
            sb.Append("font-family:");
            sb.Append(family);
            sb.Append(";");
        }

        /// <summary>
        /// Weight 400 is skipped unless forced; any other value, e.g. 700, writes font-weight:700;.
        /// </summary>
        public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force)
        {
            if (weight != 400 | force)
            {
                sb.Append("font-weight:");
                sb.Append(weight);
                sb.Append(";");
            }
        }

        /// <summary>
        /// None is never written, even when forced, and Left is written only when forced. The enum
        /// name is lower-cased, so Center gives text-align:center;.
        /// </summary>
        public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force)
        {
            if (align != TextAlign.None && (align != TextAlign.Left | force))
            {
                sb.Append("text-align:");
                sb.Append(align.ToString().ToLower());
                sb.Append(";");
            }
        }

        /// <summary>
        /// Positions an absolute box at the rectangle's top-left corner. PDF y grows upward, so top
        /// is pageHeight - rect.Top: 792 - 700 gives top:92px. Both values are truncated to int.
        /// </summary>
        public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation)
        {
            string transform = string.Empty;
            // Only 90, 180 and 270 add a rotation about the top-left corner; any other value,
            // including 0 or -90, adds none.
            switch (rotation)
            {
                case 90:
                    transform = "-webkit-transform:rotate(90deg);-webkit-transform-origin:0% 0%;"; break;
                case 180:
                    transform = "-webkit-transform:rotate(180deg);-webkit-transform-origin:0% 0%;"; break;
                case 270:
                    transform = "-webkit-transform:rotate(270deg);-webkit-transform-origin:0% 0%;"; break;
            }
            sb.Append(string.Format("margin:0px;position:absolute;left:{0}px;top:{1}px;{2}", (int)rect.Left, (int)(pageHeight - rect.Top), transform));
        }

        /// <summary>
        /// Uses the same placement as CssMakeTextBoxStyle1, plus truncated width and height and top
        /// vertical alignment.
        /// </summary>
        public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation)
        {
            string transform = string.Empty;
            switch (rotation)
            {
                case 90:
                    transform = "-webkit-transform:rotate(90deg);-webkit-transform-origin:0% 0%;"; break;
                case 180:
                    transform = "-webkit-transform:rotate(180deg);-webkit-transform-origin:0% 0%;"; break;
                case 270:
                    transform = "-webkit-transform:rotate(270deg);-webkit-transform-origin:0% 0%;"; break;
            }
            sb.Append(string.Format("margin:0px;position:absolute;left:{0}px;top:{1}px;width:{2}px;height:{3}px;vertical-align:top;{4}", (int)rect.Left, (int)(pageHeight - rect.Top), (int)rect.Width, (int)rect.Height, transform));
        }

        /// <summary>
        /// Recurses into the kids before writing the block's own li element, so descendants appear
        /// before their parent in sb. The tooltip lists ParaIDs only for kids that have a Para.
        /// </summary>
        public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth)
        {
            List<int> kidIDs = new List<int>();
            if (block.Kids != null)
            {
                foreach (TextBlock kid in block.Kids)
                {
                    MakeHtmlOutlines(sb, kid, pageHeight, depth + 1, maxDepth);
                    if (kid.Para != null)
                        kidIDs.Add(kid.Para.ParaID);
                }
            }

            const string colorList = "red,blue,green,orange,purple,black,gold,cyan";
            string[] colors = colorList.Split(',');
            // The colour cycles by depth over the eight names, e.g. depth 9 gives index 1, which
            // is blue.
            string color = colors[depth % colors.Length];
            string type = block.Para != null ? "Paragraph" : block.IsColumn ? "Column" : "TextBlock";
            string tooltip = type + " " + block.BlockID + "\nKids " + string.Join(",", kidIDs) + "\n";
            string styleID = string.Format("rb{0}", color);

            // The delay shrinks with depth: maxDepth 5 and depth 2 give 4ms.
            sb.AppendLine(string.Format("<li style=\"width:{2}px;height:{3}px;transition-delay:{5}ms\" class=\"{4} {6}\" title=\"{7}\"></li>", block.Rect.Left, pageHeight - block.Rect.Top, block.Rect.Width, block.Rect.Height, color, maxDepth - depth + 1, styleID, tooltip));
        }

        /// <summary>
        /// Returns true when the object at id in the document's object soup is a FormXObject; any
        /// other object type gives false.
        /// </summary>
        public static bool IsFormXObject(Doc doc, int id)
        {
            return doc.ObjectSoup[id] is Objects.FormXObject;
        }
    }
}
