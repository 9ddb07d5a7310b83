/*
 * Import flags; setting both UseRectAsBBox and DoNotCompressFormXObject gives 3.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	[Flags]
	internal enum SwfImportOptions
	{
		None = 0x00000000,
		UseRectAsBBox = 0x00000001,
		DoNotCompressFormXObject = 0x00000002,
	}
}
