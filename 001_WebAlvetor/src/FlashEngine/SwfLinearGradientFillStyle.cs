/*
 * A static gradient fill that reports the linear gradient type; its matrix, flags and stops come
 * from SwfGradientFillStyle.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfLinearGradientFillStyle : SwfGradientFillStyle, ISwfLinearGradientFillStyle, ISwfGradientFillStyle, ISwfFillStyle, ISwfMorphFillStyle
    {
        public SwfLinearGradientFillStyle()
        {
        }

        public override SwfFillStyleType StyleType { get { return SwfFillStyleType.LinearGradient; } }
    }
}
