/*
 * Describes the rules a PDF number value must meet: a step (Factor counted from Offset), lower and
 * upper limits, bit masks and a sorted table of allowed values, each tagged with its own PDF spec.
 * The constructor works out the IsInteger flag from those settings, and NumberFlags is fixed once
 * it returns. Instances are immutable, so AddConstraints builds a copy with a longer constraint
 * list that shares the enum table. Static factories wrap each NumberDef in an ObjectItemDef, and
 * the static fields are ready-made definitions built through them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class NumberDef : ObjectDef
    {
        /// <summary>
        /// The caller's flags, plus IsInteger when the constructor infers it.
        /// </summary>
        public readonly NumberFlags NumberFlags;
        /// <summary>
        /// Allowed values are Offset plus a whole multiple of Factor, as SatisfiesFactor tests; the
        /// plain-number definitions below pass 0 for both.
        /// </summary>
        public readonly double Offset;
        public readonly double Factor;
        /// <summary>
        /// NaN marks an unset limit, as CalculatedUpperLimit shows for the upper one.
        /// </summary>
        public readonly double LowerLimit;
        public readonly double UpperLimit;
        /// <summary>
        /// The constructor treats 0, -1 and 0 as having no bit rule; any other value makes the
        /// number an integer.
        /// </summary>
        public readonly int SetBits;
        public readonly int ClearBits;
        public readonly int ExclusiveBits;
        /// <summary>
        /// Null unless enum values were given, and then never empty; keys are kept in ascending
        /// order.
        /// </summary>
        public readonly SortedList<double, EnumDef> EnumValues;

        NumberDef(PdfSpec Version, string TypeName, NumberFlags NumberFlags, double Offset,
                  double Factor, double LowerLimit, double UpperLimit, int SetBits, int ClearBits,
                  int ExclusiveBits, KeyValuePair<double, EnumDef>[] EnumValues) : base(Version, TypeName)
        {
            this.Offset = Offset;
            this.Factor = Factor;
            this.LowerLimit = LowerLimit;
            this.UpperLimit = UpperLimit;
            this.SetBits = SetBits;
            this.ClearBits = ClearBits;
            this.ExclusiveBits = ExclusiveBits;

            // Any bit rule, or a nonzero whole Factor with a whole Offset, can only be met by
            // integers. Example: Factor 2 with Offset 0 sets IsInteger; Factor 0.5 does not.
            if (SetBits != 0 || ClearBits != -1 || ExclusiveBits != 0 ||
                (Factor != 0 && Math.Truncate(Factor) == Factor && Math.Truncate(Offset) == Offset))
            {
                NumberFlags |= NumberFlags.IsInteger;
            }

            if (EnumValues != null && EnumValues.Length != 0)
            {
                // Starts true only when the flag is not yet set, so the keys decide; one
                // fractional key such as 0.5 keeps the flag from being added.
                bool IsInteger = (NumberFlags & NumberFlags.IsInteger) == 0;
                this.EnumValues = new SortedList<double, EnumDef>(EnumValues.Length);
                for (int Index = 0; Index < EnumValues.Length; Index++)
                {
                    double EnumKey = EnumValues[Index].Key;
                    if (IsInteger && Math.Truncate(EnumKey) != EnumKey)
                    {
                        IsInteger = false;
                    }
                    // SortedList.Add throws ArgumentException on a duplicate key, so each enum
                    // value must be distinct.
                    this.EnumValues.Add(EnumKey, EnumValues[Index].Value);
                }

                if (IsInteger)
                {
                    NumberFlags |= NumberFlags.IsInteger;
                }
            }

            // Assigned last because the parameter is updated above; the readonly field cannot
            // change after construction.
            this.NumberFlags = NumberFlags;
        }

        NumberDef(NumberDef Source, SignalConstraint[] Constraints) : base(Source, Constraints)
        {
            this.NumberFlags = Source.NumberFlags;
            Offset = Source.Offset;
            Factor = Source.Factor;
            LowerLimit = Source.LowerLimit;
            UpperLimit = Source.UpperLimit;
            SetBits = Source.SetBits;
            ClearBits = Source.ClearBits;
            ExclusiveBits = Source.ExclusiveBits;
            // The enum table is shared by reference with Source, not copied.
            EnumValues = Source.EnumValues;
        }

        /// <summary>
        /// Positive and NonNegative forms both use a lower limit of 0 and differ only in
        /// StrictLowerLimit; a Factor of 0 leaves IsInteger unset.
        /// </summary>
        public readonly static ItemDef OptionalNum = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.None, NumberFlags.None, 0,
                                                                0, double.NaN, double.NaN, 0, -1, 0, null);
        public readonly static ItemDef OptionalPositiveNum = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.None, NumberFlags.StrictLowerLimit, 0,
                                                                        0, 0, double.NaN, 0, -1, 0, null);
        public readonly static ItemDef OptionalNonNegativeNum = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.None, NumberFlags.None, 0,
                                                                           0, 0, double.NaN, 0, -1, 0, null);
        public readonly static ItemDef RequiredNum = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0,
                                                                0, double.NaN, double.NaN, 0, -1, 0, null);
        public readonly static ItemDef RequiredPositiveNum = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.Required, NumberFlags.StrictLowerLimit, 0,
                                                                        0, 0, double.NaN, 0, -1, 0, null);
        public readonly static ItemDef RequiredNonNegativeNum = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0,
                                                                           0, 0, double.NaN, 0, -1, 0, null);
        /// <summary>
        /// Limits 0 and 1 bound the value to the unit range.
        /// </summary>
        public readonly static ItemDef OptionalWithinUnit = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.None, NumberFlags.None, 0,
                                                                       0, 0, 1, 0, -1, 0, null);
        public readonly static ItemDef RequiredWithinUnit = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0,
                                                                       0, 0, 1, 0, -1, 0, null);

        /// <summary>
        /// Factor 1 with Offset 0 makes the constructor set IsInteger.
        /// </summary>
        public readonly static ItemDef OptionalInteger = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.None, NumberFlags.None, 0,
                                                                    1, double.NaN, double.NaN, 0, -1, 0, null);
        /// <summary>
        /// The helpers use Factor 1 with a lower limit of 1 for Positive and 0 for NonNegative.
        /// </summary>
        public readonly static ItemDef OptionalPositiveInteger = NewPositiveInteger(ItemFlags.None);
        public readonly static ItemDef OptionalNonNegativeInteger = NewNonNegativeInteger(ItemFlags.None);
        public readonly static ItemDef RequiredInteger = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0,
                                                                    1, double.NaN, double.NaN, 0, -1, 0, null);
        public readonly static ItemDef RequiredPositiveInteger = NewPositiveInteger(ItemFlags.Required);
        public readonly static ItemDef RequiredNonNegativeInteger = NewNonNegativeInteger(ItemFlags.Required);
        /// <summary>
        /// Factor 2 from Offset 0 allows 0, 2, 4 and so on; SatisfiesFactor(3) gives a fraction of
        /// 0.5 and fails.
        /// </summary>
        public readonly static ItemDef RequiredNonNegativeEvenInteger = NewItemDef(NumberDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0,
                                                                                   2, 0, double.NaN, 0, -1, 0, null);
        /// <summary>
        /// Same helpers with IsNotRef added.
        /// </summary>
        public readonly static ItemDef OptionalDirectPositiveInteger = NewPositiveInteger(ItemFlags.IsNotRef);
        public readonly static ItemDef OptionalDirectNonNegativeInteger = NewNonNegativeInteger(ItemFlags.IsNotRef);
        public readonly static ItemDef RequiredDirectPositiveInteger = NewPositiveInteger(ItemFlags.Required | ItemFlags.IsNotRef);
        public readonly static ItemDef RequiredDirectNonNegativeInteger = NewNonNegativeInteger(ItemFlags.Required | ItemFlags.IsNotRef);

        /// <summary>
        /// Steps of 100 within 100 to 900, tagged for PDF 1.5: 400 leaves a fraction of 0 and
        /// passes, 450 leaves 0.5 and fails.
        /// </summary>
        public readonly static ItemDef OptionalFontWeight = NewItemDef(PdfSpec5, ItemFlags.None, NumberFlags.None, 0,
                                                                       100, 100, 900, 0, -1, 0, null);
        /// <summary>
        /// Enum-only definitions: every key is whole, so the constructor sets IsInteger. The V5
        /// forms tag 16 with PDF 1.5, while RequiredBitsPerComponent gives it the default spec.
        /// </summary>
        public readonly static ItemDef OptionalBitsPerComponentV5 = NewItemDef(NumberDef.PdfSpecDef, ae.amy(-1438726167), ItemFlags.None, NumberFlags.None,
                                                                               0, 0, double.NaN, double.NaN, 0, -1, 0,
                                                                               MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
                                                                               MakeEnum(PdfSpec5, 16));
        public readonly static ItemDef RequiredBitsPerComponentV5 = NewItemDef(NumberDef.PdfSpecDef, ae.amy(-1438726167), ItemFlags.Required, NumberFlags.None,
                                                                               0, 0, double.NaN, double.NaN, 0, -1, 0,
                                                                               MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
                                                                               MakeEnum(PdfSpec5, 16));
        public readonly static ItemDef RequiredBitsPerComponent = NewItemDef(NumberDef.PdfSpecDef, ae.amy(-1438726167), ItemFlags.Required, NumberFlags.None,
                                                                             0, 0, double.NaN, double.NaN, 0, -1, 0,
                                                                             MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
                                                                             MakeEnum(16));
        public readonly static ItemDef RequiredBitsPerCoordinate = NewItemDef(NumberDef.PdfSpecDef, ae.amy(-1438726389), ItemFlags.Required, NumberFlags.None,
                                                                              0, 0, double.NaN, double.NaN, 0, -1, 0,
                                                                              MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
                                                                              MakeEnum(16), MakeEnum(32));
        public readonly static ItemDef RequiredBitsPerSample = NewItemDef(NumberDef.PdfSpecDef, ae.amy(-1438726358), ItemFlags.None, NumberFlags.None,
                                                                          0, 0, double.NaN, double.NaN, 0, -1, 0,
                                                                          MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
                                                                          MakeEnum(16), MakeEnum(24), MakeEnum(32));

        /// <summary>
        /// ExclusiveBits covers bits 2 and 5, a mask value of 36; a nonzero mask also sets
        /// IsInteger.
        /// </summary>
        public readonly static ItemDef OptionalFontFlags = NewItemDef(NumberDef.PdfSpecDef, ae.amy(-1438726335), ItemFlags.None, NumberFlags.None, 0,
                                                                      1, double.NaN, double.NaN, 0, -1, 1 << 2 | 1 << 5, null);
        public readonly static ItemDef RequiredFontFlags = NewItemDef(NumberDef.PdfSpecDef, ae.amy(-1438726335), ItemFlags.Required, NumberFlags.None, 0,
                                                                      1, double.NaN, double.NaN, 0, -1, 1 << 2 | 1 << 5, null);
        public readonly static ItemDef RequiredTreeLeafCount = NewNonNegativeInteger(ItemFlags.Required | ItemFlags.IsTreeLeafCount);

        public override PdfAtomType AtomType
        {
            get
            {
                return PdfAtomType.Number;
            }
        }

        /// <summary>
        /// With exactly one enum value, that value is the only one allowed, so it is returned
        /// formatted with the validator's number format; otherwise null.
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
        /// UpperLimit when set, else the largest enum key, else positive infinity. Example: keys 1,
        /// 2, 4, 8, 16 with a NaN UpperLimit give 16.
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
                    IList<double> Keys = EnumValues.Keys;
                    // EnumValues is never empty when non-null, so the last index is valid.
                    double CalculatedUpperLimit = Keys[Keys.Count - 1];
                    int Index = Keys.Count - 1;
                    while (Index > 0)
                    {
                        Index--;
                        double Key = Keys[Index];
                        if (Key > CalculatedUpperLimit)
                        {
                            CalculatedUpperLimit = Key;
                        }
                    }

                    return CalculatedUpperLimit;
                }

                return double.PositiveInfinity;
            }
        }

        /// <summary>
        /// Returns a new definition with the constraints appended; this one is unchanged.
        /// </summary>
        public override NumberDef AddConstraints(params SignalConstraint[] ConstraintsToAdd)
        {
            return new NumberDef(this, ItemDef.AppendArray(Constraints, ConstraintsToAdd));
        }

        /// <summary>
        /// Turns the remainder of Number - Offset into a fraction of one Factor step and accepts it
        /// when within machine epsilon of 0 or of 1, absorbing rounding either side. Math.Abs is
        /// needed because % keeps the dividend's sign: -6 with Factor 4 gives -0.5, then 0.5, and
        /// fails. A zero Factor gives NaN, which fails both tests.
        /// </summary>
        public bool SatisfiesFactor(double Number)
        {
            Number = Math.Abs((Number - Offset) % Factor / Factor);
            return Number <= 2.220446049250313e-16 || Number >= 0.9999999999999998;
        }

        /// <summary>
        /// Uses a fixed default type name; the overload below takes one from the caller.
        /// </summary>
        public static ItemDef NewItemDef(PdfSpec PdfSpec, ItemFlags Flags, NumberFlags NumberFlags, double Offset, double Factor,
                                         double LowerLimit, double UpperLimit, int SetBits, int ClearBits, int ExclusiveBits,
                                         params KeyValuePair<double, EnumDef>[] EnumValues)
        {
            return new ObjectItemDef(new NumberDef(PdfSpec, ae.amy(-1438726299), NumberFlags, Offset, Factor, LowerLimit, UpperLimit,
                                                   SetBits, ClearBits, ExclusiveBits, EnumValues), Flags);
        }

        public static ItemDef NewItemDef(PdfSpec PdfSpec, string TypeName, ItemFlags Flags, NumberFlags NumberFlags, double Offset, double Factor,
                                         double LowerLimit, double UpperLimit, int SetBits, int ClearBits, int ExclusiveBits,
                                         params KeyValuePair<double, EnumDef>[] EnumValues)
        {
            return new ObjectItemDef(new NumberDef(PdfSpec, TypeName, NumberFlags, Offset, Factor,
                                                   LowerLimit, UpperLimit, SetBits, ClearBits, ExclusiveBits, EnumValues), Flags);
        }

        /// <summary>
        /// Factor 1 with lower limit 1; NewNonNegativeInteger differs only in a lower limit of 0.
        /// </summary>
        public static ItemDef NewPositiveInteger(ItemFlags Flags)
        {
            return new ObjectItemDef(new NumberDef(NumberDef.PdfSpecDef, ae.amy(-1438712896), NumberFlags.None, 0, 1, 1, double.NaN,
                                                   0, -1, 0, null), Flags);
        }

        public static ItemDef NewNonNegativeInteger(ItemFlags Flags)
        {
            return new ObjectItemDef(new NumberDef(NumberDef.PdfSpecDef, ae.amy(-1438712896), NumberFlags.None, 0, 1, 0, double.NaN,
                                                   0, -1, 0, null), Flags);
        }

        /// <summary>
        /// Uses the default 1.4 spec and no constraints; the overload below takes the spec.
        /// </summary>
        public static KeyValuePair<double, EnumDef> MakeEnum(double Value)
        {
            return new KeyValuePair<double, EnumDef>(Value, new EnumDef(ObjectDef.PdfSpecDef, null));
        }

        public static KeyValuePair<double, EnumDef> MakeEnum(PdfSpec PdfSpec, double Value)
        {
            return new KeyValuePair<double, EnumDef>(Value, new EnumDef(PdfSpec, null));
        }

        /// <summary>
        /// Per-value data in the enum table: the PDF spec the value belongs to and its constraints,
        /// which MakeEnum leaves null.
        /// </summary>
        public readonly struct EnumDef
        {
            public readonly PdfSpec PdfSpec;
            public readonly SignalConstraint[] Constraints;

            public EnumDef(PdfSpec PdfSpec, SignalConstraint[] Constraints)
            {
                this.PdfSpec = PdfSpec;
                this.Constraints = Constraints;
            }
        }
    }
}
