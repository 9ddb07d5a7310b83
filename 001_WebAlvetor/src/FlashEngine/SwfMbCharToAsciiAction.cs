/*
 * Opcode class for MbCharToAscii; its Execute returns SwfCharToAsciiAction.ExecuteStatic, so it
 * acts exactly like that action on the context.
 */
using am = WebAlvetor.ABCpdf14.am;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfMbCharToAsciiAction : SwfAction
	{
		public override string ToString()
		{
			return am.bkj(1512686438);
		}

		public override SwfActionType ActionType => SwfActionType.MbCharToAscii;

        public override SwfData Execute(SwfContext context)
        {
            return SwfCharToAsciiAction.ExecuteStatic(context);
        }
    }
}
