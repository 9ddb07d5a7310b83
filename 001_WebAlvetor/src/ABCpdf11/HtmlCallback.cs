namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// The delegate called during HTML rendering.
	/// </summary>
	/// <param name="stage">
	/// The stage of HTML rendering in which the delegate is called.
	/// </param>
	/// <param name="page">
	/// An object which represents some intermediate or final rendering stage.
	/// </param>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The delegate called during HTML rendering.")]
	public delegate void HtmlCallback(string stage, object page);
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
