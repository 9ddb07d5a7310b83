/*
 * A curve that stores its own settable control point, so reading it at a ratio needs no start
 * point.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfMorphFullCurve<PointT, PointFT> : ISwfMorphCurve<PointT, PointFT>
        where PointT : struct
        where PointFT : struct
    {
        PointT ControlPoint { get; set; }
        PointD GetControlPoint(ushort ratio);
    }
}
