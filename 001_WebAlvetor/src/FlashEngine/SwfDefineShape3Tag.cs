/*
 * Shape tag variant that only reports its own tag type; bounds, paths and hit tests are inherited.
 */
namespace WebAlvetor.FlashEngine {

	internal sealed class SwfDefineShape3Tag : SwfDefineShapeBaseTag {

		public SwfDefineShape3Tag() { }

		public override SwfTagType TagType { get { return SwfTagType.DefineShape3; } }
	}
}
