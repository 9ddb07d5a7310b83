/*
 * Provides equality, hashing and ordering for IntPtr. Compare reads both pointers as signed
 * integers of the platform width: 32-bit when IntPtr.Size is 4 or less, otherwise 64-bit.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class IntPtrComparer : IEqualityComparer<IntPtr>, IComparer<IntPtr>
	{
		public IntPtrComparer() {}

		public bool Equals(IntPtr x, IntPtr y) { return x == y; }
		public int GetHashCode(IntPtr obj) { return obj.GetHashCode(); }

		public int Compare(IntPtr v0, IntPtr v1)
		{
			if (IntPtr.Size <= 4)
			{
				int _v0 = v0.ToInt32(), _v1 = v1.ToInt32();
				return (_v0 < _v1) ? -1 : (_v0 == _v1) ? 0 : 1;
			}
			{
				long _v0 = v0.ToInt64(), _v1 = v1.ToInt64();
				return (_v0 < _v1) ? -1 : (_v0 == _v1) ? 0 : 1;
			}
		}
	}
}
