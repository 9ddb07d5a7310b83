/*
 * Action that removes the top value from the execution stack and discards it. It returns whatever
 * PopDiscard reports as the action's own result.
 */
using am = WebAlvetor.ABCpdf14.am;
using System.Drawing.Drawing2D;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfPopAction : SwfAction {

		public SwfPopAction() {}

		public override string ToString() {
			return am.bkj(1512700844);
		}

		public override SwfActionType ActionType {
			get {
				return SwfActionType.Pop;
			}
		}

		public override SwfData Execute( SwfContext context ) {
			return context.PopDiscard();
		}
	}
}
