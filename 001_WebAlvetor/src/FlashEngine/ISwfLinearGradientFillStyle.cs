namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// Gradient fill drawn along a line; it adds nothing to the gradient members.
    /// </summary>
    interface ISwfLinearGradientFillStyle : ISwfGradientFillStyle
    {
    }
}
