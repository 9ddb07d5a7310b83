/*
 * Two sweep directions; Counterclockwise is zero, so a default value selects it.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	#pragma warning disable CS1591

	internal enum MediaSweepDirection
	{
		Counterclockwise = 0,
		Clockwise = 1
	}

}
