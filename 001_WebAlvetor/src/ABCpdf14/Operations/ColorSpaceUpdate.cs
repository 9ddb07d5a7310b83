/*
 * Chooses whether an update changes the color components, the color space, or both.
 */
namespace WebAlvetor.ABCpdf14.Operations;

internal enum ColorSpaceUpdate
{
    Components,
    Space,
    ComponentsAndSpace,
};
