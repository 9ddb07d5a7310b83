/*
 * Runtime set-target action: pops a value, resolves it to a sprite and makes that sprite the
 * context's current target. If resolution yields no sprite, the target stays as it was and no
 * error is raised. Errors from resolution itself are returned.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfSetTarget2Action : SwfAction
	{
		public SwfSetTarget2Action()
		{
		}

		public override string ToString()
		{
			return "SetTarget2";
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.SetTarget2;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData targetData;
			SwfData error = context.Pop(out targetData);
			if (error != null)
			{
				return error;
			}
			
			SwfSprite targetSprite;
			error = context.ToSprite(targetData, out targetSprite);
			if (error != null)
			{
				return error;
			}
			if (targetSprite != null)
			{
				context.Target = targetSprite;
			}
			return null;
		}
	}
}
