using System.ComponentModel;
/*
 * 
 * PDF Editing Software
 *
 * Purpose:
 * Standard Delegates defined in the .NET component library
 * 
 */


namespace WebAlvetor.ABCpdf11.Operations
{
	#region Delegates
	/// <summary>
	/// Represents the method that handles the event of performing an Operation on an IndirectObject.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "Represents the method that handles the event of performing an Operation on an IndirectObject." )]
	public delegate void ProcessedObjectEventHandler( object sender, ProcessedObjectEventArgs e );
	/// <summary>
	/// Represents the method that handles the event of performing an Operation on an IndirectObject.
	/// </summary>
    [Category ( "Settings" )]
    [Description ( "Represents the method that handles the event of performing an Operation on an IndirectObject." )]
    public delegate void ProcessingObjectEventHandler( object sender, ProcessingObjectEventArgs e );
	#endregion //Delegates
}
