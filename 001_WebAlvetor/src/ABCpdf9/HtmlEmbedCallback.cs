using System.ComponentModel;
using WebAlvetor.ABCpdf9;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The delegate called during HTML rendering.
	/// </summary>
	[DescriptionAttribute("The delegate called during HTML rendering.")]
	[CategoryAttribute("Settings")]
	public delegate void HtmlEmbedCallback(Doc doc, HtmlEmbedInfo info);
}
