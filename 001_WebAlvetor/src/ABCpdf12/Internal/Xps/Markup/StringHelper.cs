/*
 * Converts between numbers, points, rectangles and the strings used in XPS markup, always with the
 * invariant culture so the decimal separator is never a comma. Numbers get at most six decimals,
 * lists are space-separated and point or rect parts are comma-separated. It also replaces
 * characters that XML cannot hold.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Xml;
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal static class StringHelper
	{
		public static NumberFormatInfo FormatInfo
		{ get { return NumberFormatInfo.InvariantInfo; } }

		#region Methods...

		public static string MakeString(int i)
		{
			return i.ToString(FormatInfo);
		}

		public static string MakeString(double d)
		{
			// NaN and infinity have no markup form, so they are written as 0.
			if (double.IsNaN(d) || double.IsInfinity(d))
				d = 0.0;
			return MakeString(d, FormatInfo);
		}

		/// <summary>
		/// Writes up to six decimals with no trailing zeros: 2.0 gives "2" and 1.23456789 gives
		/// "1.234568".
		/// </summary>
		public static string MakeString(double d, NumberFormatInfo info)
		{ return d.ToString("0.######", info); }

		/// <summary>
		/// Round-trips the value through its string form so it matches what would be written, e.g.
		/// 1.23456789 becomes 1.234568.
		/// </summary>
		public static double Round(double d)
		{
			NumberFormatInfo info = FormatInfo;
			double.TryParse(MakeString(d, info), NumberStyles.Float, info, out d);
			return d;
		}

		public static string MakeString(Point p)
		{ return MakeString(p.X) + "," + MakeString(p.Y); }

		public static string MakeString(IEnumerable<Point> points)
		{
			string s = string.Empty;
			foreach (Point p in points)
				s += MakeString(p) + " ";
			return s.Trim();
		}

		public static string MakeString(Rect r)
		{ return MakeString(r.TopLeft) + "," + MakeString(r.Width) + "," + MakeString(r.Height); }

		public static string MakeString(bool b)
		{
			return b.ToString(FormatInfo).ToLowerInvariant();
		}

		public static string MakeString(IEnumerable<int> ints)
		{
			string s = string.Empty;
			foreach (int i in ints)
				s += MakeString(i) + " ";
			return s.Trim();
		}

		public static string MakeString(IEnumerable<double> doubles)
		{
			string s = string.Empty;
			foreach (double d in doubles)
				s += MakeString(d) + " ";
			return s.Trim();
		}

		public static Point MakePoint(string s)
		{
			string[] stringParts = s.Split(',');
			if (stringParts.Length != 2)
				throw new ArgumentException("Invalid Point!");
			NumberFormatInfo info = FormatInfo;
			return new Point(Convert.ToDouble(stringParts[0], info), Convert.ToDouble(stringParts[1], info));
		}

		public static List<Point> MakePoints(string s)
		{
			if (s == null || s.Length == 0)
				throw new ArgumentException("Missing Points!");
			List<Point> points = new List<Point>();
			// Split() with no arguments breaks on whitespace, so a double space yields an empty
			// part that MakePoint rejects.
			foreach (string point in s.Split())
				points.Add(MakePoint(point));
			return points;
		}

		public static Rect MakeRect(string s)
		{
			if (s == null || s.Length == 0)
				throw new ArgumentException("Invalid Rect!");
			string[] stringParts = s.Split(',');
			if (stringParts.Length != 4)
				throw new ArgumentException("Invalid Rect!");
			NumberFormatInfo info = FormatInfo;
			return new Rect(Convert.ToDouble(stringParts[0], info), Convert.ToDouble(stringParts[1], info), Convert.ToDouble(stringParts[2], info), Convert.ToDouble(stringParts[3], info));
		}

		public static string ReplaceInvalidXmlChars(string value)
		{
			char[] invalids = null;
			int copyed = 0, startIndex = 0;
			for (int i = 0; i < value.Length; ++i)
			{
				char ch = value[i];
				if (!XmlConvert.IsXmlChar(ch))
				{
					bool surrogate = char.IsSurrogatePair(value, i);
					if (!surrogate || !XmlConvert.IsXmlSurrogatePair(value[i + 1], ch))
					{
						if (invalids == null)
							invalids = value.ToCharArray();
						if (copyed > 0 && i > startIndex)
							Array.Copy(invalids, startIndex, invalids, startIndex - copyed, i - startIndex);
						invalids[i - copyed] = '\uFFFD';
						startIndex = i + 1;
						if (surrogate)
							copyed++;
					}
					else
						++i;
				}
			}
			if (invalids == null)
				return value;
			if (copyed > 0 && invalids.Length > startIndex)
				Array.Copy(invalids, startIndex, invalids, startIndex - copyed, invalids.Length - startIndex);
			return new string(invalids, 0, invalids.Length - copyed);
		}
		#endregion
	}
}
