/*
 * Orders text fragments for sorting: null fragments come before any non-null fragment, two nulls
 * count as equal, and otherwise fragments are ordered by ascending StartPos.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Text;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// Orders text fragments by their start position.
	/// </summary>
	internal class FragmentStartPosComparer : IComparer<TextFragment> {
		public FragmentStartPosComparer() {
		}

		public int Compare(TextFragment x, TextFragment y) {
			if (x == null && y == null) return 0;
			if (x == null && y != null) return -1;
			if (x != null && y == null) return 1;
			return x.StartPos.CompareTo(y.StartPos);
		}
	}
}
