/*
 * Outcome codes for worker operations, as consecutive ints starting with OK at 0.
 */
namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
	internal enum GeckoResult : int
	{
		OK,
		Fail,
		Retiring,

		PageLoadFailed,
		TimedOut,
		Crashed,
		InitFailed,
		RenderFailed,
		RenderTerminated
	}
}
