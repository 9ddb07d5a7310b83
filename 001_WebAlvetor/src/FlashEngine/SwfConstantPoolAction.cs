using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents the ConstantPool action in an action stream.
    /// </summary>
    internal sealed class SwfConstantPoolAction
        : SwfAction {

        /// <summary>
        /// Stores the string values of the items in the constant pool.
        /// </summary>
        public string[] Constants;

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public SwfConstantPoolAction() {
        }

        /// <summary>
        /// Converts the action to a string.
        /// </summary>
        /// <returns>The converted string.</returns>
        public override string ToString() {
            // Throws if Constants has not been set.
            return "ConstantPool Count=" + this.Constants.Length.ToString();
        }

        /// <summary>
        /// Retrieves the type of this action.
        /// </summary>
        public override SwfActionType ActionType {
            get {
                return SwfActionType.ConstantPool;
            }
        }

        /// <summary>
        /// Evaluates this action in the given execution environment.
        /// </summary>
        /// <param name="context">The execution environment.</param>
        public override SwfData Execute(SwfContext context) {
            // Nothing happens when this action runs; the pool is used elsewhere.
            return null;
        }
    }
}
