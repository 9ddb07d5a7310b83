namespace WebAlvetor.ABCpdf9
{
	using System.ComponentModel;

	/// <summary>
	/// The method of loading URI/HTML data.
	/// </summary>
	[Category("Settings"), 
	Description("The method for loading URI/HTML.")]
	public enum PageLoadMethodType
	{
		/// <summary>
		/// The default method. The moniker is used in some of read operations. The Navigate method of the web browser control is used in the others.
		/// </summary>
		[Category("Settings"), 
		Description("Uses the default method.")]
		Default,

		/// <summary>
		/// Uses the moniker on html mode
		/// </summary>
		[Category("Settings"), 
		Description("Uses Moniker and treats input as HTML.")]
		MonikerForHtml,

		/// <summary>
		/// Uses the navigating method of the web browser control
		/// </summary>
		[Category("Settings"), 
		Description("Uses the Navigate method of WebBrowser.")]
		WebBrowserNavigate
	}
}
