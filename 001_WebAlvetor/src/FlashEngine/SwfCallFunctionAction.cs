using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents the CallFunction action in an action stream.
    /// </summary>
    internal sealed class SwfCallFunctionAction
        : SwfAction {

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public SwfCallFunctionAction() {
        }

        /// <summary>
        /// Converts the action to a string.
        /// </summary>
        /// <returns>The converted string.</returns>
        public override string ToString() {
            return "CallFunction ";
        }

        /// <summary>
        /// Retrieves the type of this action.
        /// </summary>
        public override SwfActionType ActionType {
            get {
                return SwfActionType.CallFunction;
            }
        }

        /// <summary>
        /// Evaluates this action in the given execution environment.
        /// </summary>
        /// <param name="context">The execution environment.</param>
        /// <returns>null if the tag was executed without errors; a value indicating the error
        /// that stopped execution if the code could not run.  A return value of SwfSilentError
        /// means the code did not run but the error was handled appropriately.</returns>
        public override SwfData Execute(SwfContext context) {
            SwfData result, value;
            SwfData.Function function;
            SwfData.Object owner;
            string name;

            // pop the function name as a string
            result = context.PopString(out name);
            if (result != null) {
                if (!(result is SwfData.SwfSilentError)) {
                    return result;
                }

                // On a silent error the arguments still on the stack are dropped and undefined is
                // pushed, so the stack stays balanced for the script that follows.
                return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
            }

            // resolve it as a variable
            result = context.GetVariable(name, out value, out owner);
            if (result != null) {
                if (!(result is SwfData.SwfSilentError)) {
                    return result;
                }

                return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
            }

            // make sure it is a function, flagging an error if not
            function = value as SwfData.Function;
            if (function == null) {
                // this is always a type error; 'undefined' and 'null' will not throw
                // an error, but will produce 'undefined' results.
                if (value != null && value != SwfData.Undefined.Instance && value != SwfData.Null.Instance) {
                    result = context.NewTypeErrorIn(false, "CallFunction ");
                    if (!(result is SwfData.SwfSilentError)) {
                        return result;
                    }
                }

                return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
            }

            // if the function is a method on something, evaluate it in context
            if (owner != null) {
                // The method is called with its owner as the receiver and with the owner's
                // prototype, so that lookups made from inside the method start there.
                SwfData.Invocation invocation = new SwfData.Invocation(owner.Prototype, owner);

                result = function.Call(context, ref invocation);
                // A type error raised inside the call turns into a pushed undefined rather than
                // stopping execution.
                if (result is SwfData.SwfTypeError) {
                    return context.PushUndefined();
                }
                return result;
            }

            return function.Call(context);
        }
    }
}
