/*
 * Runs a function-definition action. It remembers where the function body starts, jumps over the
 * body's ActionCount actions and pushes a function object. The object is reused from a per-scope
 * cache when it was built for the same environment and scope chain; otherwise a new one is created
 * and cached. A function with a non-empty name is also bound as a local variable.
 */
using System;
using System.Text;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfDefineFunctionAction : SwfAction {

		public string FunctionName;
		public string[] Parameters;
		public ushort ActionCount;

		public SwfDefineFunctionAction() { }

		/// <summary>
		/// Builds text such as "DefineFunction count:3 name:f(a, b)", with the parameters separated
		/// by commas. Parameters must not be null.
		/// </summary>
		public override string ToString() {
			StringBuilder toStringBuilder = new StringBuilder("DefineFunction count:");
			toStringBuilder.Append(ActionCount).Append(" name:").Append(FunctionName).Append('(');

			if(Parameters.Length > 0) {
				toStringBuilder.Append(Parameters[0]);
				for(int i = 1; i < Parameters.Length; ++i) {
					toStringBuilder.Append(", ").Append(Parameters[i]);
				}
			}
			toStringBuilder.Append(')');
			return toStringBuilder.ToString();
		}

		public override SwfActionType ActionType { get { return SwfActionType.DefineFunction; } }

		public override SwfData Execute(SwfContext context) {
			SwfData retData;
			SwfScopeChain.LocalScopeChain scope;
			SwfData.Function.ActionFunction func1;

			// Read before the jump, because the new function needs the index where its body
			// begins.
			uint actionIndex = context.ActionIndex;

			// skip all the function actions
			retData = context.Jump(ActionCount);
			if(retData != null) { return context.PushUndefinedIfSilent(retData); }

			// if this function has already been defined, re-use it
			scope = context.GetScopeChainForFunctionDefinition();
			// The cached function is reused only if both its Environment and its ScopeChain match
			// the current context; otherwise the code falls through and builds a fresh one.
			if(scope != null) {
				func1 = scope.FindFunction(this) as SwfData.Function.ActionFunction;
				if(func1 != null && func1.Environment == context.Environment && func1.ScopeChain == context.ScopeChain) {
					return context.Push(func1);
				}
			}

			// create the function definition
			func1 = new SwfData.Function.ActionFunction(context.Environment, context.GlobalObject, this, context.ScopeChain, context.ActionList, actionIndex);
			if(scope != null) { scope.AddFunction(this, func1); }

			// An empty name marks an anonymous function, which is only pushed. If defining the
			// variable fails silently, undefined is pushed, and the error itself is returned when
			// PushUndefined yields null. Any other error is returned without a push.
			if(FunctionName != string.Empty) {
				retData = context.DefineLocalVariable(FunctionName, func1);
				return retData == null ? context.Push(func1) : (retData is SwfData.SwfSilentError ? context.PushUndefined() ?? retData : retData);
			}
			return context.Push(func1);
		}
	}
}
