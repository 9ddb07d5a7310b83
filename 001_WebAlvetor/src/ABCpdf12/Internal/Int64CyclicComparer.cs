/*
 * Orders Int64 values with -1, 0 or 1. CompareAdjacent returns -1 or 1 for values exactly one
 * apart and -2 or 2 for wider gaps, so 100 against 101 gives -1.
 */
#region Using directives

using System;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class Int64CyclicComparer : CyclicComparer<Int64>
	{
		public Int64CyclicComparer() {}

		public override int Compare(Int64 first, Int64 second)
		{
			if (first < second) return -1;
			if (first > second) return 1;
			return 0;
		}

		public override int CompareAdjacent(Int64 first, Int64 second)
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

		public override int Subtract(Int64 first, Int64 second)
		{
			return (int)(first - second);
		}

		public override Int64 Add(Int64 first, int second)
		{
			return (Int64)(first + second);
		}
	}
}
