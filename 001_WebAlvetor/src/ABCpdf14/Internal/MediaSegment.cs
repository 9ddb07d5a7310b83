/*
 * Base for path segments: each one reports an optional end point, clones itself, writes a short
 * text form, and grows a bounds rectangle from its start point. ISegmentSink receives line and
 * cubic output.
 */
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal {

internal abstract class MediaSegment
{
	public interface ISegmentSink
	{
		bool LineTo(PointD pt);

		bool BezierTo(PointD pt1, PointD pt2, PointD pt3);
	}

	public bool IsStroked;

	public abstract PointD? EndPoint { get; }

	public abstract MediaSegment Clone();

	public abstract void AppendAbbreviated(StringBuilder builder, string prefix);

	public abstract PointD UnionBounds(ref RectD rect, PointD pt);
}

}
