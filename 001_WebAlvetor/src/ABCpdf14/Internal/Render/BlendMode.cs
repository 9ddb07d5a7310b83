/*
 * Blend modes numbered implicitly from Normal = 0 to Luminosity = 15, in the same order as the
 * public Operations blend mode enum.
 */
namespace WebAlvetor.ABCpdf14.Internal.Render;

internal enum BlendMode {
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
