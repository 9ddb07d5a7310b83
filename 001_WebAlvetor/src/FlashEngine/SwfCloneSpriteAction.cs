using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents the CloneSprite action in an action stream.
    /// </summary>
    internal sealed class SwfCloneSpriteAction
        : SwfAction {

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public SwfCloneSpriteAction() {
        }

        /// <summary>
        /// Converts the action to a string.
        /// </summary>
        /// <returns>The converted string.</returns>
        public override string ToString() {
            return "CloneSprite ";
        }

        /// <summary>
        /// Retrieves the type of this action.
        /// </summary>
        public override SwfActionType ActionType {
            get {
                return SwfActionType.CloneSprite;
            }
        }

        /// <summary>
        /// Evaluates this action in the given execution environment.
        /// </summary>
        /// <param name="context">The execution environment.</param>
        public override SwfData Execute(SwfContext context) {
            // operands are either movies (to target) or a string (to target an item nested within the movie)
            SwfData result;
            SwfSprite sprite;
            SwfData targetValue, nameValue, depthValue;

            // pop the operands
            result = context.PopThree(out targetValue, out nameValue, out depthValue);
            if (result != null) {
                return result;
            }

			bool canConvertToNumeric;
			int depth;
			result = depthValue.TryTruncateToInt32(context, out canConvertToNumeric, out depth);
			if (result != null) {
				return result;
			}
            // A depth that cannot be converted to a number ends the action quietly, and nothing is
            // cloned.
            if (!canConvertToNumeric) {
                return null;
            }

            // get the instance name
            string rawInstanceName;
            result = nameValue._ToString(context, out rawInstanceName);
            if (result != null) {
                return result;
            }

            // get the target to clone - right hand side of the equation
            result = context.ToSprite(targetValue, out sprite);
            if (result != null) {
                return result;
            }
            // When the target does not resolve to a sprite, the action ends without an error.
            if (sprite == null) {
                return null;
            }

            // perform the clone
            sprite.CloneVisual(context, context.Target, depth, rawInstanceName);

            return null;
        }
    }
}
