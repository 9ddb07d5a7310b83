/*
 * Executing the action steps over the function's body and pushes a function object. That object is
 * reused from the cache of the scope that defines functions when its environment and scope chain
 * still match; otherwise a new one is built and cached. A named function is also defined as a
 * local variable.
 */
using System;
using System.Text;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// DefineFunction2 (SWF 7): a function whose parameters and the special values (this,
	/// arguments, super, _root, _parent, _global) may be held in registers, as ActionFlags and
	/// RegisterIndices say.
	/// </summary>
	internal sealed class SwfDefineFunction2Action : SwfAction {

		/// <summary>
		/// An empty name makes an anonymous function, which is only pushed and never bound to a
		/// variable.
		/// </summary>
		public string FunctionName;
		public string[] Parameters;
		public byte[] RegisterIndices;
		public byte RegisterCount;
		public SwfDefineFunction2ActionFlags ActionFlags;
		/// <summary>
		/// Execute passes this to context.Jump so that running the definition does not run the
		/// body.
		/// </summary>
		public ushort ActionCount;

		public SwfDefineFunction2Action() { }

		/// <summary>
		/// This gives, for example, "DefineFunction2 count:12 registers:3 name:f(a, b)". Parameters
		/// must not be null.
		/// </summary>
		public override string ToString() {
			StringBuilder toStringBuilder = new StringBuilder("DefineFunction2 count:");
			toStringBuilder.Append(ActionCount).Append(" registers:").Append(RegisterCount).Append(" name:").Append(FunctionName).Append('(');
			for(int i = 0; i < Parameters.Length; ++i) {
				if(i > 0) { toStringBuilder.Append(", "); }
				toStringBuilder.Append(Parameters[i]);
			}
			toStringBuilder.Append(')');
			return toStringBuilder.ToString();
		}

		public override SwfActionType ActionType { get { return SwfActionType.DefineFunction2; } }

		public override SwfData Execute(SwfContext context) {
			// The index is read before Jump, and the new function records it as the start of its
			// definition in context.ActionList.
			uint actionIndex = context.ActionIndex;

			SwfData retData = context.Jump(ActionCount);
			// A non-null result from Jump ends the action and is passed through
			// PushUndefinedIfSilent.
			if(retData != null) { return context.PushUndefinedIfSilent(retData); }

			SwfScopeChain.LocalScopeChain scope = context.GetScopeChainForFunctionDefinition();
			SwfData.Function.Action2Function func;
			if(scope != null) {
				func = scope.FindFunction(this) as SwfData.Function.Action2Function;
				// A cached function is reused only when it holds this same environment and scope
				// chain. A function built under another chain would capture the wrong scope. The
				// reused function is pushed without being redefined as a variable.
				if(func != null && func.Environment == context.Environment && func.ScopeChain == context.ScopeChain) {
					return context.Push(func);
				}
			}

			func = new SwfData.Function.Action2Function(context.Environment, context.GlobalObject, this, context.ScopeChain, context.ActionList, actionIndex);
			if(scope != null) { scope.AddFunction(this, func); }

			if(FunctionName != string.Empty) {
				retData = context.DefineLocalVariable(FunctionName, func);
				// On a silent error, undefined is pushed in place of the function. If that push
				// succeeds, the silent error itself is returned; any other error is returned
				// unchanged.
				return retData == null ? context.Push(func) : (retData is SwfData.SwfSilentError ? context.PushUndefined() ?? retData : retData);
			}
			return context.Push(func);
		}
	}
}
