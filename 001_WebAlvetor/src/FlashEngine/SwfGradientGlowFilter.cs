/*
 * Marks a gradient filter as the gradient glow kind; all of its data lives in the base classes.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfGradientGlowFilter : SwfGradientFilter
    {

        public SwfGradientGlowFilter()
        {
        }

        public override SwfFilterType FilterType { get { return SwfFilterType.GradientGlow; } }
    }
}
