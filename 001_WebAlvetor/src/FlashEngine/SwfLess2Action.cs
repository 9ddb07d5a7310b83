/*
 * Executes Less2, a less-than comparison that handles strings specially. The comparison is also
 * exposed as a static method, which Greater calls with the operands swapped.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfLess2Action : SwfAction
    {
        public SwfLess2Action()
        {
        }

        public override string ToString()
        {
            return "Less2";
        }

        public override SwfActionType ActionType { get { return SwfActionType.Less2; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData.Primitive v0;
            SwfData.Primitive v1;

            SwfData signal = context.PopTwoPrimitive(out v0, out v1, SwfDataType.Double, "Less2");
            return signal != null ? context.PushUndefinedIfSilent(signal) : Execute(context, v0, v1);
        }

        /// <summary>
        /// Two strings compare by ordinal code units, so "10" &lt; "9" is true. Any other pair
        /// compares as doubles, so 10 and "9" give false.
        /// </summary>
        public static SwfData Execute(SwfContext context, SwfData.Primitive v0, SwfData.Primitive v1)
        {
            if (v0 is SwfData.String && v1 is SwfData.String)
                return context.Push(string.CompareOrdinal(v0._ToString(context.GlobalObject), v1._ToString(context.GlobalObject)) < 0);

            double d0 = v0.ToDouble(context.GlobalObject);
            double d1 = v1.ToDouble(context.GlobalObject);

            if (d0 < d1)
                return context.Push(true);

            // Both tests above are false only when either side is NaN, and the result is then
            // undefined instead of false.
            if (d0 >= d1)
                return context.Push(false);

            return context.PushUndefined();
        }
    }
}
