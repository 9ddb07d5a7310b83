/*
 * Modulo action: pops two numbers and pushes the remainder of d by d2 with the sign of d, as with
 * truncating division; a failed pop pushes undefined when it is silent.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfModuloAction : SwfAction
	{
		public override string ToString()
		{
			return am.bkj(1512686369);
		}

		public override SwfActionType ActionType => SwfActionType.Modulo;

        public override SwfData Execute(SwfContext context)
        {
            double d;
			double d2;
			SwfData swfData = context.PopTwoDouble(out d, out d2);
			if (swfData != null)
			{
				return context.PushUndefinedIfSilent(swfData);
			}
			// IEEERemainder rounds the quotient to nearest, so its sign can differ from d's and is
			// corrected by one divisor. Thus 5 mod 3 first gives 5 - 3*2 = -1, then -1 + 3 = 2,
			// and -5 mod 3 gives 1, then 1 - 3 = -2. A NaN result, such as from a zero divisor,
			// pushes NaN.
			double num = Math.IEEERemainder(d, d2);
			if (double.IsNaN(num))
			{
				return context.PushNaN();
			}
			if (num > 0.0)
			{
				if (d < 0.0)
				{
					num -= Math.Abs(d2);
				}
			}
			else if (num < 0.0)
			{
				if (d > 0.0)
				{
					num += Math.Abs(d2);
				}
			}
			return context.Push(num);
        }
    }
}
