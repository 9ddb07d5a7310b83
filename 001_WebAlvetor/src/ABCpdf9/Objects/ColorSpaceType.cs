/*
 * Names PDF colour space kinds; numbering skips 2, so DeviceRGB is 3 and DeviceCMYK is 4.
 */
namespace WebAlvetor.ABCpdf9.Objects
{
	public enum ColorSpaceType
	{
		None,
		DeviceGray,
		DeviceRGB=3,
		DeviceCMYK,
		CalGray,
		CalRGB,
		ICCBased,
		Lab,
		Indexed,
		Pattern,
		Separation,
		DeviceN,
	}
}
