/*
 * Executes InitObject: pops a property count, then that many name and value pairs, and pushes a
 * new object holding them. The count must be a whole number from 0 to uint.MaxValue. Any failure
 * while popping, converting a name or storing a property stops the loop without pushing the
 * object.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfInitObjectAction : SwfAction
    {
        public SwfInitObjectAction()
        {
        }

        public override string ToString()
        {
            return "InitObject";
        }

        public override SwfActionType ActionType { get { return SwfActionType.InitObject; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData signal;
            double countDouble;

            signal = context.PopDouble(out countDouble);
            if (signal != null)
                return context.PushUndefinedIfSilent(signal);

#pragma warning disable 0219
            uint count;
            SwfData.Object target;
#pragma warning restore 0219
            uint _Que;
            // The truncated count must round-trip to the same double. 3.0 gives 3 pairs, while
            // 2.5, -1 and NaN fail the test and raise a range error.
            if (!(countDouble >= 0.0 && countDouble <= (double)uint.MaxValue && (double)(_Que = (uint)Math.Truncate(countDouble)) == countDouble))
                return context.NewRangeErrorInInit(true, am.bkj(1512576312));

            // The object is created, with the context's global object passed in, before any pair
            // is popped.
            target = new SwfData.Object(context.GlobalObject);
            for (count = 0; count < _Que; ++count)
            {
                SwfData valueData;
                SwfData nameData;

                // Each pair is popped through PopTwo as name then value; PopTwo decides which
                // stack slot each one comes from.
                signal = context.PopTwo(out nameData, out valueData);
                if (signal != null)
                    return context.PushUndefinedIfSilent(signal);

                string name;
                // The ?? stops at the first signal, so Put runs only after the name has converted
                // to a string.
                signal = nameData._ToString(context, out name) ?? target.Put(context, name, valueData);
                if (signal != null)
                    return context.PushUndefinedIfSilent(signal);
            }

            return context.Push(target);
        }
    }
}
