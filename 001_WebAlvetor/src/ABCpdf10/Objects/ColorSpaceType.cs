/*
 * Lists the PDF color space families, with None as zero; the value 2 is left unassigned.
 */
namespace WebAlvetor.ABCpdf10.Objects
{
    public enum ColorSpaceType
    {
        None = 0,
        DeviceGray = 1,
        DeviceRGB = 3,
        DeviceCMYK = 4,
        CalGray = 5,
        CalRGB = 6,
        ICCBased = 7,
        Lab = 8,
        Indexed = 9,
        Pattern = 10,
        Separation = 11,
        DeviceN = 12
    };
}
