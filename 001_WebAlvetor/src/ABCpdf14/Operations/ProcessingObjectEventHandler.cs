using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Represents the method that handles the event of performing an Operation on an IndirectObject.
/// </summary>
/// <param name="sender">The source of the event.</param>
/// <param name="e">A <see cref="ProcessingObjectEventArgs"/> that contains the event data.</param>
[Category("Settings")]
[Description("Represents the method that handles the event of performing an Operation on an IndirectObject.")]
public delegate void ProcessingObjectEventHandler(Object sender, ProcessingObjectEventArgs e);
