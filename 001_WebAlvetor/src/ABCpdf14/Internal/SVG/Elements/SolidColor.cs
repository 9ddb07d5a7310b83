/*
 * Holds an SVG solidColor paint. It reads solid-color (black when absent) and solid-opacity into
 * its own ReparsedStyles, resolves both again when styles are reparsed against inherited
 * attributes, and draws nothing itself. Color and Opacity read whichever styles object is current,
 * so between ReparseStyle and UndoReparseStyle they return the reparsed values.
 */
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal sealed class SolidColor : SVGElement
    {
        public SolidColor(SVGElement parent)
            :
            base(parent, new ReparsedStyles())
        {
            this.Read();
        }

        public ColorAttribute Color
        {
            get { return ((ReparsedStyles)this.mRpStyles).Color; }
        }

        public double Opacity
        {
            get { return ((ReparsedStyles)this.mRpStyles).Opacity; }
        }

        public override void Read()
        {
            base.Read();

            ReparsedStyles styles = (ReparsedStyles)this.mRpStyles;

            string strColor = this.GetAttribute("solid-color", InheritableAttributes.SolidColor);
            if (strColor == null)
            {
                strColor = "black";
            }
            styles.Color = new ColorAttribute(this, null, strColor, "solid-color");

            string strOpacity = this.GetAttribute("solid-opacity", InheritableAttributes.SolidOpacity);
            // Without the attribute, the opacity stays at DefaultOpacity (-1).
            if (strOpacity != null)
            {
                styles.Opacity = SVGUtils.ReadOpacityValue(strOpacity);
            }
        }

        protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
        {
            base.ReparseStyleInternal(inherited, oldStyles);

            ReparsedStyles new_styles = (ReparsedStyles)this.mRpStyles;
            ReparsedStyles old_styles = (ReparsedStyles)oldStyles;

            string strColor;
            // When RefindAttribute returns false, the old value is kept. When it returns true with
            // a null value, the default applies: black for the colour, DefaultOpacity for the
            // opacity.
            if (!inherited.RefindAttribute("solid-color", InheritableAttributes.SolidColor, out strColor))
                new_styles.Color = old_styles.Color;
            else
                new_styles.Color = new ColorAttribute(this, inherited, strColor ?? "black", "solid-color");

            string strOpacity;
            if (!inherited.RefindAttribute("solid-opacity", InheritableAttributes.SolidOpacity, out strOpacity))
                new_styles.Opacity = old_styles.Opacity;
            else
                new_styles.Opacity = strOpacity == null ? ReparsedStyles.DefaultOpacity : SVGUtils.ReadOpacityValue(strOpacity);
        }

        public sealed override void ToPDF(PDFContent content, SVGParams parameters, AttributesCollection attributes)
        {
            // empty
        }

        public sealed class ReparsedStyles : SVGElement.ReparsedStyles
        {
            public ColorAttribute Color;
            public double Opacity = DefaultOpacity;

            /// <summary>
            /// Returning this type means the object ReparseStyle creates can be cast to
            /// SolidColor.ReparsedStyles.
            /// </summary>
            public override SVGElement.ReparsedStyles Create()
            {
                return new ReparsedStyles();
            }
        }
    }
}
