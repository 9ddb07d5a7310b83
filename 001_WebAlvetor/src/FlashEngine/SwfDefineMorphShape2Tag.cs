/*
 * Morph shape tag that also carries start and end bounds without strokes, plus stroke info flags.
 * The inherited bounds and hit tests read only StartBounds and EndBounds.
 */
namespace WebAlvetor.FlashEngine {
	using WebAlvetor.FlashEngine.Execution;

	internal sealed class SwfDefineMorphShape2Tag : SwfDefineMorphShapeBaseTag {

		public RectI StartNonStrokeBounds;
		public RectI EndNonStrokeBounds;
		public SwfStrokeInfoFlags StrokeInfoFlags;

		public SwfDefineMorphShape2Tag() { }

		public override SwfTagType TagType { get { return SwfTagType.DefineMorphShape2; } }
	}
}
