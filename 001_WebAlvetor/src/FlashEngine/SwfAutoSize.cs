/*
 * Four auto-size modes, from None through Center, numbered zero to three.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfAutoSize
    {
        None = 0,
        Left = 1,
        Right = 2,
        Center = 3
    }
}
