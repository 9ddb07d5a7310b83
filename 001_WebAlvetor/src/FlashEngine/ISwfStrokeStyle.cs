/*
 * A line style with stroke flags, a float miter limit and its own fill style.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfStrokeStyle : ISwfLineStyle
    {
        SwfStrokeFlags StrokeFlags { get; }
        float MiterLimit { get; }
        ISwfFillStyle FillStyle { get; }
    }
}
