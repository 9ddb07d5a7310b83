using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf12.Internal.SVG.Constants;
using WebAlvetor.ABCpdf12.Internal.SVG.Constants.CSS;
using WebAlvetor.ABCpdf12.Internal.SVG.Elements;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
    /// <summary>
    /// Class for storing 'style' details on an element.  There is a separate class for svg elements
    /// and text elements.
    /// </summary>
    sealed class Style
    {
        private double mdDefaultOpacity = 1;

        public string FillRule;

        public ColorAttribute Fill;
        public double FillOpacity;

        public Style(Graphics gfx)
        {
            // Opacity starts fully opaque so that a style with no fill opacity keeps full
            // coverage.
            FillOpacity = mdDefaultOpacity;

            Graphics.ReparsedStyles.ParseFillStyles(gfx, ref Fill, ref FillOpacity, ref FillRule);
        }

        /// <summary>
        /// Empty style with default values
        /// </summary>
        public Style(InheritableAttributes inheritable)
        {
            FillOpacity = mdDefaultOpacity;
        }

        /// <summary>
        /// These attributes are 'filled' in so they are never null
        /// </summary>
        public void ReparseStyle(Graphics gfx, InheritedAttributes inheritable, Style originalStyle)
        {
            // Values not set on this element are filled from the original style, the inherited
            // attributes or the default opacity.
            Graphics.ReparsedStyles.ReparseFillStyles(gfx, inheritable, ref Fill, ref FillOpacity, ref FillRule,
                                                         originalStyle.Fill, originalStyle.FillOpacity, originalStyle.FillRule, mdDefaultOpacity);
         }

        /// <summary>
        /// Sets the graphic state of content to match the style.
        /// </summary>
        public void SetFillStyle(PDFContent sc)
        {
            if (Fill != null)
                sc.SetRGBNonStrokeColor(Fill.Red, Fill.Green, Fill.Blue);
            // A negative opacity leaves the current alpha unchanged; a null fill leaves the
            // current colour unchanged.
            if (FillOpacity >= 0)
                sc.SetNonStrokeAlpha(FillOpacity);
        }
    }
}
