/*
 * Shape tag variant that adds bounds without strokes and stroke info flags. The inherited bounds
 * and hit tests still use only Bounds.
 */
namespace WebAlvetor.FlashEngine {
	using WebAlvetor.FlashEngine.Execution;

	internal sealed class SwfDefineShape4Tag : SwfDefineShapeBaseTag {

		public RectI NonStrokeBounds;
		public SwfStrokeInfoFlags StrokeInfoFlags;

		public SwfDefineShape4Tag() { }

		public override SwfTagType TagType { get { return SwfTagType.DefineShape4; } }
	}
}
