namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Types of resources.
/// </summary>
public enum ResourceType {
    /// <summary>
    /// Same values as the internal Render ResourceType.
    /// </summary>
    ExtGState = 0,
    ColorSpace = 1,
    Pattern = 2,
    Shading = 3,
    XObject = 4,
    Font = 5,
    ProcSet = 6,
    Properties = 7
};
