/*
 * Shared base for text elements. It turns a chunk of text and its style into a styled-text string,
 * inserts that into the PDF document and records where it landed. FormatText sets the fill colour
 * and size, builds the markup with GetStyleString and inserts it, retrying with the default font
 * if insertion fails. It then grows mBBox and copies the generated content into the PDFContent.
 * FindLinkElement should run before FormatText so that mLink is set and the markup gets wrapped in
 * a link.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for BasicText.
	/// </summary>
	internal abstract class BasicText: Graphics
	{
		#region protected members
		/// <summary>
		/// A non-negative value adds one extra segment to the style string.
		/// </summary>
		protected int mAscender;

		protected string mLink=null;

		#endregion

		#region Constructors

		public BasicText(SVGElement parent, Graphics.ReparsedStyles styles):base(parent, styles)
		{
		}

		public BasicText(SVGDoc parent, Graphics.ReparsedStyles styles):base(parent, styles)
		{
		}

		#endregion

		#region Protected members

		/// <summary>
		/// Rendering mode is determined by visibility, fill and stroke.
		/// </summary>
		/// <returns></returns>
		protected int GetRenderingMode()
		{
            if (!Visible)
            {
                // Invisible text gets code 3, the same code as text with neither fill nor stroke.
                return 3;
            }

            Graphics.ReparsedStyles rStyle = (Graphics.ReparsedStyles)(object)mRpStyles;
			// Stroke counts only if a stroke paint is set and its width is either unset or
			// positive, so a zero width acts like no stroke.
			bool hasStroke=rStyle.Stroke!=null && (rStyle.StrokeWidth==null || rStyle.StrokeWidth.ToPixels()>0);
			bool hasFill=rStyle.Fill!=null;
			// Fill only gives 0, stroke only gives 1, and both give 2.
			if (hasFill)
			{
				if (!hasStroke)
				{
					return 0;
				}
				return 2;
			}
			else
			{
				if (hasStroke)
				{
					return 1;
				}
				return 3;
			}
		}

		protected string GetStyleString(TextStyle textStyle, string text)
		{
            System.Text.StringBuilder styleString = new System.Text.StringBuilder();

            // The opener added here is closed at the end of the method under the same check, so
            // the two must stay in step.
            if (mLink != null)
            {
                styleString.Append(am.bkj(1512584856)                 
                    ).Append(mLink
                    ).Append(am.bkj(1512584808));
            }
            styleString.Append(am.bkj(1512584806)
                ).Append(textStyle.FontFamily 
                ).Append(am.bkj(1512584778));

            // One extra segment is added when the pattern matches either the font family or the
            // text itself.
            if (System.Text.RegularExpressions.Regex.IsMatch(textStyle.FontFamily, am.bkj(1512584771)) || 
                System.Text.RegularExpressions.Regex.IsMatch(text, am.bkj(1512584771)))
                styleString.Append(am.bkj(1512584789));

            if (mAscender >= 0)
                styleString.Append(am.bkj(1512584716));

            // Font size is rounded to a whole number; e.g. 11.6 becomes 12.
            styleString.Append(am.bkj(1512584722)
                ).Append(((int)Math.Round(textStyle.FontSize)).ToString());

            // Font style is written only when it is set and differs from one default value; weight
            // is written only when it is not 400.
            if (textStyle.FontStyle != null && textStyle.FontStyle != am.bkj(1512777055))
            {
                styleString.Append(am.bkj(1512585186)
                    ).Append(textStyle.FontStyle
                    ).Append('\"');
            }

            styleString.Append(am.bkj(1512585206)
                ).Append(GetRenderingMode());

            if (textStyle.FontWeight != 400)
            {
                styleString.Append(am.bkj(1512585177)
                    ).Append(textStyle.FontWeight
                    ).Append('\"');
            }

            styleString.Append(am.bkj(1512585122));
                        
            if (textStyle.Underline)
            {
                styleString.Append(am.bkj(1512585119));
            }
            if (textStyle.Strike)
            {
                styleString.Append(am.bkj(1512585063));
            }
            styleString.Append('>');

            // Without per-character rotation the text is written in one piece after a character
            // replacement.
            if (textStyle.Rotate == null)
            {
                styleString.Append((text.Clone() as string).Replace(am.bkj(1512986946), am.bkj(1512985140)));                
            }
            else
            {
                string txt = string.Empty;
                double ang = 0;
                // A freshly created NumberFormatInfo is culture-independent, so angles always use
                // '.' as the decimal separator whatever the current culture.
                System.Globalization.NumberFormatInfo nf = new System.Globalization.NumberFormatInfo();
                nf.NumberDecimalDigits = 3;
                for(int i=0;i<text.Length;i++)
                {
                    // Characters past the end of Rotate reuse the last angle given, and each
                    // character is wrapped on its own with the negated angle: Rotate {10, 20} on
                    // "abc" gives -10, -20, -20.
                    if (i < textStyle.Rotate.Length)
                    {
                        ang = textStyle.Rotate[i];
                    }
                    string ch = text.Substring(i, 1).Replace(am.bkj(1512986946), am.bkj(1512985140));
                    txt = txt + am.bkj(1512585032) + (-ang).ToString(nf) + am.bkj(1512585041) + ch + am.bkj(1512585006);
                }

                styleString.Append(txt);
            }
            styleString.Append(am.bkj(1512585020));
            if (mLink!=null)
            {
                styleString.Append(am.bkj(1512584974));
            }
            return styleString.ToString();
        }

        protected void AdjustBBox(string rectString)
        {
            if (rectString != null)
            {
                // The parsed rectangle is widened to include the existing mBBox, so mBBox becomes
                // the union of both.
                var bBox = new XRect();
                bBox.String = rectString;
                if (mBBox != null)
                {
                    if (bBox.Left > mBBox.Left) bBox.Left = mBBox.Left;
                    if (bBox.Right < mBBox.Right) bBox.Right = mBBox.Right;
                    if (bBox.Bottom > mBBox.Bottom) bBox.Bottom = mBBox.Bottom;
                    if (bBox.Top < mBBox.Top) bBox.Top = mBBox.Top;
                }
                mBBox = bBox;
            }
        }

        protected void FormatText(PDFContent content, TextChunk chunk)
		{
			Doc	doc=content.Doc;
			Graphics.ReparsedStyles rStyle = (Graphics.ReparsedStyles)(object)mRpStyles;
			if (rStyle.Fill!=null)
			{
				// Three components select RGB and four select CMYK; any other count throws.
				double[] comps=rStyle.Fill.Components;
				if (comps.Length==3)
				{
					doc.Color.ColorSpace=ColorOperatorType.DeviceRGB;
					doc.Color.SetComponents(comps[0], comps[1], comps[2]);
				}
				else if (comps.Length==4)
				{
					doc.Color.ColorSpace=ColorOperatorType.DeviceCMYK;
					doc.Color.SetComponents(comps[0], comps[1], comps[2], comps[3]);
				}
				else
					throw new InvalidOperationException(am.bkj(1512584965));
			}
			else 
				doc.Color.String=am.bkj(1512584102);

			TextStyle textStyle = chunk.TextStyle;
			doc.TextStyle.Size=textStyle.FontSize;

		    // Rect.Right is pushed to the maximum during insertion so that the right edge does not
		    // constrain it. Pos is set again after each Rect change so the change does not move
		    // the insertion point.
		    String oldPos = doc.Pos.String;
		    double oldRight = doc.Rect.Right;
		    doc.Rect.Right = Double.MaxValue;
		    doc.Pos.String = oldPos;

		    String textstr = GetStyleString(textStyle, chunk.Text);

		    int theID = doc.AddTextStyled(textstr);

		    // The position reached after insertion is saved so that restoring Rect.Right does not
		    // undo the advance made by the text.
		    oldPos = doc.Pos.String;
		    doc.Rect.Right = oldRight;
		    doc.Pos.String = oldPos;

			// An ID of 0 means nothing was added.
			if (theID==0)
			{
				// text did not insert - try again with fallback font.
				textStyle.FontFamily=mDoc.SVGOptions.DefaultFont;
				textstr = GetStyleString(textStyle, chunk.Text);

				theID = doc.AddTextStyled(textstr);
			}

			// On success the inserted item's bounding rectangle is merged into mBBox, and its
			// generated content is copied into content before the page info is updated with the
			// ID.
			if (theID>0)
			{
			    AdjustBBox(doc.GetInfo(theID, am.bkj(1512994341)));

                string str = doc.GetInfo(theID, am.bkj(1513037762));
                
                content.AddContent(str);

				doc.SetInfo(doc.Page, am.bkj(1512978031), theID);
			}
		}

		/// <summary>
		/// Find the link target if text element is in link.
		/// </summary>
		protected void FindLinkElement()
		{
			// The nearest Link ancestor wins; if there is none, mLink keeps its current value.
			SVGElement link=Parent;
			while (link!=null)
			{
				if (link is Link)
				{
					mLink=(link as Link).XLink;
					return;
				}
				link=link.Parent;
			}
		}

		#endregion
	}
}
