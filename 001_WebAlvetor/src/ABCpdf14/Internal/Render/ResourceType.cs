/*
 * Resource dictionary categories with fixed values 0 to 7, matching the public Operations
 * ResourceType.
 */
namespace WebAlvetor.ABCpdf14.Internal.Render;

internal enum ResourceType : int {
    ExtGState = 0,
    ColorSpace = 1,
    Pattern = 2,
    Shading = 3,
    XObject = 4,
    Font = 5,
    ProcSet = 6,
    Properties = 7
};
