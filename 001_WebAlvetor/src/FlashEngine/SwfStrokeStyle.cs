/*
 * A line style that always reports itself as a stroke and carries stroke flags, a miter limit and
 * an optional fill style. It exposes these through ISwfStrokeStyle, which returns the miter limit
 * as a float.
 */
namespace WebAlvetor.FlashEngine;

internal sealed class SwfStrokeStyle : SwfLineStyle, ISwfStrokeStyle
{
    public SwfStrokeFlags StrokeFlags;
    public UFixed16 MiterLimit;
    public SwfFillStyle? FillStyle;
    public override bool IsStroke
    {
        get { return true; }
    }
    SwfStrokeFlags ISwfStrokeStyle.StrokeFlags
    {
        get { return StrokeFlags; }
    }
    float ISwfStrokeStyle.MiterLimit
    {
        get { return MiterLimit.Float; }
    }
    ISwfFillStyle? ISwfStrokeStyle.FillStyle
    {
        get { return FillStyle; }
    }
}
