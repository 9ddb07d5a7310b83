namespace WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// Indicates the type of text markup to add to an Annotation.
/// </summary>
public enum TextMarkupType {
    /// <summary>
    /// Values count from 0 in this order.
    /// </summary>
    Underline,
    Highlight,
    StrikeOut,
    Squiggly
};
