/*
 * Public color space kinds; None is 0 and the rest run 1, then 3 through 12, with no member at 2.
 */
namespace WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// Types of color space.
/// </summary>
public enum ColorSpaceType {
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
