/*
 * Ellipse element. The constructor reads cx, cy, rx and ry from the current reader node. ToPDF
 * resolves them to pixels against the viewport box in prms, stores the bounding rectangle, and
 * draws the outline as four cubic Bézier quarter arcs. Any local attributes in atts are applied
 * around the drawing and then rolled back.
 */
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Ellipse element.
    /// </summary>
    internal sealed class Ellipse : Graphics
    {
        #region Fields

        /// <summary>
        /// Attributes that are absent keep these zero defaults, so a missing rx or ry flattens the
        /// box to zero width or height.
        /// </summary>
        private LengthAttribute mCX = new LengthAttribute(0);
        private LengthAttribute mCY = new LengthAttribute(0);
        private LengthAttribute mRX = new LengthAttribute(0);
        private LengthAttribute mRY = new LengthAttribute(0);
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent SVG element</param>
        public Ellipse(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            this.mElementType = "ellipse";
            Read();
        }
        #endregion

        #region Properties

		#endregion
        #region Methods

        /// <summary>
        /// Reads the node attributes and aranges them.
        /// </summary>
        public override void Read()
        {
            // Base attributes are read first; the reader is then walked attribute by attribute for
            // the ellipse's own values.
            base.Read();
            if (mReader.HasAttributes)
            {
                SVGOptions svgOptions = SVGDoc.SVGOptions;
                string aval = string.Empty;
                while (mReader.MoveToNextAttribute())
                {
                    aval = mReader.Value;
                    switch (mReader.Name)
                    {
                        case "cx":
                            mCX = LengthAttribute.Parse(aval, svgOptions);
                            break;
                        case "cy":
                            mCY = LengthAttribute.Parse(aval, svgOptions);
                            break;
                        case "rx":
                            mRX = LengthAttribute.Parse(aval, svgOptions);
                            break;
                        case "ry":
                            mRY = LengthAttribute.Parse(aval, svgOptions);
                            break;
                    }
                }
                // Returns the reader to the element node, so the caller continues from the element
                // rather than from its last attribute.
                mReader.MoveToElement();
            }
        }

        /// <summary>
        /// Sets up the matrices and paints the element into the PDF content.
        /// </summary>
        /// <param name="content">PDF content</param>
        /// <param name="prms">SVG element parameters</param>
        /// <param name="atts">Element's attributes (can be null if no local attributes are present)</param>
        public override sealed void ToPDF(PDFContent content, SVGParams prms, AttributesCollection atts)
        {
            // Styles are reparsed only when local attributes are given, and only then undone at
            // the end.
            SVGElement.ReparsedStyles rpStyles = atts != null ? ReparseStyle(atts) : null;
            content.SaveState();

            // x-direction values use the box width as reference and y-direction values use its
            // height, so rx and ry scale independently of each other.
            double cx = mCX.ToPixels(prms.BBox.Width);
            double cy = mCY.ToPixels(prms.BBox.Height);
            double rx = mRX.ToPixels(prms.BBox.Width);
            double ry = mRY.ToPixels(prms.BBox.Height);

            // For example, cx 50, cy 40, rx 30, ry 20 gives left 20, bottom 20, width 60, height
            // 40, whether or not anything is painted.
            mBBox = new XRect();
            mBBox.Left = cx - rx;
            mBBox.Bottom = cy - ry;
            mBBox.Width = 2 * rx;
            mBBox.Height = 2 * ry;

            // The path is built only when SetStyle asks for painting, but Paint is always called.
            PaintOperation paintOp = SetStyle(content);
            if (paintOp != PaintOperation.NoPaint)
            {
                // Same construction as a circle with each axis scaled separately. Each control
                // point sits 0.552 of that axis's radius from its arc end point, starting and
                // ending at (cx + rx, cy).
                content.Move(cx + rx, cy);
                content.Bezier(cx + rx, cy + ry * 0.552, cx + rx * 0.552, cy + ry, cx, cy + ry);
                content.Bezier(cx - rx * 0.552, cy + ry, cx - rx, cy + ry * 0.552, cx - rx, cy);
                content.Bezier(cx - rx, cy - ry * 0.552, cx - rx * 0.552, cy - ry, cx, cy - ry);
                content.Bezier(cx + rx * 0.552, cy - ry, cx + rx, cy - ry * 0.552, cx + rx, cy);
            }
            Paint(content, paintOp);
            if (rpStyles != null)
                UndoReparseStyle(rpStyles);
        }
        #endregion
    }
}
