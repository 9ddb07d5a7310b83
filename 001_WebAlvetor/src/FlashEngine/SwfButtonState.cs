/*
 * Four button states, from Up to HitTest. None shares StateCount's value, four, one past HitTest.
 */
namespace WebAlvetor.FlashEngine
{
    enum SwfButtonState : byte
    {
        Up = 0,
        Over = 1,
        Down = 2,
        HitTest = 3,
        StateCount = 4,
        None = StateCount
    }
}
