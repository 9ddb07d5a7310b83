/*
 * Equality comparer for IntPtr keys that compares the raw pointer values and hashes with IntPtr's
 * own hash code.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class IntPtrComparer : IEqualityComparer<IntPtr>
	{
		public IntPtrComparer() {}

		public bool Equals(IntPtr x, IntPtr y)
		{
			return x == y;
		}

		public int GetHashCode(IntPtr obj)
		{
			return obj.GetHashCode();
		}
	}
}
