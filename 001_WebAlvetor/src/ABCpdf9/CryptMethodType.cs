using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The type of cryptfilter.
	/// </summary>
	[DescriptionAttribute("EncryptionMethodType Enumeration.")]
	[CategoryAttribute("Settings")]
	public enum CryptMethodType
	{
		/// <summary>
		/// (Not supported.) There is no cryptfilter.
		/// </summary>
		[DescriptionAttribute("(Not supported.)")]
		[CategoryAttribute("Settings")]
		None = 0,
		/// <summary>
		/// No encryption.
		/// </summary>
		[DescriptionAttribute("No encryption.")]
		[CategoryAttribute("Settings")]
		Identity = 1,
		/// <summary>
		/// Uses the RC4 algorithm.
		/// </summary>
		[DescriptionAttribute("Uses the RC4 algorithm.")]
		[CategoryAttribute("Settings")]
		V2 = 2,
		/// <summary>
		/// Uses the 128-bit AES algorithm.
		/// </summary>
		[DescriptionAttribute("Uses the 128-bit AES algorithm.")]
		[CategoryAttribute("Settings")]
		AESV2 = 3,
		/// <summary>
		/// Uses the 256-bit AES algorithm.
		/// </summary>
		[DescriptionAttribute("Uses the 256-bit AES algorithm.")]
		[CategoryAttribute("Settings")]
		AESV3 = 4
	}
}
