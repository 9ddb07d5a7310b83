/*
 * Unsigned 8.8 fixed-point number: RawUInt16 holds the value times 256, so 1.0 is 0x100 and the
 * top value is 255.99609375. Conversions from integers and floating values round to the nearest
 * step and clamp into that range. The comparison operators compare the raw words.
 */
using System;
namespace WebAlvetor.FlashEngine;
#region UFixed16 structure
/*
Purpose: 16-bit unsigned fixed point value.
*/
internal struct UFixed16 {
	#region Public:
	#region Fields:
public ushort RawUInt16;
	#endregion
	#endregion

	#region Private:
	#region Constructors:
private UFixed16 (ushort v) {RawUInt16 = v;}
	#endregion
	#endregion
	#region Public:

	#region Constants:
public static UFixed16 One {
	get {return new UFixed16 (0x100);}
}
	#endregion

	#region Static methods:
public static UFixed16 NewFromUInt (ushort v) {return new UFixed16 (ToRaw (v));}
public static UFixed16 NewFromFloat (float v)   {return new UFixed16 (ToRaw (v));}
public static UFixed16 NewFromFloat (double v)  {return new UFixed16 (ToRaw (v));}
public static UFixed16 NewFromFloat (decimal v) {return new UFixed16 (ToRaw (v));}
	#endregion

	#region Properties:
public bool IsZero {get {return RawUInt16 == 0;}}
public bool IsOne {get {return RawUInt16 == 0x100;}}
public void SetToZero () {RawUInt16 = 0;}
public void SetToOne ()  {RawUInt16 = 0x100;}
	#endregion

	#region Convert methods:
//Convert to float/decimal:
public float Float {get {return RawUInt16 / 256f;}}
public float Single {get {return RawUInt16 / 256f;}}
/// <summary>
/// The cast to decimal comes first, so the division is exact; 0x180 gives 1.5.
/// </summary>
public decimal Decimal {get {return (decimal) RawUInt16 / 256;}}

//Convert from float/decimal:
public void FromUInt (ushort v) {RawUInt16 = ToRaw (v);}
public void FromFloat (float v) {RawUInt16 = ToRaw (v);}
public void FromFloat (double v) {RawUInt16 = ToRaw (v);}
public void FromFloat (decimal v) {RawUInt16 = ToRaw (v);}
	#endregion

	#region Private static methods:
static ushort ToRaw (ushort v) {
	// Integers above 255 saturate to 0xFFFF (about 255.996) instead of wrapping; 3 becomes 0x300.
	return v < 256 ? (ushort) (v * 256) : (ushort) 65535;
}
static ushort ToRaw (float v) {
	const double max = 256.0;
	// Values at or above 255.998046875 clamp to 0xFFFF. Zero, negatives and NaN give 0. All others
	// round half up: 1.5 × 256 + 0.5 truncates to 384 (0x180).
	return v >= max - 0.5 / max ? (ushort) 65535 : (v > 0 ? (ushort) (v * max + 0.5) : (ushort) 0);
}
static ushort ToRaw (double v) {
	const double max = 256.0;
	return v >= max - 0.5 / max ? (ushort) 65535 : (v > 0 ? (ushort) (v * max + 0.5) : (ushort) 0);
}
static ushort ToRaw (decimal v) {
	const decimal max = 256.0M;
	// Same rule as the binary overloads with the test turned around: below the threshold it rounds
	// or gives 0, otherwise it saturates.
	return v < max - 0.5M / max ? (v > 0 ? (ushort) (v * max + 0.5M) : (ushort) 0) : (ushort) 65535;
}
	#endregion

	#region Base methods:
public override string ToString () {return Float.ToString ();}
public override bool Equals (object obj) {return base.Equals (obj);}
public override int  GetHashCode () {return base.GetHashCode ();}
	#endregion

	#region Operators:

	#region Equality:
public static bool operator == (UFixed16 v0, UFixed16 v1) {return v0.RawUInt16 == v1.RawUInt16;}
public static bool operator != (UFixed16 v0, UFixed16 v1) {return v0.RawUInt16 != v1.RawUInt16;}
public static bool operator <  (UFixed16 v0, UFixed16 v1) {return v0.RawUInt16 <  v1.RawUInt16;}
public static bool operator >  (UFixed16 v0, UFixed16 v1) {return v0.RawUInt16 >  v1.RawUInt16;}
public static bool operator <= (UFixed16 v0, UFixed16 v1) {return v0.RawUInt16 <= v1.RawUInt16;}
public static bool operator >= (UFixed16 v0, UFixed16 v1) {return v0.RawUInt16 >= v1.RawUInt16;}
	#endregion

	#endregion

	#endregion
}
#endregion
