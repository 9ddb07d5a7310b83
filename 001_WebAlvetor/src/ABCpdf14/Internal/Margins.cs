/*
 * Holds four edge distances, set singly or all together, and reports through AreZero whether every
 * side counts as zero.
 */
#pragma warning disable CS1591

using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Internal {
internal class Margins {
	public double Left;
	public double Right;
	public double Top;
	public double Bottom;

	public Margins() {
	}

	public Margins( double left, double right, double top, double bottom ) {
		Left = left;
		Right = right;
		Top = top;
		Bottom = bottom;
	}

	/// <summary>
	/// A single side that PDFLimits.IsZero rejects makes this false.
	/// </summary>
	public bool AreZero => PDFLimits.IsZero( Left ) && PDFLimits.IsZero( Right ) && PDFLimits.IsZero( Top ) && PDFLimits.IsZero( Bottom );
}
}
