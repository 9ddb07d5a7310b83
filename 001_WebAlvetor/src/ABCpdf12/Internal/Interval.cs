/*
 * Holds a Min and Max pair of any type, with no check that Min is not above Max. As a mutable
 * struct, its Clear and Assign change only the copy they are called on. MinComparer orders
 * intervals by Min alone, so intervals sharing a Min compare equal.
 */
#region Using directives

using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	[StructLayout(LayoutKind.Auto)]
	internal struct Interval<T>
	{
		public T Min;
		public T Max;

		public Interval(T min, T max)
		{
			Min = min;
			Max = max;
		}

		public void Clear()
		{
			Min = default(T);
			Max = default(T);
		}

		public void Assign(T min, T max)
		{
			Min = min;
			Max = max;
		}

		public sealed class MinComparer : IComparer<Interval<T>>
		{
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private IComparer<T> Inner;
			public MinComparer(IComparer<T> inner) { Inner = inner; }

			public int Compare(Interval<T> lhs, Interval<T> rhs)
			{
				return Inner.Compare(lhs.Min, rhs.Min);
			}
		}
	}
}
