/*
 * Implements the Add2 action. It pops two primitive operands and concatenates their string forms
 * when either operand is a string; otherwise it pushes the sum of their numeric values. A failed
 * pop is passed to context.PushUndefinedIfSilent, and that result is returned.
 */
namespace WebAlvetor.FlashEngine
{
    using System;
    using WebAlvetor.FlashEngine.Execution;

    internal sealed class SwfAdd2Action : SwfAction
    {
        public SwfAdd2Action()
        {
        }

        public override String ToString()
        {
            return "Add2";
        }

        public override SwfActionType ActionType
        {
            get
            {
                return SwfActionType.Add2;
            }
        }

        public override SwfData Execute(SwfContext context)
        {
            SwfData.Primitive left;
            SwfData.Primitive right;
            SwfData err = context.PopTwoPrimitive(out left, out right, null);
            if (err != null)
            {
                return context.PushUndefinedIfSilent(err);
            }
            if ((left is SwfData.String) || (right is SwfData.String))
            {
                return context.Push(left._ToString(context.GlobalObject) + right._ToString(context.GlobalObject));
            }
            return context.Push(left.ToDouble(context.GlobalObject) + right.ToDouble(context.GlobalObject));
        }
    }
}
