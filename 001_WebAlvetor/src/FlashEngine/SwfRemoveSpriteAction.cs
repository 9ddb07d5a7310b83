/*
 * Action that pops a target off the context's stack, converts it to a sprite and has that sprite
 * remove its own visual.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfRemoveSpriteAction : SwfAction {
		public
		SwfRemoveSpriteAction()
			: base() {
		}


		public override String
		ToString() {
			return "removeSprite";
		}



		public override SwfActionType
		ActionType {
			get { return SwfActionType.RemoveSprite; }
		}


		public override SwfData
		Execute(SwfContext context) {

			SwfData target;
			SwfData ret = context.Pop(out target);
			// A non-null result from the context is passed straight back as the action's result.
			if (ret != null) {
				return ret;
			}


			SwfSprite sprite;
			ret = context.ToSprite(target, out sprite);
			if (ret != null) {
				return ret;
			}

			// A target that does not resolve to a sprite ends the action with no result.
			if (sprite == null) {
				return null;
			}


			sprite.RemoveSelfVisual(context);
			return null;
		}
	}
}
