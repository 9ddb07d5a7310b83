/*
 * WaitForFrame action with a fixed frame index. When the index is at or past the movie's frame
 * count, Execute jumps over the next SkippedActionCount actions; otherwise the following actions
 * run.
 */
namespace WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
#region SwfWaitForFrameAction class
/*
Purpose: SWF WaitForFrame statement action.
*/
internal sealed class SwfWaitForFrameAction:SwfAction {
	#region Public:

	#region Constructors:
public SwfWaitForFrameAction () {}
	#endregion

	#region Methods:
public override string ToString (){return "WaitForFrame(" + FrameIndex + ", " + SkippedActionCount + ")";}
	#endregion

	#region Properties:

	#region Virtual properties:
public override SwfActionType ActionType {get {return SwfActionType.WaitForFrame;}}
	#endregion

	#endregion

	#endregion

	#region Protected:

	#region Methods:
public override SwfData Execute (SwfContext context) {
	// The comparison treats indices as zero-based: with 5 frames, FrameIndex 5 skips and 4 does
	// not.
	if (FrameIndex >= context.Target.Movie.FrameCount)
		return context.Jump (SkippedActionCount);
	return null;
}
	#endregion

	#region Fields:
public ushort FrameIndex;
public byte   SkippedActionCount;
	#endregion

	#endregion
}
#endregion
