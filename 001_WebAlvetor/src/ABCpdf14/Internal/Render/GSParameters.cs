/*
 * Bit set naming groups of graphics-state parameters.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.Render;

[Flags]
enum GSParameters: int {
    None = 0x0,
    Transform = 0x1,
    /// <summary>
    /// Color shares bit 0x1 with Transform, so a test for one also matches the other.
    /// </summary>
    Color = 0x1, //Alias
    Line = 0x2,
    Dash = 0x4,
    RenderingIntent = 0x8,
    Font = 0x10,
    TextTransform = 0x20,
    StrokeAdjustment = 0x40,
    BlendMode = 0x80,
    Transparency = 0x100,
    TextKnockout = 0x200,
    DeviceDependent = 0x400,
    /// <summary>
    /// GSAll 0x7DE sets bits 0x2 through 0x400 except 0x20, leaving out Transform/Color,
    /// TextTransform and GlyphMetrics, while All 0xFFF sets all twelve bits.
    /// </summary>
    GSAll = 0x7DE,
    GlyphMetrics = 0x800,
    All = 0xFFF
}
