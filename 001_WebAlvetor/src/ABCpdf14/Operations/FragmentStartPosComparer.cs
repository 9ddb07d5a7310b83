/*
 * Orders text fragments by ascending StartPos, placing null fragments before any non-null one and
 * treating two nulls as equal.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Operations {
    /// <summary>Internal.</summary>
    class FragmentStartPosComparer : IComparer<TextFragment> {
/// <summary>Internal.</summary>
        public FragmentStartPosComparer() {}

        public int Compare(TextFragment x, TextFragment y) {
            if (x == null && y == null) {
                return 0;
            }
            if (x == null && y != null) {
                return -1;
            }
            if (x != null && y == null) {
                return 1;
            }
            return (x.StartPos).CompareTo(y.StartPos);
        }
    }
}
