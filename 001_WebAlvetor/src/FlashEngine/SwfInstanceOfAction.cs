/*
 * Executes InstanceOf: pops a value and a constructor function and pushes whether the function's
 * HasInstance accepts the value.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfInstanceOfAction : SwfAction
    {
        public SwfInstanceOfAction()
        {
        }

        public override string ToString()
        {
            return "InstanceOf";
        }

        public override SwfActionType ActionType { get { return SwfActionType.InstanceOf; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData data1;
            SwfData data2;

            SwfData signal = context.PopTwo(out data1, out data2);
            if (signal != null)
                return context.PushUndefinedIfSilent(signal);

            SwfData.Function interfaceFunc = data2 as SwfData.Function;
            // A right operand that is not a function raises a TypeError directly, without passing
            // through PushUndefinedIfSilent as the other failure paths do.
            if (interfaceFunc == null)
                return context.NewTypeErrorIn(true, "InstanceOf");

            bool flag;
            // Any signal from HasInstance ends the action before a result is pushed.
            signal = interfaceFunc.HasInstance(context, data1, out flag);
            if (signal != null)
                return context.PushUndefinedIfSilent(signal);

            return context.Push(flag);
        }
    }
}
