/*
 * Byte gradient spread modes: pad, reflect or repeat, numbered zero to two.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfGradientSpreadMethod : byte
    {
        Pad = 0,
        Reflect = 1,
        Repeat = 2
    }
}
