/*
 * Provides the same operations for long values and for IConvertible value types read as long.
 * Comparisons use long, while Subtract narrows the long difference to int.
 */
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class Int64CyclicComparer : CyclicComparer<long>
	{
		public Int64CyclicComparer() { }


		public override int Compare(long v0, long v1)
		{
			return (v0 < v1) ? -1 : (v0 == v1) ? 0 : 1;
		}

		public override int CompareAdjacent(long v0, long v1)
		{
			// Adjacency uses the same scheme: ±1 for neighbours, ±2 for larger gaps and 0 for
			// equal values, so (10, 11) gives -1 and (10, 13) gives -2.
			if (v0 < v1) return (v0 + 1 == v1) ? -1 : -2;
			if (v0 > v1) return (v0 <= v1 + 1) ? 1 : 2;
			return 0;
		}


		public override int Subtract(long v0, long v1)
		{
			return (int)(v0 - v1);
		}

		public override long Add(long v, int diff)
		{
			return v + diff;
		}
	}

	internal sealed class Int64CyclicComparer<T> : CyclicComparer<T> where T : struct, IConvertible
	{
		public Int64CyclicComparer() { }


		public override int Compare(T v0, T v1)
		{
			long _v0 = v0.ToInt64(CultureInfo.InvariantCulture), _v1 = v1.ToInt64(CultureInfo.InvariantCulture);
			return (_v0 < _v1) ? -1 : (_v0 == _v1) ? 0 : 1;
		}

		public override int CompareAdjacent(T v0, T v1)
		{
			long _v0 = v0.ToInt64(CultureInfo.InvariantCulture), _v1 = v1.ToInt64(CultureInfo.InvariantCulture);
			if (_v0 < _v1) return (_v0 + 1 == _v1) ? -1 : -2;
			if (_v0 > _v1) return (_v0 <= _v1 + 1) ? 1 : 2;
			return 0;
		}


		public override int Subtract(T v0, T v1)
		{
			return (int)(v0.ToInt64(CultureInfo.InvariantCulture) - v1.ToInt64(CultureInfo.InvariantCulture));
		}

		public override T Add(T v, int diff)
		{
			// The shifted Int64 value is converted back to T.
			long r = v.ToInt64(CultureInfo.InvariantCulture) + diff;
			// Enum types are rebuilt with Enum.ToObject, and all other types go through
			// Convert.ChangeType under the invariant culture.
			return typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), r) : (T)Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
