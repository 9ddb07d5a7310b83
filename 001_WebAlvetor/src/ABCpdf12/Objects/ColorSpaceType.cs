/*
 * Names color space kinds with fixed integer codes, from None at 0 to DeviceN at 12.
 */
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Objects {
  public enum ColorSpaceType {
    None = 0,

    DeviceGray = 1,

    /// <summary>
    /// Code 2 has no member.
    /// </summary>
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
