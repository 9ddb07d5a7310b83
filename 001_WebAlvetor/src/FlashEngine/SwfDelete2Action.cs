/*
 * Pops a variable path, deletes what it names and pushes the result. Errors from the pop or from
 * resolving the path are passed through PushUndefinedIfSilent.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfDelete2Action : SwfAction {

		public SwfDelete2Action() { }

		public override string ToString() { return "Delete2"; }

		public override SwfActionType ActionType { get { return SwfActionType.Delete2; } }

		public override SwfData Execute(SwfContext context) {
			SwfData errorData;
			
			string strA;
			errorData = context.PopString(out strA);
			if(errorData != null) { return context.PushUndefinedIfSilent(errorData); }

			// Only ':' is searched here. A path such as "a:b" is split at its last colon into the
			// target "a" and the member "b".
			int lastIndexOfDot = strA.LastIndexOf(':');

			SwfData parent;
			if(lastIndexOfDot < 0) {

				char delimiter;
				errorData = context.GetDataParent(strA, out parent, out delimiter);
				if(errorData != null) { return context.PushUndefinedIfSilent(errorData); }
				// With no parent, the whole string is treated as a plain variable and removed
				// through DeleteVariable.
				if(parent == null) { return context.Push(context.DeleteVariable(strA)); }

				SwfData.Object objData = parent as SwfData.Object;
				// A parent that is not an object pushes true without deleting anything.
				if(objData == null) { return context.Push(true); }
				// The member is the text after the last delimiter reported by GetDataParent. If
				// that delimiter is absent, LastIndexOf returns -1 and the whole string is used.
				return context.Push(objData.Delete(strA.Substring(strA.LastIndexOf(delimiter) + 1)));
			}
			else {
				errorData = context.GetData(strA, lastIndexOfDot, out parent);
				if(errorData != null) { return context.PushUndefinedIfSilent(errorData); }

				SwfData.Object objData = parent as SwfData.Object;
				if(objData == null) { return context.Push(true); }
				return context.Push(objData.Delete(strA.Substring(lastIndexOfDot + 1)));
			}
		}
	}
}
