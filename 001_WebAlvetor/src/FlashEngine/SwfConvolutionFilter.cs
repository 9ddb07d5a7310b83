namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Represents a SWF Convolution Filter.
    /// </summary>
    internal sealed class SwfConvolutionFilter
        : ISwfFilter {

        /// <summary>
        /// Specifies the divisor applied to the matrix result.
        /// </summary>
        public float Divisor;

        /// <summary>
        /// Specifies the bias added to the matrix result.
        /// </summary>
        public float Bias;

        /// <summary>
        /// Specifies the convolution matrix.
        /// </summary>
        public float[,] Matrix;

        /// <summary>
        /// Specifies the default color used to fill in when the convolution differs from
        /// the original image dimensions.
        /// </summary>
        public Argb Color;

        /// <summary>
        /// Specifies the flags for this instance.
        /// </summary>
        public SwfConvolutionFilterFlags FilterFlags;

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        public SwfConvolutionFilter() {
        }

        /// <summary>
        /// Retrieves the SWF filter type of this filter.
        /// </summary>
        public SwfFilterType FilterType {
            // Matrix is a two-dimensional array with no size checks here; Divisor is not checked
            // for zero either.
            get {
                return SwfFilterType.Convolution;
            }
        }
    }
}
