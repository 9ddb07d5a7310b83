/*
 * Comparer that sorts text fragments by ascending StartPos, placing null fragments before all
 * non-null ones and treating two nulls as equal.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Operations {
    /// <summary>
    /// Orders text fragments by start position, nulls first.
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
