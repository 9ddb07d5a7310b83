/*
 * Flags for signing and timestamping; with both set the value is 3.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	[Flags]
	internal enum SigningDelegateState
	{
		None = 0x00000000,
		Signing = 0x00000001,
		Timestamping = 0x00000002,
	}
}
