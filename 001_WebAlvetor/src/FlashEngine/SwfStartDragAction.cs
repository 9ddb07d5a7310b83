/*
 * Starts dragging a sprite. The action pops a constrain flag, a lock-center flag and a target, and
 * pops a bounding rectangle only when constrained. It then resolves the target to a sprite and
 * passes everything to the context.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine;

internal sealed class SwfStartDragAction : SwfAction
{
    public override string ToString()
    {
        return am.bkj(1512699922);
    }
    public override SwfActionType ActionType
    {
        get { return SwfActionType.StartDrag; }
    }
    public override SwfData? Execute(Execution.SwfContext context)
    {
        SwfData lockCenter;
        bool constrained;
        SwfSprite? sprite;
        RectD bounds = default(RectD);
        SwfData constrain;
        SwfData target;
        var error = context.PopThree(out constrain, out lockCenter, out target);
        if (error != null)
        {
            return error;
        }
        constrained = constrain.ToBoolean();
        // When unconstrained, no rectangle is popped and bounds stays at its default, though it is
        // still passed by reference.
        if (constrained && (error = context.PopRectangleF(out bounds)) != null)
        {
            return error;
        }
        error = context.ToSprite(target, out sprite);
        if (error != null)
        {
            return error;
        }
        // A target that resolves to no sprite ends the action quietly, with no drag and no error.
        if (sprite == null)
        {
            return null;
        }
        context.StartDrag(sprite, lockCenter.ToBoolean(), constrained, ref bounds);
        return null;
    }
}
