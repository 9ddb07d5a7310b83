/*
 * Turns a Docling coordinate-origin name into the CoordOrigin enum. Matching is exact and
 * case-sensitive, so any other string, including null or "topleft", gives CoordOrigin.Other.
 */
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    static class BaseEnumUtils
    {
        public const string CoordOrigin_TopLeft = "TOPLEFT";
        public const string CoordOrigin_BottomLeft = "BOTTOMLEFT";

        public static CoordOrigin ToCoordOrigin(string name)
        {
            return name switch
            {
                CoordOrigin_TopLeft => CoordOrigin.TopLeft,
                CoordOrigin_BottomLeft => CoordOrigin.BottomLeft,
                _ => CoordOrigin.Other
            };
        }
    }
}
