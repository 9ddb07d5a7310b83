namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// The content type of the embedded file.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The content type of the embedded file.")]
	public enum HtmlEmbedType
	{
		/// <summary>
		/// No content.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("No content.")]
		None = 0,
		/// <summary>
		/// SWF file.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("SWF file.")]
		Swf = 1,
	} // HtmlEmbedType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
