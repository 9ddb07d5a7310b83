/*
 * Moves the current target to a frame index stored with the action and leaves its play state
 * unchanged.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfGoToLabelAction : SwfAction
    {
        public int FrameIndex;

        public SwfGoToLabelAction()
        {
        }

        public override string ToString()
        {
            return "GoToLabel FrameIndex:" + FrameIndex.ToString() + "";
        }

        public override SwfActionType ActionType { get { return SwfActionType.GoToLabel; } }

        public override SwfData Execute(SwfContext context)
        {
            // A negative FrameIndex means there is no frame to go to, so the action does nothing.
            if (FrameIndex >= 0)
                context.Target.CurrentFrameIndex = FrameIndex;
            return null;
        }
    }
}
