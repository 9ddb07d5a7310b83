/*
 * Numbered getters, each returning the digits of its own name as a string, so a caller asking by
 * number receives that number as text.
 */
namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	/// <summary>
	/// Stand-in for the SVG reader's hidden string table (unit and colour names, messages). The table is not
	/// part of the source: each getter returns its key as a placeholder, never the text.
	/// </summary>
	internal static class CSBAid
	{
		/// <summary>
		/// A string literal is interned, so repeated calls return the same instance. For example,
		/// Get31029() returns "31029", never null or empty.
		/// </summary>
		internal static string Get31029() { return "31029"; }
		internal static string Get31044() { return "31044"; }
		internal static string Get31047() { return "31047"; }
		internal static string Get31048() { return "31048"; }
		internal static string Get31050() { return "31050"; }
		internal static string Get31057() { return "31057"; }
		internal static string Get31059() { return "31059"; }
		internal static string Get31060() { return "31060"; }
		internal static string Get31061() { return "31061"; }
		internal static string Get31062() { return "31062"; }
		internal static string Get31063() { return "31063"; }
		internal static string Get31064() { return "31064"; }
		internal static string Get31065() { return "31065"; }
		internal static string Get31066() { return "31066"; }
		internal static string Get31067() { return "31067"; }
		internal static string Get31068() { return "31068"; }
		internal static string Get31070() { return "31070"; }
		internal static string Get31071() { return "31071"; }
		internal static string Get31073() { return "31073"; }
		internal static string Get31074() { return "31074"; }
		internal static string Get31075() { return "31075"; }
		internal static string Get31076() { return "31076"; }
		internal static string Get31078() { return "31078"; }
		/// <summary>
		/// The numbers skip values (31078 is followed by 31082), so only the listed keys have
		/// getters, and asking for another key needs a new method.
		/// </summary>
		internal static string Get31082() { return "31082"; }
		internal static string Get31083() { return "31083"; }
		internal static string Get31084() { return "31084"; }
		internal static string Get31085() { return "31085"; }
		internal static string Get31086() { return "31086"; }
		internal static string Get31087() { return "31087"; }
		internal static string Get31088() { return "31088"; }
		internal static string Get31090() { return "31090"; }
		internal static string Get31092() { return "31092"; }
		internal static string Get31093() { return "31093"; }
		internal static string Get31097() { return "31097"; }
		internal static string Get31098() { return "31098"; }
		internal static string Get31099() { return "31099"; }
		internal static string Get31101() { return "31101"; }
		internal static string Get31102() { return "31102"; }
		internal static string Get31103() { return "31103"; }
		/// <summary>
		/// Each getter takes no argument and reads no state, so calls can be made in any order.
		/// </summary>
		internal static string Get31107() { return "31107"; }
	}
}
