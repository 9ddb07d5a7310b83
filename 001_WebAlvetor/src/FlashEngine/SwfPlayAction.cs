/*
 * Action that sets the current target's Playing flag so its timeline runs. It leaves the stack
 * untouched and returns null, which callers treat as no error.
 */
using am = WebAlvetor.ABCpdf14.am;
using System.Drawing.Drawing2D;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfPlayAction : SwfAction {

		public SwfPlayAction() {}

		public override string ToString() {
			return am.bkj(1513005595);
		}

		public override SwfActionType ActionType {
			get {
				return SwfActionType.Play;
			}
		}

		public override SwfData Execute( SwfContext context ) {
			context.Target.Playing = true;
			return null;
		}
	}
}
