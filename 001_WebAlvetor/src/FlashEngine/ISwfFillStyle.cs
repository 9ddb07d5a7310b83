/*
 * A fill style that also exposes an original morph style and a ushort ratio.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfFillStyle : ISwfMorphFillStyle
    {
        ISwfMorphFillStyle OriginalStyle { get; }
        ushort Ratio { get; }
    }
}
