/*
 * Represents an svg element, either the document root (built from SVGDoc, with no parent) or one
 * nested in another element. Read pushes the element's attribute level onto the document's
 * attribute stack, parses size, viewBox, background and opacity, and sets the document rectangle
 * if nothing has set it yet. It then parses the children while that level is active and releases
 * the level. ToPDF adds the same level again, works out the viewport, fills the background, and
 * draws the visible children inside a clip with the viewBox transform applied. Each step ToPDF
 * sets up is undone in reverse order at its end.
 */
using System.Drawing;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal sealed class SVGRoot : Container
    {
        /// <summary>
        /// The level is captured in Read and added again while reparsing and rendering, so the
        /// children see this svg's attributes.
        /// </summary>
        private AttributesLevel mLevel = null;
        private PreserveAspectRatioAttribute mPreserveAspectRatio = new PreserveAspectRatioAttribute();
        private LengthAttribute mWidth;
        private LengthAttribute mHeight;
        private XRect mViewBox;
        private ColorAttribute mBackgroundColor; //background color
        /// <summary>
        /// The value -1 means no opacity attribute; only values of 0 or more are applied.
        /// </summary>
        private double mBackgroundOpacity = -1;

        public SVGRoot(SVGElement parent)
            :
            base(parent, new ReparsedStyles())
        {
            this.Read();
        }

        public SVGRoot(SVGDoc parent)
            :
            base(parent, new ReparsedStyles())
        {
            this.Read();
        }

        public LengthAttribute Width
        {
            get { return this.mWidth; }
        }

        public LengthAttribute Height
        {
            get { return this.mHeight; }
        }

        public XRect ViewBox
        {
            get { return this.mViewBox; }
        }

        private void ParseOwnAttributes(double defaultWidth, double defaultHeight)
        {
            SVGOptions options = this.SVGDoc.SVGOptions;

            string strPAR = this.mReader.GetAttribute("preserveAspectRatio");
            if (strPAR != null)
            {
                this.mPreserveAspectRatio.ParseValue(strPAR);
            }
            string strWidth = this.mReader.GetAttribute("width");
            if (strWidth != null)
            {
                this.mWidth = LengthAttribute.Parse(strWidth, options);
            }
            string strHeight = this.mReader.GetAttribute("height");
            if (strHeight != null)
            {
                this.mHeight = LengthAttribute.Parse(strHeight, options);
            }

            bool found = false;
            string strViewBox = this.mReader.GetAttribute("viewBox");
            if (strViewBox != null)
            {
                // Percentages in the viewBox resolve against the default document size.
                LengthAttribute[] arrViewBox = SVGUtils.ReadLengthArray(strViewBox, options);
                this.mViewBox = new XRect();

                // Only exactly four values count; any other number is treated as if the viewBox
                // were absent.
                if (arrViewBox.Length == 4)
                {
                    this.mViewBox.SetRect(
                      arrViewBox[0].ToPixels(defaultWidth),
                      arrViewBox[1].ToPixels(defaultHeight),
                      arrViewBox[2].ToPixels(defaultWidth),
                      arrViewBox[3].ToPixels(defaultHeight));
                    found = true;
                }
            }

            // After this, mViewBox is never null. With width="200", no height and a default size
            // of 600 by 800, the viewBox becomes 0 0 200 800.
            if (!found)
            {
                this.mViewBox = new XRect();
                this.mViewBox.SetRect(
                    0,
                    0,
                    (strWidth != null) ? this.mWidth.ToPixels(defaultWidth) : defaultWidth,
                    (strHeight != null) ? this.mHeight.ToPixels(defaultHeight) : defaultHeight);
            }

            string strBG = this.mReader.GetAttribute("background");
            if (strBG != null)
            {
                this.mBackgroundColor = new ColorAttribute(this, null, strBG, "background");
            }
            
            string strOpacity = this.mReader.GetAttribute("opacity");
            if (strOpacity != null)
            {
                this.mBackgroundOpacity = SVGUtils.ReadOpacityValue(strOpacity);
            }
        }

        public override void Read()
        {
            // The level is pushed before the children are parsed and released only after them, so
            // they inherit from it.
            this.mLevel = this.mDoc.Attributes.ReadLevel(this.mReader);

            double defaultWidth = this.mDoc.SVGOptions.DefaultDocumentRect.Width;
            double defaultHeight = this.mDoc.SVGOptions.DefaultDocumentRect.Height;

            this.ParseOwnAttributes(defaultWidth, defaultHeight);

            // With ShrinkToFit and no width or height given, the document rectangle is copied from
            // the viewBox through its string form.
            if (mDoc.DocRect == null && mDoc.SVGOptions.ShrinkToFit && this.Width == null && this.Height == null && ViewBox != null)
                mDoc.DocRect = new XRect(ViewBox.ToString());

            // The first svg to reach this point fixes DocRect; a nested svg finds it already set.
            if (this.mDoc.DocRect == null)
            {
                XRect svgDocRect = new XRect();
                // A percentage width resolves against the viewBox width: width="50%" with a
                // viewBox width of 400 gives 200.
                svgDocRect.Width = (this.Width == null) ? defaultWidth : this.Width.ToPixels(this.ViewBox != null ? this.ViewBox.Width : defaultWidth);
                svgDocRect.Height = (this.Height == null) ? defaultHeight : this.Height.ToPixels(this.ViewBox != null ? this.ViewBox.Height : defaultHeight);

                this.mDoc.DocRect = svgDocRect;
            }

            this.mDoc.ParseContent("", this, this.mElements);
            this.mDoc.Attributes.ReleaseLevel();
        }

        protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
        {
            // The level is added around the base call so that inherited lookups include this svg,
            // then released.
            if (this.mLevel != null)
                inherited.AddLevel(this.mLevel);

            base.ReparseStyleInternal(inherited, oldStyles, false);

            if (this.mLevel != null)
                inherited.ReleaseLevel();
        }

        public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles)
        {
            base.UndoReparseStyle(oldStyles, false);
        }

        public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            if (attributes != null && this.mLevel != null)
                attributes.AddLevel(this.mLevel);

            SVGElement.ReparsedStyles rp_styles = attributes == null ? null : this.ReparseStyle(attributes);

            // A missing width or height is filled with the parent box size as an absolute length
            // and kept for later calls.
            if (this.mWidth == null)
                this.mWidth = new LengthAttribute(p.BBox.Width);

            if (this.mHeight == null)
                this.mHeight = new LengthAttribute(p.BBox.Height);

            SVGParams svg_p = new SVGParams();
            // The viewport size is computed here; percentages resolve against the viewBox
            // dimensions.
            svg_p.BBox.Width = this.mWidth.ToPixels(this.mViewBox != null ? this.mViewBox.Width : p.BBox.Width);
            svg_p.BBox.Height = this.mHeight.ToPixels(this.mViewBox != null ? this.mViewBox.Height : p.BBox.Height);

            if (this.mBackgroundColor != null)
            {
                // The background has its own save and restore, is drawn before the clip and covers
                // the whole viewport.
                content.SaveState();
                content.SetNonStrokeColor(this.mBackgroundColor.Components);
                if (this.mBackgroundOpacity >= 0)
                {
                    content.SetNonStrokeAlpha(this.mBackgroundOpacity);
                }
                content.Rect(0, 0, svg_p.BBox.Width, svg_p.BBox.Height);
                content.Fill();
                content.RestoreState();
            }

            bool matrix_written = false;

            for (int i = 0; i < this.mElements.Count; i++)
            {
                SVGElement element = this.mElements[i];

                // Invisible graphics are skipped unless DrawInvisible is set, and a skipped child
                // does not trigger the clip either.
                if (element is Graphics && !element.Visible && !this.mDoc.SVGOptions.DrawInvisible)
                {
                    continue;
                }

                // The clip and viewBox transform are written once, before the first drawn child,
                // so they apply to all later children. They are popped after the last child.
                if (!matrix_written)
                {
                    matrix_written = true;
                    content.SaveState();
                    content.Rect(0, 0, svg_p.BBox.Width, svg_p.BBox.Height);
                    content.Clip();

                    if (this.mViewBox != null)
                    {
                        MatrixD par_matrix = this.mPreserveAspectRatio.GetTransform(svg_p.BBox, this.mViewBox);
                        content.Transform(par_matrix);
                    }
                    if (this.mParent == null)
                    {
                        // A miter limit of 4 is set only for the document root.
                        content.SetMiterLimit(4);
                    }
                }

                element.ToPDF(content, svg_p, attributes);
            }

            // The state is restored only if the clip was actually saved.
            if (matrix_written)
                content.RestoreState();

            if (rp_styles != null)
                this.UndoReparseStyle(rp_styles);

            // The level is released last, mirroring the order in which it was added at the start.
            if (attributes != null && this.mLevel != null)
                attributes.ReleaseLevel();
        }
    }
}
