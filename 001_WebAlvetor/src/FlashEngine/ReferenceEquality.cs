/*
 * Compares instances by identity only. On a class-constrained T, == uses reference equality and
 * never calls overloaded operators.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	internal sealed class ReferenceEquality<T> : IEqualityComparer<T> where T : class
	{
		public ReferenceEquality()
		{
		}

		public bool Equals(T v0, T v1)
		{
			return v0 == v1;
		}

		public int GetHashCode(T v)
		{
			return v.GetHashCode();
		}
	}
}
