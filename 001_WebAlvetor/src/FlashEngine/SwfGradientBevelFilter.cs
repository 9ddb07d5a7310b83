/*
 * Marks a gradient filter as the gradient bevel kind; the colour stops and border settings come
 * from the base classes.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfGradientBevelFilter : SwfGradientFilter
    {

        public SwfGradientBevelFilter()
        {
        }

        public override SwfFilterType FilterType { get { return SwfFilterType.GradientBevel; } }
    }
}
