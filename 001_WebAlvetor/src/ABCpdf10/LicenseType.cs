/*
 * Names four license levels, with None as the zero default.
 */
namespace WebAlvetor.ABCpdf10
{
    public enum LicenseType
    {
        None,
        TimePeriod,
        Standard,
        Professional
    }
}
