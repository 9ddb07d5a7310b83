/*
 * Executes InitArray: SwfData.Array.NewInitializedArray builds the array from the stack, and the
 * result is then pushed.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfInitArrayAction : SwfAction
    {
        public SwfInitArrayAction()
        {
        }

        public override string ToString()
        {
            return "InitArray";
        }

        public override SwfActionType ActionType { get { return SwfActionType.InitArray; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData.Array array;
            SwfData signal = SwfData.Array.NewInitializedArray(context, out array);
            // If building fails, no array is pushed and the signal goes through
            // PushUndefinedIfSilent.
            if (signal != null)
                return context.PushUndefinedIfSilent(signal);

            return context.Push(array);
        }
    }
}
