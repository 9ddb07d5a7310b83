/*
 * Pops two values, converts the first (dataA) to a string to use as the name, and defines a local
 * variable holding the second (dataB). An error from the pop or from the conversion is returned
 * before anything is defined.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfDefineLocalAction : SwfAction {

		public SwfDefineLocalAction() { }

		public override string ToString() { return "DefineLocal"; }

		public override SwfActionType ActionType { get { return SwfActionType.DefineLocal; } }

		public override SwfData Execute(SwfContext context) {
			SwfData dataA, dataB;
			SwfData errorData = context.PopTwo(out dataA, out dataB);
			if(errorData != null) { return errorData; }

			string strA;
			errorData = dataA._ToString(context, out strA);
			if(errorData != null) { return errorData; }

			return context.DefineLocalVariable(strA, dataB);
		}
	}
}
