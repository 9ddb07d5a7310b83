/*
 * Pops a name and declares it as a local variable with no value, passing null. If the pop fails,
 * its error is returned through the ?? chain and nothing is declared.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfDefineLocal2Action : SwfAction {

		public SwfDefineLocal2Action() { }

		public override string ToString() { return "DefineLocal2"; }

		public override SwfActionType ActionType { get { return SwfActionType.DefineLocal2; } }

		public override SwfData Execute(SwfContext context) {
			string strA;
			return
				context.PopString(out strA) ??
				context.DefineLocalVariable(strA, null);
		}
	}
}
