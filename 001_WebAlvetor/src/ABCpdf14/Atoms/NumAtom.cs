using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
/// <summary>
/// An atom representing a numeric value.
/// </summary>
[Category("Component")]
[Description("An atom representing a numeric value.")]
[System.Diagnostics.DebuggerDisplay("{ToString()}")]
public sealed class NumAtom
	:Atom,IEquatable<NumAtom>,IComparable<NumAtom>
{

	internal NumAtom(NAtom inAtom)
		:base(inAtom)
	{
	}

	/// <summary>
	/// Create a number atom.
	/// </summary>
	[Category("Settings")]
	[Description("Create a number atom.")]
	public NumAtom()
	{
		mAtom=NAtom.NewFromType(AtomType.Num);
	}

	/// <summary>
	/// Create a number atom from an integer.
	/// </summary>
	[Category("Settings")]
	[Description("Create a number atom from an integer.")]
	public NumAtom(int value)
	{
		mAtom=NAtom.NewFromType(AtomType.Num);
		// Integer and real values use separate properties; IsInt reports which form was assigned
		// last.
		mAtom.set_PropInt32(AtomMethod.IntValue,0,value);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Create a number atom from a long.
	/// </summary>
	[Category("Settings")]
	[Description("Create a number atom from a long.")]
	public NumAtom(long value)
	{
		mAtom=NAtom.NewFromType(AtomType.Num);
		mAtom.set_PropInt64(AtomMethod.IntValue,0,value);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Create a number atom from a floating point value.
	/// </summary>
	[Category("Settings")]
	[Description("Create a number atom from a floating point value.")]
	public NumAtom(double value)
	{
		mAtom=NAtom.NewFromType(AtomType.Num);
		mAtom.set_PropDouble(AtomMethod.DblValue,0,value);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// The integer value of the number.
	/// </summary>
	[Category("Settings")]
	[Description("The integer value of the number.")]
	public int Num {
		// Reads through XUtils.KeepAlive so this wrapper cannot be collected while the native read
		// runs.
		get{return XUtils.KeepAlive(this,mAtom.get_PropInt32(AtomMethod.IntValue,0));}
		set{
			mAtom.set_PropInt32(AtomMethod.IntValue,0,value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// The integer value of the number.
	/// </summary>
	[Category("Settings")]
	[Description("The integer value of the number.")]
	public long Num64 {
		get{return XUtils.KeepAlive(this,mAtom.get_PropInt64(AtomMethod.IntValue,0));}
		set{
			mAtom.set_PropInt64(AtomMethod.IntValue,0,value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// The floating point value of the number.
	/// </summary>
	[Category("Settings")]
	[Description("The floating point value of the number.")]
	public double Real {
		get{return XUtils.KeepAlive(this,mAtom.get_PropDouble(AtomMethod.DblValue,0));}
		set{
			mAtom.set_PropDouble(AtomMethod.DblValue,0,value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Whether the number was last assigned in integer rather than real format.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the number was last assigned in integer rather than real format.")]
	public bool IsInt {
		// The native side reports flags as integers; any nonzero value counts as true.
		get{return XUtils.KeepAlive(this,mAtom.get_PropInt32(AtomMethod.IsInt,0))!=0;}
	}

	/// <summary>
	/// Whether the number is representable as a 32 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the number is representable as a 32 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.")]
	public bool ValidAsInt32 {
		get{return XUtils.KeepAlive(this,mAtom.get_PropInt32(AtomMethod.IsInt32,0))!=0;}
	}

	/// <summary>
	/// Whether the number is representable as a 64 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the number is representable as a 64 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.")]
	public bool ValidAsInt64 {
		get{return XUtils.KeepAlive(this,mAtom.get_PropInt32(AtomMethod.IsInt64,0))!=0;}
	}

	/// <summary>
	/// Test whether the two NumAtoms are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two NumAtoms are the same.")]
	public bool Equals(NumAtom other)
	{
		return base.Equals((Atom)other);
	}

	/// <summary>
	/// Compare the two NumAtoms for ordering.
	/// </summary>
	public int CompareTo(NumAtom other)
	{
		return base.CompareTo(other);
	}

	/// <summary>
	/// Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.
	/// </summary>
	[Category("Settings")]
	[Description("Encode a number into a PDF string. This format may be needed for direct insertion into a content stream.")]
	public static string Encode(double value)
	{
		// NaN and infinity have no PDF form, so they are written as zero rather than failing.
		if (double.IsNaN(value) || double.IsInfinity(value)) value=0;
		// Values within half an epsilon of zero collapse to a fixed zero string, so tiny values
		// never appear with an exponent or a minus sign.
		if(value>-PDFLimits.HalfEpsilon && value<PDFLimits.HalfEpsilon)
			return am.bkj(1512972553);
		// Values within half an epsilon of one get a fixed string too; the upper bound is
		// exclusive.
		if(value>=PDFLimits.OneMinusHalfEpsilon && value<PDFLimits.OnePlusHalfEpsilon)
			return am.bkj(1512979699);
		// Invariant culture keeps the decimal separator a dot whatever the thread culture.
		return value.ToString(PDFLimits.FloatFormat,System.Globalization.NumberFormatInfo.InvariantInfo);
	}
}

}
