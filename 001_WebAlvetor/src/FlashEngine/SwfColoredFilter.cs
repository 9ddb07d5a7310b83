namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Abstract filter that is used for shadow, blur, and glow filter classes.
    /// </summary>
    internal abstract class SwfColoredFilter
        : ISwfColoredFilter, ISwfFilter {

        /// <summary>
        /// Specifies the blur x for this filter, a positive value with quarter pixel precision.
        /// </summary>
        public Fixed32 BlurX;

        /// <summary>
        /// Specifies the blur y for this filter, a positive value with quarter pixel precision.
        /// </summary>
        public Fixed32 BlurY;

        /// <summary>
        /// Specifies the strength of the filter, a positive value with fraction precision.
        /// </summary>
        public Fixed16 Strength;

        /// <summary>
        /// Specifies the flags that identify the type of filter.
        /// </summary>
        public SwfFilterFlags FilterFlags;

        /// <summary>
        /// Retrieves the type of filter.
        /// </summary>
        public abstract SwfFilterType FilterType { get; }

        /// <summary>
        /// Initializes a new instance of this type.
        /// </summary>
        protected SwfColoredFilter() {
        }

        // fulfill the isolation interfaces

        double ISwfColoredFilter.BlurX {
            get {
                // These are the fixed-point fields seen as doubles through the interface.
                return this.BlurX.Float;
            }
        }

        double ISwfColoredFilter.BlurY {
            get {
                return this.BlurY.Float;
            }
        }

        double ISwfColoredFilter.Strength {
            get {
                return this.Strength.Float;
            }
        }

        int ISwfColoredFilter.Quality {
            get {
                // Quality is the pass count stored in the filter flags.
                return this.FilterFlags.PassCount;
            }
        }

        bool ISwfColoredFilter.Knockout {
            get {
                return this.FilterFlags.KnockOut;
            }
        }
    }
}
