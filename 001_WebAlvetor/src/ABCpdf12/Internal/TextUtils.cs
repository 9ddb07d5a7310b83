/*
 * Formats numbers, colours, points and sizes as strings, and parses doubles, always with the
 * invariant culture, so the output does not depend on the machine locale.
 */
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf12.Internal {
	internal static class TextUtils {
		//doubles
		//
		public static double ParseDouble(string mText) { return Double.Parse(mText,NumberFormatInfo.InvariantInfo); }
		//
		public static string MakeString(int   mValue) { return mValue.ToString(NumberFormatInfo.InvariantInfo); }
		public static string MakeString(uint  mValue) { return mValue.ToString(NumberFormatInfo.InvariantInfo); }
		/// <summary>
		/// At most five decimals, with trailing zeros dropped: 2.0 gives "2", 1.50 gives "1.5", and
		/// 0.1234567 gives "0.12346".
		/// </summary>
		public static string MakeString(double mValue) { return mValue.ToString("0.#####",NumberFormatInfo.InvariantInfo); }
		/// <summary>
		/// Each channel is two-digit hex, so values below 16 get a leading zero. R=5, G=255, B=0 gives
		/// "05FF00".
		/// </summary>
		public static string MakeString(FlashEngine.Argb mValue) { return MakeStringHex(mValue.R).PadLeft(2,'0')+MakeStringHex(mValue.G).PadLeft(2,'0')+MakeStringHex(mValue.B).PadLeft(2,'0'); }
		/// <summary>
		/// X and Y are joined by one space, so (1.5, 2) gives "1.5 2". SizeD below works the same
		/// way with Width and Height.
		/// </summary>
		public static string MakeString(FlashEngine.PointD mValue) { return MakeString(mValue.X)+" "+MakeString(mValue.Y); }
		public static string MakeString(FlashEngine.SizeD mValue) { return MakeString(mValue.Width)+" "+MakeString(mValue.Height); }
		//
		public static string MakeStringHex(int  mValue) { return mValue.ToString("X",NumberFormatInfo.InvariantInfo); }
		/// <summary>
		/// Uppercase hex with no padding: 10 gives "A" and 255 gives "FF".
		/// </summary>
		public static string MakeStringHex(byte mValue) { return mValue.ToString("X",NumberFormatInfo.InvariantInfo); }
	}
}
