/*
 * Bit flags that can be combined; Tiff | Wmp gives 12, and None sets neither.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal {

	#pragma warning disable CS1591

	[Flags]
	internal enum OptionalImageFormats
	{
		None = 0,
		Tiff = 4,
		Wmp = 8,
	}
}
