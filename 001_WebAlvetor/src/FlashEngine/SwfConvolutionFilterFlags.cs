using System;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Holds the flags for a SWF convolution filter.
    /// </summary>
    internal struct SwfConvolutionFilterFlags {
        /// <summary>
        /// Holds the values for a SWF convolution filter.
        /// </summary>
        [Flags]
        enum Flags
            : byte {
            /// <summary>
            /// The flags occupy the low two bits of the filter's flag byte.
            /// </summary>
            PreserveAlpha = 1,
            Clamp = 2,
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Flags bits;

        public override string ToString() {
            return this.bits.ToString();
        }

        /// <summary>
        /// Gets or sets the flags as a raw byte.
        /// </summary>
        public byte RawByte {
            get {
                return (byte)this.bits;
            }
            set {
                // The stored bits are not masked, so any unknown higher bits are kept and returned
                // by RawByte.
                this.bits = (Flags)value;
            }
        }

        /// <summary>
        /// Sets or retrieves a value that indicates, if true, whether to preserve the alpha channel.
        /// </summary>
        public bool PreserveAlpha {
            get {
                return (this.bits & Flags.PreserveAlpha) != 0;
            }
            set {
                this.set((Flags.PreserveAlpha), value);
            }
        }

        /// <summary>
        /// Sets or retrieves a value that indicates, if true, whether to clamp values to [0, 255].
        /// </summary>
        public bool Clamp {
            get {
                return (this.bits & Flags.Clamp) != 0;
            }
            set {
                this.set((Flags.Clamp), value);
            }
        }

        /// <summary>
        /// This only changes the bits in mask and leaves every other bit unchanged.
        /// </summary>
        private void set(Flags mask, bool value) {
            if (value) {
                this.bits |= mask;
            } else {
                this.bits = (Flags)((byte)((byte)this.bits & ~((byte)mask)));
            }
        }
    }
}
