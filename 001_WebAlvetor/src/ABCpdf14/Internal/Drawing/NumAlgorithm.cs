/*
 * Folds hash codes into a running int: multiply by 23, add the new code and the top four bits;
 * sequences fold element by element.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	internal static class NumAlgorithm {
		public static void CombineHash(ref int v0, int v1) {
			v0 = v0*23+v1+(int)((uint)v0>>28);
		}

		public static void CombineHash<T>(ref int v0, IEnumerable<T> ie) {
			if(ie!=null) {
				foreach(var v in ie) {
					CombineHash(ref v0, v.GetHashCode());
				}
			}
		}
	}
}
