namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Types of line joins.
/// </summary>
public enum LineJoin {
    /// <summary>
    /// Values 0 to 2 in this order.
    /// </summary>
    Miter,
    Round,
    Bevel
};
