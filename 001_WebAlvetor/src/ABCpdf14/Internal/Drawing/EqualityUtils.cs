/*
 * Compares two arrays, or two lists, of value types element by element. Two nulls count as equal,
 * a single null as unequal, and differing lengths as unequal.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    internal static class EqualityUtils
    {
        public static bool ArraysEqual<T>(T[] a1, T[] a2) where T : struct
        {
            if (a1 == null && a2 == null)
                return true;
            if (a1 == null || a2 == null)
                return false;
            if (a1.Length != a2.Length)
                return false;
            for (int idx = 0; idx < a1.Length; idx++)
            {
                // Elements are compared with Equals in index order, stopping at the first
                // mismatch. For example, [1,2,3] and [1,5,3] return false at index 1.
                if (!a1[idx].Equals(a2[idx]))
                    return false;
            }
            return true;
        }

        public static bool ListsEqual<T>(IList<T> a1, IList<T> a2) where T : struct
        {
            if (a1 == null && a2 == null)
                return true;
            if (a1 == null || a2 == null)
                return false;
            if (a1.Count != a2.Count)
                return false;
            for (int idx = 0; idx < a1.Count; idx++)
            {
                if (!a1[idx].Equals(a2[idx]))
                    return false;
            }
            return true;
        }
    }
}
