/*
 * Set-target action with a fixed path: it looks up TargetPath, and if the path names a sprite,
 * that sprite becomes the context's target. Any other result keeps the current target and raises
 * no error.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfSetTargetAction : SwfAction
	{
		public SwfSetTargetAction()
		{
		}

		public override string ToString()
		{
			return "SetTarget \"" + TargetPath + "\"";
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.SetTarget;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfSprite targetSprite = context.GetDisplayObject(TargetPath) as SwfSprite;
			if (targetSprite != null)
			{
				context.Target = targetSprite;
			}

			return null;
		}

		public string TargetPath;
	}
}
