/*
 * Delegate that receives a stage name and the page, passed as a plain object.
 */
using System.ComponentModel;

namespace WebAlvetor.ABCpdf5;

[Category("Settings")]
[Description("The delegate called during HTML rendering.")]
public delegate void HtmlCallback(string stage, object page);
