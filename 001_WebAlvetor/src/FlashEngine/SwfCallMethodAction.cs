using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents the CallMethod action in an action stream.
    /// </summary>
    internal sealed class SwfCallMethodAction
        : SwfAction {

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public SwfCallMethodAction() {
        }

        /// <summary>
        /// Converts the action to a string.
        /// </summary>
        /// <returns>The converted string.</returns>
        public override string ToString() {
            return "CallMethod ";
        }

        /// <summary>
        /// Retrieves the type of this action.
        /// </summary>
        public override SwfActionType ActionType {
            get {
                return SwfActionType.CallMethod;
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
            SwfData result;
            string name;
            SwfData target;
            SwfData.Object targetObject;
            SwfData member;
            SwfData.Function method, directFunction;
            SwfData nameValue;

            // pop the object, undefined if none
            result = context.PopTwo(out target, out nameValue);
            if (result != null) {
                if (!(result is SwfData.SwfSilentError)) {
                    return result;
                }

                return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
            }
            result = target.ToObject(context.GlobalObject, out targetObject);
            if (result != null) {
                // When the target is undefined or null, failing to convert it is not treated as an
                // error: the arguments are discarded and undefined is pushed.
                if (target != SwfData.Undefined.Instance && target != SwfData.Null.Instance && !(result is SwfData.SwfSilentError)) {
                    return result;
                }

                return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
            }

            // get the function name, null if none; do not allow empty strings!
            name = null;
            // An undefined name, or a name that converts to an empty string, means the target
            // itself is called as a function.
            if (nameValue != SwfData.Undefined.Instance) {
                result = nameValue._ToString(context, out name);
                if (result != null) {
                    if (!(result is SwfData.SwfSilentError)) {
                        return result;
                    }

                    return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
                }
                if (name == string.Empty) {
                    name = null;
                }
            }

            // if the function name is null, attempt to execute the operand directly
            if (name == null) {
                directFunction = target as SwfData.Function;
                if (directFunction == null) {
                    result = context.NewTypeErrorIn(false, "CallMethod ");
                    if (!(result is SwfData.SwfSilentError)) {
                        return result;
                    }

                    return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
                }

                return directFunction.Call(context);
            }

            // get the function
            SwfData.Object holder;
            // holder receives the object where the member was actually found, which may be a
            // prototype of the target object.
            result = targetObject.Get(context, targetObject, name, out member, out holder);
            if (result != null) {
                // A type error raised while getting the member is treated like a silent one: the
                // arguments are discarded and undefined is pushed.
                if (!(result is SwfData.SwfTypeError) && !(result is SwfData.SwfSilentError)) {
                    return result;
                }

                return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
            }

            // verify it is a function
            method = member as SwfData.Function;
            if (method == null) {
                if (member != SwfData.Undefined.Instance && member != SwfData.Null.Instance) {
                    result = context.NewTypeErrorIn(false, "CallMethod ");
                    if (result != null && !(result is SwfData.SwfSilentError)) {
                        return result;
                    }
                }

                return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
            }

            // call it
            SwfData.Invocation invocation = new SwfData.Invocation(holder.Prototype, targetObject);

            result = method.Call(context, ref invocation);
            if (result is SwfData.SwfTypeError) {
                return context.PushUndefined();
            }
            return result;
        }
    }
}
