/*
 * Orders text fragments by StartPos in ascending order, placing null fragments before any non-null
 * one and treating two nulls as equal.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Operations {
	internal class FragmentStartPosComparer : IComparer<TextFragment> {
		public FragmentStartPosComparer()
		{
		}

		public int Compare(TextFragment x, TextFragment y)
		{
			if (x == null && y == null) {
				return 0;
			}
			if (x == null && y != null) {
				return -1;
			}
			if (x != null && y == null) {
				return 1;
			}
			return x.StartPos.CompareTo(y.StartPos);
		}
	}
}
