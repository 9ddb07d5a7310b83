/*
 * Adapts the Media path model to a generic path interface. It creates paths, figures and each
 * segment kind, reads and writes their properties, tests and upcasts segment types, clones shapes
 * and intersects two paths. Child lists are handed out wrapped in NotifyList with a notifier bound
 * to their owner: a figure list reports to its path, a segment list to its figure list, and a
 * point list to its segment list. CloneAlloc builds an empty container of matching shape, and
 * SetAlloc fills it slot by slot. The struct has no fields, so all instances act alike.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal struct MediaFactory : IMediaFactory<MediaPath, MediaFigure, MediaSegment, MediaLineSegment, MediaPolyLineSegment, MediaBezierSegment, MediaPolyBezierSegment, MediaQuadraticBezierSegment, MediaPolyQuadraticBezierSegment, MediaArcSegment, NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged>, NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged>, NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged>>
	{
		#region Path

		public MediaPath NewPath()
		{
			return new MediaPath();
		}

		/// <summary>
		/// A rectangle whose IsFinite is false is replaced by default(RectD), so FromRect receives
		/// either a rectangle reporting IsFinite or the default value.
		/// </summary>
		public MediaPath PathFromRect(RectD rect)
		{
			return MediaPath.FromRect(rect.IsFinite ? rect : default(RectD));
		}

		/// <summary>
		/// This is only a null check, so a non-null path with no figures still counts as having a
		/// value.
		/// </summary>
		public bool HasValue(MediaPath path)
		{
			return path != null;
		}

		public MediaFillRule GetFillRule(MediaPath path)
		{
			return path.FillRule;
		}

		public void SetFillRule(MediaPath path, MediaFillRule v)
		{
			path.FillRule = v;
		}

		public RectD GetBounds(MediaPath path)
		{
			return path.GetBounds();
		}

		public double GetArea(MediaPath path)
		{
			return path.GetArea();
		}

		public MediaPath Clone(MediaPath path)
		{
			return path.Clone();
		}

		/// <summary>
		/// CloneWith copies the path but gives it an empty figure container of the same kind. For
		/// an array that is a new array of the same length with every slot null; for anything else
		/// it is a List with matching capacity and zero items. A null figure list stays null. The
		/// figure SetAlloc then fills the container.
		/// </summary>
		public MediaPath CloneAlloc(MediaPath path)
		{
			IList<MediaFigure> fs;
			if (path.Figures == null)
				fs = null;
			else if (path.Figures is MediaFigure[])
				fs = new MediaFigure[((MediaFigure[])path.Figures).Length];
			else
				fs = new List<MediaFigure>(path.Figures.Count);
			return path.CloneWith(fs);
		}

		/// <summary>
		/// An index below Count overwrites, which is the array case, where Count equals the length;
		/// otherwise the figure is appended, which is the List case, since that list starts empty.
		/// For a List, indices must come in order from 0: with index 3 on an empty List, the figure
		/// lands at position 0.
		/// </summary>
		public void SetAlloc(NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged> figures, int index, MediaFigure figure)
		{
			if (index < figures.Count)
			{
				figures[index] = figure;
			}
			else
			{
				figures.Add(figure);
			}
		}

		/// <summary>
		/// The text goes only into builder and the return value is always null, so callers must
		/// read the builder.
		/// </summary>
		public string AppendAbbreviated(MediaPath path, StringBuilder builder, string prefix)
		{
			path.AppendAbbreviated(builder, prefix);
			return null;
		}

		/// <summary>
		/// An allocated but empty figure list gives true; only a null list gives false.
		/// </summary>
		public bool HasFigures(MediaPath path)
		{
			return path.Figures != null;
		}

		/// <summary>
		/// The path's current figure list is wrapped as is and may be null, so check the result
		/// with HasValue(figures) before use. The notifier holds the path so that list changes can
		/// invalidate its bounds.
		/// </summary>
		public NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged> GetFigures(MediaPath path)
		{
			var list = path.Figures;
			var a = new MediaNotifyFigureChanged(path);
			return new NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged>(list, in a);
		}

		/// <summary>
		/// Unlike GetFigures, this allocates an empty List when the path has none and stores it on
		/// the path. The path is therefore changed even if nothing is added, and the returned
		/// wrapper always has a list.
		/// </summary>
		public NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged> MakeFigures(MediaPath path)
		{
			if (path.Figures == null)
				path.Figures = new List<MediaFigure>();
			var list = path.Figures;
			var a = new MediaNotifyFigureChanged(path);
			return new NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged>(list, in a);
		}

		public bool HasValue(NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged> figures)
		{
			return figures.List != null;
		}

		/// <summary>
		/// Either path being empty gives a new empty path. When both are rectangles, the rectangles
		/// are intersected directly. When one is a rectangle containing the other's bounds, the
		/// other path instance itself is returned, not a copy. Otherwise the native NSkia
		/// intersection runs, and a null native result returns null rather than an empty path.
		/// Neither argument may be null.
		/// </summary>
		public MediaPath IntersectPaths(MediaPath path0, MediaPath path1)
		{
			if (path0.IsEmpty || path1.IsEmpty)
				return MediaPath.NewEmpty();
			RectD rect0 = default(RectD), rect1 = default(RectD);
			bool isRect0 = path0.TryGetRect(ref rect0, true);
			bool isRect1 = path1.TryGetRect(ref rect1, true);
			if (isRect0 & isRect1)
			{
				rect0.Intersect(rect1);
				return MediaPath.FromRect(rect0);
			}
			if (isRect1)
			{
				rect0 = path0.GetBounds();
				// This tests whether path0's bounds lie inside rect1, edges included. For example,
				// bounds (2,2,3,3) against rect1 (0,0,10,10) give 2>=0, 2>=0, 5<=10 and 5<=10, so
				// path0 is returned unchanged.
				if (rect0.X >= rect1.X && rect0.Y >= rect1.Y && rect0.X + rect0.Width <= rect1.X + rect1.Width && rect0.Y + rect0.Height <= rect1.Y + rect1.Height)
					return path0;
			}
			else if (isRect0)
			{
				rect1 = path1.GetBounds();
				// This is the same test with the roles swapped. If it fails, control falls through
				// to the general case below.
				if (rect0.X <= rect1.X && rect0.Y <= rect1.Y && rect0.X + rect0.Width >= rect1.X + rect1.Width && rect0.Y + rect0.Height >= rect1.Y + rect1.Height)
					return path1;
			}
			// Each loop stops at the first closed figure, so fc0 equals figC0 only when path0 has
			// no closed figure, including when it has no figures at all. For example, figures
			// open, open, closed give fc0 = 2, which is below 3.
			int fc0 = 0, fc1 = 0;
			int figC0 = path0.Figures == null ? 0 : path0.Figures.Count, figC1 = path1.Figures == null ? 0 : path1.Figures.Count;
			for (; fc0 < figC0; fc0++)
				if (path0.Figures[fc0].IsClosed)
					break;
			for (; fc1 < figC1; fc1++)
				if (path1.Figures[fc1].IsClosed)
					break;
			// The handles start as default so the finally block can tell which were created. If
			// FromMediaPath throws for path1, only np0 is deleted.
			NSkiaPath np0 = default, np1 = default, npr = default;
			try
			{
				np0 = NSkiaPath.FromMediaPath(path0);
				np1 = NSkiaPath.FromMediaPath(path1);
				npr = NSkia.PathOperate(np0, np1, NSkia.PathOp.Intersect);
				if (npr.IsNull)
					return null;
				var path = new MediaPath();
				// The flag is true when at least one input path has no closed figure.
				npr.AppendToMediaPath(path, fc0 >= figC0 || fc1 >= figC1);
				return path;
			}
			finally
			{
				// Every created native handle is released on each exit, including the early null
				// return and exceptions.
				if (!np0.IsNull) np0.Delete();
				if (!np1.IsNull) np1.Delete();
				if (!npr.IsNull) npr.Delete();
			}
		}

		#endregion

		#region Figure

		public MediaFigure NewFigure()
		{
			return new MediaFigure();
		}

		public bool HasValue(MediaFigure figure)
		{
			return figure != null;
		}

		public PointD GetStartPoint(MediaFigure figure)
		{
			return figure.StartPoint;
		}

		public void SetStartPoint(MediaFigure figure, PointD v)
		{
			figure.StartPoint = v;
		}

		public bool GetIsClosed(MediaFigure figure)
		{
			return figure.IsClosed;
		}

		public void SetIsClosed(MediaFigure figure, bool v)
		{
			figure.IsClosed = v;
		}

		public bool GetIsFilled(MediaFigure figure)
		{
			return figure.IsFilled;
		}

		public void SetIsFilled(MediaFigure figure, bool v)
		{
			figure.IsFilled = v;
		}

		public MediaFigure Clone(MediaFigure figure)
		{
			return figure.Clone();
		}

		/// <summary>
		/// This follows the path version one level down. CloneWith copies the start point, IsClosed
		/// and IsFilled, while the segment container is an empty array of equal length or an empty
		/// List with matching capacity. Fill it with the segment SetAlloc.
		/// </summary>
		public MediaFigure CloneAlloc(MediaFigure figure)
		{
			IList<MediaSegment> s;
			if (figure.Segments == null)
				s = null;
			else if (figure.Segments is MediaSegment[])
				s = new MediaSegment[((MediaSegment[])figure.Segments).Length];
			else
				s = new List<MediaSegment>(figure.Segments.Count);
			return figure.CloneWith(s);
		}

		/// <summary>
		/// The same overwrite-or-append rule applies, so on a List target segments must arrive in
		/// index order.
		/// </summary>
		public void SetAlloc(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> segments, int index, MediaSegment segment)
		{
			if (index < segments.Count)
			{
				segments[index] = segment;
			}
			else
			{
				segments.Add(segment);
			}
		}

		public string AppendAbbreviated(MediaFigure figure, StringBuilder builder, string prefix)
		{
			figure.AppendAbbreviated(builder, prefix);
			return null;
		}

		public bool HasSegments(MediaFigure figure)
		{
			return figure.Segments != null;
		}

		/// <summary>
		/// The notifier gets both the figure list and the figure, so a change to this segment list
		/// is reported upward through the figure list. The wrapped segment list may be null.
		/// </summary>
		public NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> GetSegments(NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged> figures, MediaFigure figure)
		{
			var list = figure.Segments;
			var a = new MediaNotifySegmentChanged(figures, figure);
			return new NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged>(list, in a);
		}

		/// <summary>
		/// When the figure has no segment list, an empty List is stored on it first, so the wrapper
		/// always has a list.
		/// </summary>
		public NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> MakeSegments(NotifyList<MediaFigure, IList<MediaFigure>, MediaNotifyFigureChanged> figures, MediaFigure figure)
		{
			if (figure.Segments == null)
				figure.Segments = new List<MediaSegment>();
			var list = figure.Segments;
			var a = new MediaNotifySegmentChanged(figures, figure);
			return new NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged>(list, in a);
		}

		public bool HasValue(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> segments)
		{
			return segments.List != null;
		}

		#endregion

		#region Segment

		/// <summary>
		/// The ToSegment overloads are plain upcasts to the base class and make no copy.
		/// </summary>
		public MediaSegment ToSegment(MediaLineSegment line)
		{
			return line;
		}

		public MediaSegment ToSegment(MediaPolyLineSegment lines)
		{
			return lines;
		}

		public MediaSegment ToSegment(MediaBezierSegment bezier)
		{
			return bezier;
		}

		public MediaSegment ToSegment(MediaPolyBezierSegment beziers)
		{
			return beziers;
		}

		public MediaSegment ToSegment(MediaQuadraticBezierSegment bezier2)
		{
			return bezier2;
		}

		public MediaSegment ToSegment(MediaPolyQuadraticBezierSegment bezier2s)
		{
			return bezier2s;
		}

		public MediaSegment ToSegment(MediaArcSegment arc)
		{
			return arc;
		}

		/// <summary>
		/// The Is...Segment methods use an as cast. The out value is the typed segment when the
		/// kind matches and null otherwise, and a null segment gives false.
		/// </summary>
		public bool IsLineSegment(MediaSegment segment, out MediaLineSegment line)
		{
			return (line = segment as MediaLineSegment) != null;
		}

		public bool IsPolyLineSegment(MediaSegment segment, out MediaPolyLineSegment lines)
		{
			return (lines = segment as MediaPolyLineSegment) != null;
		}

		public bool IsBezierSegment(MediaSegment segment, out MediaBezierSegment bezier)
		{
			return (bezier = segment as MediaBezierSegment) != null;
		}

		public bool IsPolyBezierSegment(MediaSegment segment, out MediaPolyBezierSegment beziers)
		{
			return (beziers = segment as MediaPolyBezierSegment) != null;
		}

		public bool IsQuadraticBezierSegment(MediaSegment segment, out MediaQuadraticBezierSegment bezier2)
		{
			return (bezier2 = segment as MediaQuadraticBezierSegment) != null;
		}

		public bool IsPolyQuadraticBezierSegment(MediaSegment segment, out MediaPolyQuadraticBezierSegment bezier2s)
		{
			return (bezier2s = segment as MediaPolyQuadraticBezierSegment) != null;
		}

		public bool IsArcSegment(MediaSegment segment, out MediaArcSegment arc)
		{
			return (arc = segment as MediaArcSegment) != null;
		}

		public MediaLineSegment NewLineSegment(PointD pt, bool isStroked)
		{
			return new MediaLineSegment(pt, isStroked);
		}

		public MediaPolyLineSegment NewPolyLineSegment()
		{
			return new MediaPolyLineSegment();
		}

		public MediaBezierSegment NewBezierSegment(PointD pt1, PointD pt2, PointD pt3, bool isStroked)
		{
			return new MediaBezierSegment(pt1, pt2, pt3, isStroked);
		}

		public MediaPolyBezierSegment NewPolyBezierSegment()
		{
			return new MediaPolyBezierSegment();
		}

		public MediaQuadraticBezierSegment NewQuadraticBezierSegment(PointD pt1, PointD pt2, bool isStroked)
		{
			return new MediaQuadraticBezierSegment(pt1, pt2, isStroked);
		}

		public MediaPolyQuadraticBezierSegment NewPolyQuadraticBezierSegment()
		{
			return new MediaPolyQuadraticBezierSegment();
		}

		public MediaArcSegment NewArcSegment(PointD pt, SizeD size, double rotationAngle, bool isLargeArc, MediaSweepDirection sweepDirection, bool isStroked)
		{
			return new MediaArcSegment(pt, size, rotationAngle, isLargeArc, sweepDirection, isStroked);
		}

		/// <summary>
		/// The virtual Clone dispatches on the runtime type, while the typed overloads below keep
		/// the specific type through CloneSegment.
		/// </summary>
		public MediaSegment Clone(MediaSegment segment)
		{
			return segment.Clone();
		}

		public MediaLineSegment Clone(MediaLineSegment line)
		{
			return line.CloneSegment();
		}

		public MediaPolyLineSegment Clone(MediaPolyLineSegment lines)
		{
			return lines.CloneSegment();
		}

		public MediaBezierSegment Clone(MediaBezierSegment bezier)
		{
			return bezier.CloneSegment();
		}

		public MediaPolyBezierSegment Clone(MediaPolyBezierSegment beziers)
		{
			return beziers.CloneSegment();
		}

		public MediaQuadraticBezierSegment Clone(MediaQuadraticBezierSegment bezier2)
		{
			return bezier2.CloneSegment();
		}

		public MediaPolyQuadraticBezierSegment Clone(MediaPolyQuadraticBezierSegment bezier2s)
		{
			return bezier2s.CloneSegment();
		}

		public MediaArcSegment Clone(MediaArcSegment arc)
		{
			return arc.CloneSegment();
		}

		/// <summary>
		/// The point list gets an empty container of the same kind through Alloc; fill it with the
		/// point SetAlloc.
		/// </summary>
		public MediaPolyLineSegment CloneAlloc(MediaPolyLineSegment lines)
		{
			return lines.CloneWith(Alloc(lines.Points));
		}

		public MediaPolyBezierSegment CloneAlloc(MediaPolyBezierSegment beziers)
		{
			return beziers.CloneWith(Alloc(beziers.Points));
		}

		public MediaPolyQuadraticBezierSegment CloneAlloc(MediaPolyQuadraticBezierSegment bezier2s)
		{
			return bezier2s.CloneWith(Alloc(bezier2s.Points));
		}

		/// <summary>
		/// A PointD[] becomes a new array of the same length filled with default points. Any other
		/// list becomes an empty List with capacity a.Count, and null stays null.
		/// </summary>
		private static IList<PointD> Alloc(IList<PointD> a)
		{
			if (a == null)
				return null;
			if (a is PointD[])
				return new PointD[((PointD[])a).Length];
			return new List<PointD>(a.Count);
		}

		public void SetAlloc(NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> pts, int index, PointD pt)
		{
			if (index < pts.Count)
			{
				pts[index] = pt;
			}
			else
			{
				pts.Add(pt);
			}
		}

		public bool GetIsStroked(MediaSegment segment)
		{
			return segment.IsStroked;
		}

		public void SetIsStroked(MediaSegment segment, bool v)
		{
			segment.IsStroked = v;
		}

		public string AppendAbbreviated(MediaSegment segment, StringBuilder builder, string prefix)
		{
			segment.AppendAbbreviated(builder, prefix);
			return null;
		}

		public PointD GetPoint(MediaLineSegment line)
		{
			return line.Point;
		}

		public void SetPoint(MediaLineSegment line, PointD v)
		{
			line.Point = v;
		}

		public NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> GetPoints(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> segments, MediaPolyLineSegment lines)
		{
			return NotifyPoints(segments, lines);
		}

		public NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> MakePoints(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> segments, MediaPolyLineSegment lines)
		{
			return MakeNotifyPoints(segments, lines);
		}

		public PointD GetPoint1(MediaBezierSegment bezier)
		{
			return bezier.Point1;
		}

		public void SetPoint1(MediaBezierSegment bezier, PointD v)
		{
			bezier.Point1 = v;
		}

		public PointD GetPoint2(MediaBezierSegment bezier)
		{
			return bezier.Point2;
		}

		public void SetPoint2(MediaBezierSegment bezier, PointD v)
		{
			bezier.Point2 = v;
		}

		public PointD GetPoint3(MediaBezierSegment bezier)
		{
			return bezier.Point3;
		}

		public void SetPoint3(MediaBezierSegment bezier, PointD v)
		{
			bezier.Point3 = v;
		}

		public NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> GetPoints(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> segments, MediaPolyBezierSegment beziers)
		{
			return NotifyPoints(segments, beziers);
		}

		public NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> MakePoints(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> segments, MediaPolyBezierSegment beziers)
		{
			return MakeNotifyPoints(segments, beziers);
		}

		public PointD GetPoint1(MediaQuadraticBezierSegment bezier2)
		{
			return bezier2.Point1;
		}

		public void SetPoint1(MediaQuadraticBezierSegment bezier2, PointD v)
		{
			bezier2.Point1 = v;
		}

		public PointD GetPoint2(MediaQuadraticBezierSegment bezier2)
		{
			return bezier2.Point2;
		}

		public void SetPoint2(MediaQuadraticBezierSegment bezier2, PointD v)
		{
			bezier2.Point2 = v;
		}

		public NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> GetPoints(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> segments, MediaPolyQuadraticBezierSegment bezier2s)
		{
			return NotifyPoints(segments, bezier2s);
		}

		public NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> MakePoints(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> segments, MediaPolyQuadraticBezierSegment bezier2s)
		{
			return MakeNotifyPoints(segments, bezier2s);
		}

		/// <summary>
		/// b.Points is wrapped as is and may be null. The notifier pairs the owning segment list
		/// with b, so a change to exactly this point list is passed on to that segment list.
		/// </summary>
		private static NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> NotifyPoints(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> a, MediaPolySegment b)
		{
			var list = b.Points;
			var c = new MediaNotifyPointChanged(a, b);
			return new NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged>(list, in c);
		}

		/// <summary>
		/// When Points is null, an empty List is created and stored on the segment before it is
		/// wrapped as NotifyPoints does.
		/// </summary>
		private static NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> MakeNotifyPoints(NotifyList<MediaSegment, IList<MediaSegment>, MediaNotifySegmentChanged> a, MediaPolySegment b)
		{
			if (b.Points == null)
				b.Points = new List<PointD>();
			var list = b.Points;
			var c = new MediaNotifyPointChanged(a, b);
			return new NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged>(list, in c);
		}

		public bool HasValue(NotifyList<PointD, IList<PointD>, MediaNotifyPointChanged> pts)
		{
			return pts.List != null;
		}

		public PointD GetPoint(MediaArcSegment arc)
		{
			return arc.Point;
		}

		public void SetPoint(MediaArcSegment arc, PointD v)
		{
			arc.Point = v;
		}

		public SizeD GetSize(MediaArcSegment arc)
		{
			return arc.Size;
		}

		public void SetSize(MediaArcSegment arc, SizeD v)
		{
			arc.Size = v;
		}

		public double GetRotationAngle(MediaArcSegment arc)
		{
			return arc.RotationAngle;
		}

		public void SetRotationAngle(MediaArcSegment arc, double v)
		{
			arc.RotationAngle = v;
		}

		public bool GetIsLargeArc(MediaArcSegment arc)
		{
			return arc.IsLargeArc;
		}

		public void SetIsLargeArc(MediaArcSegment arc, bool v)
		{
			arc.IsLargeArc = v;
		}

		public MediaSweepDirection GetSweepDirection(MediaArcSegment arc)
		{
			return arc.SweepDirection;
		}

		public void SetSweepDirection(MediaArcSegment arc, MediaSweepDirection v)
		{
			arc.SweepDirection = v;
		}

		#endregion
	}
}
