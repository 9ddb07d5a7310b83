/*
 * Delegate that takes no arguments and returns an NColorPipe.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

internal delegate NColorPipe GetCmykToRgbPipeMethod();
