/*
 * Holds two sets of string constants: DocInfo for the web page import and Strings for the host
 * program's options. None of this code runs. Each constant is copied into its uses at compile
 * time, and because they are const strings they can also serve as case labels and attribute
 * arguments.
 */
namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	/// <summary>
	/// Hidden texts of the web page import (messages and prefixes). Their texts are not part of this code
	/// base, so each holds a placeholder: its own name.
	/// </summary>
	internal static class DocInfo
	{
		/// <summary>
		/// The Bits constants run from Bits1 to Bits55 with no gap and no repeat. Each has a value
		/// of its own, so code that compares them by value cannot take one for another.
		/// </summary>
		public const string Bits1 = "Bits1";
		public const string Bits2 = "Bits2";
		public const string Bits3 = "Bits3";
		public const string Bits4 = "Bits4";
		public const string Bits5 = "Bits5";
		public const string Bits6 = "Bits6";
		public const string Bits7 = "Bits7";
		public const string Bits8 = "Bits8";
		public const string Bits9 = "Bits9";
		public const string Bits10 = "Bits10";
		public const string Bits11 = "Bits11";
		public const string Bits12 = "Bits12";
		public const string Bits13 = "Bits13";
		public const string Bits14 = "Bits14";
		public const string Bits15 = "Bits15";
		public const string Bits16 = "Bits16";
		public const string Bits17 = "Bits17";
		public const string Bits18 = "Bits18";
		public const string Bits19 = "Bits19";
		public const string Bits20 = "Bits20";
		public const string Bits21 = "Bits21";
		public const string Bits22 = "Bits22";
		public const string Bits23 = "Bits23";
		public const string Bits24 = "Bits24";
		public const string Bits25 = "Bits25";
		public const string Bits26 = "Bits26";
		public const string Bits27 = "Bits27";
		public const string Bits28 = "Bits28";
		public const string Bits29 = "Bits29";
		public const string Bits30 = "Bits30";
		public const string Bits31 = "Bits31";
		public const string Bits32 = "Bits32";
		public const string Bits33 = "Bits33";
		public const string Bits34 = "Bits34";
		public const string Bits35 = "Bits35";
		public const string Bits36 = "Bits36";
		public const string Bits37 = "Bits37";
		public const string Bits38 = "Bits38";
		public const string Bits39 = "Bits39";
		public const string Bits40 = "Bits40";
		public const string Bits41 = "Bits41";
		public const string Bits42 = "Bits42";
		public const string Bits43 = "Bits43";
		public const string Bits44 = "Bits44";
		public const string Bits45 = "Bits45";
		public const string Bits46 = "Bits46";
		public const string Bits47 = "Bits47";
		public const string Bits48 = "Bits48";
		public const string Bits49 = "Bits49";
		public const string Bits50 = "Bits50";
		public const string Bits51 = "Bits51";
		public const string Bits52 = "Bits52";
		public const string Bits53 = "Bits53";
		public const string Bits54 = "Bits54";
		/// <summary>
		/// Bits55 closes the run. A new constant would take the next number, Bits56, to keep the
		/// run unbroken.
		/// </summary>
		public const string Bits55 = "Bits55";
	}

	/// <summary>Options of the ABCChrome host program. Their texts are not part of this code base, so each holds a placeholder: its own name.</summary>
	internal static class Strings
	{
		/// <summary>
		/// ChromeOptionPrefix and the thirteen option names after it are listed in alphabetical
		/// order. Each value differs from every other, so no two options share a name.
		/// </summary>
		public const string ChromeOptionPrefix = "ChromeOptionPrefix";
		public const string FireShieldRules = "FireShieldRules";
		public const string LogFile = "LogFile";
		public const string LogLevel = "LogLevel";
		public const string MaxNumProcesses = "MaxNumProcesses";
		public const string MessageFile = "MessageFile";
		/// <summary>
		/// NoGPU through NoWebkit share the No prefix and sit together in the alphabetical run.
		/// </summary>
		public const string NoGPU = "NoGPU";
		public const string NoProxy = "NoProxy";
		public const string NoSandbox = "NoSandbox";
		public const string NoWatchdog = "NoWatchdog";
		public const string NoWebkit = "NoWebkit";
		public const string Parent = "Parent";
		public const string RootCacheDir = "RootCacheDir";
		public const string SingleThread = "SingleThread";
	}
}
