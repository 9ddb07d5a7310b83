/*
 * Declares, for four triangle-set shader classes, private string constants s0, s1, … whose values
 * equal their own names. As partial declarations they merge with the rest of each class, where
 * these names are in scope. Being private, each class's set is separate, so the same name in two
 * classes never clashes. Being const, every use is replaced by its value at compile time.
 */
namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	// Stand-in for the shaders' hidden source strings (s0, s1, ...), which are not part of the source: each
	// field holds its own name as a placeholder, never the text.

	partial class TriangleSetShader_Color
	{
		/// <summary>
		/// TriangleSetShader_Color runs from s0 to s16 without gaps.
		/// </summary>
		private const string s0 = "s0";
		private const string s1 = "s1";
		private const string s2 = "s2";
		private const string s3 = "s3";
		private const string s4 = "s4";
		private const string s5 = "s5";
		private const string s6 = "s6";
		private const string s7 = "s7";
		private const string s8 = "s8";
		private const string s9 = "s9";
		private const string s10 = "s10";
		private const string s11 = "s11";
		private const string s12 = "s12";
		private const string s13 = "s13";
		private const string s14 = "s14";
		private const string s15 = "s15";
		private const string s16 = "s16";
	}

	partial class TriangleSetShader_Color_Light
	{
		/// <summary>
		/// Names run from s0 to s69 but skip s12 and s41. Declaring either of those elsewhere in
		/// this class would not clash, while declaring any name listed here a second time fails to
		/// compile.
		/// </summary>
		private const string s0 = "s0";
		private const string s1 = "s1";
		private const string s2 = "s2";
		private const string s3 = "s3";
		private const string s4 = "s4";
		private const string s5 = "s5";
		private const string s6 = "s6";
		private const string s7 = "s7";
		private const string s8 = "s8";
		private const string s9 = "s9";
		private const string s10 = "s10";
		private const string s11 = "s11";
		private const string s13 = "s13";
		private const string s14 = "s14";
		private const string s15 = "s15";
		private const string s16 = "s16";
		private const string s17 = "s17";
		private const string s18 = "s18";
		private const string s19 = "s19";
		private const string s20 = "s20";
		private const string s21 = "s21";
		private const string s22 = "s22";
		private const string s23 = "s23";
		private const string s24 = "s24";
		private const string s25 = "s25";
		private const string s26 = "s26";
		private const string s27 = "s27";
		private const string s28 = "s28";
		private const string s29 = "s29";
		private const string s30 = "s30";
		private const string s31 = "s31";
		private const string s32 = "s32";
		private const string s33 = "s33";
		private const string s34 = "s34";
		private const string s35 = "s35";
		private const string s36 = "s36";
		private const string s37 = "s37";
		private const string s38 = "s38";
		private const string s39 = "s39";
		private const string s40 = "s40";
		private const string s42 = "s42";
		private const string s43 = "s43";
		private const string s44 = "s44";
		private const string s45 = "s45";
		private const string s46 = "s46";
		private const string s47 = "s47";
		private const string s48 = "s48";
		private const string s49 = "s49";
		private const string s50 = "s50";
		private const string s51 = "s51";
		private const string s52 = "s52";
		private const string s53 = "s53";
		private const string s54 = "s54";
		private const string s55 = "s55";
		private const string s56 = "s56";
		private const string s57 = "s57";
		private const string s58 = "s58";
		private const string s59 = "s59";
		private const string s60 = "s60";
		private const string s61 = "s61";
		private const string s62 = "s62";
		private const string s63 = "s63";
		private const string s64 = "s64";
		private const string s65 = "s65";
		private const string s66 = "s66";
		private const string s67 = "s67";
		private const string s68 = "s68";
		private const string s69 = "s69";
	}

	partial class TriangleSetShader_Test
	{
		/// <summary>
		/// This set skips s3, s4, s9, s12 and s16, and ends at s17.
		/// </summary>
		private const string s0 = "s0";
		private const string s1 = "s1";
		private const string s2 = "s2";
		private const string s5 = "s5";
		private const string s6 = "s6";
		private const string s7 = "s7";
		private const string s8 = "s8";
		private const string s10 = "s10";
		private const string s11 = "s11";
		private const string s13 = "s13";
		private const string s14 = "s14";
		private const string s15 = "s15";
		private const string s17 = "s17";
	}

	partial class TriangleSetShader_Texture
	{
		/// <summary>
		/// TriangleSetShader_Texture runs from s0 to s19 without gaps.
		/// </summary>
		private const string s0 = "s0";
		private const string s1 = "s1";
		private const string s2 = "s2";
		private const string s3 = "s3";
		private const string s4 = "s4";
		private const string s5 = "s5";
		private const string s6 = "s6";
		private const string s7 = "s7";
		private const string s8 = "s8";
		private const string s9 = "s9";
		private const string s10 = "s10";
		private const string s11 = "s11";
		private const string s12 = "s12";
		private const string s13 = "s13";
		private const string s14 = "s14";
		private const string s15 = "s15";
		private const string s16 = "s16";
		private const string s17 = "s17";
		private const string s18 = "s18";
		private const string s19 = "s19";
	}
}
