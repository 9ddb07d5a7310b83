/*
 * Holds one path of a shape outline: a fill and line style, a start point, and a list of straight
 * and curved edges. It implements the morph path and edge interfaces for a shape that does not
 * change. Every getter taking a ushort argument ignores it and returns the fixed point converted
 * to PointD, so the same interface serves static paths.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfPath : ISwfMorphPath<SwfFillStyle, SwfLineStyle, SwfPath.Edge, PointI>
    {
        public SwfStyle<SwfFillStyle, SwfLineStyle> Style;

        public PointI StartPoint;

        /// <summary>
        /// Edges in drawing order; EndPoint needs at least one.
        /// </summary>
        public List<Edge> Edges;

        public SwfPath()
        {
        }

        /// <summary>
        /// End point of the last edge; an empty Edges list makes the List indexer throw for index
        /// -1.
        /// </summary>
        public PointI EndPoint
        {
            get
            {
                return Edges[Edges.Count - 1].EndPoint;
            }
        }

        SwfStyle<SwfFillStyle, SwfLineStyle> ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, PointI>.Style
        {
            get
            {
                return this.Style;
            }
        }

        PointI ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, PointI>.StartPoint
        {
            get
            {
                return this.StartPoint;
            }
        }

        /// <summary>
        /// The ushort argument is ignored because this path has a single set of points.
        /// </summary>
        PointD ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, PointI>.GetStartPoint(ushort a)
        {
            return (PointD)this.StartPoint;
        }

        PointD ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, PointI>.GetEndPoint(ushort a)
        {
            return (PointD)this.EndPoint;
        }

        List<Edge> ISwfMorphPath<SwfFillStyle, SwfLineStyle, Edge, PointI>.Edges
        {
            get
            {
                return this.Edges;
            }
        }

        /// <summary>
        /// Base edge that stores only its end point; where it starts is not kept on the edge.
        /// </summary>
        public abstract class Edge : ISwfMorphEdge<PointI>
        {
            public PointI EndPoint;

            public abstract bool Straight { get; }

            protected Edge()
            {
            }

            PointI ISwfMorphEdge<PointI>.EndPoint
            {
                get
                {
                    return this.EndPoint;
                }
                set
                {
                    this.EndPoint = value;
                }
            }

            PointD ISwfMorphEdge<PointI>.GetEndPoint(ushort a)
            {
                return (PointD)this.EndPoint;
            }
        }

        /// <summary>
        /// Curved edge with one control point in addition to its end point.
        /// </summary>
        public sealed class Curve : Edge, ISwfMorphFullCurve<PointI, PointI>
        {
            public PointI ControlPoint;

            public Curve()
            {
            }

            public override bool Straight
            {
                get
                {
                    return false;
                }
            }

            PointI ISwfMorphFullCurve<PointI, PointI>.ControlPoint
            {
                get
                {
                    return this.ControlPoint;
                }
                set
                {
                    this.ControlPoint = value;
                }
            }

            PointD ISwfMorphFullCurve<PointI, PointI>.GetControlPoint(ushort a)
            {
                return (PointD)this.ControlPoint;
            }

            /// <summary>
            /// Both curve overloads ignore their arguments and return the stored control point.
            /// </summary>
            PointI ISwfMorphCurve<PointI, PointI>.GetControlPoint(PointI a)
            {
                return this.ControlPoint;
            }

            PointD ISwfMorphCurve<PointI, PointI>.GetControlPoint(ushort a, PointI b)
            {
                return (PointD)this.ControlPoint;
            }
        }

        /// <summary>
        /// Straight edge with no data beyond its end point.
        /// </summary>
        public sealed class Line : Edge
        {
            public Line()
            {
            }

            public override bool Straight
            {
                get
                {
                    return true;
                }
            }
        }
    }
}
