namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// The conversion used for the values of HTML parameters.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The conversion used for the values of HTML parameters.")]
	public enum HtmlParameterConversionType
	{
		/// <summary>
		/// No conversion.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("No conversion.")]
		None = 0,
		/// <summary>
		/// Sets the value to the text content of the file pointed to by the value as a URL.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Sets the value to the text content of the file pointed to by the value as a URL.")]
		UrlToTextFileContent = 1,
	} // HtmlParameterConversionType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
