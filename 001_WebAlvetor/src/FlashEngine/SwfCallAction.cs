using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents the Call action in an action stream.
    /// </summary>
    internal sealed class SwfCallAction
        : SwfAction {

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public SwfCallAction() {
        }

        /// <summary>
        /// Converts the action to a string.
        /// </summary>
        /// <returns>The converted string.</returns>
        public override string ToString() {
            // This is the mnemonic used when the action stream is listed.
            return "Call ";
        }

        /// <summary>
        /// Retrieves the type of this action.
        /// </summary>
        public override SwfActionType ActionType {
            get {
                return SwfActionType.Call;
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
            // The true argument is passed to the not-implemented error; how it is handled is
            // decided by the context.
            return context.NewNotImplementedError(true, this);
        }
    }
}
