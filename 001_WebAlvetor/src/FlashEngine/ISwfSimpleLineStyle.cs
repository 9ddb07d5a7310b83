/*
 * A line style that carries a single Argb color.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfSimpleLineStyle : ISwfLineStyle
    {
        Argb Color { get; }
    }
}
