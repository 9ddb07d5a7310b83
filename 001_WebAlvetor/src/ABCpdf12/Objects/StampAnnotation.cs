/*
 * Builds a rubber stamp annotation whose appearance is drawn from its caption. The constructor
 * first calls DrawStampStream, which draws a framed, tinted caption on a temporary virtual page,
 * returns it as a form XObject and reports its width-to-height ratio. The constructor then fits
 * the requested rectangle to that ratio and sets the contents, an optional standard stamp name,
 * colour and opacity. Finally it installs the form as the normal appearance.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Objects
{
	public class StampAnnotation : Annotation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RubberStampAnnotationElement mStampElement;

		//---------------------------------------------------------------------
		/// <exclude/>
		public StampAnnotation(Doc doc, XRect rect, string caption, XColor color)
		: base(doc, "Stamp")
		{
			string tmpName;
			int tmpColorComponentCount;
			double tmpAspect;

			FormXObject fm = DrawStampStream(doc, caption, color, out tmpAspect);

			// The given height is kept and the width is derived from the drawn appearance, so the
			// stamp is not stretched: a height of 50 and an aspect of 5 give a width of 250.
			rect.Width = rect.Height * tmpAspect;
			this.SetStampElement(new RubberStampAnnotationElement(this.AnnotationElement.Object));
			this.StampElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			this.StampElement.EntryContents = caption;

			if (!String.IsNullOrEmpty(caption))
			{
				// Whitespace is stripped and the case is folded before matching, so "for comment"
				// becomes FORCOMMENT and maps to ForComment. A caption that matches no case leaves
				// the Name entry unset.
				tmpName = System.Text.RegularExpressions.Regex.Replace(caption, @"\s", string.Empty);
				tmpName = tmpName.ToUpperInvariant();
				switch (tmpName)
				{
					case "ASIS":
						tmpName = "AsIs";
						break;
					case "FORCOMMENT":
						tmpName = "ForComment";
						break;
					case "CONFIDENTIAL":
						tmpName = "Confidential";
						break;
					case "DEPARTMENTAL":
						tmpName = "Departmental";
						break;
					case "DRAFT":
						tmpName = "Draft";
						break;
					case "EXPERIMENTAL":
						tmpName = "Experimental";
						break;
					case "EXPIRED":
						tmpName = "Expired";
						break;
					case "FINAL":
						tmpName = "Final";
						break;
					case "FORPUBLICRELEASE":
						tmpName = "ForPublicRelease";
						break;
					case "NOTAPPROVED":
						tmpName = "NotApproved";
						break;
					case "NOTFORPUBLICRELEASE":
						tmpName = "NotForPublicRelease";
						break;
					case "SIGNHERE":
						tmpName = "SignHere";
						break;
					case "SOLD":
						tmpName = "Sold";
						break;
					case "TOPSECRET":
						tmpName = "TopSecret";
						break;
					default:
						tmpName = null;
						break;
				}
				if (tmpName != null)
				{
					this.StampElement.EntryName = tmpName;
				}
			}

			tmpColorComponentCount = color.GetComponentCount();
			// The C entry is written only for 1, 3 or 4 components, which PDF reads as gray, RGB
			// or CMYK; any other count leaves it out.
			if (tmpColorComponentCount == 1 || tmpColorComponentCount == 3 || tmpColorComponentCount == 4)
			{
				this.StampElement.EntryC = color.Components;
			}
			// Opacity is stored only when the colour is not fully opaque: an alpha of 128 becomes
			// a CA of about 0.502.
			if (color.Alpha < 255)
			{
				this.StampElement.EntryCA = color.Alpha / 255.0;
			}

			StampElement.EntryAP = new AppearanceElement(StampElement);
			StampElement.EntryAP.EntryN = new FormXObjectElement(fm);
		}
		/// <exclude/>
		internal StampAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
		: base(inIndirectObject, objects)
		{
		}


		//---------------------------------------------------------------------
		public RubberStampAnnotationElement StampElement
		{
			get { return this.mStampElement; }
		}

		//---------------------------------------------------------------------
		private void SetStampElement(RubberStampAnnotationElement value)
		{
			this.mStampElement = value;
		}

		/// <summary>
		/// Every Doc setting changed here is saved first and restored in the finally block, so the
		/// caller keeps its page, rect, colour, font and position even if drawing throws.
		/// </summary>
		private FormXObject DrawStampStream(Doc doc, string caption, XColor color, out double aspect)
		{
			VirtualPageOperation tmpVo;
			int tmpPage;
			string tmpRect;
			double tmpWidth;
			string tmpColor;
			int tmpFont;
			int tmpFontSize;
			double tmpCharSpacing;
			int tmpAlpha;
			XRect tmpInfoRect;
			FormXObject tmpFmX;

			tmpPage = doc.Page;
			tmpRect = doc.Rect.DirectRect.String;
			tmpWidth = doc.Width;
			tmpColor = doc.Color.String;
			tmpFont = doc.Font;
			tmpFontSize = doc.FontSize;
			tmpCharSpacing = doc.TextStyle.CharSpacing;
			tmpAlpha = doc.Color.Alpha;
			string tmpPos = doc.Pos.String;
			try
			{
				tmpVo = new VirtualPageOperation(doc, 600d, 44d);
				doc.Page = tmpVo.Page;
				doc.Rect.DirectRect.SetRect(doc.MediaBox.DirectRect);
				doc.Color.String = color.String;
				int tmpTT = doc.AddFont("Times-Bold");
				doc.Font = tmpTT;
				doc.FontSize = 28;
				doc.Pos.String = "0 0";
				doc.TextStyle.CharSpacing = -1.0;
				int tmpT = doc.AddText(caption);
				tmpInfoRect = new XRect(doc.GetInfo(tmpT, "Rect"));
				// The caption was placed at 0 0 so it could be measured. The rect becomes the text
				// width plus 23, so a caption 200 wide gives a rect 223 wide, leaving a margin
				// around the text.
				doc.Rect.DirectRect.Width = 23.0 + tmpInfoRect.Width;
				doc.Width = 1d;
				doc.FrameRect(10d, 10d, true);
				// The fill reuses the caption colour at about a tenth of its alpha, rounded by the
				// +5 before integer division: 255 becomes 26.
				doc.Color.Alpha = (doc.Color.Alpha + 5) / 10;
				doc.FillRect(10d, 10d);
				tmpFmX = tmpVo.GetFormXObject();
				tmpFmX.BBox = doc.Rect;
				aspect = doc.Rect.Width / doc.Rect.Height;
			}
			finally
			{
				doc.Page = tmpPage;
				doc.Rect.DirectRect.String = tmpRect;
				doc.Width = tmpWidth;
				doc.Color.String = tmpColor;
				doc.FontSize = tmpFontSize;
				doc.Font = tmpFont;
				doc.TextStyle.CharSpacing = tmpCharSpacing;
				doc.Color.Alpha = tmpAlpha;
				doc.Pos.String = tmpPos;
			}
			return tmpFmX;
		}
	}
}
