/*
 * Draws an SVG rect. Read collects x, y, width, height, rx and ry as unresolved lengths. ToPDF
 * resolves them against the parent box in SVGParams, keeps the result as the element's bounding
 * box, and emits either a plain or a rounded rectangle path, which is then painted with the
 * operation chosen by SetStyle. Horizontal lengths resolve against the parent box width and
 * vertical ones against its height.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal sealed class Rect : Graphics
    {
        private LengthAttribute mX = new LengthAttribute(0);// x;
        private LengthAttribute mY = new LengthAttribute(0);// y;
        private LengthAttribute mWidth = new LengthAttribute(0);// width;
        private LengthAttribute mHeight = new LengthAttribute(0);// height;
        /// <summary>
        /// Null means the attribute was absent; ToPDF relies on this to copy one corner radius to
        /// the other.
        /// </summary>
        private LengthAttribute mRx = null; // rx 
        private LengthAttribute mRy = null; // ry

        public Rect(SVGElement parent)
            :
            base(parent, new ReparsedStyles())
        {
            this.mElementType = "rect";
            this.Read();
        }

        public override void Read()
        {
            // The base attributes are read by name first, while the reader is still on the element
            // node, before the loop below moves it onto the attributes.
            base.Read();
            if (this.mReader.HasAttributes == true)
            {
                SVGOptions options = this.SVGDoc.SVGOptions;

                string strValue = string.Empty;
                while (this.mReader.MoveToNextAttribute() == true)
                {
                    strValue = this.mReader.Value;
                    // Attribute names not listed here are ignored.
                    switch (this.mReader.Name)
                    {
                        case "x":
                            this.mX = LengthAttribute.Parse(strValue, options);
                            break;
                        case "y":
                            this.mY = LengthAttribute.Parse(strValue, options);
                            break;
                        case "width":
                            this.mWidth = LengthAttribute.Parse(strValue, options);
                            break;
                        case "height":
                            this.mHeight = LengthAttribute.Parse(strValue, options);
                            break;
                        case "rx":
                            this.mRx = LengthAttribute.Parse(strValue, options);
                            break;
                        case "ry":
                            this.mRy = LengthAttribute.Parse(strValue, options);
                            break;
                    }
                }

                // Moves the shared reader back from the last attribute to the element, so reading
                // can go on from the element.
                this.mReader.MoveToElement();
            }
        }

        public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            // Styles are reparsed only when a collection is passed; the matching undo runs at the
            // end.
            SVGElement.ReparsedStyles rp_styles = attributes == null ? null : this.ReparseStyle(attributes);

            content.SaveState();

            this.mBBox = new XRect();
            // The x and y lengths go to Left and Bottom of the box.
            this.mBBox.Left = this.mX.ToPixels(p.BBox.Width);
            this.mBBox.Bottom = this.mY.ToPixels(p.BBox.Height);
            this.mBBox.Width = this.mWidth.ToPixels(p.BBox.Width);
            this.mBBox.Height = this.mHeight.ToPixels(p.BBox.Height);

            // The path is built only when there is something to paint, but Paint still runs when
            // the operation is None.
            PaintOperation po = base.SetStyle(content);
            if (po != PaintOperation.None)
            {

                double x = this.mBBox.Left;
                double y = this.mBBox.Bottom;
                double width = this.mBBox.Width;
                double height = this.mBBox.Height;

                double rx = 0;
                double ry = 0;

                if (this.mRx != null || this.mRy != null)
                {
                    // When only one radius is given, both use it: ry = 10 alone gives rx = ry =
                    // 10.
                    if (this.mRx == null)
                    {
                        rx = ry = this.mRy.ToPixels(p.BBox.Height);
                    }
                    else if (this.mRy == null)
                    {
                        rx = ry = this.mRx.ToPixels(p.BBox.Width);
                    }
                    else
                    {
                        rx = this.mRx.ToPixels(p.BBox.Width);
                        ry = this.mRy.ToPixels(p.BBox.Height);
                    }

                    // Each radius is clamped to half of its side: width 30 with rx 20 gives rx 15.
                    if (rx * 2 > width)
                    {
                        rx = width / 2;
                    }
                    if (ry * 2 > height)
                    {
                        ry = height / 2;
                    }
                }

                // A plain rectangle is used only when both radii are zero; a single non-zero
                // radius still takes the curved path.
                if (PDFLimits.IsZero(rx) && PDFLimits.IsZero(ry))
                {
                    content.Rect(x, y, width, height);
                }
                else
                {
                    // The path starts on the right edge ry above the bottom, goes round all four
                    // corners and ends at its start point. The control points sit 0.448 of the
                    // radius from each corner, which is 0.552 of the radius along the tangent: the
                    // usual cubic approximation of a quarter ellipse.
                    content.Move(x + width, y + ry);
                    content.Bezier(x + width, y + ry * 0.448, x + width - rx * 0.448, y, x + width - rx, y);
                    content.Line(x + rx, y);
                    content.Bezier(x + rx * 0.448, y, x, y + ry * 0.448, x, y + ry);
                    content.Line(x, y + height - ry);
                    content.Bezier(x, y + height - ry * 0.448, x + rx * 0.448, y + height, x + rx, y + height);
                    content.Line(x + width - rx, y + height);
                    content.Bezier(x + width - rx * 0.448, y + height, x + width, y + height - ry * 0.448, x + width, y + height - ry);
                    content.Line(x + width, y + ry);
                }
            }

            this.Paint(content, po);

            if (rp_styles != null)
                this.UndoReparseStyle(rp_styles);
        }
    }
}
