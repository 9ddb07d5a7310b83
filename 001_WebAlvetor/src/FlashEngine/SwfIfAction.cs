/*
 * Executes a conditional branch: pops a boolean and jumps by ActionCount when it is true.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfIfAction : SwfBranchAction
    {
        public SwfIfAction()
        {
        }

        public override string ToString()
        {
            return "If ActionCount:" + ActionCount.ToString() + "";
        }

        public override SwfActionType ActionType { get { return SwfActionType.If; } }

        public override SwfData Execute(SwfContext context)
        {
            bool value;
            SwfData signal = context.PopBoolean(out value);
            // A pop signal is returned as it is, with no undefined pushed. A false value returns
            // null without jumping.
            return signal != null ? signal : value ? context.Jump(ActionCount) : null;
        }
    }
}
