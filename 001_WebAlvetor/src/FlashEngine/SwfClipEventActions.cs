using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents a set of clip actions.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct SwfClipEventActions {
        /// <summary>
        /// Stores a flag set indicating which actions have been set.
        /// </summary>
        public SwfPlaceObjectClipEventFlags EventFlags;

        /// <summary>
        /// Stores the actions.
        /// </summary>
        public List<SwfEventAction>[] EventActions;

        /// <summary>
        /// Retrieves an empty clip action.
        /// </summary>
        public static SwfClipEventActions Empty {
            get {
                // Both fields are at their defaults: no event flags are set and EventActions is
                // null.
                return new SwfClipEventActions();
            }
        }
    }
}
