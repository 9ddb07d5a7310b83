/*
 * Holds a Mode byte that appears only in its text form; executing it leaves the context unchanged
 * and always returns no error.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine;

internal sealed class SwfStrictModeAction : SwfAction
{
    public byte Mode;
    public override string ToString()
    {
        return am.bkj(1512700331) + Mode.ToString() + am.bkj(1512984179);
    }
    public override SwfActionType ActionType
    {
        get { return SwfActionType.StrictMode; }
    }
    public override SwfData? Execute(Execution.SwfContext context)
    {
        return null;
    }
}
