using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents the CharToAscii action in an action stream.
    /// </summary>
    internal sealed class SwfCharToAsciiAction
        : SwfAction {

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public SwfCharToAsciiAction() {
        }

        /// <summary>
        /// Converts the action to a string.
        /// </summary>
        /// <returns>The converted string.</returns>
        public override string ToString() {
            return "CharToAscii ";
        }

        /// <summary>
        /// Retrieves the type of this action.
        /// </summary>
        public override SwfActionType ActionType {
            get {
                return SwfActionType.CharToAscii;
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
            return ExecuteStatic(context);
        }

        /// <summary>
        /// Evaluates this action in the given execution environment.
        /// </summary>
        /// <param name="context">The execution environment.</param>
        /// <returns>null if the tag was executed without errors; a value indicating the error
        /// that stopped execution if the code could not run.  A return value of SwfSilentError
        /// means the code did not run but the error was handled appropriately.</returns>
        public static SwfData ExecuteStatic(SwfContext context) {
            string text;
            SwfData result;

            // get (as a sting)
            result = context.PopString(out text);
            if (result != null) {
                return context.PushUndefinedIfSilent(result);
            }

            // push the first char as a numeric value
            if (text.Length > 0) {
                // This pushes the UTF-16 code unit of the first character, so for a character
                // outside the Basic Multilingual Plane only the high surrogate is pushed.
                return context.Push((int)text[0]);
            } else {
                // An empty string pushes NaN rather than zero.
                return context.PushNaN();
            }
        }
    }
}
