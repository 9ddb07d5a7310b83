/*
 * Public blend modes numbered implicitly from Normal = 0, in the same order as the internal Render
 * blend modes, so the two line up by value.
 */
namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Types of blend modes.
/// </summary>
public enum BlendMode {
    Normal,
    Multiply,
    Screen,
    Overlay,
    Darken,
    Lighten,
    ColorDodge,
    ColorBurn,
    HardLight,
    SoftLight,
    Difference,
    Exclusion,
    Hue,
    Saturation,
    Color,
    Luminosity
};
