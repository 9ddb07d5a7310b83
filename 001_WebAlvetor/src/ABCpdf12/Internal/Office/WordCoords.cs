/*
 * Converts point values into the integer units Word uses: EMUs (12700 per point), twips (20) and
 * half points (2), with Math.Round's default to-even rounding, so ToTwips(0.125) gives 2.
 */
using System;
namespace WebAlvetor.ABCpdf12.Internal.Office {
internal sealed class WordCoords {
	public const int PDF2EMU = 12700;
	public readonly double PDF_HEIGHT = 792.0;
	public WordCoords() {
	}
	public WordCoords(double height) {
		PDF_HEIGHT = height;
	}
	public static double SmallEpsilon {
		get { return 0.025; }
	}
	public static bool TooSmall(double value) {
		double val = Math.Abs(value);
		return val <= 0.025;
	}
	public static long ToEMUs(double value) {
		return (long) Math.Round(value * 12700.0);
		}
	/// <summary>
	/// The U variants clamp negatives to zero before the cast.
	/// </summary>
	public static ulong ToTwipsU(double value) {
		return (ulong) Math.Max(0, Math.Round(value * 20.0));
	}
	public static long ToTwips(double value) {
		return (long) Math.Round(value * 20.0);
		}
	public static ulong ToHalfPtrU(double value) {
		return (ulong) Math.Max(0, Math.Round(value * 2.0));
	}
	public static long ToHalfPts(double value) {
		return (long) Math.Round(value * 2.0);
	}
}
}
