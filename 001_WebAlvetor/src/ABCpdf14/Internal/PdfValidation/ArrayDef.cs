/*
 * Builds reusable array definitions for PDF validation. Each definition pairs a count definition
 * (a number definition built from the requested length) with a list of item definitions, and wraps
 * the resulting ArrayDef in an ObjectItemDef that carries required or optional flags. Subdef
 * gathers the count and item definitions. The constructors take only a Subdef, so a caller
 * describes an array by a fixed length, a length range or an explicit number definition. The
 * static fields are built once from these factories and shared. AddConstraints never changes an
 * instance; it returns a copy with more constraints.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class ArrayDef : ObjectDef
    {
        /// <summary>
        /// Subdef(2, …) picks the cached TwoCount. The single item definition is a required string.
        /// </summary>
        public static readonly ItemDef OptionalFileIdentifier =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.None,
                new ArrayDef.Subdef(2, StringDef.RequiredString));

        /// <summary>
        /// The count slot takes the non-negative even integer definition instead of a fixed length,
        /// and the one item definition is any required number. RequiredNumberPairArray below
        /// differs only in its Required flag.
        /// </summary>
        public static readonly ItemDef OptionalNumberPairArray =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.None,
                new ArrayDef.Subdef(NumberDef.RequiredNonNegativeEvenInteger,
                                    NumberDef.RequiredNum));

        public static readonly ItemDef RequiredNumberPairArray =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.Required,
                new ArrayDef.Subdef(NumberDef.RequiredNonNegativeEvenInteger,
                                    NumberDef.RequiredNum));

        /// <summary>
        /// NewIntervalArray attaches an array interval constraint with index difference 1 to the
        /// given item definition. The non-negative integer variant below passes a different item
        /// definition to the same factory.
        /// </summary>
        public static readonly ItemDef OptionalIntervalArray =
            NewIntervalArray(
                ItemFlags.None,
                NumberDef.RequiredNum);

        public static readonly ItemDef OptionalNonNegativeIntegerIntervalArray =
            NewIntervalArray(
                ItemFlags.None,
                NumberDef.RequiredNonNegativeInteger);

        /// <summary>
        /// Uses a fixed length of four rather than the even-count definition that NewIntervalArray
        /// uses, with the same interval constraint of index difference 1 on the numbers.
        /// </summary>
        public static readonly ItemDef Optional2DIntervalArray =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.None,
                new ArrayDef.Subdef(4,
                                    NumberDef.RequiredNum.AddArrayIntervalConstraint(1)));

        /// <summary>
        /// Three required numbers. Required3DPoint differs only in its flags.
        /// </summary>
        public static readonly ItemDef Optional3DPoint =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.None,
                new ArrayDef.Subdef(3, NumberDef.RequiredNum));

        public static readonly ItemDef Required3DPoint =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.Required,
                new ArrayDef.Subdef(3, NumberDef.RequiredNum));

        /// <summary>
        /// Length 6 falls to the default branch of Subdef, so Count(6) builds a fresh count
        /// definition with 6 in both bound slots. OptionalMatrix and RequiredMatrix therefore each
        /// hold their own count definition, not a shared cached one.
        /// </summary>
        public static readonly ItemDef OptionalMatrix =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.None,
                new ArrayDef.Subdef(6, NumberDef.RequiredNum));

        public static readonly ItemDef RequiredMatrix =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.Required,
                new ArrayDef.Subdef(6, NumberDef.RequiredNum));

        public static readonly ItemDef OptionalRelatedFiles =
            NewRelatedFiles(
                PdfSpecDef,
                ItemFlags.None);

        public static readonly ItemDef RequiredIntervalArray =
            NewIntervalArray(
                ItemFlags.Required,
                NumberDef.RequiredNum);

        /// <summary>
        /// Count -1 maps to EitherCount, so any length, including zero, is described. The
        /// Increasing monotone constraint is attached to the item definition, not to the array
        /// definition.
        /// </summary>
        public static readonly ItemDef RequiredLooseIncArray =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.Required,
                new ArrayDef.Subdef(-1,
                                    NumberDef
                                        .RequiredNum
                                        .AddConstraints(ArrayMonotoneConstraint
                                                            .NewLooseIncreasing())));

        /// <summary>
        /// These delegate to the public factories, which also let callers build the same three-item
        /// shape for another spec.
        /// </summary>
        public static readonly ItemDef OptionalDeviceRGBColor =
            NewOptionalDeviceRGBColor(PdfSpecDef);

        public static readonly ItemDef RequiredDeviceRGBColor =
            NewRequiredDeviceRGBColor(PdfSpecDef);

        /// <summary>
        /// The count is a number definition whose enum list holds 0, 1, 3 and 4, with NaN in the
        /// two slots where Count puts its minimum and maximum. Every item uses RequiredWithinUnit.
        /// </summary>
        public static readonly ItemDef OptionalDeviceColor =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.None,
                new ArrayDef.Subdef(
                    NumberDef.NewItemDef(PdfSpecDef,
                                         ItemFlags.Required,
                                         NumberFlags.None,
                                         0.0d,
                                         0.0d,
                                         Double.NaN,
                                         Double.NaN,
                                         0,
                                         -1,
                                         0,
                                         new KeyValuePair<double, NumberDef.EnumDef>[]
                                         {
                                             NumberDef.MakeEnum(0.0d),
                                             NumberDef.MakeEnum(1.0d),
                                             NumberDef.MakeEnum(3.0d),
                                             NumberDef.MakeEnum(4.0d)
                                         }),
                    NumberDef.RequiredWithinUnit));

        /// <summary>
        /// The count definition passes 3.0 and 4.0 in the slots that Subdef(minCount, maxCount)
        /// fills with its bounds. The item list is three required numbers followed by a nested
        /// array of any length whose items are non-negative numbers.
        /// </summary>
        public static readonly ItemDef OptionalBorder =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.None,
                new ArrayDef.Subdef(
                    NumberDef.NewItemDef(PdfSpecDef,
                                         ItemFlags.Required,
                                         NumberFlags.None,
                                         0.0d,
                                         1.0d,
                                         3.0d,
                                         4.0d,
                                         0,
                                         -1,
                                         0,
                                         null),
                    NumberDef.RequiredNum,
                    NumberDef.RequiredNum,
                    NumberDef.RequiredNum,
                    NewItemDef(PdfSpecDef,
                               ItemFlags.Required,
                               new ArrayDef.Subdef(-1,
                                                   NumberDef.RequiredNonNegativeNum))));

        public static readonly ItemDef OptionalQuadPoints =
            NewQuadPoints(PdfSpecDef,
                          ItemFlags.None);

        public static readonly ItemDef RequiredQuadPoints =
            NewQuadPoints(PdfSpecDef,
                          ItemFlags.Required);

        /// <summary>
        /// Even count, with a required reference to a Lang object followed by a required string as
        /// the item definitions.
        /// </summary>
        public static readonly ItemDef OptionalMultiLangText =
            NewItemDef(
                PdfSpecDef,
                ItemFlags.None,
                new ArrayDef.Subdef(NumberDef.RequiredNonNegativeEvenInteger,
                                    new ItemRef(PdfSpecDef,
                                                PdfObjectType.Lang,
                                                ItemFlags.Required,
                                                null,
                                                null),
                                    StringDef.RequiredString));

        /// <summary>
        /// Copied from the Subdef. For lengths 2, 3 and 4 and for any negative length, this is one
        /// of Subdef's cached statics and is shared by every array built with that length.
        /// </summary>
        public readonly ItemDef CountDef;
        /// <summary>
        /// This is the array passed to Subdef's params list. The copy constructor shares the same
        /// array rather than cloning it.
        /// </summary>
        public readonly ItemDef[] ItemDefs;

        /// <summary>
        /// Only this constructor hands a PdfObjectType to the base; the factories in this class all
        /// use the private one.
        /// </summary>
        public ArrayDef(PdfSpec pdfSpec,
                        PdfObjectType type,
                        string typeName,
                        ArrayDef.Subdef subdefs) : base(pdfSpec, type, typeName)
        {
            CountDef = subdefs.CountDef;
            ItemDefs = subdefs.ItemDefs;
        }

        private ArrayDef(PdfSpec pdfSpec,
                         string typeName,
                         ArrayDef.Subdef subdefs) : base(pdfSpec, typeName)
        {
            CountDef = subdefs.CountDef;
            ItemDefs = subdefs.ItemDefs;
        }

        /// <summary>
        /// Used by AddConstraints, keeping the count and item definitions while the base takes the
        /// combined constraints.
        /// </summary>
        private ArrayDef(ArrayDef def, SignalConstraint[] constraints) : base(def, constraints)
        {
            CountDef = def.CountDef;
            ItemDefs = def.ItemDefs;
        }

        public override PdfAtomType AtomType => PdfAtomType.Array;

        /// <summary>
        /// AppendArray returns the new constraints as they are when the instance had none, and a
        /// fresh concatenation otherwise. For example, existing [c1] plus [c2] gives [c1, c2] on
        /// the copy while this instance keeps [c1].
        /// </summary>
        public override ArrayDef AddConstraints(params SignalConstraint[] constraints) =>
            new ArrayDef(this, ItemDef.AppendArray(Constraints, constraints));

        /// <summary>
        /// Uses the generic type name "Array"; the next overload lets the caller supply its own.
        /// </summary>
        public static ItemDef NewItemDef(PdfSpec pdfSpec,
                                         ItemFlags flags,
                                         ArrayDef.Subdef subdefs) =>
            new ObjectDef.ObjectItemDef(
                new ArrayDef(pdfSpec,
                             "Array",
                             subdefs),
                flags);

        public static ItemDef NewItemDef(PdfSpec pdfSpec,
                                         string typeName,
                                         ItemFlags flags,
                                         ArrayDef.Subdef subdefs) =>
            new ObjectDef.ObjectItemDef(
                new ArrayDef(pdfSpec,
                             typeName,
                             subdefs),
                flags);

        /// <summary>
        /// Builds an even-count array whose item definition carries an array interval constraint
        /// with index difference 1.
        /// </summary>
        public static ItemDef NewIntervalArray(ItemFlags flags,
                                               ItemDef itemDef) =>
            NewItemDef(PdfSpecDef,
                       flags,
                       new ArrayDef.Subdef(NumberDef.RequiredNonNegativeEvenInteger,
                                           itemDef.AddArrayIntervalConstraint(1)));

        /// <summary>
        /// Even count, with a required string followed by a required reference to an EmbeddedFile
        /// object as the item definitions.
        /// </summary>
        public static ItemDef NewRelatedFiles(PdfSpec pdfSpec,
                                              ItemFlags flags) =>
            NewItemDef(pdfSpec,
                       flags,
                       new ArrayDef.Subdef(NumberDef.RequiredNonNegativeEvenInteger,
                                           StringDef.RequiredString,
                                           new ItemRef(PdfSpecDef,
                                                       PdfObjectType.EmbeddedFile,
                                                       ItemFlags.Required,
                                                       null,
                                                       null)));

        /// <summary>
        /// The count definition has NaN in both bound slots and 8 where Count passes 1, as the
        /// constant's name marks. Every item is any required number.
        /// </summary>
        public static ItemDef NewQuadPoints(PdfSpec pdfSpec,
                                            ItemFlags flags)
        {
            const Double RequiresMultipleOf8 = 8.0d;

            return NewItemDef(pdfSpec,
                              flags,
                              new ArrayDef.Subdef(
                                  NumberDef.NewItemDef(PdfSpecDef,
                                                       ItemFlags.Required,
                                                       NumberFlags.None,
                                                       0.0d,
                                                       RequiresMultipleOf8,
                                                       Double.NaN,
                                                       Double.NaN,
                                                       0,
                                                       -1,
                                                       0,
                                                       null),
                                  NumberDef.RequiredNum));
        }

        /// <summary>
        /// Three items, each limited by RequiredWithinUnit; the two factories differ only in flags.
        /// </summary>
        public static ItemDef NewOptionalDeviceRGBColor(PdfSpec pdfSpec) =>
            NewItemDef(pdfSpec,
                       ItemFlags.None,
                       new ArrayDef.Subdef(3, NumberDef.RequiredWithinUnit));

        public static ItemDef NewRequiredDeviceRGBColor(PdfSpec pdfSpec) =>
            NewItemDef(pdfSpec,
                       ItemFlags.Required,
                       new ArrayDef.Subdef(3, NumberDef.RequiredWithinUnit));

        /// <summary>
        /// As a struct, default(Subdef) leaves both fields null. The three constructors differ only
        /// in how CountDef is obtained.
        /// </summary>
        public struct Subdef
        {
            /// <summary>
            /// Cached count definitions for common lengths, so repeated arrays share one instance;
            /// they are hidden from the debugger view. EitherCount comes from Count(-1), giving 0
            /// and NaN in the bound slots.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private static readonly ItemDef EitherCount = Count(-1);
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private static readonly ItemDef TwoCount = Count(2);
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private static readonly ItemDef ThreeCount = Count(3);
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private static readonly ItemDef FourCount = Count(4);

            public readonly ItemDef CountDef;
            public readonly ItemDef[] ItemDefs;

            /// <summary>
            /// Lengths 2, 3, 4 and -1 reuse the cached statics. Any other non-negative count builds
            /// a new definition; for example, 6 gives Count(6) with 6 for both bounds. Any other
            /// negative value, such as -3, also maps to EitherCount.
            /// </summary>
            public Subdef(int count,
                          params ItemDef[] itemDefs)
            {
                switch (count)
                {
                    case 2:
                        this.CountDef = TwoCount;
                        break;
                    case 3:
                        this.CountDef = ThreeCount;
                        break;
                    case 4:
                        this.CountDef = FourCount;
                        break;
                    case -1:
                        this.CountDef = EitherCount;
                        break;
                    default:
                        this.CountDef = count < 0 ? EitherCount : Count(count);
                        break;
                }

                this.ItemDefs = itemDefs;
            }

            /// <summary>
            /// Unlike Count, minCount is passed through without clamping, and a negative maxCount
            /// becomes NaN. For example, (1, -1) gives 1 and NaN in the bound slots.
            /// </summary>
            public Subdef(int minCount,
                          int maxCount,
                          params ItemDef[] itemDefs)
            {
                this.CountDef = NumberDef.NewItemDef(
                    PdfSpecDef,
                    ItemFlags.Required,
                    NumberFlags.None,
                    0.0d,
                    1.0d,
                    minCount,
                    maxCount < 0 ? Double.NaN : maxCount,
                    0,
                    -1,
                    0,
                    null);
                    
                this.ItemDefs = itemDefs;
            }

            /// <summary>
            /// Accepts any item definition as the count, which is how the even-integer, enum-based
            /// and NaN-bounded counts above are supplied.
            /// </summary>
            public Subdef(ItemDef countDef,
                          params ItemDef[] itemDefs)
            {
                this.CountDef = countDef;
                this.ItemDefs = itemDefs;
            }

            /// <summary>
            /// Math.Max clamps a negative count to 0 in the minimum slot, and NaN replaces the
            /// maximum. So -1 yields 0 and NaN, while a non-negative n yields n in both slots.
            /// </summary>
            private static ItemDef Count(int count) =>
                NumberDef.NewItemDef(PdfSpecDef,
                                     ItemFlags.Required,
                                     NumberFlags.None,
                                     0.0d,
                                     1.0d,
                                     Math.Max(0, count),
                                     count < 0 ? Double.NaN : count,
                                     0,
                                     -1,
                                     0,
                                     null);
        }
    }
}
