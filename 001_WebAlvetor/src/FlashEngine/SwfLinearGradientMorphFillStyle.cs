/*
 * A morph gradient fill of linear type that becomes a static linear gradient at a given ratio
 * through its nested Style view.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfLinearGradientMorphFillStyle : SwfGradientMorphFillStyle
    {
        public SwfLinearGradientMorphFillStyle()
        {
        }

        public override SwfFillStyleType StyleType { get { return SwfFillStyleType.LinearGradient; } }

        /// <summary>
        /// Builds a new view on every call and caches nothing, so two calls with the same ratio
        /// return separate objects.
        /// </summary>
        public override ISwfFillStyle ToFillStyle(ushort ratio)
        {
            return new Style(this, ratio);
        }

        /// <summary>
        /// Adds the linear fill type and a link back to the morph style on top of the interpolated
        /// data from GradientFillStyle.
        /// </summary>
        private sealed class Style : GradientFillStyle, ISwfLinearGradientFillStyle, ISwfGradientFillStyle, ISwfFillStyle, ISwfMorphFillStyle
        {
            private SwfLinearGradientMorphFillStyle _style;

            public Style(SwfLinearGradientMorphFillStyle style, ushort ratio) : base(style, ratio)
            {
                _style = style;
            }

            public override SwfFillStyleType StyleType
            {
                get
                {
                    return SwfFillStyleType.LinearGradient;
                }
            }

            /// <summary>
            /// Returns the morph style that produced this view, so callers can reach the definition
            /// that does not depend on the ratio.
            /// </summary>
            public override ISwfMorphFillStyle OriginalStyle
            {
                get
                {
                    return _style;
                }
            }
        }
    }
}
