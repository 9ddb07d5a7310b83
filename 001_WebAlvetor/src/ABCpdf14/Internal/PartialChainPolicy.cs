/*
 * Three policy choices; Error is zero, so a default value selects it.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	#pragma warning disable CS1591

	internal enum PartialChainPolicy
	{
		Error = 0,
		Skip = 1,
		Use = 2
	}
}
