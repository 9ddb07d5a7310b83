using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.ABCpdf12.Internal.SVG.Attributes;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
	//-------------------------------------------------------
	//

	/// <summary>
	/// This contains convenience functions used in several PDFSVG classes for parsing common svg attributes.
	/// </summary>
	internal static class SVGUtils
	{
		//---------------------------------------------------
		// Methods

		/// <summary>
		/// Parses a string of svg point coordinates in the format x1,y1 x2,y2 x3,y3 ..
		/// </summary>
		public static List<XPoint> ParsePointsList(string pointsList)
		{
		    var elementPoints = new List<XPoint>();
            // Splits on the separator characters and pairs the non-empty items as x and y; "1,2
            // 3,4" gives two points, and a trailing lone coordinate is dropped.
            string[] points = pointsList.Split(AbcText.A81.ToCharArray());
			for (int i = 0; i < points.Length; i++)
			{
				XPoint p = new XPoint();
				while (i < points.Length && points[i].Length == 0)
					i++;
				if (i == points.Length)
					return elementPoints;
			
				string x = points[i++];

				while (i < points.Length && points[i].Length == 0)
					i++;
				if (i == points.Length)
					return elementPoints;
				// The pair is joined back into one string so XPoint parses both coordinates.
				x += AbcText.A23 + points[i];
				p.String = x;
				elementPoints.Add(p);
			}
			return elementPoints;
		}

        public static double ReadOpacityValue(string str)
        {
            // A value with the percent form is divided by 100, so "50%" gives 0.5; a sign at
            // position zero is not treated as a percentage.
            int matched = str.IndexOf(AbcText.A80, StringComparison.Ordinal);
            if (matched > 0)
            {
                return ReadDouble(str.Substring(0, matched)) / 100;
            }
            return ReadDouble(str);
        }

		/// <summary>
		/// Reads a floating point number using the invariant culture to avoid localized problems.
		/// </summary>
		public static double ReadDouble(string str)
		{
			// Throws on null or malformed input; only the overload with a default handles null.
			return double.Parse(str, NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Reads a floating point number using the invariant culture to avoid localized problems.
		/// </summary>
		public static double ReadDouble(string str, double defaultVal)
		{
			if (str == null)
				return defaultVal;
			return ReadDouble(str);
		}

		/// <summary>
		/// Reads a space delimitted string into an array of doubles
		/// </summary>
		public static double[] ReadDoubleArray(string str)
		{
			string[] splices = str.Split(AbcText.A81.ToCharArray());

			int i;
			int nCount = 0;
			// Empty items from repeated separators are counted out first so the array is sized
			// exactly.
			for (int j = 0; j < splices.Length; j++)
			{
				if (splices[j].Length > 0)
					nCount++;
			}
			double[] vals = new double[nCount];

			int k = 0;
			for (i = 0; i < splices.Length; i++)
			{
				if (splices[i].Length > 0)
					vals[k++] = ReadDouble(splices[i]);
			}
			return vals;
		}

		/// <summary>
		/// Reads a space/comma separated string into an array of length objects without copies
		/// </summary>
		public static LengthAttribute[] ReadLengthArray(string str, SVGOptions options)
		{
			string[] splices = str.Split(AbcText.A81.ToCharArray());

			int i;
			int nCount = 0;
			for (int j = 0; j < splices.Length; j++)
			{
				if (splices[j] != string.Empty)
					nCount++;
			}
			int k;
			LengthAttribute[] vals = new LengthAttribute[nCount];

			k = 0;
			for (i = 0; i < splices.Length; i++)
			{
				if (splices[i] != string.Empty)
				{
					vals[k] = LengthAttribute.Parse(splices[i], options);
					k++;
				}
			}
			return vals;
		}

		public static LengthAttribute ReadLength(string str, SVGOptions options)
		{
			if (str != null)
				return LengthAttribute.Parse(str, options);
			// A missing attribute becomes a zero length rather than null.
			return new LengthAttribute(0);
		}

		public static bool FileExists(string fileName)
		{
			try
			{
                // Any failure while checking, such as a bad path, is reported as not existing.
                return System.IO.File.Exists(fileName);
			}
			catch 
			{
			}
			return false;
		}
	}
}
