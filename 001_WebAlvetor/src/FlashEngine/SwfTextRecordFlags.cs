/*
 * Packs the text-record flags into one byte. The four low bits say whether the X, Y, color and
 * font fields are present, and bit 7 is the record marker. Each boolean property tests or sets its
 * own bit, and RawByte reads or replaces the whole byte.
 */
using System;
namespace WebAlvetor.FlashEngine;
#region SwfTextRecordFlags struct
/*
Purpose: SWF text record flags.
*/
internal struct SwfTextRecordFlags {
	#region Public:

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
public bool HasX {
	get {return (_bits & Bits.HasX) != 0;}
	set {SetFlag (Bits.HasX, value);}
}
public bool HasY {
	get {return (_bits & Bits.HasY) != 0;}
	set {SetFlag (Bits.HasY, value);}
}
public bool HasColor {
	get {return (_bits & Bits.HasColor) != 0;}
	set {SetFlag (Bits.HasColor, value);}
}
public bool HasFont {
	get {return (_bits & Bits.HasFont) != 0;}
	set {SetFlag (Bits.HasFont, value);}
}
public bool IsRecord {
	get {return (_bits & Bits.IsRecord) != 0;}
	set {SetFlag (Bits.IsRecord, value);}
}
	#endregion

	#endregion

	#endregion

	#region Private:

	#region Types:
[Flags]
enum Bits:byte {
	HasX     = 0x01,
	HasY     = 0x02,
	HasColor = 0x04,
	HasFont  = 0x08,
	IsRecord = 0x80,
}
	#endregion

	#region Methods:
/// <summary>
/// Goes through RawByte, so only the chosen bits change: clearing HasFont (0x08) from 0x8D leaves
/// 0x85.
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
