namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// types of text rendering
/// </summary>
public enum TextRenderingMode {
    /// <summary>
    /// Values 0 to 7; 4 and up add clipping to modes 0 to 3.
    /// </summary>
    Fill = 0,
    Stroke = 1,
    FillAndStroke = 2,
    Invisible = 3,
    FillAndClip = 4,
    StrokeAndClip = 5,
    FillStrokeAndClip = 6,
    Clip = 7
};
