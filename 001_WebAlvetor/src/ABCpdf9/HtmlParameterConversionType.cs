using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The conversion used for the values of HTML parameters.
	/// </summary>
	[DescriptionAttribute("The conversion used for the values of HTML parameters.")]
	[CategoryAttribute("Settings")]
	public enum HtmlParameterConversionType
	{
		/// <summary>
		/// No conversion.
		/// </summary>
		[DescriptionAttribute("No conversion.")]
		[CategoryAttribute("Settings")]
		None,
		/// <summary>
		/// The value of the parameter is set to the text content of the file pointed to by the value as a URL.
		/// </summary>
		[DescriptionAttribute("Sets the value to the text content of the file pointed to by the value as a URL.")]
		[CategoryAttribute("Settings")]
		UrlToTextFileContent
	}
}
