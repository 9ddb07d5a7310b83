/*
 * Reads a circle's centre and radius from its attributes and draws it into PDF content as four
 * Bézier curves. Read runs from the constructor, so the element is fully parsed when it is
 * created. ToPDF resolves the lengths against the viewport in p, records the bounding square in
 * mBBox, and paints with the current style or a temporarily reparsed one.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for Circle.
	/// </summary>
	internal sealed class Circle: Graphics
	{
		// Attributes
		private Attributes.LengthAttribute cx=new Attributes.LengthAttribute(0);
		private Attributes.LengthAttribute cy=new Attributes.LengthAttribute(0);
		private Attributes.LengthAttribute r=new Attributes.LengthAttribute(0);

		// Constructor
		public Circle(SVGElement parent):base(parent, new ReparsedStyles())
		{
			this.mElementType=am.bkj(1513076693);
			this.Read();
		}

		// read single element
		public override void Read()
		{	
			base.Read();

			if (mReader.HasAttributes)
			{
				// Attributes
				SVGOptions options = this.SVGDoc.SVGOptions;                
                while (mReader.MoveToNextAttribute())
				{			
					string attrStr=mReader.Value;
					string attrName=mReader.Name;

					if (attrName==am.bkj(1512805713))
						this.cx=Attributes.LengthAttribute.Parse(attrStr, options);
					else if (attrName==am.bkj(1512805678))
						this.cy=Attributes.LengthAttribute.Parse(attrStr, options);
					else if (attrName==am.bkj(1513019952))
						this.r=Attributes.LengthAttribute.Parse(attrStr, options);
				}

				// Returns the reader to the element, so later reads start from the element rather
				// than from its last attribute.
				mReader.MoveToElement();
			}
		}

		/// <summary>
		/// Convert read element to PDF chunk.
		/// </summary>
		/// <param name="content">PDF content chunk.</param>
		/// <param name="p">SVGParams</param>
		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			SVGElement.ReparsedStyles tmpStyle=null;
			// A restyle applied here is undone at the end of the method.
			if (attributes!=null)
				tmpStyle=ReparseStyle(attributes);

			content.SaveState();

			double cx=this.cx.ToPixels(p.BBox.Width);
			double cy=this.cy.ToPixels(p.BBox.Height);
			// Percentage radii are measured against the viewport diagonal divided by √2; a 300×400
			// viewport gives 500/√2 ≈ 353.6.
			double r=this.r.ToPixels(Math.Sqrt(p.BBox.Width*p.BBox.Width+p.BBox.Height*p.BBox.Height)/Math.Sqrt(2.0));

			// The bounding square is recorded even when nothing gets painted.
			mBBox=new XRect();
			mBBox.Left=cx-r;
			mBBox.Bottom=cy-r;
			mBBox.Width=2*r;
			mBBox.Height=2*r;

			Graphics.PaintOperation paintOp=SetStyle(content);
			if (paintOp!=PaintOperation.None)
			{
				content.Move(cx+r, cy);
				// 0.552 places the control points so that each curve approximates a quarter
				// circle; the path runs from the rightmost point through the top, left and bottom
				// points back to the start.
				content.Bezier(cx+r, cy+r*0.552, cx+r*0.552, cy+r, cx, cy+r);
				content.Bezier(cx-r*0.552, cy+r, cx-r, cy+r*0.552, cx-r, cy);
				content.Bezier(cx-r, cy-r*0.552, cx-r*0.552, cy-r, cx, cy-r);
				content.Bezier(cx+r*0.552, cy-r, cx+r, cy-r*0.552, cx+r, cy);
			}
			Paint(content, paintOp);

			if (tmpStyle!=null)
				UndoReparseStyle(tmpStyle);
		}
	}

}
