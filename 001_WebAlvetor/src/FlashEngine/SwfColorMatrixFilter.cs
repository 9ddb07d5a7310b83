namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents a SWF Color Matrix Filter.
    /// </summary>
    internal sealed class SwfColorMatrixFilter
        : ISwfFilter {

        /// <summary>
        /// Specifies the SwfColorMatrix values that define the filter.
        /// </summary>
        public SwfColorMatrix ColorMatrix;

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public SwfColorMatrixFilter() {
        }

        /// <summary>
        /// Retrieves the SWF filter type of this filter.
        /// </summary>
        public SwfFilterType FilterType {
            get {
                return SwfFilterType.ColorMatrix;
            }
        }
    }
}
