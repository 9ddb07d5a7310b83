using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.FlashEngine;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The path rules the exporters rest on: a figure of axis-aligned lines is taken as a rectangle;
	/// a clip region's point kinds make the figures of the exported path.
	/// </summary>
	public class MediaPathTests
	{
		private static MediaFigure Figure(params double[] xy)
		{
			var segments = new System.Collections.Generic.List<MediaSegment>();
			for (int i = 2; i < xy.Length; i += 2)
				segments.Add(new MediaLineSegment(new PointD(xy[i], xy[i + 1]), true));
			return new MediaFigure(new PointD(xy[0], xy[1]), segments, true);
		}

		[Fact]
		public void AxisAlignedFiguresGiveTheirRectangleAndOthersDoNot()
		{
			RectD rect = new RectD();
			Assert.True(Figure(0, 0, 10, 0, 10, 5, 0, 5, 0, 0).TryGetRect(ref rect));
			Assert.Equal(new RectD(0, 0, 10, 5), rect);
			Assert.False(Figure(0, 0, 10, 0, 5, 5).TryGetRect(ref rect));
			Assert.False(Figure(0, 0, 10, 0, 0, 0).TryGetRect(ref rect));
		}

		[Fact]
		public void ClipRegionPointKindsStartCloseAndReopenFigures()
		{
			var start = ClipRegion.PointType.Start; var line = ClipRegion.PointType.Line; var bezier = ClipRegion.PointType.Bezier;
			var types = new[] { start, line, line | ClipRegion.PointType.Closed, line, start, bezier, bezier, bezier, start };
			var points = new[] { new PointF(0, 0), new PointF(10, 0), new PointF(10, 10), new PointF(20, 20), new PointF(30, 30), new PointF(31, 31), new PointF(32, 32), new PointF(33, 30), new PointF(40, 40) };
			MediaPath path = new ProxyObjects.GeometryProxy<MediaProxyFactory, MediaPath>(new ClipRegion(false, types, points, null)).Geometry;

			Assert.Equal(MediaFillRule.Nonzero, path.FillRule);
			// The line after the closed figure opens a new one at the last point; the last start has no segments.
			Assert.Equal(3, path.Figures.Count);
			Assert.True(path.Figures[0].IsClosed);
			Assert.Equal(2, path.Figures[0].Segments.Count);
			Assert.Equal(new PointD(10, 10), path.Figures[1].StartPoint);
			Assert.False(path.Figures[1].IsClosed);
			Assert.IsType<MediaBezierSegment>(Assert.Single(path.Figures[2].Segments));
		}

		[Fact]
		public void AnArcScaledUnevenlyTakesTheScaledRadii()
		{
			var arc = new MediaArcSegment(new PointD(20, 10), new SizeD(10, 10), 0, false, MediaSweepDirection.Clockwise, true);
			var figure = new MediaFigure(new PointD(0, 10), new System.Collections.Generic.List<MediaSegment> { arc }, false);
			var path = new MediaPath(new System.Collections.Generic.List<MediaFigure> { figure });
			MediaPath scaled = new ProxyObjects.GeometryProxy<MediaProxyFactory, MediaPath>(path, new MatrixD(2, 0, 0, 3, 0, 0)).Geometry;

			// A circle of radius 10 scaled by 2 across and 3 down is an ellipse of radii 20 and 30.
			SizeD size = ((MediaArcSegment)scaled.Figures[0].Segments[0]).Size;
			Assert.Equal(20, System.Math.Min(size.Width, size.Height), 9);
			Assert.Equal(30, System.Math.Max(size.Width, size.Height), 9);
		}

		[Fact]
		public void AQuadraticCurveKeepsItsTurningPointInsideThePathBounds()
		{
			var curve = new MediaQuadraticBezierSegment(new PointD(10, -30), new PointD(20, 10), true);
			var figure = new MediaFigure(new PointD(0, 10), new System.Collections.Generic.List<MediaSegment> { curve }, false);
			RectD bounds = new MediaPath(new System.Collections.Generic.List<MediaFigure> { figure }).GetBounds();

			// The curve from (0,10) through control (10,-30) to (20,10) dips to y = -10 halfway.
			Assert.Equal(-10, bounds.Y, 9);
			Assert.Equal(20, bounds.Height, 9);
		}

		[Fact]
		public void AnArcScaledEvenlyTakesTheScaledRadius()
		{
			var arc = new MediaArcSegment(new PointD(20, 10), new SizeD(10, 10), 0, false, MediaSweepDirection.Clockwise, true);
			var figure = new MediaFigure(new PointD(0, 10), new System.Collections.Generic.List<MediaSegment> { arc }, false);
			var path = new MediaPath(new System.Collections.Generic.List<MediaFigure> { figure });
			MediaPath scaled = new ProxyObjects.GeometryProxy<MediaProxyFactory, MediaPath>(path, new MatrixD(2, 0, 0, 2, 0, 0)).Geometry;

			// A circle of radius 10 scaled by 2 both ways is a circle of radius 20.
			SizeD size = ((MediaArcSegment)scaled.Figures[0].Segments[0]).Size;
			Assert.Equal(20, size.Width, 9);
			Assert.Equal(20, size.Height, 9);
		}
	}
}
