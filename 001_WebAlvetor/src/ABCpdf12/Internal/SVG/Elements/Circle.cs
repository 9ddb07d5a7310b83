/*
 * Circle element. The constructor reads cx, cy and r from the current reader node. ToPDF resolves
 * them to pixels against the viewport box in prms, records the bounding square, and draws the
 * outline as four cubic Bézier quarter arcs. Local attributes passed in atts are applied before
 * drawing and rolled back afterwards.
 */
using System;

using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG.Elements
{
    /// <summary>
    /// Circle element.
    /// </summary>
    internal sealed class Circle : Graphics
    {
        #region Fields

        /// <summary>
        /// Attributes that are absent keep these zero defaults; an r of 0 gives a zero-size box.
        /// </summary>
        private LengthAttribute mCX = new LengthAttribute(0);
        private LengthAttribute mCY = new LengthAttribute(0);
        private LengthAttribute mR = new LengthAttribute(0);
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent SVG element</param>
        public Circle(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            this.mElementType = "circle";
            Read();
        }

        #endregion

        #region Properties

        #endregion

        #region Methods

        /// <summary>
        /// Reads the attributes of the node and aranges them.
        /// </summary>
        public override void Read()
        {
            // Base attributes are read first; the reader is then walked attribute by attribute for
            // the circle's own values.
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
                        case "r":
                            mR = LengthAttribute.Parse(aval, svgOptions);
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

            double cx = mCX.ToPixels(prms.BBox.Width);
            double cy = mCY.ToPixels(prms.BBox.Height);
            // The reference length for r is the box diagonal divided by √2; for a 300 by 400 box
            // that is 500/√2 ≈ 353.6.
            double r = mR.ToPixels(Math.Sqrt(prms.BBox.Width * prms.BBox.Width + prms.BBox.Height * prms.BBox.Height) / Math.Sqrt(2));

            // The box spans the full circle even when nothing is painted. For example, cx 50, cy
            // 50, r 10 gives left 40, bottom 40, 20 by 20.
            mBBox = new XRect();
            mBBox.Left = cx - r;
            mBBox.Bottom = cy - r;
            mBBox.Width = 2 * r;
            mBBox.Height = 2 * r;

            // The path is built only when SetStyle asks for painting, but Paint is always called.
            PaintOperation paintOp = SetStyle(content);
            if (paintOp != PaintOperation.NoPaint)
            {
                content.Move(cx + r, cy);
                // 0.552 approximates 4(√2−1)/3 ≈ 0.5523, the control distance that makes a cubic
                // curve close to a quarter circle. The arcs run from (cx + r, cy) to (cx, cy + r),
                // (cx − r, cy), (cx, cy − r) and back.
                content.Bezier(cx + r, cy + r * 0.552, cx + r * 0.552, cy + r, cx, cy + r);
                content.Bezier(cx - r * 0.552, cy + r, cx - r, cy + r * 0.552, cx - r, cy);
                content.Bezier(cx - r, cy - r * 0.552, cx - r * 0.552, cy - r, cx, cy - r);
                content.Bezier(cx + r * 0.552, cy - r, cx + r, cy - r * 0.552, cx + r, cy);
            }
            Paint(content, paintOp);
            if (rpStyles != null)
                UndoReparseStyle(rpStyles);
        }
        #endregion
    }
}
