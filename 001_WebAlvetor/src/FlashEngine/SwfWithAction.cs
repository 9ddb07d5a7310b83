/*
 * With action: pops a value, converts it to an object, and has the context run the next
 * ActionCount actions with that object.
 */
using System;
namespace WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;
#region SwfWithAction class
/*
Purpose: SWF With statement action.
*/
internal sealed class SwfWithAction:SwfAction {
	#region Public:

	#region Constructors:
public SwfWithAction () {}
	#endregion

	#region Methods:
public override string ToString () {return "With(" + ActionCount + ")";}
	#endregion

	#region Properties:

	#region Virtual properties:
public override SwfActionType ActionType {get {return SwfActionType.With;}}
	#endregion

	#endregion

	#endregion

	#region Protected:

	#region Methods:
public override SwfData Execute (SwfContext context) {
	SwfData value;
	SwfData result = context.Pop (out value);
	if (result != null) return result;
	SwfData.Object obj;
	// A non-null result from ToObject is returned in place of entering the block; context.With
	// runs only when the conversion returns null.
	return value.ToObject (context.GlobalObject, out obj) ?? context.With (obj, ActionCount);
}
	#endregion

	#region Fields:
public ushort ActionCount;
	#endregion

	#endregion
}
#endregion
