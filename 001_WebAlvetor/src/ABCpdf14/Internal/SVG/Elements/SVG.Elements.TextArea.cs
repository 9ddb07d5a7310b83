/*
 * A Text variant that also reads line spacing, width and height and draws inside a rectangle. For
 * each render it sets the document rectangle from x, y, width and height, applies a positive line
 * spacing, and lets Text draw. Afterwards it restores the previous rectangle string.
 */
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal sealed class TextArea : Text
    {
        private string mAreaAttribute;

        /// <summary>
        /// -1 means no line spacing was given; only values above zero are applied.
        /// </summary>
        private double mLineSpacing = -1.0;

        private LengthAttribute mWidth = new LengthAttribute(0);

        private LengthAttribute mHeight = new LengthAttribute(0);

        public TextArea(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            // Runs after the Text constructor, so it replaces the element type Text set.
            mElementType = am.bkj(1512583042);
        }

        public override void Read()
        {
            // Read is called from the Text constructor before this constructor's body. Field
            // initializers have already run, so the defaults above are in place. mAscender is set
            // before base.Read, whose Text part passes it to each span it builds.
            mAscender = -1;
            string attribute = mReader.GetAttribute(am.bkj(1512583069));
            if (attribute != null)
            {
                mLineSpacing = SVGUtils.ReadDouble(attribute);
            }
            mAreaAttribute = mReader.GetAttribute(am.bkj(1512583014));
            SVGOptions options = SVGDoc.SVGOptions;
            string attribute2 = mReader.GetAttribute(am.bkj(1512882013));
            if (attribute2 != null)
            {
                mWidth = LengthAttribute.Parse(attribute2, options);
            }
            string attribute3 = mReader.GetAttribute(am.bkj(1512881961));
            if (attribute3 != null)
            {
                mHeight = LengthAttribute.Parse(attribute3, options);
            }
            base.Read();
        }

        public override sealed void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            // The rectangle string is saved so the rectangle set here lasts only for this render.
            string previousRect = content.Doc.Rect.String;
            XRect xRect = new XRect();
            xRect.Left = mX.ToPixels(p.BBox.Width);
            // The y length becomes the rectangle's bottom edge.
            xRect.Bottom = mY.ToPixels(p.BBox.Height);
            xRect.Width = mWidth.ToPixels(p.BBox.Width);
            xRect.Height = mHeight.ToPixels(p.BBox.Height);
            content.Doc.Rect.String = xRect.String;
            if (mLineSpacing > 0.0)
            {
                content.Doc.TextStyle.LineSpacing = mLineSpacing;
            }
            base.ToPDF(content, p, attributes);
            content.Doc.Rect.String = previousRect;
        }
    }
}
