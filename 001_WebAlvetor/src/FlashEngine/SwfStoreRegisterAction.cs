/*
 * Copies the value on top of the stack into the register numbered by RegisterIndex, without
 * removing that value from the stack.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine;

internal sealed class SwfStoreRegisterAction : SwfAction
{
    public byte RegisterIndex;
    public override string ToString()
    {
        return am.bkj(1512700403) + RegisterIndex.ToString() + am.bkj(1512984179);
    }
    public override SwfActionType ActionType
    {
        get { return SwfActionType.StoreRegister; }
    }
    public override SwfData? Execute(Execution.SwfContext context)
    {
        var registers = context.Registers;
        // An index past the register array is ignored: no error, and the stack is not read.
        if (RegisterIndex >= registers.Length)
        {
            return null;
        }
        SwfData value;
        var result = context.Peek(out value);
        // On a silent error the value from Peek is still stored, and that error is passed on.
        if (context.ErrorIsNullOrSilent(result))
        {
            registers[(int)RegisterIndex] = value;
        }
        return result;
    }
}
