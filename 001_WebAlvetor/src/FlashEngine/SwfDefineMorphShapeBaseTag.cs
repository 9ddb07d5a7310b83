/*
 * Base class for morph shape tags. Bounds and hit tests work on a rectangle interpolated by ratio
 * between StartBounds and EndBounds; Paths plays no part in them.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	using WebAlvetor.FlashEngine.Execution;

	internal abstract class SwfDefineMorphShapeBaseTag : SwfVisualTag {

		public RectI StartBounds;
		public RectI EndBounds;
		public List<SwfMorphPath> Paths;

		protected SwfDefineMorphShapeBaseTag() { }

		public override RefRectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix) {
			// Returns null when the matrix is not reliably invertible. A null matrix leaves the
			// rectangle untransformed.
			if(matrix != null && !matrix.IsVeryInvertible) { return null; }

			RefRectD res = new RefRectD(RatioMath.Interpolate(ratio, StartBounds, EndBounds));
			// The transformed bounds are written back into the fields of the same res object.
			if(matrix != null) { matrix.GetRectBounds(res, out res.X, out res.Y, out res.Width, out res.Height); }
			return res;
		}

		/// <summary>
		/// The test is half-open: the left and top edges count as inside, the right and bottom
		/// edges do not. No matrix is applied, so x and y must be in the shape's own coordinates.
		/// </summary>
		public override bool HitTest(SwfContext context, ushort ratio, double x, double y) {
			RefRectD res = new RefRectD(RatioMath.Interpolate(ratio, StartBounds, EndBounds));
			return x >= res.X && x < res.X + res.Width && y >= res.Y && y < res.Y + res.Height;
		}

		public override bool HitTest(SwfContext context, ushort ratio, RefRectD rect) {
			RefRectD res = new RefRectD(RatioMath.Interpolate(ratio, StartBounds, EndBounds));

			// Normalises a rectangle with negative width or height: rightX ends up holding the
			// smaller x and leftX the larger. For example, X = 10 and Width = -4 give leftX = 6 at
			// first; 10 > 6, so rightX becomes 6 and leftX becomes 10.
			double leftX = rect.X + rect.Width;
			double rightX;
			if(rect.X <= leftX) {
				rightX = rect.X;
			} else {
				rightX = leftX;
				leftX = rect.X;
			}

			double topY = rect.Y + rect.Height;
			double botY;
			if(rect.Y <= topY) {
				botY = rect.Y;
			} else {
				botY = topY;
				topY = rect.Y;
			}

			// All comparisons are strict, so rectangles that only touch along an edge do not count
			// as a hit.
			return rightX < res.X + res.Width && leftX > res.X && botY < res.Y + res.Height && topY > res.Y;

		}
	}
}
