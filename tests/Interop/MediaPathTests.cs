using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.FlashEngine;
using Xunit;

namespace WebAlvetor.Tests
{
	/// <summary>
	/// The path rules the exporters rest on: a figure of axis-aligned lines is taken as a rectangle.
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
	}
}
