/*
 * Describes a Try action: how many following actions make up the try, catch and finally blocks,
 * and where a caught value goes (a register index or a named parameter, as the flags choose).
 * Execute passes the whole action to the context's Try handler and returns its result.
 */
namespace WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
#region SwfTryAction class
/*
Purpose: SWF Try statement action.
*/
internal sealed class SwfTryAction:SwfAction {
	#region Public:

	#region Constructors:
public SwfTryAction () {}
	#endregion

	#region Methods:
public override string ToString ()
{
return "Try(" + TryActionCount + ", "
          + CatchActionCount + ", "
          + FinallyActionCount + ")";
}
	#endregion

	#region Properties:

	#region Virtual properties:
public override SwfActionType ActionType {get {return SwfActionType.Try;}}
	#endregion

	#endregion

	#endregion

	#region Protected:

	#region Methods:
public override SwfData Execute (SwfContext context)
{
	return context.Try (this);
}
	#endregion

	#region Fields:
public SwfTryActionFlags ActionFlags;
public byte              CatchRegisterIndex;
public string            CatchParameter;
public ushort            TryActionCount;
public ushort            CatchActionCount;
public ushort            FinallyActionCount;
	#endregion

	#endregion
}
#endregion
