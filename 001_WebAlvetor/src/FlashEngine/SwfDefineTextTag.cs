/*
 * Plain text tag that only reports its tag type; everything else is inherited.
 */
namespace WebAlvetor.FlashEngine {

	internal sealed class SwfDefineTextTag : SwfDefineTextBaseTag {

		public SwfDefineTextTag() { }

		public override SwfTagType TagType { get { return SwfTagType.DefineText; } }
	}
}
