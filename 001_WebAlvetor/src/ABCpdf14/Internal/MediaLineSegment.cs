/*
 * A straight segment ending at Point, where EndPoint, cloning and bounds all use that one point.
 * UnionBounds ignores the incoming start, which the figure adds itself, and returns Point as the
 * next start.
 */
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class MediaLineSegment : MediaSegment
	{
		public MediaLineSegment()
		{
		}

		public MediaLineSegment(PointD pt, bool isStroked)
		{
			Point = pt;
			IsStroked = isStroked;
		}

		public override PointD? EndPoint
		{
			get
			{
				return Point;
			}
		}

		public MediaLineSegment CloneSegment()
		{
			return new MediaLineSegment(Point, IsStroked);
		}

		public override MediaSegment Clone()
		{
			return CloneSegment();
		}

		public override void AppendAbbreviated(StringBuilder builder, string prefix)
		{
			builder.Append(prefix);
			builder.Append("l(");
			builder.Append(TextUtils.MakeString(Point));
		}

		public override PointD UnionBounds(ref RectD rect, PointD pt)
		{
			rect.Union(Point);
			return Point;
		}

		public PointD Point;
	}
}
