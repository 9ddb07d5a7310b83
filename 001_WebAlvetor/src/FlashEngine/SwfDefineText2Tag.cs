/*
 * Text tag variant that only reports its own tag type; bounds, records and hit tests are
 * inherited.
 */
namespace WebAlvetor.FlashEngine {

	internal sealed class SwfDefineText2Tag : SwfDefineTextBaseTag {

		public SwfDefineText2Tag() { }

		public override SwfTagType TagType { get { return SwfTagType.DefineText2; } }
	}
}
