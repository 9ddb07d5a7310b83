/*
 * Byte-sized bitmap filter kinds: inner, outer or full, numbered zero to two.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfBitmapFilterType : byte
    {
        Inner = 0,
        Outer = 1,
        Full = 2
    }
}
