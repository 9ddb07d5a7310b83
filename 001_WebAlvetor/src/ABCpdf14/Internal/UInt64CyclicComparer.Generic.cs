/*
 * Implements the comparer operations for any IConvertible value type by converting each operand to
 * ulong and comparing or subtracting those.
 */
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class UInt64CyclicComparer<T> : CyclicComparer<T> where T : struct, IConvertible
    {
        public UInt64CyclicComparer()
        {
        }

        public override int Compare(T v0, T v1)
        {
            ulong i0 = v0.ToUInt64(CultureInfo.InvariantCulture);
            ulong i1 = v1.ToUInt64(CultureInfo.InvariantCulture);
            return i0 < i1 ? -1 : i0 > i1 ? 1 : 0;
        }

        public override int CompareAdjacent(T v0, T v1)
        {
            ulong i0 = v0.ToUInt64(CultureInfo.InvariantCulture);
            ulong i1 = v1.ToUInt64(CultureInfo.InvariantCulture);
            return i0 < i1 ? (i0 + 1 >= i1 ? -1 : -2) : i0 == i1 ? 0 : i0 <= i1 + 1 ? 1 : 2;
        }

        public override int Subtract(T v0, T v1)
        {
            // The ulong difference wraps and is cut to its low 32 bits, so Subtract(0, 1) gives
            // -1.
            return (int)(v0.ToUInt64(CultureInfo.InvariantCulture) - v1.ToUInt64(CultureInfo.InvariantCulture));
        }

        public override T Add(T v, int diff)
        {
            // A negative diff becomes a large ulong whose wrapped sum subtracts, so 10 +
            // (ulong)(-3) gives 7.
            return (T)(Object)(v.ToUInt64(CultureInfo.InvariantCulture) + (ulong)diff);
        }
    }
}
