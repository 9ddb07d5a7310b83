/*
 * Return action: pops the top value and passes it to the context's return handling. If the pop
 * fails, its error is returned instead.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfReturnAction : SwfAction
	{
		public SwfReturnAction()
		{
		}

		public override string ToString()
		{
			return "Return";
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Return;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData v;
			return context.Pop(out v) ?? context.Return(v);
		}
	}
}
