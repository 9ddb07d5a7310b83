/*
 * Byte place-object actions: remove, move, place and replace, numbered zero to three.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfPlaceObjectAction : byte
    {
        Remove = 0,
        Move = 1,
        Place = 2,
        Replace = 3
    }
}
