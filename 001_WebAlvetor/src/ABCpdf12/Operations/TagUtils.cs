/*
 * Helpers for converting page text into HTML with CSS positioning, and for spotting list markers
 * at the start of a line. They cover tunable thresholds, whitespace counting that also treats the
 * Unicode replacement character as blank, quarter-turn rectangle rotation, list-marker detection
 * with matching ul/ol tags, font name parsing, and small writers that append CSS declarations to a
 * shared StringBuilder. The list helpers build on one another: the bool overloads trim or validate
 * around the string overload that does the matching. The CSS writers only append, so the caller
 * decides their order. MakeHtmlOutlines recurses through a TextBlock tree to draw translucent
 * overlays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Operations
{
    internal static class TagUtils
    {
        /// <summary>
        /// Tuning thresholds and reading-direction flags. They are public static and not readonly,
        /// so an assignment anywhere changes them for every later use in the process.
        /// </summary>
        public static int ArbitraryMaxLinesInHeader = 4;
        public static int ArbitraryMaxLinesInTableHeader = 3;
        public static int ArbitraryMaxLineSpacing = 5;
        public static double ArbitraryTextAlignmentLeniency = 2.0;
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
        public static double ArbitraryMaxSeparation = 1.0;
        public static bool ReadingDirectionTopDown = true;
        public static bool ReadingDirectionLeftRight = true;
        /// <summary>
        /// Treats U+FFFD, the Unicode replacement character, as white space along with everything
        /// char.IsWhiteSpace accepts.
        /// </summary>
        public static bool IsWhiteSpace(char c)
        {
            return char.IsWhiteSpace(c) || c == '\ufffd';
        }

        /// <summary>
        /// Counts leading characters that are blank by IsWhiteSpace, so an empty string gives 0 and
        /// an all-blank string gives its full length.
        /// </summary>
        public static int CountWhiteSpaceAtStart(string text)
        {
            int count = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (!IsWhiteSpace(text[i]))
                    break;
                count++;
            }
            return count;
        }
        /// <summary>
        /// Counts blank characters backwards from the end and never looks below index minimum. For
        /// "ab  " with minimum 0 it returns 2, and a minimum at or past the length returns 0.
        /// </summary>
        public static int CountWhiteSpaceAtEnd(string text, int minimum)
        {
            int count = 0;
            for (int i = text.Length - 1; i >= minimum; i--)
            {
                if (!IsWhiteSpace(text[i]))
                    break;
                count++;
            }
            return count;
        }

        /// <summary>
        /// Permutes the four sides for a quarter turn. In C#, angle % 360 keeps the sign, so 450
        /// lands on the 90 case and -90 on the 270 case. Any angle that is not a multiple of 90
        /// throws ArgumentException.
        /// </summary>
        public static XRect RotateRect(XRect rect, int angle)
        {
            switch (angle % 360)
            {
                case 0: return rect;
                case 90:
                case -270: return XRect.FromSides(rect.Top, rect.Left, rect.Bottom, rect.Right);
                case 180:
                case -180: return XRect.FromSides(rect.Right, rect.Top, rect.Left, rect.Bottom);
                case 270:
                case -90: return XRect.FromSides(rect.Bottom, rect.Right, rect.Top, rect.Left);
            }
            throw new ArgumentException("angle");
        }

        /// <summary>
        /// Marker kinds recognised at the start of a line; GetListTag maps the bullet kinds to ul
        /// and the numbered kinds to ol.
        /// </summary>
        internal enum ListType
        {
            None, Disc, Square, Circle, Decimal, LowerRoman, UpperRoman, LowerAlpha, UpperAlpha
        }

        internal enum TextAlign
        {
            None, Left, Right, Center, Justify
        }

        /// <summary>
        /// Returns the opening tag with a CSS list-style-type, or the matching close tag when open
        /// is false. ListType.None, or any value outside the switch, yields an empty string both
        /// ways.
        /// </summary>
        public static string GetListTag(ListType marker, bool open)
        {
            switch (marker)
            {
                case ListType.Disc: return open ? "<ul style=\"list-style-type:disc\">" : "</ul>";
                case ListType.Square: return open ? "<ul style=\"list-style-type:square\">" : "</ul>";
                case ListType.Circle: return open ? "<ul style=\"list-style-type:circle\">" : "</ul>";
                case ListType.Decimal: return open ? "<ol style=\"list-style-type:decimal\">" : "</ol>";
                case ListType.LowerRoman: return open ? "<ol style=\"list-style-type:lower-roman\">" : "</ol>";
                case ListType.UpperRoman: return open ? "<ol style=\"list-style-type:upper-roman\">" : "</ol>";
                case ListType.LowerAlpha: return open ? "<ol style=\"list-style-type:lower-alpha\">" : "</ol>";
                case ListType.UpperAlpha: return open ? "<ol style=\"list-style-type:upper-alpha\">" : "</ol>";
            }
            return string.Empty;
        }

        /// <summary>
        /// Reports only whether the text begins with a valid marker and discards the symbol and
        /// kind. With trim set, leading blanks (U+FFFD included) are skipped first, so "  1. Item"
        /// counts as a list line.
        /// </summary>
        public static bool GetListSymbol(string text, bool trim)
        {
            ListType marker = ListType.None;
            string symbol = null;
            int n = trim ? CountWhiteSpaceAtStart(text) : 0;
            if (n > 0)
                text = text.Substring(n);
            return GetListSymbol(text, ref symbol, ref marker);
        }

        /// <summary>
        /// Accepts a match only when the marker is the whole text or is followed by white space. So
        /// "a. Item" gives symbol "a." and LowerAlpha, while "a.b" fails. On failure, symbol and
        /// marker keep the values passed in.
        /// </summary>
        public static bool GetListSymbol(string text, ref string symbol, ref ListType marker)
        {
            bool valid = false;
            ListType found = ListType.None;
            string sym = GetListSymbol(text, ref found);
            if (sym != null && sym.Length <= text.Length)
            {
                // Uses char.IsWhiteSpace rather than TagUtils.IsWhiteSpace, so a U+FFFD after a
                // marker does not count as a separator.
                if (sym.Length == text.Length || char.IsWhiteSpace(text[sym.Length]))
                {
                    symbol = sym;
                    marker = found;
                    valid = true;
                }
            }
            return valid;
        }

        /// <summary>
        /// Returns the marker prefix and sets marker, or returns null and leaves marker untouched.
        /// The checks run in a fixed order and the first match wins. A string of two characters or
        /// fewer can only match as a bullet.
        /// </summary>
        public static string GetListSymbol(string text, ref ListType marker)
        {
            if (text == null || text.Length == 0)
                return null;

            // special case for bullet characters

            if ((text[0] >= '\u2022' && text[0] <= '\u2026') || (text[0] >= 0x2700 && text[0] <= 0x27bf))
            {
                // A first character in U+2022 to U+2026, or in the Dingbats block U+2700 to
                // U+27BF, is a disc bullet whatever follows it.
                marker = ListType.Disc;
                return new string(text[0], 1);
            }

            // special case for roman numerals, must be before alpha

            if (text.Length > 3)
            {
                // Roman numerals need more than three characters overall, and at least two of the
                // letters i, v and x directly followed by a dot at index 2 to 4. So "iii. Step"
                // gives "iii.", while a lone "i." falls through and becomes LowerAlpha.
                int len = Math.Min(text.Length, 6);
                for (int i = 0; i < len - 1; i++)
                {
                    if (text[i] != 'i' && text[i] != 'v' && text[i] != 'x')
                    {
                        if (i > 1 && text[i] == '.')
                        {
                            marker = ListType.LowerRoman;
                            return text.Substring(0, i + 1);
                        }
                        break;
                    }
                }
                // Runs the same scan for upper-case I, V and X, giving UpperRoman; "IV. Scope"
                // yields "IV.".
                for (int i = 0; i < len - 1; i++)
                {
                    if (text[i] != 'I' && text[i] != 'V' && text[i] != 'X')
                    {
                        if (i > 1 && text[i] == '.')
                        {
                            marker = ListType.UpperRoman;
                            return text.Substring(0, i + 1);
                        }
                        break;
                    }
                }
            }

            // special case for alpha/numeric lists

            if (text.Length > 2)
            {
                // A single letter followed by '.' or ')' is an alpha marker, and its case picks
                // LowerAlpha or UpperAlpha; "b) next" gives "b)".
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
                // char.IsNumber accepts any Unicode numeric character, not only ASCII digits. One
                // such character then '.' or ')' gives Decimal, so "3. Go" gives "3.".
                if (char.IsNumber(text[0]))
                {
                    if (text[1] == '.' || text[1] == ')')
                    {
                        marker = ListType.Decimal;
                        return text.Substring(0, 2);
                    }
                }
                if (text.Length < 2)
                    return null;
                // Two-digit numbers such as "12) x" give the three-character marker "12)"; three
                // or more digits are not recognised.
                if (char.IsNumber(text[0]) && char.IsNumber(text[1]))
                {
                    if (text[2] == '.' || text[2] == ')')
                    {
                        marker = ListType.Decimal;
                        return text.Substring(0, 3);
                    }
                }
            }

            // none of those rules were valid

            return null;
        }

        /// <summary>
        /// Resolves a font name to a family, italic and oblique flags and a CSS weight, defaulting
        /// to the name itself, upright, weight 400. XFont.FindByName results are cached per name,
        /// empty results included, so each name is searched at most once per cache.
        /// </summary>
        public static void GetFontFamilyAndStyle(
            Dictionary<string, XFont[]> fontCache, 
            string fontName, 
            out String fontFamily, 
            out bool italic, 
            out bool oblique, 
            out int weight)
        {
            fontFamily = fontName;
            italic = oblique = false;
            weight = 400;
            XFont[] fonts = null;
            if (!fontCache.TryGetValue(fontName, out fonts))
            {
                fonts = XFont.FindByName(fontName);
                fontCache[fontName] = fonts;
            }
            // A found font wins: its first entry supplies family, italic and weight, and oblique
            // is never set on this path.
            if (fonts.Length > 0)
            {
                fontFamily = fonts[0].FamilyName;
                if (fonts[0].Italic)
                    italic = true;
                weight = fonts[0].Weight;
            }
            else
            {
                // deal with common string styles
                if (fontName != null)
                {
                    // Otherwise splits at the last hyphen, so "Helvetica-BoldOblique" gives family
                    // "Helvetica", oblique and weight 700. A hyphen at index 0, or no hyphen,
                    // keeps the whole name as family with no style.
                    int n = fontName.LastIndexOf('-');
                    string style = n > 0 ? fontName.Substring(n) : string.Empty;
                    string family = n > 0 ? fontName.Substring(0, n) : fontName;
                    fontFamily = family;
                    if (style.Contains("Italic"))
                        italic = true;
                    if (style.Contains("Oblique"))
                        oblique = true;
                    // Later matches overwrite the weight, so Light beats Demi, which beats Bold;
                    // "DemiBold" ends up as 600.
                    if (style.Contains("Bold"))
                        weight = 700;
                    if (style.Contains("Demi"))
                        weight = 600;
                    if (style.Contains("Light"))
                        weight = 300;
                }
            }
        }

        /// <summary>
        /// The invariant culture keeps a dot as the decimal separator in the CSS.
        /// </summary>
        public static void CssMakeFontSizeStyle(StringBuilder sb, double fontSizePoints)
        {
            sb.Append("font-size:");
            sb.Append(fontSizePoints.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append("pt;");
        }
        /// <summary>
        /// Converts the color string to DeviceRGB through XColor and writes it as rgb(...), turning
        /// spaces in the converted string into commas. Black, "0,0,0", is omitted unless force is
        /// set.
        /// </summary>
        public static void CssMakeColorStyle(StringBuilder sb, string pdfColor, bool force)
        {
            XColor c = new XColor();
            c.String = pdfColor;
            c.ColorSpace = ColorOperatorType.DeviceRGB;
            if (c.String != "0,0,0" || force)
            {
                sb.Append("color:rgb(");
                sb.Append(c.String.Replace(' ', ','));
                sb.Append(");");
            }
        }
        /// <summary>
        /// Writes only the keyword, with italic taking precedence over oblique, then a space; there
        /// is no property name or semicolon. With neither flag and no force, nothing is appended.
        /// </summary>
        public static void CssMakeFontStyleStyle(StringBuilder sb, bool italic, bool oblique, bool force)
        {
            if (italic)
                sb.Append("italic");
            else if (oblique)
                sb.Append("oblique");
            else if (force)
                sb.Append("normal");
            if (italic || oblique || force)
                sb.Append(' ');
        }
        /// <summary>
        /// Skips null, empty or blank names; the family is written without quotes.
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
        /// Weight 400 is omitted unless forced; 700 gives "font-weight:700;".
        /// </summary>
        public static void CssMakeFontWeightStyle(StringBuilder sb, int weight, bool force)
        {
            if (weight != 400 || force)
            {
                sb.Append("font-weight:");
                sb.Append(weight);
                sb.Append(";");
            }
        }
        /// <summary>
        /// None is never written, and Left only when forced. The enum name is lower-cased, so
        /// Center gives "text-align:center;".
        /// </summary>
        public static void CssMakeTextAlignStyle(StringBuilder sb, TextAlign align, bool force)
        {
            if (align != TextAlign.None && (align != TextAlign.Left || force))
            {
                sb.Append("text-align:");
                sb.Append(align.ToString().ToLower());
                sb.Append(";");
            }
        }

        /// <summary>
        /// PDF y grows upward, so top is pageHeight minus rect.Top, and both offsets are truncated
        /// to whole points. Page height 792, Top 700.6 and Left 72.9 give
        /// "top:91pt;left:72pt;white-space:nowrap". Only rotations of exactly 90, 180 or 270 add
        /// transform declarations, each led by a semicolon to end the previous one.
        /// </summary>
        public static void CssMakeTextBoxStyle1(StringBuilder sb, XRect rect, double pageHeight, int rotation)
        {
            string transform = string.Empty;
            switch (rotation)
            {
                case 90: transform = ";transform: rotate(90deg); -webkit-transform: rotate(90deg);-ms-transform: rotate(90deg);"; break;
                case 180: transform = ";transform: rotate(180deg); -webkit-transform: rotate(180deg);-ms-transform: rotate(180deg);"; break;
                case 270: transform = ";transform: rotate(270deg); -webkit-transform: rotate(270deg);-ms-transform: rotate(270deg);"; break;
            }
            sb.Append(string.Format("top:{1}pt;left:{0}pt;white-space:nowrap{2}", (int)rect.Left, (int)(pageHeight - rect.Top), transform));
        }


        /// <summary>
        /// Places the box like CssMakeTextBoxStyle1, but adds truncated width and height in place
        /// of nowrap.
        /// </summary>
        public static void CssMakeTextBoxStyle2(StringBuilder sb, XRect rect, double pageHeight, int rotation)
        {
            string transform = string.Empty;
            switch (rotation)
            {
                case 90: transform = ";transform: rotate(90deg); -webkit-transform: rotate(90deg);-ms-transform: rotate(90deg);"; break;
                case 180: transform = ";transform: rotate(180deg); -webkit-transform: rotate(180deg);-ms-transform: rotate(180deg);"; break;
                case 270: transform = ";transform: rotate(270deg); -webkit-transform: rotate(270deg);-ms-transform: rotate(270deg);"; break;
            }
            sb.Append(string.Format("top:{1}pt;left:{0}pt;width:{2}pt;height:{3}pt;{4}", new object[] { (int)rect.Left, (int)(pageHeight - rect.Top), (int)rect.Width, (int)rect.Height, transform }));
        }

        /// <summary>
        /// Appends a translucent, absolutely positioned div for this block after those of all its
        /// descendants, so children precede their parent in the output. Depth cycles through five
        /// tints. Padding and z-index both equal maxDepth - depth + 1: with maxDepth 3, a root at
        /// depth 0 grows by 4 points per side with z-index 4, and a depth-3 leaf grows by 1 with
        /// z-index 1.
        /// </summary>
        public static void MakeHtmlOutlines(StringBuilder sb, TextBlock block, double pageHeight, int depth, int maxDepth)
        {
            List<int> ids = new List<int>();
            if (block.Kids != null)
            {
                foreach (TextBlock kid in block.Kids)
                {
                    MakeHtmlOutlines(sb, kid, pageHeight, depth + 1, maxDepth);
                    if (kid.Para != null)
                        ids.Add(kid.Para.ParaID);
                }
            }
            string[] tints = "orange,cyan,tomato,greenyellow,magenta".Split(',');
            string color = tints[depth % tints.Length];
            // Labels the block para, col or sect with its BlockID, then lists the ParaIDs of
            // direct children that are paragraphs, for example "sect 7;3,4;".
            string title = (block.Para != null ? "para " : (block.IsColumn ? "col " : "sect ")) + block.BlockID.ToString() + ";" + string.Join(",", ids) + ";";
            string style = string.Format(Utilities.FixedCulture, "background-color:{0};title='{1}'", color, title);
            // Flips to top-down integer coordinates. Rectangle.Inflate grows each side by the
            // amount, so width and height grow by twice it.
            Rectangle block_rect_padded = new Rectangle((int)block.Rect.Left, (int)(pageHeight - block.Rect.Top), (int)block.Rect.Width, (int)block.Rect.Height);
            block_rect_padded.Inflate(maxDepth - depth + 1, maxDepth - depth + 1);
            sb.AppendLine(string.Format(Utilities.FixedCulture, "<div style=\"opacity:0.4;position:absolute;left:{0:0.00}pt;top:{1:0.00}pt;width:{2:0.00}pt;height:{3:0.00}pt;background-color:{4};z-index:{5}\" title=\"{6}\"/>",
                block_rect_padded.Left, block_rect_padded.Top, block_rect_padded.Width, block_rect_padded.Height, color, maxDepth - depth + 1, style));
        }

        /// <summary>
        /// True when the indirect object with this ID in the document's ObjectSoup is a
        /// FormXObject.
        /// </summary>
        public static bool IsFormXObject(Doc doc, int id)
        {
            Objects.IndirectObject obj = doc.ObjectSoup[id];
            return obj is Objects.FormXObject;
        }
    }

}
