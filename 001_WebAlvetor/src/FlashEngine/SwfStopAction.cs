/*
 * Stops playback of the context's current target by clearing its Playing flag; it touches no stack
 * values and always returns no error.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine;

internal sealed class SwfStopAction : SwfAction
{
    public override string ToString()
    {
        return am.bkj(1513005590);
    }
    public override SwfActionType ActionType
    {
        get { return SwfActionType.Stop; }
    }
    public override SwfData? Execute(Execution.SwfContext context)
    {
        context.Target.Playing = false;
        return null;
    }
}
