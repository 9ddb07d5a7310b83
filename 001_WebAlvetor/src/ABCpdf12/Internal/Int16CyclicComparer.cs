/*
 * Compares and steps Int16 values in int arithmetic, so differences cannot overflow. Compare and
 * CompareAdjacent both return the raw difference, with 5 against 9 giving -4. Add wraps past the
 * Int16 range when unchecked.
 */
#region Using directives

using System;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class Int16CyclicComparer : CyclicComparer<Int16>
	{
		public Int16CyclicComparer() {}

		public override int Compare(Int16 first, Int16 second)
		{
			return first - second;
		}

		public override int CompareAdjacent(Int16 first, Int16 second)
		{
			return first - second;
		}

		public override int Subtract(Int16 first, Int16 second)
		{
			return first - second;
		}

		public override Int16 Add(Int16 first, int second)
		{
			return (Int16)(first + second);
		}
	}
}
