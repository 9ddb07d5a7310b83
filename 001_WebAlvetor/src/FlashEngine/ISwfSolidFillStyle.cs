/*
 * A fill style defined by a single Argb color.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfSolidFillStyle : ISwfFillStyle
    {
        Argb Color { get; }
    }
}
