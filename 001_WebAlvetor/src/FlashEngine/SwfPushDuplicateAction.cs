/*
 * Action that copies the top stack value by peeking without popping, then pushing the same value
 * again. If Peek reports an error, nothing is pushed from the stack; the error goes through
 * PushUndefinedIfSilent instead.
 */
using am = WebAlvetor.ABCpdf14.am;
using System.Drawing.Drawing2D;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfPushDuplicateAction : SwfAction {

		public SwfPushDuplicateAction() {}

		public override string ToString() {
			return am.bkj(1512700826);
		}

		public override SwfActionType ActionType {
			get {
				return SwfActionType.PushDuplicate;
			}
		}

		public override SwfData Execute( SwfContext context ) {
			SwfData v;
			var v2 = context.Peek( out v );
			if (v2 != null) {
				return context.PushUndefinedIfSilent( v2 );
			}
			return context.Push( v );
		}
	}
}
