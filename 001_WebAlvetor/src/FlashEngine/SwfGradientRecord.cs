/*
 * Pairs a double ratio with an Argb color for one gradient record.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
    [StructLayout(LayoutKind.Auto)]
    struct SwfGradientRecord
    {
        public double Ratio;
        public Argb Color;
    }
}
