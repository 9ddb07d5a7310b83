/*
 * Executes ImplementsOp. It pops an interface count and a constructor function, reads the
 * constructor's prototype, pops that many interface functions, and stores them on the prototype
 * object as its Interfaces. After an error is found, the remaining operands are still popped until
 * a pop itself fails, and the first error found is the one returned.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfImplementsOpAction : SwfAction
    {
        public SwfImplementsOpAction()
        {
        }

        public override string ToString()
        {
            return "ImplementsOp";
        }

        public override SwfActionType ActionType { get { return SwfActionType.ImplementsOp; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData signal;
            int count;
            SwfData.Object targetObject;
            SwfData.Function[] interfaces;
            SwfData.Function _interface;

            SwfData countData;
            SwfData functionData;
            SwfData objectData;
            signal = context.PopTwo(out countData, out functionData);
            if (signal != null)
                return signal;

            bool truncateSucceeded;

            // A conversion signal ends the action before anything else is popped.
            signal = countData.TryTruncateToInt32(context, out truncateSucceeded, out count);
            if (signal != null)
                return signal;

            targetObject = null;
            if (signal == null)
            {
                _interface = functionData as SwfData.Function;
                if (_interface == null)
                {
                    signal = context.NewTypeErrorIn(false, "ImplementsOp");
                }
                else
                {
                    SwfData.Object member;
                    // The prototype must be an object. A non-object records a TypeError, but the
                    // stack is still drained below.
                    signal = _interface.Get(context, _interface, "prototype", out objectData, out member);
                    if (signal == null)
                    {
                        targetObject = objectData as SwfData.Object;
                        if (targetObject == null)
                            signal = context.NewTypeErrorIn(false, "ImplementsOp");
                    }
                }
            }

            // With a count of zero or less, no interfaces are popped and Interfaces is left
            // untouched. For example, count 0 just returns any error from the prototype lookup.
            if (count <= 0)
                return signal;

            // No array is allocated while an error is pending, and in that case the loop below
            // only pops.
            interfaces = signal != null ? null : new SwfData.Function[count];
            for (int loop = 0; loop < count; ++loop)
            {
                SwfData data;
                SwfData tmp;

                data = context.Pop(out tmp);
                // A failing pop stops the action at once and returns the earlier error if there is
                // one.
                if (data != null)
                    return signal ?? data;

                if (signal == null)
                {
                    interfaces[loop] = tmp as SwfData.Function;
                    if (interfaces[loop] == null)
                        signal = context.NewTypeErrorIn(false, "ImplementsOp");
                }
            }

            if (signal != null)
                return signal;

            // Replaces any earlier interface list on the prototype instead of appending to it.
            targetObject.Interfaces = interfaces;
            return null;
        }
    }
}
