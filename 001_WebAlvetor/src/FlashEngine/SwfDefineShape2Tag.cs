/*
 * Shape tag variant that only reports its own tag type; bounds, paths and hit tests are inherited.
 */
namespace WebAlvetor.FlashEngine {

	internal sealed class SwfDefineShape2Tag : SwfDefineShapeBaseTag {

		public SwfDefineShape2Tag() { }

		public override SwfTagType TagType { get { return SwfTagType.DefineShape2; } }
	}
}
