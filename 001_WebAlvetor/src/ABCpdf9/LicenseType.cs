/*
 * Lists the license kinds, from None (0) up to Professional (3).
 */
namespace WebAlvetor.ABCpdf9
{
	public enum LicenseType
	{
		None,
		TimePeriod,
		Standard,
		Professional
	}
}
