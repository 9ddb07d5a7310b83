/*
 * Point-list notifier for one poly segment. When the changed collection is that segment's current
 * Points and the segment list is allocated, it raises OnItemChanged on the segment list, passing
 * the change upward.
 */
using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal struct MediaNotifyPointChanged : IMediaNotifyItemChanged<PointD>
	{
		public MediaNotifyPointChanged(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> segments, MediaPolySegment segment)
		{
			Segments = segments;
			Segment = segment;
		}

		void IMediaNotifyItemChanged<PointD>.ItemChanged(ICollection<PointD> a)
		{
			if (Segments.List != null && object.ReferenceEquals(a, Segment.Points))
				Segments.OnItemChanged();
		}

		public readonly NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> Segments;

		public readonly MediaPolySegment Segment;
	}
}
