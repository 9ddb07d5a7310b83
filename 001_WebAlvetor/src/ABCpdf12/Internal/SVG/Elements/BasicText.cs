/*
 * Base for SVG text elements that draw text through the ABCpdf Doc as styled HTML. FormatText sets
 * the fill colour and size on the Doc and builds a span string with GetStyleString. It adds that
 * string with AddTextStyled while the rectangle's right edge is widened, and retries once with the
 * default font if nothing was added. It then merges the text bounds into mBBox and copies the text
 * object's content stream into the PDFContent. GetRenderingMode maps fill and stroke to a PDF text
 * rendering mode for the span, and FindLinkElement supplies the link wrapped around it.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Basic renderring visible element.
    /// </summary>
    internal abstract class BasicText : Graphics
    {
        #region Fields

        /// <summary>
        /// Only its sign is tested here: zero or more adds the "-converter: A" property to the
        /// span.
        /// </summary>
        protected int mAscender;
        /// <summary>
        /// Target of the nearest enclosing Link, set by FindLinkElement; while it is null, no
        /// anchor is written.
        /// </summary>
        protected string mLink;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent SVG element</param>
        public BasicText(SVGElement parent, ReparsedStyles rpStyles) : base(parent, rpStyles)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">SVG structure</param>
        public BasicText(SVGDoc doc, ReparsedStyles rpStyles) : base(doc, rpStyles)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns PDF reniderring mode based on the style.
        /// </summary>
        protected int GetRenderingMode()
        {
            // Values follow the PDF text rendering modes: 0 fill, 1 stroke, 2 fill then stroke, 3
            // invisible.
            if (!Visible)
                return 3;
            ReparsedStyles st = (ReparsedStyles)mRpStyles;
            // A stroke with an explicit width of zero or less counts as no stroke, while a stroke
            // with no width set counts.
            bool bIsStroke = (st.Stroke != null && (st.StrokeWidth == null || st.StrokeWidth.ToPixels() > 0d));
            bool bIsFill = (st.Fill != null);
            if (bIsFill && !bIsStroke)
                return 0;
            if (!bIsFill && bIsStroke)
                return 1;
            if (bIsFill && bIsStroke)
                return 2;
            if (!bIsFill && !bIsStroke)
                return 3;
            return 0;
        }

        /// <summary>
        /// Gets CSS style string from text's style.
        /// </summary>
        protected string GetStyleString(TextStyle ts, string inputText)
        {
            StringBuilder sbRet = new StringBuilder();
            if (mLink != null)
            {
                sbRet.Append("<a href=\"");
                sbRet.Append(mLink);
                sbRet.Append("\">");
            }
            sbRet.Append("<span style=\"font-family: " + ts.FontFamily + ";");
            // "symbol" is matched case-insensitively in either the font name or the text itself.
            if (Regex.IsMatch(ts.FontFamily, @"(?i)symbol") || Regex.IsMatch(inputText, @"(?i)symbol"))
                sbRet.Append(" text-autospace: none;");
            if (mAscender >= 0)
                sbRet.Append(" -converter: A;");
            // Size is rounded to whole pixels, e.g. 11.6 becomes 12.
            sbRet.Append(" font-size: " + (((int)Math.Round(ts.FontSize))).ToString());
            if (ts.FontStyle != null && ts.FontStyle != "normal")
                sbRet.Append(" /Slanted=\"" + ts.FontStyle + "\"");
            sbRet.Append("px; -rendering-mode: " + GetRenderingMode());
            // 400 is the normal weight and is left out; any other value, such as 700, is written.
            if (ts.FontWeight != 400)
                sbRet.Append(" /Weight=\"" + ts.FontWeight + "\"");
            sbRet.Append("\">");
            if (ts.Underline)
                sbRet.Append("<u>");
            if (ts.Strike)
                sbRet.Append("<s>");
            // Without per-character rotation, the text goes in as one piece, with each "&lt;"
            // turned into "&#160;".
            if (ts.Rotate == null)
                sbRet.Append((inputText.Clone() as string).Replace("&lt;", "&#160;"));
            else
            {
                string sRet = string.Empty;
                double rotation = 0d;
                // A newly constructed NumberFormatInfo is culture-independent, so angles are
                // written with '.' as the decimal separator whatever the thread culture.
                NumberFormatInfo numInfo = new NumberFormatInfo();
                numInfo.NumberDecimalDigits = 3;
                // Each character gets its own trm element with the negated angle. Characters past
                // the end of Rotate reuse the last angle, e.g. Rotate {10, 20} on "abc" gives -10,
                // -20, -20.
                for (int i = 0; i < inputText.Length; i++)
                {
                    if (i < ts.Rotate.Length)
                        rotation = ts.Rotate[i];
                    inputText.Substring(i, 1).Replace("&lt;", "&#160;");
                    sRet += "<trm a=\"";
                    sRet += (-rotation).ToString(numInfo);
                    sRet += "\">";
                    sRet += inputText[i];
                    sRet += "</trm>";
                }
                sbRet.Append(sRet);
            }
            sbRet.Append("</span>");
            if (mLink != null)
                sbRet.Append("</a>");
            return sbRet.ToString();
        }

        /// <summary>
        /// Modifies readout bounding box according to the XRect value.
        /// </summary>
        /// <param name="textBounds">XRect as a string value</param>
        protected void AdjustBBox(string textBounds)
        {
            // A null bounds string leaves mBBox unchanged.
            if (textBounds != null)
            {
                XRect newBBox = new XRect();
                newBBox.String = textBounds;
                // Widens the new box to cover the old one, so mBBox grows to the union of all text
                // added so far.
                if (mBBox != null)
                {
                    if (newBBox.Left > mBBox.Left)
                        newBBox.Left = mBBox.Left;
                    if (newBBox.Right < mBBox.Right)
                        newBBox.Right = mBBox.Right;
                    if (newBBox.Bottom > mBBox.Bottom)
                        newBBox.Bottom = mBBox.Bottom;
                    if (newBBox.Top < mBBox.Top)
                        newBBox.Top = mBBox.Top;
                }
                mBBox = newBBox;
            }
        }

        /// <summary>
        /// Adds text element formatted with CSS to the rendering layer.
        /// </summary>
        /// <param name="content">PDF content object</param>
        /// <param name="chunk">Element's text chunk</param>
        protected void FormatText(PDFContent content, TextChunk chunk)
        {
            Doc doc = content.Doc;
            ReparsedStyles st = (ReparsedStyles)mRpStyles;
            // Text without a fill is drawn black.
            if (st.Fill != null)
                doc.Color.Color = st.Fill.Color;
            else
                doc.Color.String = "0 0 0";
            TextStyle ts = chunk.TextStyle;
            doc.TextStyle.Size = ts.FontSize;
            // The pen position is saved and put back around widening the rectangle to
            // Double.MaxValue. The text is then not wrapped at the right edge and still starts
            // where the pen was.
            String position = doc.Pos.String;
            double right = doc.Rect.Right;
            doc.Rect.Right = Double.MaxValue;
            doc.Pos.String = position;
            string resultHtml = GetStyleString(ts, chunk.Text);
            int theID = doc.AddTextStyled(resultHtml);
            // The original right edge is restored after the text, while the pen keeps its new
            // position after the added text.
            position = doc.Pos.String;
            doc.Rect.Right = right;
            doc.Pos.String = position;
            // An id of 0 means nothing was added. The chunk's style is switched to
            // SVGOptions.DefaultFont permanently, and the text is tried once more.
            if (theID == 0)
            {
                ts.FontFamily = mDoc.SVGOptions.DefaultFont;
                resultHtml = GetStyleString(ts, chunk.Text);
                theID = doc.AddTextStyled(resultHtml);
            }
            // Adds the text id!!!
            if (theID > 0)
            {
                // Bounds are merged before the text object's content stream is copied into
                // content.
                AdjustBBox(doc.GetInfo(theID, "XBOUNDS"));
                string objSt = doc.GetInfo(theID, "OBJSTM");
                content.AddContent(objSt);
                doc.SetInfo(doc.Page, "XLINK-", theID);
            }
        }

        /// <summary>
        /// Finds parent link compound element (if exists).
        /// </summary>
        protected void FindLinkElement()
        {
            // Walks ancestors from the nearest outward, so the innermost Link wins; if there is
            // none, mLink keeps its previous value.
            SVGElement parent = Parent;
            while (parent != null)
            {
                if (parent is Link)
                {
                    mLink = (parent as Link).XLink;
                    break;
                }
                parent = parent.Parent;
            }
        }
        #endregion
    }
}
