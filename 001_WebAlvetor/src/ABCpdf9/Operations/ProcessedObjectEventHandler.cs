using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// Represents the method that handles the event of performing an Operation on an IndirectObject.
	/// </summary>
	[Category("Settings"),
	Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
	public delegate void ProcessedObjectEventHandler(object sender,ProcessedObjectEventArgs e);
}
