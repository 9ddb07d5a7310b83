/*
 * Byte codes for button transitions among idle, over and out positions, up or down, plus key
 * press. EventTypeCount, ten, equals the number of members before it.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfButtonEventType : byte
    {
        IdleToOverUp = 0,
        OverUpToIdle = 1,
        OverUpToOverDown = 2,
        OverDownToOverUp = 3,
        OverDownToOutDown = 4,
        OutDownToOverDown = 5,
        OutDownToIdle = 6,
        IdleToOverDown = 7,
        OverDownToIdle = 8,
        KeyPress = 9,
        EventTypeCount = 10
    }
}
