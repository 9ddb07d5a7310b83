/*
 * Splits text rendering into fill, stroke and clip bits, so combined modes are formed by OR.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.Render;

[Flags]
internal enum TextRenderingMode {
    None = 0,
    Fill = 1 << 0,
    Stroke = 1 << 1,
    Clip = 1 << 2
};
