using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Operations
{
    /// <summary>
    /// Represents the method that handles the event of performing an Operation on an IndirectObject.
    /// </summary>
    [Category("Settings"), Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
    public delegate void ProcessedObjectEventHandler(Object sender, ProcessedObjectEventArgs e);
    /// <summary>
    /// Represents the method that handles the event of performing an Operation on an IndirectObject.
    /// </summary>
    [Category("Settings"), Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
    public delegate void ProcessingObjectEventHandler(Object sender, ProcessingObjectEventArgs e);
}
