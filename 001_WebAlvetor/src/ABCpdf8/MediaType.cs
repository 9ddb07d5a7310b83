/*
 * CSS media type for HTML layout, as used by the Gecko Media option; Print is 0, the default
 * value.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf9;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// The type of media.
	/// </summary>
	[DescriptionAttribute("The CSS media type to use.")]
	[CategoryAttribute("Settings")]
	public enum MediaType
	{
		[CategoryAttribute("Settings")]
		Print = 0, 
		[CategoryAttribute("Settings")]
		Screen = 1
	}
}
