/*
 * Base for gradient filters; it adds the gradient colour stops to the border filter settings.
 */
namespace WebAlvetor.FlashEngine
{
    internal abstract class SwfGradientFilter : SwfBorderFilter
    {
        public SwfGradientRecord[] Records;

        protected SwfGradientFilter()
        {
        }
    }
}
