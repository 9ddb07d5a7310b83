namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// EncryptionMethodType Enumeration.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("EncryptionMethodType Enumeration.")]
	public enum CryptMethodType
	{
		/// <summary>
		/// (Not supported.)
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("(Not supported.)")]
		None = 0,
		/// <summary>
		/// No encryption.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("No encryption.")]
		Identity = 1,
		/// <summary>
		/// Uses the RC4 algorithm.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Uses the RC4 algorithm.")]
		V2 = 2,
		/// <summary>
		/// Uses the 128-bit AES algorithm.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Uses the 128-bit AES algorithm.")]
		AESV2 = 3,
		/// <summary>
		/// Uses the 256-bit AES algorithm.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Uses the 256-bit AES algorithm.")]
		AESV3 = 4,
	} // CryptMethodType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
