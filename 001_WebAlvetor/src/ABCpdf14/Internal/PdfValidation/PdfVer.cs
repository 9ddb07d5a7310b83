/*
 * Holds a PDF version as major, minor and an optional Adobe extension level, and orders versions
 * by major first, then minor, then extension level. An extension level of DefExtLevel means there
 * is none; it sorts below any non-negative level and is left out of ToString's text.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	[StructLayout(LayoutKind.Auto)]
	internal struct PdfVer
	{
		/// <summary>
		/// Marks "no extension level". At -1 it compares lower than every real level, so 1.7 is
		/// less than 1.7 with level 3.
		/// </summary>
		public const int DefExtLevel = -1;
		public int MajorVersion;
		public int MinorVersion;
		public int AdbeExtLevel;
		public PdfVer(int majorVer, int minorVer, int adbeExtLevel = PdfVer.DefExtLevel)
		{
			MajorVersion = majorVer;
			MinorVersion = minorVer;
			AdbeExtLevel = adbeExtLevel;
		}

		/// <summary>
		/// Packs the version into one number, e.g. 1.7 gives 17 and 2.0 gives 20. This round-trips
		/// only while MinorVersion stays within 0 to 9.
		/// </summary>
		public int MergedVersion
		{
			get
			{
				return MajorVersion * 10 + MinorVersion;
			}
			set
			{
				// Splits by tens, so 17 yields major 1 and minor 7. AdbeExtLevel keeps its value.
				MajorVersion = value / 10;
				MinorVersion = value % 10;
			}
		}

		public static bool operator <(PdfVer v0, PdfVer v1)
		{
			if (v0.MajorVersion != v1.MajorVersion)
			{
				return v0.MajorVersion < v1.MajorVersion;
			}
			if (v0.MinorVersion != v1.MinorVersion)
			{
				return v0.MinorVersion < v1.MinorVersion;
			}

			return v0.AdbeExtLevel != v1.AdbeExtLevel && v0.AdbeExtLevel < v1.AdbeExtLevel;
		}

		public static bool operator >(PdfVer v0, PdfVer v1)
		{
			if (v0.MajorVersion != v1.MajorVersion)
			{
				return v0.MajorVersion > v1.MajorVersion;
			}
			if (v0.MinorVersion != v1.MinorVersion)
			{
				return v0.MinorVersion > v1.MinorVersion;
			}

			return v0.AdbeExtLevel != v1.AdbeExtLevel && v0.AdbeExtLevel > v1.AdbeExtLevel;
		}

		public static bool operator <=(PdfVer v0, PdfVer v1)
		{
			if (v0.MajorVersion != v1.MajorVersion)
			{
				return v0.MajorVersion < v1.MajorVersion;
			}
			if (v0.MinorVersion != v1.MinorVersion)
			{
				return v0.MinorVersion < v1.MinorVersion;
			}

			// When major and minor are equal, this is true if the extension levels match or the
			// left one is lower, so equal versions satisfy both <= and >=.
			return v0.AdbeExtLevel == v1.AdbeExtLevel || v0.AdbeExtLevel < v1.AdbeExtLevel;
		}

		public static bool operator >=(PdfVer v0, PdfVer v1)
		{
			if (v0.MajorVersion != v1.MajorVersion)
			{
				return v0.MajorVersion > v1.MajorVersion;
			}
			if (v0.MinorVersion != v1.MinorVersion)
			{
				return v0.MinorVersion > v1.MinorVersion;
			}

			return v0.AdbeExtLevel == v1.AdbeExtLevel || v0.AdbeExtLevel > v1.AdbeExtLevel;
		}

		public string ToString(bool name)
		{
			// Without an extension level this gives e.g. "PDF-1.7", or "1.7" when name is false.
			// Otherwise it appends " Adobe Extension Level n".
			return (AdbeExtLevel == PdfVer.DefExtLevel) ? string.Format(PdfValidator.NumberFormat, "{0}{1}.{2}", new object[] { name ? "PDF-" : string.Empty, MajorVersion, MinorVersion }) : string.Format(PdfValidator.NumberFormat, "{0}{1}.{2} Adobe Extension Level {3}", new object[] { name ? "PDF-" : string.Empty, MajorVersion, MinorVersion, AdbeExtLevel });
		}
	}
}
