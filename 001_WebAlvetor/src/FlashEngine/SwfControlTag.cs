using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Base class for all control tags.
    /// </summary>
    internal abstract class SwfControlTag
        : SwfTag {

        /// <summary>
        /// Only derived tag types can be created.
        /// </summary>
        protected SwfControlTag() {
        }
    }
}
