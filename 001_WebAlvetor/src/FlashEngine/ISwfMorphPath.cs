/*
 * A path made of a two-fill, one-line style, start and end points (raw or evaluated at a ratio as
 * PointD), and a List of edges of the given edge type.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
    interface ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
        where FillStyleT : class
        where LineStyleT : class
        where EdgeT : class
        where PointT : struct
    {
        SwfStyle<FillStyleT, LineStyleT> Style { get; }
        PointT StartPoint { get; }
        PointT EndPoint { get; }
        PointD GetStartPoint(ushort ratio);
        PointD GetEndPoint(ushort ratio);
        List<EdgeT> Edges { get; }
    }
}
