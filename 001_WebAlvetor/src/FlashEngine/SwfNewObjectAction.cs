/*
 * Implements NewObject: pops a name string, looks up the variable of that name and calls New on it
 * when it is a function.
 */
using System;
using Settings = WebAlvetor.FlashEngine.Properties.Settings;
using SwfData = WebAlvetor.FlashEngine.SwfData;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfNewObjectAction : SwfAction
    {
        public SwfNewObjectAction()
        {
        }

        public override String ToString()
        {
            return Settings.Default.NewObject;
        }

        public override SwfActionType ActionType
        {
            get
            {
                return SwfActionType.NewObject;
            }
        }

        public override SwfData Execute(Execution.SwfContext context)
        {
            SwfData x;
            string x2;
            var ex = context.PopString(out x2);
            if (ex != null)
            {
                return ex is SwfData.SwfSilentError ? SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() : ex;
            }
            SwfData.Object t;
            // Lookup errors follow the shared rule: errors that are not silent return as they are,
            // and silent ones discard the arguments and push undefined if DiscardArguments returns
            // null.
            ex = context.GetVariable(x2, out x, out t);
            if (null != ex)
            {
                return ex is SwfData.SwfSilentError ? SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() : ex;
            }

			// A null value is not an error: the arguments are discarded and undefined is pushed,
			// just as for a silent error.
			if (x == null)
			{
                return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
            }

            // Any other value that is not a function raises a type error.
            if (!(x is SwfData.Function y))
            {
                ex = context.NewTypeErrorIn(false, Settings.Default.NewObject);
                return ex is SwfData.SwfSilentError ? SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() : ex;
            }

            SwfData.Invocation a = default;
            return y.New(context, ref a);
        }
    }
}
