/*
 * Base class for shape tags. Bounds and both hit tests pass the fixed Bounds rectangle to helpers
 * in the base class, so ratio and Paths are ignored and the results are the same for every ratio.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	using WebAlvetor.FlashEngine.Execution;

	internal abstract class SwfDefineShapeBaseTag : SwfVisualTag {

		public RectI Bounds;
		public List<SwfPath> Paths;

		protected SwfDefineShapeBaseTag() { }

		public override RefRectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix) { return GetBounds(Bounds, matrix); }

		public override bool HitTest(SwfContext context, ushort ratio, double x, double y) { return HitTest(Bounds, x, y); }

		public override bool HitTest(SwfContext context, ushort ratio, RefRectD rect) { return HitTest(Bounds, rect); }

	}
}
