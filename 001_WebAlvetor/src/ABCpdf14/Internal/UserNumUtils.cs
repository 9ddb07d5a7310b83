/*
 * Formats numbers with the invariant culture, so the output never depends on the current culture.
 * Doubles use one of three format strings: one when |d| is at least 100, one when it is below 1,
 * and one in between.
 */
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class UserNumUtils
	{
		public static string MakeString(int i)
		{
			return i.ToString(NumberFormatInfo.InvariantInfo);
		}
		
		public static string MakeString(uint i)
		{
			return i.ToString(NumberFormatInfo.InvariantInfo);
		}
		
		public static string MakeString(double d)
		{
			return d.ToString(d >= 100.0 || d <= -100.0 ? am.bkj(1513030838) : ((double) Math.Abs(d) < 1.0 ? am.bkj(1512592387) : am.bkj(1512592438)), (IFormatProvider) NumberFormatInfo.InvariantInfo);
		}
	}
}
