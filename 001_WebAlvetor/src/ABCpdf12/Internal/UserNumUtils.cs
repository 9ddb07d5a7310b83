/*
 * Formats numbers as strings using invariant culture.
 */
using System.Globalization;

namespace WebAlvetor.ABCpdf12.Internal {
	internal static class UserNumUtils {
		public static string MakeString(int val) {
			return val.ToString(NumberFormatInfo.InvariantInfo);
		}

		public static string MakeString(uint val) {
			return val.ToString(NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Picks a format by magnitude: 250 or -100 uses the first, 0.5 the second, and 42 or 1 the
		/// third.
		/// </summary>
		public static string MakeString(double val) {
			return val.ToString(val >= 100 || val <= -100 ? ae.amy(-1438739524) : val < 1 && val > -1 ? ae.amy(-1438739569) : ae.amy(-1438739558), NumberFormatInfo.InvariantInfo);
		}
	}
}
