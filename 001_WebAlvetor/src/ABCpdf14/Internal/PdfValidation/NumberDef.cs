/*
 * Describes how a numeric PDF value is validated: an optional step (Offset and Factor), lower and
 * upper limits, bit rules, and a sorted set of allowed values, each tagged with the PDF version
 * that allows it. The static presets wrap a NumberDef in an ObjectItemDef, and the ItemFlags on
 * that wrapper add required, direct-only or tree-leaf-count behaviour, so one number rule is
 * reused under different item flags. The constructor decides once whether the number must be an
 * integer and stores the result in NumberFlags. AddConstraints builds copies that share the limits
 * and the enum list but carry a longer constraint array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

internal sealed class NumberDef : ObjectDef
{
	/// <summary>
	/// Pairs an allowed value with the PDF version that first permits it and with any constraints;
	/// MakeEnum always leaves the constraints null.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct EnumDef
	{
		public readonly PdfSpec PdfSpec;

		public readonly SignalConstraint[] Constraints;

		public EnumDef(PdfSpec pdfSpec, SignalConstraint[] constraints)
		{
			PdfSpec = pdfSpec;
			Constraints = constraints;
		}
	}

	/// <summary>
	/// NaN limits mean no bound and Factor 0 means no step, so any number is accepted; the Required
	/// variants differ only in their ItemFlags.
	/// </summary>
	public static readonly ItemDef OptionalNum = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.None, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, null);

	/// <summary>
	/// Differs from OptionalNonNegativeNum only by the StrictLowerLimit flag on the same LowerLimit
	/// of 0.
	/// </summary>
	public static readonly ItemDef OptionalPositiveNum = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.None, NumberFlags.StrictLowerLimit, 0.0, 0.0, 0.0, double.NaN, null);

	public static readonly ItemDef OptionalNonNegativeNum = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.None, NumberFlags.None, 0.0, 0.0, 0.0, double.NaN, null);

	public static readonly ItemDef RequiredNum = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, null);

	public static readonly ItemDef RequiredPositiveNum = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.Required, NumberFlags.StrictLowerLimit, 0.0, 0.0, 0.0, double.NaN, null);

	public static readonly ItemDef RequiredNonNegativeNum = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 0.0, 0.0, double.NaN, null);

	/// <summary>
	/// Limits 0 and 1 bound the value; with Factor 0 no step applies and IsInteger is not set, so
	/// fractions such as 0.25 remain allowed.
	/// </summary>
	public static readonly ItemDef OptionalWithinUnit = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.None, NumberFlags.None, 0.0, 0.0, 0.0, 1.0, null);

	public static readonly ItemDef RequiredWithinUnit = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 0.0, 0.0, 1.0, null);

	/// <summary>
	/// Factor 1 with Offset 0 makes the constructor set IsInteger, and SatisfiesFactor rejects 2.5
	/// because its remainder is 0.5.
	/// </summary>
	public static readonly ItemDef OptionalInteger = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.None, NumberFlags.None, 0.0, 1.0, double.NaN, double.NaN, null);

	public static readonly ItemDef OptionalPositiveInteger = NewPositiveInteger(ItemFlags.None);

	public static readonly ItemDef OptionalNonNegativeInteger = NewNonNegativeInteger(ItemFlags.None);

	public static readonly ItemDef RequiredInteger = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 1.0, double.NaN, double.NaN, null);

	public static readonly ItemDef RequiredPositiveInteger = NewPositiveInteger(ItemFlags.Required);

	public static readonly ItemDef RequiredNonNegativeInteger = NewNonNegativeInteger(ItemFlags.Required);

	/// <summary>
	/// Factor 2 allows only even steps from Offset 0: 6 leaves remainder 0 and passes, while 7
	/// gives 1 / 2 = 0.5 and fails SatisfiesFactor.
	/// </summary>
	public static readonly ItemDef RequiredNonNegativeEvenInteger = NewNumber(ObjectDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 2.0, 0.0, double.NaN, null);

	/// <summary>
	/// IsNotRef is the only difference from OptionalPositiveInteger; the number rule is the same.
	/// </summary>
	public static readonly ItemDef OptionalDirectPositiveInteger = NewPositiveInteger(ItemFlags.IsNotRef);

	public static readonly ItemDef OptionalDirectNonNegativeInteger = NewNonNegativeInteger(ItemFlags.IsNotRef);

	public static readonly ItemDef RequiredDirectPositiveInteger = NewPositiveInteger(ItemFlags.Required | ItemFlags.IsNotRef);

	public static readonly ItemDef RequiredDirectNonNegativeInteger = NewNonNegativeInteger(ItemFlags.Required | ItemFlags.IsNotRef);

	/// <summary>
	/// Tagged with PdfSpec5 rather than the 1.4 default. Factor 100 with limits 100 and 900
	/// describes the steps 100, 200 and so on up to 900, so 450 fails SatisfiesFactor with
	/// remainder 0.5.
	/// </summary>
	public static readonly ItemDef OptionalFontWeight = NewNumber(ObjectDef.PdfSpec5, ItemFlags.None, NumberFlags.None, 0.0, 100.0, 100.0, 900.0, null);

	/// <summary>
	/// Factor 0 gives no step, but every key is whole, so the constructor still sets IsInteger;
	/// only the value 16 carries PdfSpec5.
	/// </summary>
	public static readonly ItemDef OptionalBitsPerComponentV5 = NewNumber(ObjectDef.PdfSpecDef, "BitsPerComponent (Optional)", ItemFlags.None, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, new KeyValuePair<double, EnumDef>[] { MakeEnum(1.0), MakeEnum(2.0), MakeEnum(4.0), MakeEnum(8.0), MakeEnum(ObjectDef.PdfSpec5, 16.0) });

	public static readonly ItemDef RequiredBitsPerComponentV5 = NewNumber(ObjectDef.PdfSpecDef, "BitsPerComponent (Required)", ItemFlags.Required, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, new KeyValuePair<double, EnumDef>[] { MakeEnum(1.0), MakeEnum(2.0), MakeEnum(4.0), MakeEnum(8.0), MakeEnum(ObjectDef.PdfSpec5, 16.0) });

	/// <summary>
	/// Same values as RequiredBitsPerComponentV5, but here 16 carries the default spec instead of
	/// PdfSpec5.
	/// </summary>
	public static readonly ItemDef RequiredBitsPerComponent = NewNumber(ObjectDef.PdfSpecDef, "BitsPerComponent (Required)", ItemFlags.Required, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, new KeyValuePair<double, EnumDef>[] { MakeEnum(1.0), MakeEnum(2.0), MakeEnum(4.0), MakeEnum(8.0), MakeEnum(16.0) });

	public static readonly ItemDef RequiredBitsPerCoordinate = NewNumber(ObjectDef.PdfSpecDef, "BitsPerCoordinate (Required)", ItemFlags.Required, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, new KeyValuePair<double, EnumDef>[] { MakeEnum(1.0), MakeEnum(2.0), MakeEnum(4.0), MakeEnum(8.0), MakeEnum(16.0), MakeEnum(32.0) });

	public static readonly ItemDef RequiredBitsPerSample = NewNumber(ObjectDef.PdfSpecDef, "BitsPerSample (Required)", ItemFlags.Required, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, new KeyValuePair<double, EnumDef>[] { MakeEnum(1.0), MakeEnum(2.0), MakeEnum(4.0), MakeEnum(8.0), MakeEnum(16.0), MakeEnum(24.0), MakeEnum(32.0) });

	/// <summary>
	/// A nonzero exclusiveBits alone makes the constructor mark this as an integer; setBits 0 and
	/// clearBits -1 are the neutral values meaning no bit rule.
	/// </summary>
	public static readonly ItemDef OptionalFontFlags = NewItemDef(ObjectDef.PdfSpecDef, "FontFlags (Optional)", ItemFlags.None, NumberFlags.None, 0.0, 1.0, double.NaN, double.NaN, 0, -1, 36);

	public static readonly ItemDef RequiredFontFlags = NewItemDef(ObjectDef.PdfSpecDef, "FontFlags (Required)", ItemFlags.Required, NumberFlags.None, 0.0, 1.0, double.NaN, double.NaN, 0, -1, 36);

	/// <summary>
	/// Same rule as RequiredNonNegativeInteger; only the IsTreeLeafCount item flag differs.
	/// </summary>
	public static readonly ItemDef RequiredTreeLeafCount = NewNonNegativeInteger(ItemFlags.Required | ItemFlags.IsTreeLeafCount);

	/// <summary>
	/// Holds the flags passed in plus IsInteger when the constructor derived it.
	/// </summary>
	public readonly NumberFlags NumberFlags;

	public readonly double Offset;

	public readonly double Factor;

	public readonly double LowerLimit;

	public readonly double UpperLimit;

	public readonly int SetBits;

	public readonly int ClearBits;

	public readonly int ExclusiveBits;

	/// <summary>
	/// Sorted ascending by value, and null rather than empty when no enum values were given.
	/// </summary>
	public readonly SortedList<double, EnumDef> EnumValues;

	public override PdfAtomType AtomType => PdfAtomType.Number;

	/// <summary>
	/// The number counts as a constant only when exactly one value is allowed; that value is
	/// formatted with the validator's number format.
	/// </summary>
	public override string ConstantValue
	{
		get
		{
			if (EnumValues != null && EnumValues.Count == 1)
			{
				return EnumValues.Keys[0].ToString(PdfValidator.NumberFormat);
			}
			return null;
		}
	}

	/// <summary>
	/// Prefers an explicit UpperLimit, then the largest enum key, and otherwise positive infinity;
	/// for RequiredBitsPerCoordinate this gives 32.
	/// </summary>
	public double CalculatedUpperLimit
	{
		get
		{
			if (!double.IsNaN(UpperLimit))
			{
				return UpperLimit;
			}
			if (EnumValues != null)
			{
				IList<double> keys = EnumValues.Keys;
				// Starts from the last key and scans downward for anything larger; EnumValues is
				// never empty when it is set, so Count - 1 is a valid index.
				double num = keys[keys.Count - 1];
				for (int num2 = keys.Count - 2; num2 >= 0; num2--)
				{
					double num3 = keys[num2];
					if (num3 > num)
					{
						num = num3;
					}
				}
				return num;
			}
			return double.PositiveInfinity;
		}
	}

	private NumberDef(PdfSpec pdfSpec, string typeName, NumberFlags numFlags, double offset, double factor, double lowerLimit, double upperLimit, int setBits, int clearBits, int exclusiveBits, KeyValuePair<double, EnumDef>[] enumValues)
		: base(pdfSpec, typeName)
	{
		Offset = offset;
		Factor = factor;
		LowerLimit = lowerLimit;
		UpperLimit = upperLimit;
		SetBits = setBits;
		ClearBits = clearBits;
		ExclusiveBits = exclusiveBits;
		// A non-neutral bit rule forces IsInteger, and so does a nonzero whole Factor with a whole
		// Offset. Factor 0 alone does not, and neither does a fractional step such as Factor 0.5.
		if (setBits != 0 || clearBits != -1 || exclusiveBits != 0 || (factor != 0.0 && Math.Truncate(factor) == factor && Math.Truncate(offset) == offset))
		{
			numFlags |= NumberFlags.IsInteger;
		}
		if (enumValues != null && enumValues.Length != 0)
		{
			// Tracks whether the enum keys alone make the value integral; it starts false when
			// IsInteger is already set, so the loop then only copies the keys.
			bool flag = (numFlags & NumberFlags.IsInteger) == 0;
			EnumValues = new SortedList<double, EnumDef>(enumValues.Length);
			for (int i = 0; i < enumValues.Length; i++)
			{
				double key = enumValues[i].Key;
				if (flag && Math.Truncate(key) != key)
				{
					flag = false;
				}
				// SortedList.Add throws on a duplicate key, so each enum value may appear only
				// once.
				EnumValues.Add(key, enumValues[i].Value);
			}
			if (flag)
			{
				numFlags |= NumberFlags.IsInteger;
			}
		}
		NumberFlags = numFlags;
	}

	/// <summary>
	/// Copies every rule and shares the same EnumValues list; only the constraints differ.
	/// </summary>
	private NumberDef(NumberDef def, SignalConstraint[] constraints)
		: base(def, constraints)
	{
		NumberFlags = def.NumberFlags;
		Offset = def.Offset;
		Factor = def.Factor;
		LowerLimit = def.LowerLimit;
		UpperLimit = def.UpperLimit;
		SetBits = def.SetBits;
		ClearBits = def.ClearBits;
		ExclusiveBits = def.ExclusiveBits;
		EnumValues = def.EnumValues;
	}

	/// <summary>
	/// Returns a new definition and leaves this one unchanged, so the shared static presets keep
	/// their original constraints.
	/// </summary>
	public override NumberDef AddConstraints(params SignalConstraint[] constraints)
	{
		return new NumberDef(this, ItemDef.AppendArray(Constraints, constraints));
	}

	/// <summary>
	/// Fixes the bit rules at their neutral values, so IsInteger depends only on Factor, Offset and
	/// the enum keys.
	/// </summary>
	private static ItemDef NewNumber(PdfSpec pdfSpec, ItemFlags flags, NumberFlags numFlags, double offset, double factor, double lowerLimit, double upperLimit, KeyValuePair<double, EnumDef>[] enumValues)
	{
		return new ObjectItemDef(new NumberDef(pdfSpec, "Number", numFlags, offset, factor, lowerLimit, upperLimit, 0, -1, 0, enumValues), flags);
	}

	private static ItemDef NewNumber(PdfSpec pdfSpec, string typeName, ItemFlags flags, NumberFlags numFlags, double offset, double factor, double lowerLimit, double upperLimit, KeyValuePair<double, EnumDef>[] enumValues)
	{
		return new ObjectItemDef(new NumberDef(pdfSpec, typeName, numFlags, offset, factor, lowerLimit, upperLimit, 0, -1, 0, enumValues), flags);
	}

	public static ItemDef NewItemDef(PdfSpec pdfSpec, ItemFlags flags, NumberFlags numFlags, double offset, double factor, double lowerLimit = double.NaN, double upperLimit = double.NaN, int setBits = 0, int clearBits = -1, int exclusiveBits = 0, params KeyValuePair<double, EnumDef>[] enumValues)
	{
		return new ObjectItemDef(new NumberDef(pdfSpec, "Number", numFlags, offset, factor, lowerLimit, upperLimit, setBits, clearBits, exclusiveBits, enumValues), flags);
	}

	public static ItemDef NewItemDef(PdfSpec pdfSpec, string typeName, ItemFlags flags, NumberFlags numFlags, double offset, double factor, double lowerLimit, double upperLimit, int setBits, int clearBits, int exclusiveBits, params KeyValuePair<double, EnumDef>[] enumValues)
	{
		return new ObjectItemDef(new NumberDef(pdfSpec, typeName, numFlags, offset, factor, lowerLimit, upperLimit, setBits, clearBits, exclusiveBits, enumValues), flags);
	}

	/// <summary>
	/// Factor 1 sets IsInteger, and LowerLimit 1 with no upper limit describes 1, 2, 3 and upward.
	/// </summary>
	public static ItemDef NewPositiveInteger(ItemFlags flags)
	{
		return new ObjectItemDef(new NumberDef(ObjectDef.PdfSpecDef, "PositiveInteger", NumberFlags.None, 0.0, 1.0, 1.0, double.NaN, 0, -1, 0, null), flags);
	}

	/// <summary>
	/// LowerLimit 0 instead of 1 admits zero.
	/// </summary>
	public static ItemDef NewNonNegativeInteger(ItemFlags flags)
	{
		return new ObjectItemDef(new NumberDef(ObjectDef.PdfSpecDef, "NonNegativeInteger", NumberFlags.None, 0.0, 1.0, 0.0, double.NaN, 0, -1, 0, null), flags);
	}

	/// <summary>
	/// Tags the value with the default 1.4 spec.
	/// </summary>
	public static KeyValuePair<double, EnumDef> MakeEnum(double v)
	{
		return new KeyValuePair<double, EnumDef>(v, new EnumDef(ObjectDef.PdfSpecDef, null));
	}

	public static KeyValuePair<double, EnumDef> MakeEnum(PdfSpec pdfSpec, double v)
	{
		return new KeyValuePair<double, EnumDef>(v, new EnumDef(pdfSpec, null));
	}

	/// <summary>
	/// Values are compared after removing Offset, and the remainder is taken in units of Factor. A
	/// remainder within double epsilon of 0, or one rounding up to about 1, counts as a match, so
	/// 2.9999999999999996 passes with Factor 1. With Factor 0, % yields NaN, both comparisons fail,
	/// and every value is accepted.
	/// </summary>
	public bool SatisfiesFactor(double v)
	{
		// Math.Abs folds negative remainders from %: with Factor 2, -6 gives 0 and passes, while
		// -7 gives 0.5 and fails.
		v = Math.Abs((v - Offset) % Factor / Factor);
		if (v > 2.220446049250313E-16)
		{
			return v >= 0.9999999999999998;
		}
		return true;
	}
}
