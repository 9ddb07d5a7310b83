/*
 * Swaps the top two values of the execution stack by popping the top value and then the one
 * beneath it, and pushing them back in reverse order so the former second value ends up on top.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine;

internal sealed class SwfStackSwapAction : SwfAction
{
    public override string ToString()
    {
        return am.bkj(1512699906);
    }
    public override SwfActionType ActionType
    {
        get { return SwfActionType.StackSwap; }
    }
    public override SwfData? Execute(Execution.SwfContext context)
    {
        SwfData? below;
        SwfData? top;
        SwfData? error = context.Pop(out top);
        if (error != null)
        {
            return error;
        }
        error = context.Pop(out below);
        if (error != null)
        {
            // If the second pop fails silently, the popped top value is pushed back before
            // returning, so the stack keeps its one value.
            return ((error is SwfData.SwfSilentError) ? (context.Push(top) ?? error) : error);
        }
        // Push returns null on success, so below is pushed only when pushing top worked.
        return context.Push(top) ?? context.Push(below);
    }
}
