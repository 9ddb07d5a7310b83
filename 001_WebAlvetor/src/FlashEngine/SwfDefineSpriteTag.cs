/*
 * Sprite definition tag that holds the sprite's frame control list and movie. Asked directly, it
 * reports null bounds and never reports a hit, whatever the ratio, point or rectangle.
 */
namespace WebAlvetor.FlashEngine {
	using WebAlvetor.FlashEngine.Execution;

	internal sealed class SwfDefineSpriteTag : SwfVisualTag {

		public SwfFrameControlList FrameControlList;
		public SwfMovie Movie;

		public SwfDefineSpriteTag() { }

		public override SwfTagType TagType { get { return SwfTagType.DefineSprite; } }

		public override RefRectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix) { return null; }

		public override bool HitTest(SwfContext context, ushort ratio, double x, double y) { return false; }

		public override bool HitTest(SwfContext context, ushort ratio, RefRectD rect) { return false; }
	}
}
