/*
 * Bit flags passed to a signing callback and combined with OR. NoEmbeddedTimeStamp is 0x18, with
 * both NoEmbedded bits set.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	[Flags]
	internal enum SigningDelegateArgumentType
	{
		Default = 0x00000000,
		CallbackWantsHashedDigest = 0x00000001,
		CallbackWantsTimeStampDigest = 0x00000002,
		CallbackProvidesTimeStampToken = 0x00000004,
		NoEmbeddedTimeStampUrl = 0x00000008,
		NoEmbeddedTimeStampCustom = 0x00000010,
		RsaPss = 0x00000020,
		NoEmbeddedTimeStamp = NoEmbeddedTimeStampUrl | NoEmbeddedTimeStampCustom,
	}
}
