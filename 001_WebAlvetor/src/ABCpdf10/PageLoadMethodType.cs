using System.ComponentModel;

namespace WebAlvetor.ABCpdf10
{
    /// <summary>
    /// The method for loading URI/HTML.
    /// </summary>
    [Category("Settings"), Description("The method for loading URI/HTML.")]
    public enum PageLoadMethodType
    {
        /// <summary>
        /// Uses the default method.
        /// </summary>
        [Category("Settings"), Description("Uses the default method.")]
        Default = 0,
        /// <summary>
        /// Uses Moniker and treats input as HTML.
        /// </summary>
		[Category("Settings"), Description("Uses Moniker and treats input as HTML.")]
		MonikerForHtml = 1,
        /// <summary>
        /// Uses the Navigate method of WebBrowser.
        /// </summary>
		[Category("Settings"), Description("Uses the Navigate method of WebBrowser.")]
		WebBrowserNavigate = 2
	}
}
