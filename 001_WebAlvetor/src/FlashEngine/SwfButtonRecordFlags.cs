using System;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Holds the flags for an SWF button tag record.
    /// </summary>
    internal struct SwfButtonRecordFlags {
        /// <summary>
        /// Under SWF5 or earlier, SwfButtonRecordFlags only specified the button states, but
        /// now they include other flags.  An enumeration is used here to ensure when values are
        /// lazily converted from one type to the other that the right flags are translated.
        /// </summary>
        [Flags]
        private enum Flags
            : byte {
            /// <summary>
            /// Each state bit occupies the same position as the button state index, so bit i set
            /// means the record belongs to display list i; ButtonStateFlags and the button symbol
            /// loops depend on this layout.
            /// </summary>
            ForUpState = 1,
            ForOverState = 2,
            ForDownState = 4,
            ForHitTest = 8,
            /// <summary>
            /// The union of the four state bits; it strips HasFilters and HasBlendMode when only
            /// the state nibble is wanted.
            /// </summary>
            StateMask = 15,
            /// <summary>
            /// This bit and HasBlendMode sit above the state nibble, so a record written in the
            /// older four-bit form still reads correctly, with both false.
            /// </summary>
            HasFilters = 16,
            HasBlendMode = 32,
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Flags bits;

        /// <summary>
        /// Translates a SwfButtonRecordFlags instance to a string.
        /// </summary>
        /// <returns>The translated string.</returns>
        public override string ToString() {
            return bits.ToString();
        }

        /// <summary>
        /// Sets or gets the value of this instance as a byte.
        /// </summary>
        public byte RawByte {
            get {
                return (byte)bits;
            }
            set {
                // No masking is applied, so a byte with bits above HasBlendMode is stored as it is
                // and comes back unchanged through RawByte.
                bits = (Flags)value;
            }
        }

        /// <summary>
        /// Sets or gets a value indicating, if true, whether this record is part of the up state.
        /// </summary>
        public bool ForUpState {
            get {
                return (bits & Flags.ForUpState) != 0;
            }
            set {
                this.set((Flags.ForUpState), value);
            }
        }

        /// <summary>
        /// Sets or gets a value indicating, if true, whether this record is part of the over state.
        /// </summary>
        public bool ForOverState {
            get {
                return (bits & Flags.ForOverState) != 0;
            }
            set {
                this.set((Flags.ForOverState), value);
            }
        }

        /// <summary>
        /// Sets or gets a value indicating, if true, whether this record is part of the down state.
        /// </summary>
        public bool ForDownState {
            get {
                return (bits & Flags.ForDownState) != 0;
            }
            set {
                this.set((Flags.ForDownState), value);
            }
        }

        /// <summary>
        /// Sets or gets a value indicating, if true, whether this record is part of the hit test state.
        /// </summary>
        public bool ForHitTest {
            get {
                return (bits & Flags.ForHitTest) != 0;
            }
            set {
                this.set((Flags.ForHitTest), value);
            }
        }

        /// <summary>
        /// Retrieves the state flags as a 4-bit value.
        /// </summary>
        public byte ButtonStateFlags {
            get {
                // Only the low four bits are returned, for example 0x1B (filters plus up, over and
                // hit test) gives 0x0B, so the extra flags never look like button states.
                return (byte)((byte)bits & (int)Flags.StateMask);
            }
        }

        /// <summary>
        /// Sets or gets a value indicating, if true, whether this record has filters.
        /// </summary>
        public bool HasFilters {
            get {
                return (bits & Flags.HasFilters) != 0;
            }
            set {
                this.set((Flags.HasFilters), value);
            }
        }

        /// <summary>
        /// Sets or gets a value indicating, if true, whether this record has a blend mode.
        /// </summary>
        public bool HasBlendMode {
            get {
                return (bits & Flags.HasBlendMode) != 0;
            }
            set {
                this.set((Flags.HasBlendMode), value);
            }
        }


        /// <summary>
        /// Setting true ORs in the mask and setting false clears only those bits; every other flag
        /// is left as it was.
        /// </summary>
        private void set(Flags mask, bool value) {
            if (value) {
                bits |= mask;
            } else {
                // The value is widened to byte arithmetic because ~ on a byte yields an int, and
                // it is cast back afterwards so that the higher bits are dropped.
                bits = (Flags)((byte)((byte)bits & ~((byte)mask)));
            }
        }
    }
}
