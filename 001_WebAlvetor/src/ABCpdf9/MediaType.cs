using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// MediaType Enumeration, i.e.
	/// Printing or Screen
	/// </summary>
	[Category("Settings"), 
	Description("The CSS media type to use.")]
	public enum MediaType
	{
		/// <summary>
		/// Print comes first and so has the value 0, which makes it the default value.
		/// </summary>
		[Category("Settings")]
		Print,
		[Category("Settings")]
		Screen
	}
}
