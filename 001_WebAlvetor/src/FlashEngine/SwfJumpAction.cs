/*
 * Executes an unconditional branch: context.Jump moves execution by ActionCount, and its result is
 * returned as the action's signal.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfJumpAction : SwfBranchAction
    {
        public SwfJumpAction()
        {
        }

        public override string ToString()
        {
            return "Jump ActionCount:" + ActionCount.ToString() + "";
        }

        public override SwfActionType ActionType { get { return SwfActionType.Jump; } }

        public override SwfData Execute(SwfContext context)
        {
            return context.Jump(ActionCount);
        }
    }
}
