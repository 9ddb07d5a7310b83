using System.ComponentModel;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// The request method for URL.
	/// </summary>
	[DescriptionAttribute("The request method for URL.")]
	[CategoryAttribute("Settings")]
	public enum UrlRequestMethodType
	{
		/// <summary>
		/// The GET request method.
		/// </summary>
		[DescriptionAttribute("The GET request method.")]
		[CategoryAttribute("Settings")]
		Get = 0,
		/// <summary>
		/// The POST request method.
		/// </summary>
		[DescriptionAttribute("The POST request method.")]
		[CategoryAttribute("Settings")]
		Post = 1
	}
}
