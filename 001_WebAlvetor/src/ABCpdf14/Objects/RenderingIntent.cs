namespace WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// Types of rendering intents.
/// </summary>
public enum RenderingIntent {
    /// <summary>
    /// Perceptual intent
    /// </summary>
    Perceptual = 0,
    /// <summary>
    /// Relative colorimetric intent
    /// </summary>
    RelativeColorimetric = 0x1,
    /// <summary>
    /// Saturation intent
    /// </summary>
    Saturation = 0x2,
    /// <summary>
    /// Absolute colorimetric intent
    /// </summary>
    AbsoluteColorimetric = 0x3
};
