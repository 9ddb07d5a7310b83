/*
 * Draws an SVG line element as one segment. Read takes the four endpoint lengths from the
 * attributes. ToPDF resolves them against the parent box, records the bounding box and emits the
 * move and line only when SetStyle reports something to paint. Styles reparsed from presentation
 * attributes are undone at the end, so they do not carry over to sibling elements.
 */
using System;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Summary description for Line.
    /// </summary>
    internal sealed class Line : Graphics
    {
        /// <summary>
        /// Endpoints default to zero, so a missing attribute leaves that coordinate at the origin.
        /// </summary>
        private LengthAttribute x1 = new LengthAttribute(0);
        private LengthAttribute y1 = new LengthAttribute(0);
        private LengthAttribute x2 = new LengthAttribute(0);
        private LengthAttribute y2 = new LengthAttribute(0);

        public Line(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            mElementType = "line";
            Read();
        }

        public override void Read()
        {
            base.Read();
            if (mReader.HasAttributes)
            {
                SVGOptions options = SVGDoc.SVGOptions;
                string attribValue = string.Empty;
                // Attributes are walked one by one, and names other than the four coordinates are
                // ignored.
                while (mReader.MoveToNextAttribute())
                {
                    attribValue = mReader.Value;
                    switch (mReader.Name)
                    {
                        case "x1":
                            x1 = LengthAttribute.Parse(attribValue, options);
                            break;
                        case "y1":
                            y1 = LengthAttribute.Parse(attribValue, options);
                            break;
                        case "x2":
                            x2 = LengthAttribute.Parse(attribValue, options);
                            break;
                        case "y2":
                            y2 = LengthAttribute.Parse(attribValue, options);
                            break;
                    }
                }
                // Moves the reader back from the last attribute to the element node, so later
                // reading continues from the element.
                mReader.MoveToElement();
            }
        }

        public sealed override void ToPDF(PDFContent content, SVGParams param, AttributesCollection presentation_attributes)
        {
            SVGElement.ReparsedStyles rp = presentation_attributes == null ? null : ReparseStyle(presentation_attributes);

            content.SaveState();

            // Horizontal values resolve against the box width and vertical ones against its
            // height, so percentages follow the matching axis.
            double xx1 = x1.ToPixels(param.BBox.Width);
            double yy1 = y1.ToPixels(param.BBox.Height);
            double xx2 = x2.ToPixels(param.BBox.Width);
            double yy2 = y2.ToPixels(param.BBox.Height);

            mBBox = new XRect();
            // The box spans the two endpoints in either order: (10,40) and (30,20) give left 10,
            // bottom 20, width 20 and height 20.
            mBBox.Left = Math.Min(xx1, xx2);
            mBBox.Bottom = Math.Min(yy1, yy2);
            mBBox.Width = Math.Abs(xx1 - xx2);
            mBBox.Height = Math.Abs(yy1 - yy2);

            PaintOperation paint = SetStyle(content);

            if (paint != PaintOperation.None)
            {
                content.Move(xx1, yy1);
                content.Line(xx2, yy2);
            } // end if

            // Paint is called whether or not a segment was emitted, and receives the operation
            // SetStyle chose.
            Paint(content, paint);

            if (rp != null)
                UndoReparseStyle(rp);
        }
    }
}
