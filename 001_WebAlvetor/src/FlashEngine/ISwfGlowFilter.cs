/*
 * A colored filter extended with an inner mode, an Argb color and Alpha255.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfGlowFilter : ISwfColoredFilter
    {
        bool Inner { get; }
        Argb Color { get; }
        double Alpha255 { get; }
    }
}
