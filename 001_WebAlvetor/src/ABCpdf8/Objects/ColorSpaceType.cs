/*
 * Color space kinds: None is 0 and DeviceGray 1, no member has 2, and DeviceRGB at 3 runs on to
 * DeviceN at 12.
 */
namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// Color space.
	/// </summary>
	public enum ColorSpaceType
	{
#pragma warning disable 1591
		None,
		DeviceGray,
		DeviceRGB = 3,
		DeviceCMYK,
		CalGray,
		CalRGB,
		ICCBased,
		Lab,
		Indexed,
		Pattern,
		Separation,
		DeviceN
#pragma warning restore 1591
	}
}
