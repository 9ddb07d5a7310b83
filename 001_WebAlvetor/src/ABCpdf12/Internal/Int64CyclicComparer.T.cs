/*
 * Compares any IConvertible value type by its Int64 value under the invariant culture, using -1, 0
 * and 1 for order. CompareAdjacent returns 1 or -1 for neighbours and 2 or -2 for wider gaps.
 * 32-bit unsigned values and long-based enums convert without narrowing.
 */
#region Using directives

using System;
using System.Globalization;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class Int64CyclicComparer<T> : CyclicComparer<T> where T : struct, IConvertible
	{
		public Int64CyclicComparer() {}

		public override int Compare(T first, T second)
		{
			var a = first.ToInt64(CultureInfo.InvariantCulture);
			var b = second.ToInt64(CultureInfo.InvariantCulture);
			if (a < b) return -1;
			if (a > b) return 1;
			return 0;
		}

		public override int CompareAdjacent(T first, T second)
		{
			var a = first.ToInt64(CultureInfo.InvariantCulture);
			var b = second.ToInt64(CultureInfo.InvariantCulture);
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
			return (int)(first.ToInt64(CultureInfo.InvariantCulture) - second.ToInt64(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The shifted Int64 value is converted back to T.
		/// </summary>
		public override T Add(T first, int second)
		{
			long r = first.ToInt64(CultureInfo.InvariantCulture) + second;
			// Enums need Enum.ToObject, because Convert.ChangeType does not convert to enum types.
			// Any other T goes through ChangeType, which throws OverflowException if the sum does
			// not fit in T.
			return typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), r) : (T)Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
