namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Types of line caps.
/// </summary>
public enum LineCap {
    /// <summary>
    /// Values 0 to 2 in this order.
    /// </summary>
    Butt,
    Round,
    Square
};
