namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// Bookmark creation strategy.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Bookmark creation strategy.")]
	public enum BookmarkType
	{
		/// <summary>
		/// Use module-specific default settings.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Use module-specific default settings.")]
		DontCare = 0,
		/// <summary>
		/// Do not import any bookmarks from source documents.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Do not import any bookmarks from source documents.")]
		None = 1,
		/// <summary>
		/// Use document headings as bookmarks.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Use document headings as bookmarks.")]
		Heading = 2,
	} // BookmarkType
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
