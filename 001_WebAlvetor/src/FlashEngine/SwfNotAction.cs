/*
 * Implements Not: pops a value as a Boolean and pushes its negation.
 */
using System;
using Settings = WebAlvetor.FlashEngine.Properties.Settings;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfNotAction : SwfAction
    {
        public SwfNotAction()
        {
        }

        public override String ToString()
        {
            return Settings.Default.Not;
        }

        public override SwfActionType ActionType
        {
            get
            {
                return SwfActionType.Not;
            }
        }

        public override SwfData Execute(Execution.SwfContext context)
        {
            bool x;
            // On a pop error nothing is pushed by this action and the error goes through
            // PushUndefinedIfSilent; otherwise true pushes false.
            var ex = context.PopBoolean(out x);
            if (ex != null)
            {
                return context.PushUndefinedIfSilent(ex);
            }

            return context.Push(!x);
        }
    }
}
