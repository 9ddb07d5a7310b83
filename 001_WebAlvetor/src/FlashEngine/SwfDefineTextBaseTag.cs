/*
 * Base class for static text tags. Matrix and Records are stored, but bounds and both hit tests
 * use only the Bounds rectangle through base-class helpers, and ratio is ignored.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	using WebAlvetor.FlashEngine.Execution;

	internal abstract class SwfDefineTextBaseTag : SwfVisualTag {

		public RectI Bounds;
		public SwfMatrix Matrix;
		public List<SwfTextRecord> Records;

		protected SwfDefineTextBaseTag() { }

		public override RefRectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix) { return GetBounds(Bounds, matrix); }

		public override bool HitTest(SwfContext context, ushort ratio, double x, double y) { return HitTest(Bounds, x, y); }

		public override bool HitTest(SwfContext context, ushort ratio, RefRectD rect) { return HitTest(Bounds, rect); }
	}
}
