/*
 * Adjustment flags in separate bytes (0x1, 0x100, 0x10000), so combinations stay distinct.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	[Flags]
	internal enum TextMarkupAdjustT
	{
		None = 0x00000000,
		Adobe = 0x00000001,
		Rect = 0x00000100,
		NoRotate = 0x00010000,
	}
}
