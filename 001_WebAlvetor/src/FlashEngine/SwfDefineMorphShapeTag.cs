/*
 * Plain morph shape tag. It only reports its tag type; bounds and hit testing are inherited.
 */
namespace WebAlvetor.FlashEngine {
	using WebAlvetor.FlashEngine.Execution;

	internal sealed class SwfDefineMorphShapeTag : SwfDefineMorphShapeBaseTag {

		public SwfDefineMorphShapeTag() { }

		public override SwfTagType TagType { get { return SwfTagType.DefineMorphShape; } }
	}
}
