/*
 * License kinds numbered 0 to 3; None is zero, so an unset field holds it.
 */
namespace WebAlvetor.ABCpdf11
{
    public enum LicenseType
    {
        None = 0,
        TimePeriod = 1,
        Standard = 2,
        Professional = 3,
    }
}
