/*
 * Implements the comparer operations directly on ulong.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class UInt64CyclicComparer : CyclicComparer<UInt64>
    {
        public UInt64CyclicComparer()
		{
		}

		public override int Compare(UInt64 v0, UInt64 v1)
        {
            return v0 < v1 ? -1 : v0 > v1 ? 1 : 0;
		}

		public override int CompareAdjacent(UInt64 v0, UInt64 v1)
        {
            return v0 < v1 ? (v0 + 1 >= v1 ? -1 : -2) : v0 == v1 ? 0 : v0 <= v1 + 1 ? 1 : 2;
		}

		public override int Subtract(UInt64 v0, UInt64 v1)
        {
			// The ulong difference wraps and keeps only its low 32 bits, so Subtract(0, 1) gives
			// -1.
			return (int)(v0 - v1);
		}

		public override UInt64 Add(UInt64 v, int diff)
        {
			// A negative diff wraps to a large ulong, so adding -3 to 10 gives 7.
			return v + (UInt64)diff;
		}
	}
}
