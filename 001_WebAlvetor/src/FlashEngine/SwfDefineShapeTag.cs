/*
 * Plain shape tag that only reports its tag type; everything else is inherited.
 */
namespace WebAlvetor.FlashEngine {

	internal sealed class SwfDefineShapeTag : SwfDefineShapeBaseTag {

		public SwfDefineShapeTag() { }

		public override SwfTagType TagType { get { return SwfTagType.DefineShape; } }
	}
}
