using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents the CastOp action in an action stream.
    /// </summary>
    internal sealed class SwfCastOpAction
        : SwfAction {

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public SwfCastOpAction() {
        }

        /// <summary>
        /// Converts the action to a string.
        /// </summary>
        /// <returns>The converted string.</returns>
        public override string ToString() {
            return "CastOp ";
        }

        /// <summary>
        /// Retrieves the type of this action.
        /// </summary>
        public override SwfActionType ActionType {
            get {
                return SwfActionType.CastOp;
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
            SwfData.Object instance;
            SwfData.Function constructor;
            SwfData first, second;

            // pop the operands
            result = context.PopTwo(out first, out second);
            if (result != null) {
                return context.PushUndefinedIfSilent(result);
            }

            // check the second operand: non-objects always fail
            instance = second as SwfData.Object;
            // Casting a value that is not an object yields null instead of an error.
            if (instance == null) {
                return context.PushNull();
            }

            // check the first operand: function types always succeed, otherwise type error
            constructor = first as SwfData.Function;
            if (constructor == null) {
                // Unlike the non-object case, a constructor that is not a function is reported as
                // an error, and nothing is pushed.
                return context.NewTypeErrorIn(true, this.ToString());
            }

            // execute the operation's comparable has instance function
            bool hasInstance;
            result = constructor.HasInstance(context, instance, out hasInstance);
            if (result != null) {
                return context.PushUndefinedIfSilent(result);
            }
            // The cast succeeds only if the constructor recognises the object as its instance;
            // otherwise null is pushed.
            if (!hasInstance) {
                return context.PushNull();
            }

            // push the object
            return context.Push((SwfData)instance);
        }
    }
}
