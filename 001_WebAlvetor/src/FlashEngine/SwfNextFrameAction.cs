/*
 * Implements NextFrame: stops the current target sprite and moves it one frame ahead.
 */
using System;
using SwfSprite = WebAlvetor.FlashEngine.SwfSprite;
using Settings = WebAlvetor.FlashEngine.Properties.Settings;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfNextFrameAction : SwfAction
    {
        public SwfNextFrameAction()
        {
        }

        public override String ToString()
        {
            return Settings.Default.NextFrame;
        }

        public override SwfActionType ActionType
        {
            get
            {
                return SwfActionType.NextFrame;
            }
        }

        public override SwfData Execute(Execution.SwfContext context)
        {
            SwfSprite sprite = context.Target;

            // Nothing is pushed, and null signals no error; for example, a target on index 4 is
            // stopped and set to index 5.
            sprite.Playing = false;
            int p = sprite.CurrentFrameIndex + 1;
            sprite.CurrentFrameIndex = p;
            return null;
        }
    }
}
