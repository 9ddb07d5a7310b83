using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The extent of structural information to retain.
	/// </summary>
	[DescriptionAttribute("Content items to process.")]
	[CategoryAttribute("Settings")]
	public enum ContentItemType
	{
		/// <summary>
		/// Use module-specific default settings.
		/// </summary>
		[DescriptionAttribute("Use module-specific default settings.")]
		[CategoryAttribute("Settings")]
		Default,
		/// <summary>
		/// Import only main content.
		/// </summary>
		[DescriptionAttribute("Import only main content.")]
		[CategoryAttribute("Settings")]
		Content,
		/// <summary>
		/// Import main content and mark-up.
		/// </summary>
		[DescriptionAttribute("Import main content and mark-up.")]
		[CategoryAttribute("Settings")]
		WithMarkup
	}
}
