/*
 * RemoveObject tag variant that adds a character reference beside the inherited depth.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfRemoveObjectTag : SwfRemoveObjectBaseTag {
		public SwfVisualTag			Character;


		public
		SwfRemoveObjectTag()
			: base() {
		}


		public override SwfTagType
		TagType {
			get { return SwfTagType.RemoveObject; }
		}
	}
}
