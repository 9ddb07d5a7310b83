namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// Content items to process.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Content items to process.")]
	public enum ContentItemType
	{
		/// <summary>
		/// Use module-specific default settings.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Use module-specific default settings.")]
		Default = 0,
		/// <summary>
		/// Import only main content.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Import only main content.")]
		Content = 1,
		/// <summary>
		/// Import main content and mark-up.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Import main content and mark-up.")]
		WithMarkup = 2,
	} // ContentItemType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
