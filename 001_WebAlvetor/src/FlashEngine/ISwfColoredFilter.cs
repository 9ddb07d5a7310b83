/*
 * Extends the base filter with read-only blur, strength, quality and knockout settings.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfColoredFilter : ISwfFilter
    {
        double BlurX { get; }
        double BlurY { get; }
        double Strength { get; }
        int Quality { get; }
        bool Knockout { get; }
    }
}
