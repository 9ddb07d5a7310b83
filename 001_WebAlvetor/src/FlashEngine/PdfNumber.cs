/*
 * Wraps a double as PDF data, which becomes a NumAtom, or text through the static formatter.
 */
using System;
using System.Globalization;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.FlashEngine {

	sealed class PdfNumber : PdfData {
		double m_value;

		public PdfNumber(double number) {
			m_value = number;
		}

		public override Atom ToAtom() {
			return new NumAtom(m_value);
		}

		public override string ToString() {
			return ToString(m_value);
		}

		public double Value { get { return m_value; } }

		/// <summary>
		/// NaN and infinities print as 0. Values within 0.0000005 of their truncated integer print
		/// as that integer, so 2.0000003 gives 2. Other values use invariant formatting with up to
		/// six decimals, then lose trailing zeros and a bare separator, so 3.9999997 rounds to 4
		/// and 1.25 stays 1.25.
		/// </summary>
		public static string ToString(double v) {
			if (double.IsNaN(v) || double.IsInfinity(v))
				return "0";

			NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
			double integer = Math.Truncate(v);
			if (v - integer < 0.0000005 && v - integer > -0.0000005)
				return integer.ToString("0", format);

			string separator = format.NumberDecimalSeparator;
			string str = v.ToString("0.######", format);
			if (str.Contains(separator))
				str = str.TrimEnd('0');
			return !str.EndsWith(separator, StringComparison.Ordinal) ? str : str.Substring(0, str.Length - separator.Length);
		}
	}

}
