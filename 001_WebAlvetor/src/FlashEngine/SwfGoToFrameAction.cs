/*
 * Executes the GoToFrame action: stops the current target and moves it to the frame index stored
 * in the action record.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfGoToFrameAction : SwfAction
    {
        public UInt16 FrameIndex;

        public SwfGoToFrameAction()
        {
        }

        public override string ToString()
        {
            return "GoToFrame Frame:" + FrameIndex.ToString() + "";
        }

        public override SwfActionType ActionType { get { return SwfActionType.GoToFrame; } }

        public override SwfData Execute(SwfContext context)
        {
            // FrameIndex is used as it stands, without the one-based adjustment that GoToFrame2
            // applies to stack operands.
            SwfSprite target = context.Target;
            target.Playing = false;
            target.CurrentFrameIndex = FrameIndex;
            return null;
        }
    }
}
