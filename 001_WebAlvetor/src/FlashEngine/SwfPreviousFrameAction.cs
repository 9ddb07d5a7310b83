/*
 * Action that stops the current target's playback and steps its CurrentFrameIndex down by one,
 * leaving the stack untouched. Any limit at the first frame is up to that property's setter.
 */
using am = WebAlvetor.ABCpdf14.am;
using System.Drawing.Drawing2D;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfPreviousFrameAction : SwfAction {

		public SwfPreviousFrameAction() {}

		public override string ToString() {
			return am.bkj(1512700858);
		}

		public override SwfActionType ActionType {
			get {
				return SwfActionType.PreviousFrame;
			}
		}

		public override SwfData Execute( SwfContext context ) {
			var target = context.Target;
			target.Playing = false;
			target.CurrentFrameIndex--;
			return null;
		}
	}
}
