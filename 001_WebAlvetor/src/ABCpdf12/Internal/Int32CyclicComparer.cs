/*
 * Orders Int32 values with -1, 0 or 1. CompareAdjacent separates values exactly one apart, which
 * give -1 or 1, from wider gaps, which give -2 or 2.
 */
#region Using directives

using System;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class Int32CyclicComparer : CyclicComparer<Int32>
	{
		public Int32CyclicComparer() {}

		public override int Compare(Int32 first, Int32 second)
		{
			if (first < second) return -1;
			if (first > second) return 1;
			return 0;
		}

		/// <summary>
		/// For example, 10 against 11 gives -1, and 10 against 13 gives -2.
		/// </summary>
		public override int CompareAdjacent(Int32 first, Int32 second)
		{
			if (first < second) {
				if (first + 1 < second) return -2;
				return -1;
			}

			if (first > second) {
				if (first <= second + 1) return 1;
				return 2;
			}

			return 0;
		}

		public override int Subtract(int first, int second)
		{
			return (Int32)(first - second);
		}

		public override Int32 Add(Int32 first, int second)
		{
			return (Int32)(first + second);
		}
	}
}
