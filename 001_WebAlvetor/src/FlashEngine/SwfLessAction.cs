/*
 * Executes Less, a numeric-only less-than comparison: both operands are converted to doubles and
 * the boolean result is pushed, with no string ordering.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfLessAction : SwfAction
    {
        public SwfLessAction()
        {
        }

        public override string ToString()
        {
            return "Less";
        }

        public override SwfActionType ActionType { get { return SwfActionType.Less; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData data1;
            SwfData data2;

            SwfData signal = context.PopTwo(out data1, out data2);
            if (signal != null)
                return context.PushUndefinedIfSilent(signal);

            double d1;
            // data1 is converted before data2, so a failure in the first skips the second
            // conversion.
            signal = data1.ToDouble(context, out d1);
            if (signal != null)
                return context.PushUndefinedIfSilent(signal);

            double d2;
            signal = data2.ToDouble(context, out d2);
            if (signal != null)
                return context.PushUndefinedIfSilent(signal);

            // A NaN on either side gives false here, where Less2 would push undefined.
            return context.Push(d1 < d2);
        }
    }
}
