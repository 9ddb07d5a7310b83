/*
 * Root filter contract, whose single member reports the filter type.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfFilter
    {
        SwfFilterType FilterType { get; }
    }
}
