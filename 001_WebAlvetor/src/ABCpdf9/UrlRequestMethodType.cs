using System.Drawing.Imaging;
using System.ComponentModel;
using System.Security;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The request method for Url.
	/// </summary>
	[Category("Settings"), 
	Description("The request method for URL.")]
	public enum UrlRequestMethodType
	{
		/// <summary>
		/// The GET request method.
		/// </summary>
		[Category("Settings"), 
		Description("The GET request method.")]
		Get,

		/// <summary>
		/// The POST request method.
		/// </summary>
		[Category("Settings"), 
		Description("The POST request method.")]
		Post
	}
}
