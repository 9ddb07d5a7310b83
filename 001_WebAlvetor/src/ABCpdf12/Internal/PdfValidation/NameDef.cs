using System.Collections.Generic;
using System.Runtime.InteropServices;
using PdfAtom = WebAlvetor.ABCpdf12.Atoms.Name;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    /// <summary>
    /// Names can have a text signal attached.
    /// </summary>
    sealed class NameDef : ObjectDef
    {
        public readonly TextSignal[] TextSignals;

        /// <summary>
        /// An optional pattern associated with the name
        /// </summary>
        public readonly string? Pattern;

        /// <summary>
        /// Used for enumerable names - the set of allowed values
        /// </summary>
        public readonly SortedList<string, EnumDef>? EnumValues;

        /// <summary>
        /// Define a name def
        /// </summary>
        /// <param name="pdfSpec">Spec to attach (for validating versions</param>
        /// <param name="referenceType">Typically PdfObjectType.Any</param>
        /// <param name="expectedTypeEntry">If it has a type (e.g. /Subtype /Widget) we check for the value.</param>
        /// <param name="textSignals">Text signals attached to the name</param>
        /// <param name="pattern">An optional pattern associated with the name</param>
        /// <param name="enumValues">The allowed values for the name, if any.</param>
        public NameDef(PdfSpec pdfSpec, PdfObjectType referenceType, string expectedTypeEntry, TextSignal[] textSignals, string? pattern, KeyValuePair<string, EnumDef>[]? enumValues) : base(pdfSpec, referenceType, expectedTypeEntry)
        {
            this.Pattern = pattern;
            this.TextSignals = textSignals;
            // A null or empty list leaves EnumValues null, which means any name is allowed.
            if (enumValues != null && enumValues.Length > 0)
            {
                // The list is ordered with the validator's name comparer. Add throws on a
                // duplicate key, so each enum value must be unique.
                EnumValues = new SortedList<string, EnumDef>(enumValues.Length, PdfValidator.NameComparer);
                for (int i = 0; i < enumValues.Length; i++)
                    EnumValues.Add(enumValues[i].Key, enumValues[i].Value);
            }
        }

        /// <summary>
        /// This constructor leaves TextSignals null, unlike the public one.
        /// </summary>
        NameDef(PdfSpec pdfSpec, string name, string? pattern, KeyValuePair<string, EnumDef>[]? enumValues) : base(pdfSpec, name)
        {
            this.Pattern = pattern;
            if (enumValues != null && enumValues.Length > 0)
            {
                EnumValues = new SortedList<string, EnumDef>(enumValues.Length, PdfValidator.NameComparer);
                for (int i = 0; i < enumValues.Length; i++)
                    EnumValues.Add(enumValues[i].Key, enumValues[i].Value);
            }
        }
        /// <summary>
        /// The copy shares the original's enum list and text signals.
        /// </summary>
        private NameDef(NameDef original, SignalConstraint[] constraints) : base(original, constraints)
        {
            TextSignals = original.TextSignals;
            Pattern = original.Pattern;
            EnumValues = original.EnumValues;
        }

        public static readonly ItemDef OptionalName = NewItemDef(PdfSpecDef, ItemFlags.None, null, null);
        public static readonly ItemDef RequiredName = NewItemDef(PdfSpecDef, ItemFlags.Required, null, null);

        public override PdfAtomType AtomType => PdfAtomType.Name;

        public override string? ConstantValue
        {
            get
            {
                // A single allowed value is treated as a constant. Two or more, or none, give
                // null.
                if (EnumValues != null && EnumValues.Count == 1)
                    return EnumValues.Keys[0];
                return null;
            }
        }

        public override NameDef AddConstraints(params SignalConstraint[] constraints) => new NameDef(this, AppendArray(this.Constraints, constraints));

        /// <summary>
        /// When called with no enum values, the params array is empty, which means no restriction.
        /// </summary>
        public static ItemDef NewItemDef(PdfSpec pdfSpec, ItemFlags flags, string? pattern, params KeyValuePair<string, EnumDef>[]? enumValues) => new ObjectItemDef(new NameDef(pdfSpec, ObjectDef.TypeName, pattern, enumValues), flags);
        public static ItemDef NewItemDef(PdfSpec pdfSpec, string name, ItemFlags flags, string? pattern, params KeyValuePair<string, EnumDef>[]? enumValues) => new ObjectItemDef(new NameDef(pdfSpec, name, pattern, enumValues), flags);

        [StructLayout(LayoutKind.Auto)]
        public struct EnumDef
        {
            /// <summary>
            /// Each allowed value carries its own spec and constraints, for example for version
            /// limits.
            /// </summary>
            public readonly PdfSpec PdfSpec;
            public readonly SignalConstraint[]? Constraints;
            public EnumDef(PdfSpec pdfSpec, SignalConstraint[]? constraints)
            {
                this.PdfSpec = pdfSpec;
                this.Constraints = constraints;
            }
        }
    }
}
