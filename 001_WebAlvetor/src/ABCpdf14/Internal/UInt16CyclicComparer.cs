/*
 * Implements the comparer operations for ushort; both operands widen to int before subtracting, so
 * every difference is exact, from -65535 to 65535.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class UInt16CyclicComparer : CyclicComparer<UInt16>
    {
        public UInt16CyclicComparer()
        {
        }

        public override int Compare(UInt16 v0, UInt16 v1)
        {
            return v0 - v1;
        }

        public override int CompareAdjacent(UInt16 v0, UInt16 v1)
        {
            return v0 - v1;
        }

        public override int Subtract(UInt16 v0, UInt16 v1)
        {
            return v0 - v1;
        }

        public override UInt16 Add(UInt16 v, int diff)
        {
            // The cast back to ushort wraps, so 65535 + 1 gives 0.
            return (UInt16)(v + diff);
        }
    }
}
