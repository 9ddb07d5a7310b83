/*
 * Wraps a Docling bounding box and reads its l, t, r and b edges from Python with NaN as the
 * default. It also reads the coord_origin name as a string that BaseEnumUtils.ToCoordOrigin can
 * map.
 */
using System;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    sealed class BoundingBox : CachingDependentRef
    {
        public BoundingBox(DocumentCache cache, in NewReference reference) : base(cache, in reference) { }
        public BoundingBox(DocumentCache cache, BorrowedReference reference) : base(cache, reference) { }

        // Python Attr
        public double L => GetAttr<double>("l", double.NaN);
        public double T => GetAttr<double>("t", double.NaN);
        public double R => GetAttr<double>("r", double.NaN);
        public double B => GetAttr<double>("b", double.NaN);
        public string CoordOrigin => GetAttrEnumValueStr("coord_origin", _cache.CoordOriginClass);

        // Computed
        public static double Width(double l, double r) => r - l;
        /// <summary>
        /// Abs keeps the height positive for either origin, so t=50, b=100 gives 50, and so does
        /// t=700, b=650. Width has no Abs, so r &lt; l gives a negative width.
        /// </summary>
        public static double Height(double t, double b) => Math.Abs(t - b);
    }
}
