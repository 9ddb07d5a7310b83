using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The supported HTML engines.
	/// </summary>
	[DescriptionAttribute("The engine to use for HTML parsing and layout.")]
	[CategoryAttribute("Settings")]
	public enum EngineType
	{
		/// <summary>
		/// Rendering engine used in Microsoft Internet Explorer.
		/// </summary>
		[DescriptionAttribute("Rendering engine used in Microsoft Internet Explorer.")]
		[CategoryAttribute("Settings")]
		MSHtml = 0, 
		/// <summary>
		/// Rendering engine used in Mozilla Firefox.
		/// </summary>
		[DescriptionAttribute("Rendering engine used in Mozilla Firefox.")]
		[CategoryAttribute("Settings")]
		Gecko = 1
	}
}
