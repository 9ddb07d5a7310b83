/*
 * Holds four fixed test URL strings, one for each failure case its constant names: soft crash,
 * hard crash, throw and segfault.
 */
namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
	internal static class GeckoTester
	{
		public const string kTestSoftCrash = "abcpdf://gecko/tests/soft-crash";
		public const string kTestHardCrash = "abcpdf://gecko/tests/hard-crash";
		public const string kTestThrow = "abcpdf://gecko/tests/throw";
		public const string kTestSegFault = "abcpdf://gecko/tests/segfault";
	}
}
