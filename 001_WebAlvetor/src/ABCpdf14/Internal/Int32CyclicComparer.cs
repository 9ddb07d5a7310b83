/*
 * Orders int values, and any IConvertible value type read as int, with sign-only comparison,
 * difference, offset and an adjacency test.
 */
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class Int32CyclicComparer : CyclicComparer<int>
	{
		public Int32CyclicComparer() { }


		public override int Compare(int v0, int v1)
		{
			return ( v0 < v1 ) ? -1 : ( v0 == v1 ) ? 0 : 1;
		}
	
		public override int CompareAdjacent(int v0, int v1)
		{
			// Returns -1 or 1 when the values differ by exactly one and -2 or 2 when they are
			// further apart. For example, (4, 5) gives -1, (4, 7) gives -2 and (6, 5) gives 1.
			if ( v0 < v1 ) return ( v0 + 1 == v1 ) ? -1     : -2;
			if ( v0 > v1 ) return ( v0     <= v1 + 1 ) ? 1  :  2;
			return 0;
		}


		public override int Subtract(int v0, int v1)
		{
			return v0 - v1;
		}

		public override int Add(int v, int diff)
		{
			return v + diff;
		}
	}

	internal sealed class Int32CyclicComparer<T> : CyclicComparer<T> where T : struct, IConvertible
	{
		public Int32CyclicComparer() { }


		public override int Compare(T v0, T v1)
		{
			int _v0 = v0.ToInt32(CultureInfo.InvariantCulture), _v1 = v1.ToInt32(CultureInfo.InvariantCulture);
			return (_v0 < _v1) ? -1 : (_v0 == _v1) ? 0 : 1;
		}

		public override int CompareAdjacent(T v0, T v1)
		{
			int _v0 = v0.ToInt32(CultureInfo.InvariantCulture), _v1 = v1.ToInt32(CultureInfo.InvariantCulture);
			if (_v0 < _v1) return (_v0 + 1 == _v1) ? -1 : -2;
			if (_v0 > _v1) return (_v0 <= _v1 + 1) ? 1 : 2;
			return 0;
		}


		public override int Subtract(T v0, T v1)
		{
			return v0.ToInt32(CultureInfo.InvariantCulture) - v1.ToInt32(CultureInfo.InvariantCulture);
		}

		public override T Add(T v, int diff)
		{
			// The sum is computed as an int and turned into T by boxing and unboxing.
			return (T)(object)(v.ToInt32(CultureInfo.InvariantCulture) + diff);
		}
	}
}
