/*
 * Figure-list notifier for one path. It acts only when the changed list is the path's current
 * Figures, and then invalidates the path's bounds.
 */
using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal struct MediaNotifyFigureChanged : IMediaNotifyItemChanged<MediaFigure>
	{
		public MediaNotifyFigureChanged(MediaPath path)
		{
			Path = path;
		}

		void IMediaNotifyItemChanged<MediaFigure>.ItemChanged(ICollection<MediaFigure> a)
		{
			if (object.ReferenceEquals(a, Path.Figures))
				Path.InvalidateBounds();
		}

		public readonly MediaPath Path;
	}
}
