using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The way bookmarks are handled in read operations.
	/// </summary>
	[DescriptionAttribute("Bookmark creation strategy.")]
	[CategoryAttribute("Settings")]
	public enum BookmarkType
	{
		/// <summary>
		/// Use module-specific default settings.
		/// </summary>
		[DescriptionAttribute("Use module-specific default settings.")]
		[CategoryAttribute("Settings")]
		DontCare,
		/// <summary>
		/// Do not import any bookmarks from source documents.
		/// </summary>
		[DescriptionAttribute("Do not import any bookmarks from source documents.")]
		[CategoryAttribute("Settings")]
		None,
		/// <summary>
		/// Use document headings as bookmarks.
		/// </summary>
		[DescriptionAttribute("Use document headings as bookmarks.")]
		[CategoryAttribute("Settings")]
		Heading
	}
}
