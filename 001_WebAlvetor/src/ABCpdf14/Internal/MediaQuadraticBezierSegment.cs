/*
 * Quadratic curve segment whose start point is the end of the previous segment, with Point1 as the
 * control point and Point2 as the end. It can hand itself to a segment sink as a cubic, and it can
 * grow a bounds rectangle from the curve's turning points, returning its end point so callers can
 * chain from segment to segment.
 */
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal {

internal sealed class MediaQuadraticBezierSegment : MediaSegment
{
	public PointD Point1;

	public PointD Point2;

	public MediaQuadraticBezierSegment()
	{
	}

	public MediaQuadraticBezierSegment(PointD pt1, PointD pt2, bool isStroked)
	{
		Point1 = pt1;
		Point2 = pt2;
		base.IsStroked = isStroked;
	}

	public override PointD? EndPoint => Point2;

	public MediaQuadraticBezierSegment CloneSegment()
	{
		return new MediaQuadraticBezierSegment(Point1, Point2, base.IsStroked);
	}

	public override MediaSegment Clone()
	{
		return CloneSegment();
	}

	public override void AppendAbbreviated(StringBuilder builder, string prefix)
	{
		builder.Append(prefix);
		builder.Append("q");
		// The text form is the prefix, "q", then the two points separated by one space.
		builder.Append(TextUtils.MakeString(Point1));
		builder.Append(' ');
		builder.Append(TextUtils.MakeString(Point2));
	}

	public override PointD UnionBounds(ref RectD rect, PointD pt)
	{
		ref RectD bounds = ref rect;
		RectD localExtremas = GetLocalExtremas(pt, Point1, Point2);
		bounds.Union(localExtremas);
		// The end point becomes the start point for the next segment's UnionBounds.
		return Point2;
	}

	public bool ToBezier<SegmentSink>(PointD pt, SegmentSink segSink) where SegmentSink : MediaSegment.ISegmentSink
	{
		return ToBezier(pt, Point1, Point2, segSink);
	}

	public static bool ToBezier<SegmentSink>(PointD pt0, PointD pt1, PointD pt2, SegmentSink segSink) where SegmentSink : MediaSegment.ISegmentSink
	{
		// Raises the degree to cubic: each cubic control point lies two thirds of the way from an
		// end toward the quadratic control point. For example, p0 (0,0), p1 (3,3) and p2 (6,0)
		// give (2,2) and (4,2), ending at (6,0).
		return segSink.BezierTo(new PointD((pt0.X + pt1.X * 2.0) / 3.0, (pt0.Y + pt1.Y * 2.0) / 3.0), new PointD((pt2.X + pt1.X * 2.0) / 3.0, (pt2.Y + pt1.Y * 2.0) / 3.0), pt2);
	}

	public static RectD GetLocalExtremas(PointD pt0, PointD pt1, PointD pt2)
	{
		// Until the last two subtractions, X and Y hold minimums and Width and Height hold
		// maximums. The rectangle is seeded with pt2 only.
		RectD result = new RectD(pt2.X, pt2.Y, pt2.X, pt2.Y);
		double value = 0.0;
		// value is used as the curve parameter where the derivative is zero, and only when
		// ValidUnitDivide returns above zero. For (0,0), (3,3), (6,0), the y terms give -3 over
		// -6; at 0.5 the curve's y is 1.5, which raises Height, so the result is (6,0,0,1.5).
		if (MediaBezierSegment.ValidUnitDivide(pt0.X - pt1.X, pt0.X - 2.0 * pt1.X + pt2.X, ref value) > 0)
		{
			double width = ((pt2.X - 2.0 * pt1.X + pt0.X) * value + 2.0 * (pt1.X - pt0.X)) * value + pt0.X;
			if (result.X > width)
			{
				result.X = width;
			}
			else if (result.Width < width)
			{
				result.Width = width;
			}
		}
		if (MediaBezierSegment.ValidUnitDivide(pt0.Y - pt1.Y, pt0.Y - 2.0 * pt1.Y + pt2.Y, ref value) > 0)
		{
			double height = ((pt2.Y - 2.0 * pt1.Y + pt0.Y) * value + 2.0 * (pt1.Y - pt0.Y)) * value + pt0.Y;
			if (result.Y > height)
			{
				result.Y = height;
			}
			else if (result.Height < height)
			{
				result.Height = height;
			}
		}
		// Turns the maximums into sizes.
		result.Width -= result.X;
		result.Height -= result.Y;
		return result;
	}
}

}
