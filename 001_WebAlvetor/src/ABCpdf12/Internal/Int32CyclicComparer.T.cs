/*
 * Compares any IConvertible value type, such as an enum or a smaller integer, by its Int32 value
 * under the invariant culture.
 */
#region Using directives

using System;
using System.Globalization;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class Int32CyclicComparer<T> : CyclicComparer<T> where T : struct, IConvertible
	{
		public Int32CyclicComparer() {}

		public override int Compare(T first, T second)
		{
			var a = first.ToInt32(CultureInfo.InvariantCulture);
			var b = second.ToInt32(CultureInfo.InvariantCulture);
			if (a < b) return -1;
			if (a > b) return 1;
			return 0;
		}

		/// <summary>
		/// Returns -1 or 1 only when the values are exactly one apart, and -2 or 2 when they are
		/// further apart: 3 against 4 gives -1, 3 against 6 gives -2, and 7 against 6 gives 1.
		/// </summary>
		public override int CompareAdjacent(T first, T second)
		{
			var a = first.ToInt32(CultureInfo.InvariantCulture);
			var b = second.ToInt32(CultureInfo.InvariantCulture);
			if (a < b) {
				if (a + 1 < b) return -2;
				return -1;
			}

			if (a > b) {
				if (a <= b + 1) return 1;
				return 2;
			}

			return 0;
		}

		public override int Subtract(T first, T second)
		{
			return (int)(first.ToInt32(CultureInfo.InvariantCulture) - second.ToInt32(CultureInfo.InvariantCulture));
		}

		public override T Add(T first, int second)
		{
			return (T)(object)(first.ToInt32(CultureInfo.InvariantCulture) + second);
		}
	}
}
