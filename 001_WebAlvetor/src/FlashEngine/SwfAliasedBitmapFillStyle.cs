/*
 * A bitmap fill style that differs from its base only by reporting AliasedBitmap as its style
 * type.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfAliasedBitmapFillStyle : SwfBitmapFillStyle
    {
        public SwfAliasedBitmapFillStyle()
        {
        }

        public override SwfFillStyleType StyleType
        {
            get
            {
                return SwfFillStyleType.AliasedBitmap;
            }
        }
    }
}
