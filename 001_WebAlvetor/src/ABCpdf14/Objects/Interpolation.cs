namespace WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// Image interpolation type
/// </summary>
public enum Interpolation {
    /// <summary>
    /// Automagically chosen Interpolation for Images; treated as Cubic for Layout.
    /// </summary>
    Auto = 0,
    /// <summary>
    /// Nearest-neighbor interpolation.
    /// </summary>
    NearestNeighbor = 0x1,
    /// <summary>
    /// Linear image interpolation.
    /// </summary>
    Linear = 0x2,
    /// <summary>
    /// Bicubic image interpolation.
    /// </summary>
    Cubic = 0x4,
    /// <summary>
    /// Weighted average filter image interpolation.
    /// </summary>
    Super = 0x8,
    /// <summary>
    /// Lanczos image interpolation.
    /// </summary>
    Lanczos = 0x10
}
