/*
 * Bit flags that can be combined; for example, Transparent | Lossless gives 3.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal {

	#pragma warning disable CS1591

	[Flags]
	internal enum MediaImageInputFlags
	{
		None = 0,
		Transparent = 1,
		Lossless = 2,
	}

}
