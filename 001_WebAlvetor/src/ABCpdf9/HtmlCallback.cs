using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The callback function used during rendering to receive progress updates about the HTML procedures.
	/// </summary>
	/// <param name="stage">The stage being reported.</param>
	/// <param name="page">The IHtmlPage the event applies to.</param>
	[DescriptionAttribute("The delegate called during HTML rendering.")]
	[CategoryAttribute("Settings")]
	public delegate void HtmlCallback(string stage, object page);
}
