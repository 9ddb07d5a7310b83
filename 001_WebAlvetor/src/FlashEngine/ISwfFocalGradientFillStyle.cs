/*
 * A gradient fill style with one extra value, a focal point double.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfFocalGradientFillStyle : ISwfGradientFillStyle
    {
        double FocalPoint { get; }
    }
}
