using WebAlvetor.FlashEngine;
namespace WebAlvetor.ABCpdf14.Internal {
	internal static class TextUtils {
		/// <summary>
		/// The charset a fetched page is read with when neither its headers nor a meta tag name one
		/// (ISO-8859-1, the HTTP/1.1 default for text).
		/// </summary>
		public static readonly System.Text.Encoding DefaultEncoding = System.Text.Encoding.Latin1;
		/// <summary>
		/// Appends s from start to its end.
		/// </summary>
		public static void AppendSubstring(System.Text.StringBuilder sb, string s, int start) {
			sb.Append(s, start, s.Length - start);
		}
		/// <summary>
		/// Always parses with a '.' decimal point, whatever the thread culture, so text written by
		/// MakeString reads back the same.
		/// </summary>
		public static double ParseDouble(string s) {
			return double.Parse(s, System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		public static string MakeString(int i) {
			return i.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		public static string MakeString(uint i) {
			return i.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		/// <summary>
		/// Up to eleven decimals with trailing zeros dropped and no exponent, so 1.5 gives "1.5"
		/// and 2.0 gives "2".
		/// </summary>
		public static string MakeString(double d) {
			return d.ToString("0.###########", System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		/// <summary>
		/// Six hex digits in R, G, B order; alpha is left out, so R=255, G=0, B=16 gives "FF0010".
		/// </summary>
		public static string MakeString(Argb c) {
			return TextUtils.MakeStringHex(c.R) + TextUtils.MakeStringHex(c.G) + TextUtils.MakeStringHex(c.B);
		}
		public static string MakeString(PointD pt) {
			return TextUtils.MakeString(pt.X) + " " + TextUtils.MakeString(pt.Y);
		}
		public static string MakeString(SizeD size) {
			return TextUtils.MakeString(size.Width) + " " + TextUtils.MakeString(size.Height);
		}
		public static string MakeStringHex(int i) {
			return i.ToString("X2", System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		public static string MakeStringHex(byte b) {
			return b.ToString("X2", System.Globalization.NumberFormatInfo.InvariantInfo);
		}
	}
}
