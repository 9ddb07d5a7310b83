using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The way content is scaled to fit into a rectangle. 
	/// </summary>
	[DescriptionAttribute("Content scale mode.")]
	[CategoryAttribute("Settings")]
	public enum ContentScaleMode
	{
		/// <summary>
		/// Make the content the biggest and completely within the area while keeping the aspect ratio.
		/// </summary>
		[DescriptionAttribute("Make the content the biggest and completely within the area while keeping the aspect ratio.")]
		[CategoryAttribute("Settings")]
		ShowAll = 0,
		/// <summary>
		/// Make the content the smallest and covering the entire area while keeping the aspect ratio.
		/// </summary>
		[DescriptionAttribute("Make the content the smallest and covering the entire area while keeping the aspect ratio.")]
		[CategoryAttribute("Settings")]
		NoBorder = 1,
		/// <summary>
		/// Scale the content possibly with distortion to fit the entire area.
		/// </summary>
		[DescriptionAttribute("Scale the content possibly with distortion to fit the entire area.")]
		[CategoryAttribute("Settings")]
		ExactFit = 2,
		/// <summary>
		/// No scaling.
		/// </summary>
		[DescriptionAttribute("No scaling.")]
		[CategoryAttribute("Settings")]
		NoScale = 3
	}
}
