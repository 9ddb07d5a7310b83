using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class UInt32CyclicComparer<T> : CyclicComparer<T> where T : struct, IConvertible
    {
        public UInt32CyclicComparer()
        {
        }

        public override int Compare(T v0, T v1)
        {
            // ToUInt32 throws for values outside the uint range, such as negative numbers.
            uint i0 = v0.ToUInt32(CultureInfo.InvariantCulture);
            uint i1 = v1.ToUInt32(CultureInfo.InvariantCulture);
            return i0 < i1 ? -1 : i0 > i1 ? 1 : 0;
        }

        public override int CompareAdjacent(T v0, T v1)
        {
            uint i0 = v0.ToUInt32(CultureInfo.InvariantCulture);
            uint i1 = v1.ToUInt32(CultureInfo.InvariantCulture);
            // Same adjacency rule as the non-generic version: ±1 for a gap of one, ±2 beyond.
            return i0 < i1 ? (i0 + 1 >= i1 ? -1 : -2) : i0 == i1 ? 0 : i0 <= i1 + 1 ? 1 : 2;
        }

        public override int Subtract(T v0, T v1)
        {
            // The uint difference wraps and is then reinterpreted as int, so small backward steps
            // come out negative.
            return (int)(v0.ToUInt32(CultureInfo.InvariantCulture) - v1.ToUInt32(CultureInfo.InvariantCulture));
        }

        public override T Add(T v, int diff)
        {
            // The sum is narrowed back to a uint so it wraps like Subtract. The cast back to T unboxes,
            // which throws unless the boxed uint can be unboxed as T.
            return (T)(Object)unchecked((uint)(v.ToUInt32(CultureInfo.InvariantCulture) + diff));
        }
    }
}
