/*
 * Color space families, with None at zero meaning no color space.
 */
namespace WebAlvetor.ABCpdf11.Objects
{
    public enum ColorSpaceType
    {
        None = 0,
        /// <summary>
        /// The values are not contiguous: no member has 2, so DeviceGray is 1 and DeviceRGB is 3.
        /// </summary>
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
        DeviceN = 12,
    }
}
