/*
 * Executes Greater by popping two primitives and reusing the Less2 comparison with the operands
 * swapped.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfGreaterAction : SwfAction
    {
        public SwfGreaterAction()
        {
        }

        public override string ToString()
        {
            return "Greater";
        }

        public override SwfActionType ActionType { get { return SwfActionType.Greater; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfData.Primitive v0;
            SwfData.Primitive v1;

            SwfData signal = context.PopTwoPrimitive(out v0, out v1, SwfDataType.Double, "Greater");
            if (signal != null)
                return context.PushUndefinedIfSilent(signal);

            // Less2 then tests v1 < v0, so its string, NaN and undefined rules apply unchanged.
            // For example, v0 = 2 and v1 = 5 evaluates 5 < 2 and pushes false.
            return SwfLess2Action.Execute(context, v1, v0);
        }
    }
}
