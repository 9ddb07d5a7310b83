/*
 * License kinds, numbered 0 to 3 in declaration order; None is 0.
 */
namespace WebAlvetor.ABCpdf8
{
	public enum LicenseType
	{
#pragma warning disable 1591
		None,
		TimePeriod,
		Standard,
		Professional
#pragma warning restore 1591
	}
}
