/*
 * Splits a string on spaces into exactly four invariant-culture doubles. It returns null for any
 * other count or for bad or overflowing numbers.
 */
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf12.Internal {
	internal static class ConversionUtils {
		private static readonly char[] _space = new char[] { ' ' };
		public static double[] RectToDoubles(string r) {
			// With a limit of 5, any extra token makes a fifth element. For example, "1 2 3 4 5"
			// yields five parts and returns null.
			var intVals = r.Split(_space, 5, StringSplitOptions.RemoveEmptyEntries);
			if (intVals.Length != 4)
				return null;

			double[] ds = new double[4];
			try {
				for (int i = 0; i < 4; ++i) {
					ds[i] = double.Parse(intVals[i], NumberFormatInfo.InvariantInfo);
				}
			} catch (Exception e) {
				if (e is FormatException || e is OverflowException)
					return null;

				throw;
			}
			return ds;
		}
	}
}
