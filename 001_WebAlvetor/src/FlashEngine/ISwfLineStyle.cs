/*
 * A line style that gives a width and an IsStroke flag.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfLineStyle : ISwfMorphLineStyle
    {
        double Width { get; }
        bool IsStroke { get; }
    }
}
