/*
 * Action that pops a maximum and pushes a random whole number below it.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using System.Drawing.Drawing2D;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfRandomNumberAction : SwfAction {

		public SwfRandomNumberAction() {}

		public override string ToString() {
			return am.bkj(1512700782);
		}

		public override SwfActionType ActionType {
			get {
				return SwfActionType.RandomNumber;
			}
		}

		public override SwfData Execute( SwfContext context ) {
			double v3;
			var v1 = context.PopDouble( out v3 );
			if (v1 != null) {
				return context.PushUndefinedIfSilent( v1 );
			}
			// Only finite maxima of at least 2 draw a value, and the maximum is truncated first.
			// Example: 5.7 gives Truncate(r*5), so 0 to 4. Anything below 2, infinity, or NaN
			// (which fails the comparison) pushes 0.
			if (v3 >= 2 && v3 < double.PositiveInfinity) {
				return context.Push( System.Math.Truncate( context.Random.NextDouble() * System.Math.Truncate( v3 ) ) );
			}
			return context.PushZero();
		}
	}
}
