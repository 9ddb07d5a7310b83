/*
 * SVG length units from Empty = 1 to Percentage = 8; no member is 0, so a default value matches
 * none of them.
 */
namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes
{
    internal enum SvgUnitType : int
    {
        Empty = 1,
        Pixel = 2,
        Point = 3,
        Pica = 4,
        Inch = 5,
        Mm = 6,
        Cm = 7,
        Percentage = 8
    }
}
