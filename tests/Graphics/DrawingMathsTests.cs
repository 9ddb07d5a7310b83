/*
 * Unit tests for the drawing maths: matrix inversion and the order of matrix products, rectangle
 * and Bezier bounds, right-angle matrices, and how paths are flattened, reversed and given
 * elliptical arcs. Each test builds values whose results can be worked out by hand and compares
 * them to nine or six decimal places, so small floating-point error still passes.
 */
using WebAlvetor.ABCpdf14.Internal.Drawing;
using Xunit;

namespace WebAlvetor.Tests
{
	public class DrawingMathsTests
	{
		[Fact]
		public void MatrixInvertRoundTripsAPointAndRefusesASingularMatrix()
		{
			// The determinant is 2 * 3 - 1 * (-1) = 7, which is not zero, so Invert must succeed.
			// Mapping (4, -2) forward and then back must return the same point.
			MatrixV m = new MatrixV(2, 1, -1, 3, 5, 7);
			MatrixV inverse = m;
			Assert.True(inverse.Invert());
			m.TransformPoint(4, -2, out double x, out double y);
			inverse.TransformPoint(x, y, out double bx, out double by);
			Assert.Equal(4, bx, 9);
			Assert.Equal(-2, by, 9);

			// Here the determinant is 1 * 4 - 2 * 2 = 0, so Invert must return false. The next
			// assertion checks that a failed Invert leaves the matrix unchanged.
			MatrixV singular = new MatrixV(1, 2, 2, 4, 3, 3);
			Assert.False(singular.Invert());
			Assert.Equal(new MatrixV(1, 2, 2, 4, 3, 3), singular);
		}

		[Fact]
		public void MultiplyAppliesTheArgumentFirstAndPostMultiplyLast()
		{
			MatrixV scale = new MatrixV(2, 0, 0, 2, 0, 0);
			MatrixV move = new MatrixV(1, 0, 0, 1, 3, 0);

			// Multiply puts move before scale, so the origin goes to (3, 0) and then to (6, 0).
			// PostMultiply below scales first, leaving the origin at 0, and then moves it to 3.
			MatrixV pre = scale;
			pre.Multiply(ref move);
			pre.TransformPoint(0, 0, out double preX, out _);
			Assert.Equal(6, preX, 9);

			MatrixV post = scale;
			post.PostMultiply(ref move);
			post.TransformPoint(0, 0, out double postX, out _);
			Assert.Equal(3, postX, 9);
		}

		[Fact]
		public void TransformRectGivesTheBoundsOfTheTurnedCorners()
		{
			MatrixV turn = MatrixV.Identity;
			turn.Rotate(System.Math.PI / 2);
			// The rect covers x 1..11 and y 2..22. A quarter turn maps (x, y) to (-y, x), so the
			// turned corners span x -22..-2 and y 1..11: width 20, height 10.
			RectV r = turn.TransformRect(new RectV(1, 2, 10, 20));
			Assert.Equal(-22, r.X, 9);
			Assert.Equal(1, r.Y, 9);
			Assert.Equal(20, r.Width, 9);
			Assert.Equal(10, r.Height, 9);
		}

		[Fact]
		public void UniformScaleIsFoundOnlyWhenBothAxesScaleAlike()
		{
			MatrixV turned = MatrixV.Identity;
			turned.Rotate(0.3);
			turned.Scale(2.5, 2.5);
			Assert.True(turned.TryGetNonOrientedScale(out double s));
			Assert.Equal(2.5, s, 9);

			// The axes scale by 2 and 3, so there is no single uniform scale, and the call must
			// return false.
			MatrixV stretched = new MatrixV(2, 0, 0, 3, 0, 0);
			Assert.False(stretched.TryGetNonOrientedScale(out _));
		}

		[Fact]
		public void RightAngleMatrixTakesScalesAndQuarterTurnsButNotOtherAngles()
		{
			RightAngleMatrixV ra = default(RightAngleMatrixV);
			// x 1..4 maps through 2x + 10 to 12..18, so the width is 6. y 1..5 maps through -y +
			// 20 to 15..19, so the bounds start at Y 15 with height 4.
			MatrixV scale = new MatrixV(2, 0, 0, -1, 10, 20);
			Assert.True(ra.TryInit(ref scale));
			RectV r = ra.TransformRectExact(new RectV(1, 1, 3, 4));
			Assert.Equal(12, r.X, 9);
			Assert.Equal(15, r.Y, 9);
			Assert.Equal(6, r.Width, 9);
			Assert.Equal(4, r.Height, 9);

			// A 45 degree turn is not a multiple of a quarter turn, so TryInit must refuse it.
			MatrixV slanted = MatrixV.Identity;
			slanted.Rotate(System.Math.PI / 4);
			Assert.False(ra.TryInit(ref slanted));
		}

