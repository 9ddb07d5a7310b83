/*
 * Wraps the gradient header byte. The low four bits hold the record count, bits 4–5 hold the
 * colour interpolation mode, and bits 6–7 hold the spread method. Each property masks out its own
 * field and rewrites only those bits, leaving the other two fields as they were.
 */
using System;

namespace WebAlvetor.FlashEngine
{
    internal struct SwfGradientFlags
    {
        #region Fields

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Flag _Flags;

        [Flags]
        private enum Flag : byte
        {
            /// <summary>
            /// The count field is four bits wide, so it holds 0 to 15 records.
            /// </summary>
            RecordCountMask = 0xF << 0,
            SRgbLinearInterpolation = 0 << 4,
            ScRgbLinearInterpolation = 1 << 4,
            ColorInterpolationModeMask = 3 << 4,
            PadSpread = 0 << 6,
            ReflectSpread = 1 << 6,
            RepeatSpread = 2 << 6,
            SpreadMethodMask = 3 << 6,
        }

        #endregion

        #region Misc

        public override string ToString()
        {
            return _Flags.ToString();
        }

        #endregion

        #region Public API

        public byte RawByte { get { return (byte)_Flags; } set { _Flags = (Flag)value; } }

        /// <summary>
        /// The setter keeps bits 4–7 and ORs in the value without masking it, so the value is
        /// expected to be 0 to 15. For example, raw 0x45 with RecordCount = 3 becomes 0x43.
        /// </summary>
        public byte RecordCount { get { return (byte)(_Flags & Flag.RecordCountMask); } set { _Flags = (Flag)(byte)((byte)(_Flags & (Flag.ColorInterpolationModeMask | Flag.SpreadMethodMask)) | value); } }

        public SwfGradientSpreadMethod SpreadMethod
        {
            get
            {
                // The unassigned pattern 3 << 6 falls to the default case and reads as Pad.
                switch (_Flags & Flag.SpreadMethodMask)
                {
                    case Flag.ReflectSpread: return SwfGradientSpreadMethod.Reflect;
                    case Flag.RepeatSpread: return SwfGradientSpreadMethod.Repeat;
                    default: return SwfGradientSpreadMethod.Pad;
                }
            }

            set
            {
                Flag flag;
                switch (value)
                {
                    // An unknown enum value leaves the byte unchanged and throws nothing.
                    default: return;
                    case SwfGradientSpreadMethod.Pad: flag = Flag.PadSpread; break;
                    case SwfGradientSpreadMethod.Reflect: flag = Flag.ReflectSpread; break;
                    case SwfGradientSpreadMethod.Repeat: flag = Flag.RepeatSpread; break;
                }
                _Flags = (_Flags & (Flag.RecordCountMask | Flag.ColorInterpolationModeMask)) | flag;
            }
        }

        public SwfColorInterpolationMode ColorInterpolationMode
        {
            get
            {
                // Only the pattern 1 << 4 reads as ScRgb; 0, 2 << 4 and 3 << 4 all read as SRgb.
                return (_Flags & Flag.ColorInterpolationModeMask) == Flag.ScRgbLinearInterpolation ? SwfColorInterpolationMode.ScRgbLinearInterpolation : SwfColorInterpolationMode.SRgbLinearInterpolation;
            }

            set
            {
                Flag flag;
                switch (value)
                {
                    case SwfColorInterpolationMode.SRgbLinearInterpolation: flag = Flag.SRgbLinearInterpolation; break;
                    case SwfColorInterpolationMode.ScRgbLinearInterpolation: flag = Flag.ScRgbLinearInterpolation; break;
                    default: return;
                }
                _Flags = (_Flags & (Flag.RecordCountMask | Flag.SpreadMethodMask)) | flag;
            }
        }

        #endregion
    }
}
