/*
 * Abstract base for initialisation action tags that adds nothing to the DoAction base tag.
 */
namespace WebAlvetor.FlashEngine
{
    internal abstract class SwfInitActionTag : SwfDoActionBaseTag
    {
        protected SwfInitActionTag()
        {
        }
    }
}
