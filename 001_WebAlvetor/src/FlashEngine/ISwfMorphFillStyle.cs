/*
 * A typed fill style that converts to a concrete fill style at a given ratio.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfMorphFillStyle
    {
        SwfFillStyleType StyleType { get; }
        ISwfFillStyle ToFillStyle(ushort ratio);
    }
}
