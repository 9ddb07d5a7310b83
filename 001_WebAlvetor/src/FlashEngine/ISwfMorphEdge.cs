/*
 * An edge with a settable end point, an end point evaluated at a ratio, and a straightness flag.
 */
namespace WebAlvetor.FlashEngine
{
    interface ISwfMorphEdge<PointT>
        where PointT : struct
    {
        PointT EndPoint { get; set; }
        PointD GetEndPoint(ushort ratio);
        bool Straight { get; }
    }
}
