namespace WebAlvetor.FlashEngine
{
    using System;
    using WebAlvetor.FlashEngine.Execution;

    /// <summary>
    /// Add always converts both operands to numbers; "1" plus "2" gives 3, not "12".
    /// </summary>
    internal sealed class SwfAddAction : SwfAction
    {
        public SwfAddAction()
        {
        }

        public override String ToString()
        {
            return "Add";
        }

        public override SwfActionType ActionType
        {
            get
            {
                return SwfActionType.Add;
            }
        }

        public override SwfData Execute(SwfContext context)
        {
            SwfData op1, op2;
            SwfData error = context.PopTwo(out op1, out op2);
            if (error != null)
            {
                return context.PushUndefinedIfSilent(error);
            }
            Double value1;
            // A conversion error stops the action before anything is pushed unless the context is
            // silent.
            error = op1.ToDouble(context, out value1);
            if (error != null)
            {
                return context.PushUndefinedIfSilent(error);
            }
            Double value2;
            error = op2.ToDouble(context, out value2);
            if (error != null)
            {
                return context.PushUndefinedIfSilent(error);
            }
            return context.Push(value1 + value2);
        }
    }
}
