/*
 * Opcode class for MbStringLength; its Execute returns SwfStringLengthAction.ExecuteStatic, so it
 * acts exactly like that action on the context.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfMbStringLengthAction : SwfAction
	{
		public override string ToString()
		{
			return am.bkj(1512686428);
		}

		public override SwfActionType ActionType => SwfActionType.MbStringLength;

        public override SwfData Execute(Execution.SwfContext context)
        {
            return SwfStringLengthAction.ExecuteStatic(context);
        }
    }
}
