/*
 * Pops a target and a property name, deletes the property from the target and pushes the result.
 * Errors from the pop or from converting the name push undefined through PushUndefinedIfSilent.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfDeleteAction : SwfAction {

		public SwfDeleteAction() { }

		public override string ToString() { return "Delete"; }

		public override SwfActionType ActionType { get { return SwfActionType.Delete; } }

		public override SwfData Execute(SwfContext context) {
			SwfData dataA, dataB;
			SwfData errorData = context.PopTwo(out dataA, out dataB);
			if(errorData != null) { return context.PushUndefinedIfSilent(errorData); }

			SwfData.Object objData = dataA as SwfData.Object;
			// An undefined target falls back to the global object. Any other value that is not an
			// object pushes true straight away, before the name is converted to a string.
			if(objData == null) { if(dataA != SwfData.Undefined.Instance) { return context.Push(true); } objData = context.GlobalObject; }

			string strA;
			errorData = dataB._ToString(context, out strA);
			if(errorData != null) { return context.PushUndefinedIfSilent(errorData); }

			return context.Push(objData.Delete(strA));
		}
	}
}
