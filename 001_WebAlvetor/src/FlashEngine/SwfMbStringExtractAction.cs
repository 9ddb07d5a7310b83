/*
 * Opcode class for MbStringExtract; its Execute returns SwfStringExtractAction.ExecuteStatic, so
 * it acts exactly like that action on the context.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfMbStringExtractAction : SwfAction
	{
		public override string ToString()
		{
			return am.bkj(1512686410);
		}

		public override SwfActionType ActionType => SwfActionType.MbStringExtract;

        public override SwfData Execute(Execution.SwfContext context)
        {
            return SwfStringExtractAction.ExecuteStatic(context);
        }
    }
}
