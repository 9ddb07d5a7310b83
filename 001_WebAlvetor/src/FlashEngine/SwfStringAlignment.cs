/*
 * Byte text alignments: left, right, center and justify, numbered zero to three.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfStringAlignment : byte
    {
        Left = 0,
        Right = 1,
        Center = 2,
        Justify = 3
    }
}
