/*
 * Control tag type for RemoveObject2, which carries only the inherited depth and has no character
 * field.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfRemoveObject2Tag : SwfRemoveObjectBaseTag {
	//~public:

		public
		SwfRemoveObject2Tag()
			: base() {
		}


		public override SwfTagType
		TagType {
			get { return SwfTagType.RemoveObject2; }
		}
	}
}
