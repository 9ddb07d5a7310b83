/*
 * Extends text with a layout rectangle, reading width, height, line-height and a text link before
 * the normal text parsing. At render time the document's rectangle is replaced by one built from
 * x, y, width and height for the duration of the base text rendering, and the previous rectangle
 * is restored afterward.
 */
using System;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine.Geometry;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
	internal sealed class TextArea : Text
	{
		private String mLink;
		private Double mLineHeight = -1;
		private LengthAttribute mWidth = new LengthAttribute(0);
		private LengthAttribute mHeight = new LengthAttribute(0);

		public TextArea(SVGElement parent)
			: base(parent, new ReparsedStyles())
		{
			this.mElementType = "textArea";
		}

		/// <summary>
		/// Text's constructor calls this override before TextArea's constructor body runs; the
		/// field initializers have already run, so the defaults hold when the attributes are
		/// absent.
		/// </summary>
		public override void Read()
		{
			// The ascender is set before base.Read, so the tspans created while reading receive
			// -1.
			this.mAscender = -1;

			String attribute = this.mReader.GetAttribute("line-height");
			if (attribute != null) this.mLineHeight = SVGUtils.ReadDouble(attribute);

			this.mLink = this.mReader.GetAttribute("textlink");

			SVGOptions options = this.SVGDoc.SVGOptions;
			attribute = this.mReader.GetAttribute("width");
			if (attribute != null) this.mWidth = LengthAttribute.Parse(attribute, options);

			attribute = this.mReader.GetAttribute("height");
			if (attribute != null) this.mHeight = LengthAttribute.Parse(attribute, options);

			base.Read();
		}

		public sealed override void ToPDF(PDFContent pdf, SVGParams p, AttributesCollection attributes)
		{
			String old = pdf.Doc.Rect.String;

			XRect rc = new XRect();
			rc.Left = this.mX.ToPixels(p.BBox.Width);
			rc.Bottom = this.mY.ToPixels(p.BBox.Height);
			rc.Width = this.mWidth.ToPixels(p.BBox.Width);
			rc.Height = this.mHeight.ToPixels(p.BBox.Height);

			pdf.Doc.Rect.String = rc.String;

			// Line spacing is changed only for a positive line-height, so the -1 default leaves
			// the document's spacing alone.
			if (this.mLineHeight > 0) pdf.Doc.TextStyle.LineSpacing = this.mLineHeight;

			base.ToPDF(pdf, p, attributes);

			// Puts back the rectangle saved at the start, so later drawing on the document is not
			// clipped to this area.
			pdf.Doc.Rect.String = old;
		}
	}
}
