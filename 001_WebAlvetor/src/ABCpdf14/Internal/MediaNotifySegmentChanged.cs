/*
 * Segment-list notifier for one figure. When the changed collection is that figure's current
 * Segments and the figure list is allocated, it raises OnItemChanged on the figure list, passing
 * the change upward.
 */
using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal struct MediaNotifySegmentChanged : IMediaNotifyItemChanged<MediaSegment>
	{
		public MediaNotifySegmentChanged(NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged> figures, MediaFigure figure)
		{
			Figures = figures;
			Figure = figure;
		}

		void IMediaNotifyItemChanged<MediaSegment>.ItemChanged(ICollection<MediaSegment> a)
		{
			if (Figures.List != null && object.ReferenceEquals(a, Figure.Segments))
				Figures.OnItemChanged();
		}

		public readonly NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged> Figures;

		public readonly MediaFigure Figure;
	}
}
