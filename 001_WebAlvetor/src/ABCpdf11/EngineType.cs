namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// The HTML engine to use.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The engine to use for HTML parsing and layout.")]
	public enum EngineType
	{
		/// <summary>
		/// Rendering engine used in Microsoft Internet Explorer.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Rendering engine used in Microsoft Internet Explorer.")]
		MSHtml = 0,
		/// <summary>
		/// Rendering engine used in Mozilla Firefox.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Rendering engine used in Mozilla Firefox.")]
		Gecko = 1,
		/// <summary>
		/// Rendering engine used in Google Chrome version 65.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Rendering engine used in Google Chrome version 65.")]
		Chrome = 2,
	} // EngineType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
