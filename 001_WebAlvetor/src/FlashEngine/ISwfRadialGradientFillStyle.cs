namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// Gradient fill drawn in circles about the centre; it adds nothing to the gradient members.
    /// </summary>
    interface ISwfRadialGradientFillStyle : ISwfGradientFillStyle
    {
    }
}
