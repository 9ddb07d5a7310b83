/*
 * Destination kinds named as in PDF syntax; no member has the value 2.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    public enum DestinationType
    {
        None = 0,
        XYZ = 1,
        Fit = 3,
        FitH = 4,
        FitV = 5,
        FitR = 6,
        FitB = 7,
        FitBH = 8,
        FitBV = 9,
    }
}
