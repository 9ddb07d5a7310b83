/*
 * Implements the Multiply action: pops two values, converts each to a number and pushes their
 * product.
 */
using System;
using WebAlvetor.FlashEngine.Properties;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfMultiplyAction : SwfAction
    {
        public SwfMultiplyAction()
        {
        }

        public override String ToString()
        {
            return Settings.Default.Multiply;
        }

        public override SwfActionType ActionType
        {
            get
            {
                return SwfActionType.Multiply;
            }
        }

        /// <summary>
        /// A failed pop or conversion returns the error through PushUndefinedIfSilent and pushes no
        /// product. dataA is converted before dataB, so its error is reported first; for example,
        /// 2.5 and 4 push 10.
        /// </summary>
        public override SwfData Execute(Execution.SwfContext context)
        {
            SwfData dataA;
            SwfData dataB;

            var ex = context.PopTwo(out dataA, out dataB);
            if (ex != null)
            {
                return context.PushUndefinedIfSilent(ex);
            }

            double leftValue;
            ex = dataA.ToDouble(context, out leftValue);
            if (ex != null)
            {
                return context.PushUndefinedIfSilent(ex);
            }

            double rightValue;
            ex = dataB.ToDouble(context, out rightValue);
            if (ex != null)
            {
                return context.PushUndefinedIfSilent(ex);
            }

            return context.Push(leftValue * rightValue);
        }
    }
}
