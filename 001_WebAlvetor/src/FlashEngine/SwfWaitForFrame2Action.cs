/*
 * WaitForFrame2 action: pops a target frame and, when that frame is at or past the movie's frame
 * count, jumps over the next SkippedActionCount actions. Otherwise it returns null and execution
 * goes on.
 */
namespace WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
#region SwfWaitForFrame2Action class
/*
Purpose: SWF WaitForFrame2 statement action.
*/
internal sealed class SwfWaitForFrame2Action:SwfAction {
	#region Public:

	#region Constructors:
public SwfWaitForFrame2Action () {}
	#endregion

	#region Methods:
public override string ToString () {return "WaitForFrame2(" + SkippedActionCount + ")";}
	#endregion

	#region Properties:

	#region Virtual properties:
public override SwfActionType ActionType {get {return SwfActionType.WaitForFrame2;}}
	#endregion

	#endregion

	#endregion

	#region Protected:

	#region Methods:
public override SwfData Execute (SwfContext context) {
	SwfSprite sprite;
	int frame_index;
	SwfData result = SwfGoToFrame2Action.PopTargetFrameIndex (context, out sprite, out frame_index);
	// A non-null result from the pop is passed up unchanged; with no sprite nothing is skipped and
	// null comes back.
	if (result != null || sprite == null) return result;
	if (frame_index >= context.Target.Movie.FrameCount)
		return context.Jump (SkippedActionCount);
	return null;
}
	#endregion

	#region Fields:
public byte SkippedActionCount;
	#endregion

	#endregion
}
#endregion
