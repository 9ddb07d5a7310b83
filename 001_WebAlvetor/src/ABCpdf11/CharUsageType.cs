using System;

namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// CharUsageType Enumeration.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("CharUsageType Enumeration.")]
	[Flags]
	public enum CharUsageType
	{
		/// <summary>
		/// Uses the default characters.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Uses the default characters.")]
		Default = 0,
		/// <summary>
		/// Uses symbol character codes between 0xf000 and 0xf0ff in addition to those between 0 and 255.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Uses symbol character codes between 0xf000 and 0xf0ff in addition to those between 0 and 255.")]
		SymbolUnicode = 1,
	} // CharUsageType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
