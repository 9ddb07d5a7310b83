/*
 * A curved morph edge whose control point is computed from a start point, either raw or at a
 * ratio.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfMorphCurve<PointT, PointFT> : ISwfMorphEdge<PointT>
        where PointT : struct
        where PointFT : struct
    {
        PointFT GetControlPoint(PointT startPoint);
        PointD GetControlPoint(ushort ratio, PointT startPoint);
    }
}
