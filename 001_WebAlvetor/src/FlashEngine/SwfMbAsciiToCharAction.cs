/*
 * Opcode class for MbAsciiToChar; its Execute returns SwfAsciiToCharAction.ExecuteStatic, so it
 * acts exactly like that action on the context.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfMbAsciiToCharAction : SwfAction
	{
		public override string ToString()
		{
			return am.bkj(1512686482);
		}

		public override SwfActionType ActionType => SwfActionType.MbAsciiToChar;

        public override SwfData Execute(Execution.SwfContext context)
        {
            return SwfAsciiToCharAction.ExecuteStatic(context);
        }
    }
}
