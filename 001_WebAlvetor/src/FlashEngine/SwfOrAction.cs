/*
 * Implements the logical Or action on the top two stack values, read as Booleans.
 */
using System;
using Settings = WebAlvetor.FlashEngine.Properties.Settings;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfOrAction : SwfAction
    {
        public SwfOrAction()
        {
        }

        public override String ToString()
        {
            return Settings.Default.Or;
        }

        public override SwfActionType ActionType
        {
            get
            {
                return SwfActionType.Or;
            }
        }

        public override SwfData Execute(Execution.SwfContext context)
        {
            bool dataA;
            bool dataB;

            var ex = context.PopTwoBoolean(out dataA, out dataB);
            if (ex != null)
            {
                return context.PushUndefinedIfSilent(ex);
            }

            // Both values are already popped, so the non-short-circuit | loses nothing; for
            // example, false and true push true.
            return context.Push(dataA | dataB);
        }
    }
}
