/*
 * Keeps a Try action's three option bits in one byte: whether a catch block exists, whether a
 * finally block exists, and whether the caught value goes to a register. The boolean properties
 * test or update single bits, and RawByte reads or replaces the whole byte.
 */
using System;
namespace WebAlvetor.FlashEngine;
#region SwfTryActionFlags struct
/*
Purpose: SWF Try action flags.
*/
internal struct SwfTryActionFlags {
	#region Public:

	#region Types:
[Flags]
enum Bits:byte {
	HasCatch         = 0x01,
	HasFinally       = 0x02,
	CatchInRegister  = 0x04,
}
	#endregion

	#region Methods:
public override string ToString () {return _bits.ToString ();}
	#endregion

	#region Properties:

	#region Byte properties:
public byte RawByte {
	get {return ((byte) _bits);}
	set {_bits = (Bits) value;}
}
	#endregion

	#region Boolean properties:
public bool HasCatch {
	get {return (_bits & Bits.HasCatch) != 0;}
	set {SetFlag (Bits.HasCatch, value);}
}
public bool HasFinally {
	get {return (_bits & Bits.HasFinally) != 0;}
	set {SetFlag (Bits.HasFinally, value);}
}
public bool CatchInRegister {
	get {return (_bits & Bits.CatchInRegister) != 0;}
	set {SetFlag (Bits.CatchInRegister, value);}
}
	#endregion

	#endregion

	#endregion

	#region Private:

	#region Methods:
/// <summary>
/// Updates through RawByte so that other bits stay as they are; enabling HasFinally on 0x01 gives
/// 0x03.
/// </summary>
void SetFlag (Bits flags, bool enable) {
	if (enable)
		  RawByte |= (byte) flags;
	else RawByte &= (byte) ~flags;
}
	#endregion

	#region Fields:
Bits _bits;
	#endregion

	#endregion
}
#endregion
