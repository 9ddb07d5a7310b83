using System.ComponentModel;

namespace WebAlvetor.ABCpdf10
{
	/// <summary>
	/// The request method for URL.
	/// </summary>
	[Category("Settings"), Description("The request method for URL.")]
	public enum UrlRequestMethodType
	{
		/// <summary>
		/// The GET request method.
		/// </summary>
		[Category("Settings"), Description("The GET request method.")]
		Get = 0,
		/// <summary>
		/// The POST request method.
		/// </summary>
		[Category("Settings"), Description("The POST request method.")]
		Post = 1
	}
}
