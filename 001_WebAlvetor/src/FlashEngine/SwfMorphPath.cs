/*
 * Path of a morph shape in which the start point and every edge end point are RatioPoint pairs,
 * resolved for a ratio through Interpolate. Edges are straight lines, curves with both control
 * points stored, or mixed edges (CurveLine, LineCurve). In a mixed edge only one state's control
 * point is stored, and the other is made from the edge's start and end points.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfMorphPath : ISwfMorphPath<SwfMorphFillStyle, SwfMorphLineStyle, SwfMorphPath.Edge, RatioPoint>
	{
		/// <summary>
		/// Taken from the last edge, so the path must have at least one edge.
		/// </summary>
		public RatioPoint EndPoint => this.Edges[this.Edges.Count - 1].EndPoint;

		SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> ISwfMorphPath<SwfMorphFillStyle, SwfMorphLineStyle, SwfMorphPath.Edge, RatioPoint>.Style => this.Style;

		RatioPoint ISwfMorphPath<SwfMorphFillStyle, SwfMorphLineStyle, SwfMorphPath.Edge, RatioPoint>.StartPoint => this.StartPoint;

		public PointD GetStartPoint(ushort ratio)
		{
			return this.StartPoint.Interpolate(ratio);
		}

		public PointD GetEndPoint(ushort ratio)
		{
			return this.Edges[this.Edges.Count - 1].EndPoint.Interpolate(ratio);
		}

		List<SwfMorphPath.Edge> ISwfMorphPath<SwfMorphFillStyle, SwfMorphLineStyle, SwfMorphPath.Edge, RatioPoint>.Edges => this.Edges;

		public SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> Style;

		public RatioPoint StartPoint;

		public List<SwfMorphPath.Edge> Edges;

		public sealed class Curve : SwfMorphPath.Edge, ISwfMorphFullCurve<RatioPoint, RatioPointD>, ISwfMorphCurve<RatioPoint, RatioPointD>, ISwfMorphEdge<RatioPoint>
		{
			public Curve() { }

			public override bool Straight => false;

			RatioPoint ISwfMorphFullCurve<RatioPoint, RatioPointD>.ControlPoint { get { return this.ControlPoint; } set { this.ControlPoint = value; } }

			PointD ISwfMorphFullCurve<RatioPoint, RatioPointD>.GetControlPoint(ushort ratio)
			{
				return this.ControlPoint.Interpolate(ratio);
			}

			/// <summary>
			/// The start point is unused because both control points are stored.
			/// </summary>
			RatioPointD ISwfMorphCurve<RatioPoint, RatioPointD>.GetControlPoint(RatioPoint startPoint)
			{
				return (RatioPointD)this.ControlPoint;
			}

			public PointD GetControlPoint(ushort ratio, RatioPoint startPoint)
			{
				return this.ControlPoint.Interpolate(ratio);
			}

			public RatioPoint ControlPoint;
		}

		public sealed class CurveLine : SwfMorphPath.Edge, ISwfMorphCurve<RatioPoint, RatioPointD>, ISwfMorphEdge<RatioPoint>
		{
			public CurveLine() { }

			public override bool Straight => false;

			/// <summary>
			/// The Value0 control point is stored. The Value1 one is the midpoint of the Value1
			/// start and end points, which makes that quadratic curve a straight line; start (0,0)
			/// and end (10,4) give (5,2).
			/// </summary>
			public RatioPointD GetControlPoint(RatioPoint startPoint)
			{
				return new RatioPointD((PointD)this.ControlPoint0, new PointD(((double)startPoint.Value1.X + (double)this.EndPoint.Value1.X) / 2.0, ((double)startPoint.Value1.Y + (double)this.EndPoint.Value1.Y) / 2.0));
			}

			/// <summary>
			/// Interpolates by ratio between the stored Value0 control point and that Value1
			/// midpoint.
			/// </summary>
			public PointD GetControlPoint(ushort ratio, RatioPoint startPoint)
			{
				return new PointD(RatioMath.Interpolate(ratio, (double)this.ControlPoint0.X, ((double)startPoint.Value1.X + (double)this.EndPoint.Value1.X) / 2.0), RatioMath.Interpolate(ratio, (double)this.ControlPoint0.Y, ((double)startPoint.Value1.Y + (double)this.EndPoint.Value1.Y) / 2.0));
			}

			public PointI ControlPoint0;
		}

		public abstract class Edge : ISwfMorphEdge<RatioPoint>
		{
			protected Edge() { }

			RatioPoint ISwfMorphEdge<RatioPoint>.EndPoint { get { return this.EndPoint; } set { this.EndPoint = value; } }

			public PointD GetEndPoint(ushort ratio)
			{
				return this.EndPoint.Interpolate(ratio);
			}

			public abstract bool Straight { get; }

			/// <summary>
			/// Edges store only end points; the control-point methods of curved edges take the
			/// edge's start point as a parameter.
			/// </summary>
			public RatioPoint EndPoint;
		}

		public sealed class Line : SwfMorphPath.Edge
		{
			public Line() { }

			public override bool Straight => true;
		}

		public sealed class LineCurve : SwfMorphPath.Edge, ISwfMorphCurve<RatioPoint, RatioPointD>, ISwfMorphEdge<RatioPoint>
		{
			public LineCurve() { }

			public override bool Straight => false;

			/// <summary>
			/// Mirror of CurveLine: the Value0 control point is the midpoint of the Value0 start
			/// and end points, and the Value1 one is stored in ControlPoint1.
			/// </summary>
			public RatioPointD GetControlPoint(RatioPoint startPoint)
			{
				return new RatioPointD(new PointD(((double)startPoint.Value0.X + (double)this.EndPoint.Value0.X) / 2.0, ((double)startPoint.Value0.Y + (double)this.EndPoint.Value0.Y) / 2.0), (PointD)this.ControlPoint1);
			}

			public PointD GetControlPoint(ushort ratio, RatioPoint startPoint)
			{
				// Interpolates by ratio between the Value0 midpoint and the stored ControlPoint1.
				return new PointD(RatioMath.Interpolate(ratio, ((double)startPoint.Value0.X + (double)this.EndPoint.Value0.X) / 2.0, (double)this.ControlPoint1.X), RatioMath.Interpolate(ratio, ((double)startPoint.Value0.Y + (double)this.EndPoint.Value0.Y) / 2.0, (double)this.ControlPoint1.Y));
			}

			public PointI ControlPoint1;
		}
	}
}
