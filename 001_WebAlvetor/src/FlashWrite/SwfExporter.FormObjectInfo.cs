using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
    internal sealed partial class SwfExporter
    {
        /// <summary>
        /// What is known of a form used as a mask once it has been processed: the sprite written
        /// for it (id 0 until then) and whether its content is transparent or holds a DCT (JPEG)
        /// image.
        /// </summary>
        private sealed partial class FormObjectInfo
        {
            private VisualId spriteId;
            private bool hasTransparency;
            private bool hasDCTDecode;

            public VisualId GetSpriteId() { return spriteId; }

            public void SetSpriteId(VisualId value) { spriteId = value; }

            public bool GetHasTransparency() { return hasTransparency; }

            public void SetHasTransparency(bool value) { hasTransparency = value; }

            public bool GetHasDCTDecode() { return hasDCTDecode; }

            public void SetHasDCTDecode(bool value) { hasDCTDecode = value; }
        }
    }
}
