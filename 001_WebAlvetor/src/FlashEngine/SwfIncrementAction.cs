/*
 * Executes Increment: pops a number and pushes it plus one, so 2.5 becomes 3.5.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfIncrementAction : SwfAction
    {
        public SwfIncrementAction()
        {
        }

        public override string ToString()
        {
            return "Increment";
        }

        public override SwfActionType ActionType { get { return SwfActionType.Increment; } }

        public override SwfData Execute(SwfContext context)
        {
            double d;

            SwfData signal = context.PopDouble(out d);
            // A conversion signal goes through PushUndefinedIfSilent instead of pushing a result.
            if (signal != null)
                return context.PushUndefinedIfSilent(signal);

            return context.Push(d + 1.0);
        }
    }
}