		[Fact]
		public void BezierBoundsReachTheTurningPointOfTheCurve()
		{
			// y(t) = 30t(1 - t) peaks at t = 0.5 with 7.5, well below the control points' 10.
			// Bounds taken from the control points would give a height of 10 instead.
			Bezier arch = new Bezier(new PointV(0, 0), new PointV(0, 10), new PointV(10, 10), new PointV(10, 0));
			RectV b = arch.GetBounds();
			Assert.Equal(0, b.X, 9);
			Assert.Equal(0, b.Y, 9);
			Assert.Equal(10, b.Width, 9);
			Assert.Equal(7.5, b.Height, 9);
		}

		[Fact]
		public void EllipsePathIsBoundedByItsRectAndFlattensToLines()
		{
			GraphicsPathV path = new GraphicsPathV();
			path.AddEllipse(new RectV(10, 20, 40, 30));
			RectV b = path.GetBounds();
			Assert.Equal(10, b.X, 6);
			Assert.Equal(20, b.Y, 6);
			Assert.Equal(40, b.Width, 6);
			Assert.Equal(30, b.Height, 6);

			path.Flatten(0.25, true);
			Assert.True(path.PointCount > 8);
			foreach (GraphicsPathV.PointType t in path.Types)
				Assert.NotEqual(GraphicsPathV.PointType.Bezier, t & GraphicsPathV.PointType.TypeMask);
		}

		[Fact]
		public void RightAngleMatrixMovesPointsLikeTheQuarterTurnItWasMadeFrom()
		{
			// A quarter turn with unequal scales of 2 and 3. The right-angle form must move (4, 5)
			// exactly as the full matrix does.
			MatrixV turn = new MatrixV(0, 2, -3, 0, 10, 20);
			RightAngleMatrixV ra = default(RightAngleMatrixV);
			Assert.True(ra.TryInit(ref turn));
			ra.TransformPoint(4, 5, out double x, out double y);
			turn.TransformPoint(4, 5, out double ex, out double ey);
			Assert.Equal(ex, x, 9);
			Assert.Equal(ey, y, 9);
		}

		[Fact]
		public void ReversedPathRunsFromItsLastPointToItsFirst()
		{
			GraphicsPathV path = new GraphicsPathV();
			path.MoveTo(new PointV(0, 0));
			path.LineTo(new PointV(10, 0));
			path.LineTo(new PointV(10, 5));
			path.Reverse();
			Assert.Equal(new PointV(10, 5), path.Points[0]);
			Assert.Equal(new PointV(0, 0), path.Points[2]);
			Assert.Equal(GraphicsPathV.PointType.Start, path.Types[0] & GraphicsPathV.PointType.TypeMask);
			Assert.Equal(GraphicsPathV.PointType.Line, path.Types[2] & GraphicsPathV.PointType.TypeMask);
		}

		[Fact]
		public void EllipticalArcStaysOnItsEllipse()
		{
			GraphicsPathV path = new GraphicsPathV();
			path.MoveTo(new PointV(0, 0));
			path.ArcTo(20, 10, 0, GraphicsPathV.ArcFlags.SweepPositive, new PointV(20, 0));
			path.Flatten(0.01, true);
			// The chord is one radius long, so the centre lies at (10, +-8.66).
			double cy = 10 * System.Math.Sqrt(0.75);
			// The sweep flag picks one of the two possible centres, so each flattened point only
			// has to satisfy the ellipse equation about either centre within 0.01.
			foreach (PointV pt in path.Points) {
				double above = System.Math.Pow((pt.X - 10) / 20, 2) + System.Math.Pow((pt.Y - cy) / 10, 2);
				double below = System.Math.Pow((pt.X - 10) / 20, 2) + System.Math.Pow((pt.Y + cy) / 10, 2);
				Assert.True(System.Math.Abs(above - 1) < 0.01 || System.Math.Abs(below - 1) < 0.01, $"{pt.X} {pt.Y}");
			}
		}
	}
}
