/*
 * Orders and offsets struct values by converting each to int with the invariant culture, so
 * Compare(5, 3) returns 2.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	sealed class SmallCyclicComparer<T> : CyclicComparer<T> where T : struct, IConvertible
    {
        public SmallCyclicComparer() { }

        public override int Compare(T v0, T v1)
        {
            return Subtract(v0, v1);
        }

        public override int CompareAdjacent(T v0, T v1)
        {
            return Subtract(v0, v1);
        }

        public override int Subtract(T v0, T v1)
        {
            return v0.ToInt32(System.Globalization.CultureInfo.InvariantCulture) - v1.ToInt32(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The unboxing cast succeeds only when T boxes as an int, such as int itself or an
        /// int-based enum; other types throw InvalidCastException.
        /// </summary>
        public override T Add(T v, int diff)
        {
            return (T)(object)(v.ToInt32(System.Globalization.CultureInfo.InvariantCulture) + diff);
        }
    }
}
