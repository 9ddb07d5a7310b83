/*
 * Byte key codes: named editing and navigation keys below 32, with 7 and 9 to 12 unassigned.
 * AsciiMin and AsciiMax bound the printable ASCII range, 32 to 126.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfKeyCode : byte
    {
        None = 0,
        LeftArrow = 1,
        RightArrow = 2,
        Home = 3,
        End = 4,
        Insert = 5,
        Delete = 6,
        Backspace = 8,
        Enter = 13,
        UpArrow = 14,
        DownArrow = 15,
        PageUp = 16,
        PageDown = 17,
        Tab = 18,
        Escape = 19,
        AsciiMin = 32,
        AsciiMax = 126
    }
}
