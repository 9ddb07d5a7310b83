namespace WebAlvetor.ABCpdf11
{
// ------------------------------------------------------------------------
	/// <summary>
	/// The delegate called during HTML rendering.
	/// </summary>
	/// <param name="doc">
	/// The document being rendered.
	/// </param>
	/// <param name="info">
	/// An object containing details of the embedding object to be added or replaced.
	/// </param>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The delegate called during HTML rendering.")]
	public delegate void HtmlEmbedCallback(Doc doc, HtmlEmbedInfo info);
	
// ------------------------------------------------------------------------
} // WebAlvetor.ABCpdf11
