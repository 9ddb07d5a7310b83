/*
 * Line draws an SVG line element as one stroked segment between (x1, y1) and (x2, y2), using the
 * fill and stroke styling from Graphics.
 */
using System;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	internal sealed class Line : Graphics
	{
        /// <summary>
        /// Endpoints missing from the element stay at 0.
        /// </summary>
        private LengthAttribute mX1 = new LengthAttribute(0);
        private LengthAttribute mY1 = new LengthAttribute(0);
        private LengthAttribute mX2 = new LengthAttribute(0);
        private LengthAttribute mY2 = new LengthAttribute(0);

        public Line(SVGElement parent) : base(parent, new ReparsedStyles())
		{
			mElementType = KW.line;
			Read();
		}
		public override void Read()
		{
			base.Read();
			if (mReader.HasAttributes)
			{
				SVGOptions options = this.SVGDoc.SVGOptions;
				string s = string.Empty;
				// Walks every attribute and keeps only the four coordinates; MoveToElement then
				// returns the reader from the last attribute to the element.
				while (mReader.MoveToNextAttribute())
				{
					s = mReader.Value;
					switch (mReader.Name)
					{
						case "x1":
							mX1 = LengthAttribute.Parse(s, options);
							break;
						case "y1":
							mY1 = LengthAttribute.Parse(s, options);
							break;
						case "x2":
							mX2 = LengthAttribute.Parse(s, options);
							break;
						case "y2":
							mY2 = LengthAttribute.Parse(s, options);
							break;
					}
				}
				mReader.MoveToElement();
			}
		}
		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
            SVGElement.ReparsedStyles oldStyle =
				attributes == null
				    ? null
                    : ReparseStyle(attributes);

			content.SaveState();
            // X values are resolved against the width of p.BBox and y values against its height.
            double xa = mX1.ToPixels(p.BBox.Width);
            double ya = mY1.ToPixels(p.BBox.Height);
            double xb = mX2.ToPixels(p.BBox.Width);
            double yb = mY2.ToPixels(p.BBox.Height);
            // For (10, 20) to (4, 30), the box is left 4, bottom 20, width 6, height 10. A
            // horizontal or vertical line gets a zero side, which stops SetStyle from applying a
            // gradient in bounding-box units.
            mBBox = new XRect();
            mBBox.Left = Math.Min(xa, xb);
            mBBox.Bottom = Math.Min(ya, yb);
            mBBox.Width = Math.Abs(xa - xb);
            mBBox.Height = Math.Abs(ya - yb);
            PaintOperation paintOp = SetStyle(content);
			if (paintOp != PaintOperation.None)
			{
				content.Move(xa, ya);
				content.Line(xb, yb);
			}
			// Paint runs even when SetStyle returned None, because its RestoreState closes the
			// SaveState above.
			Paint(content, paintOp);

			if(oldStyle != null) UndoReparseStyle(oldStyle);
		}
	}
}
