/*
 * Bit set of SVG attributes that can be inherited, with one bit per attribute from bit 0 to bit
 * 25, so all twenty-six fit in an int with bits to spare.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.SVG {

    [Flags]
    internal enum InheritableAttributes
    {
        None = 0,
        Rotate = 1 << 0,
        Color = 1 << 1,
        SolidColor = 1 << 2,
        SolidOpacity = 1 << 3,
        Fill = 1 << 4,
        FillOpacity = 1 << 5,
        FillRule = 1 << 6,
        Stroke = 1 << 7,
        StrokeWidth = 1 << 8,
        StrokeOpacity = 1 << 9,
        StrokeLineCap = 1 << 10,
        StrokeLineJoin = 1 << 11,
        StrokeMiterLimit = 1 << 12,
        StrokeDashArray = 1 << 13,
        StrokeDashOffset = 1 << 14,
        /// <summary>
        /// Gradient and stop attributes start at bit 15, and font and text attributes start at bit
        /// 20.
        /// </summary>
        GradientTransform = 1 << 15,
        GradientUnits = 1 << 16,
        Offset = 1 << 17,
        StopColor = 1 << 18,
        StopOpacity = 1 << 19,
        FontFamily = 1 << 20,
        FontSize = 1 << 21,
        FontWeight = 1 << 22,
        FontStyle = 1 << 23,
        TextAnchor = 1 << 24,
        TextDecoration = 1 << 25
    }
}
