/*
 * Adds an angle and a distance to the colored filter contract.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfBorderFilter : ISwfColoredFilter
    {
        double Angle { get; }
        double Distance { get; }
    }
}
