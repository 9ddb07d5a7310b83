/*
 * Byte codes for events, running from Load and EnterFrame through mouse, key and button-style
 * events to Construct. EventTypeCount is nineteen, which equals the number of members before it,
 * numbered zero to eighteen.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfEventType : byte
    {
        Load = 0,
        EnterFrame = 1,
        Unload = 2,
        MouseMove = 3,
        MouseDown = 4,
        MouseUp = 5,
        KeyDown = 6,
        KeyUp = 7,
        Data = 8,
        Initialize = 9,
        Press = 10,
        Release = 11,
        ReleaseOutside = 12,
        RollOver = 13,
        RollOut = 14,
        DragOver = 15,
        DragOut = 16,
        KeyPress = 17,
        Construct = 18,
        EventTypeCount = 19
    }
}
