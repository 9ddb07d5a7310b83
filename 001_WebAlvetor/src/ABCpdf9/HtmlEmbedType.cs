using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The content type of an embedded file in HTML.
	/// </summary>
	[DescriptionAttribute("The content type of the embedded file.")]
	[CategoryAttribute("Settings")]
	public enum HtmlEmbedType
	{
		/// <summary>
		/// No content.
		/// </summary>
		[DescriptionAttribute("No content.")]
		[CategoryAttribute("Settings")]
		None,
		/// <summary>
		/// Embedded SWF file.
		/// </summary>
		[DescriptionAttribute("SWF file.")]
		[CategoryAttribute("Settings")]
		Swf,
	}
}
