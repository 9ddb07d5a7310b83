/*
 * Implements the comparer operations directly on uint; Compare returns only -1, 0 or 1, never a
 * distance.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class UInt32CyclicComparer : CyclicComparer<UInt32>
    {
        public UInt32CyclicComparer()
        {
        }

        public override int Compare(UInt32 v0, UInt32 v1)
        {
            return v0 < v1 ? -1 : v0 > v1 ? 1 : 0;
        }

        public override int CompareAdjacent(UInt32 v0, UInt32 v1)
        {
            // ±1 means the values are neighbours and ±2 means they are further apart: (5,6) gives
            // -1, (9,5) gives 2 and equal values give 0.
            return v0 < v1 ? (v0 + 1 >= v1 ? -1 : -2) : v0 == v1 ? 0 : v0 <= v1 + 1 ? 1 : 2;
        }

        public override int Subtract(UInt32 v0, UInt32 v1)
        {
            return (int)(v0 - v1);
        }

        public override UInt32 Add(UInt32 v, int diff)
        {
            return (UInt32)(v + diff);
        }
    }
}
