/*
 * Adds an inner mode, a color, Alpha255 and object hiding to border filters.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfDropShadowFilter : ISwfBorderFilter
    {
        bool Inner { get; }
        Argb Color { get; }
        double Alpha255 { get; }
        bool HideObject { get; }
    }
}
