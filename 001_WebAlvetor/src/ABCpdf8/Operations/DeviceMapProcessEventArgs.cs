using System.ComponentModel;
using System.Security;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Operations
{
	/// <summary>
	/// Represents the method that handles the event of performing an Operation on an IndirectObject.
	/// </summary>
	[DescriptionAttribute("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
    [CategoryAttribute("Settings")]
    public delegate void ProcessedObjectEventHandler(object sender, ProcessedObjectEventArgs e);

	/// <summary>
	/// Represents the method that handles the event of performing an Operation on an IndirectObject.
	/// </summary>
	[DescriptionAttribute("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
    [CategoryAttribute("Settings")]
    public delegate void ProcessingObjectEventHandler(object sender, ProcessingObjectEventArgs e);
}
