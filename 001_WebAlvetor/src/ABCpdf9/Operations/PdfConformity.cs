using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// A flag to specify conformity that should be achieved when an input file is processed.
	/// </summary>
	[Category("Settings"), 
	Description("The PDF conformity.")]
	[Flags]
	public enum PdfConformity
	{
		/// <summary>
		/// No conformity.
		/// </summary>
		[Category("Settings"), 
		Description("No conformity.")]
		None = 0,

		/// <summary>
		/// Remove JavaScript actions.
		/// </summary>
		[Category("Settings"), 
		Description("Removes JavaScript actions.")]
		NoJavaScriptAction = 0x01,
	}
}
