using System;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    /// <summary>
    /// A definition for a bool (which can be checked for a specific boolean value)
    /// </summary>
    internal sealed class BoolDef : ObjectDef
    {
        /// <summary>
        /// Null means any boolean is accepted; true or false means only that value satisfies the
        /// def.
        /// </summary>
        public readonly bool? Truth;

        private BoolDef(PdfSpec pdfSpec, string name, bool? truth) : base(pdfSpec, name) => this.Truth = truth;
        /// <summary>
        /// The copy keeps the required truth value, so adding constraints never loosens which
        /// boolean is accepted.
        /// </summary>
        private BoolDef(BoolDef original, SignalConstraint[] constraints) : base(original, constraints) => this.Truth = original.Truth;

        /// <summary>
        /// The general def is for true or false bool values
        /// </summary>
        public static readonly ItemDef OptionalBool = NewItemDef(ObjectDef.PdfSpecDef, ObjectDef.TypeBool, ItemFlags.None, null);

        /// <summary>
        /// The general def is for true or false bool values
        /// </summary>
        public static readonly ItemDef RequiredBool = NewItemDef(ObjectDef.PdfSpecDef, ObjectDef.TypeBool, ItemFlags.Required, null);

        /// <summary>
        /// But when promoting an optional bool to required, we default to false.
        /// </summary>
        public static readonly ItemDef OptionalFalse = NewItemDef(ObjectDef.PdfSpecDef, ObjectDef.TypeBool, ItemFlags.None, false);

        /// <summary>
        /// For values such as the "Removable" flag of Dialog annotations, we only want true values.
        /// </summary>
        public static readonly ItemDef RequiredTrue = NewItemDef(ObjectDef.PdfSpecDef, ObjectDef.TypeBool, ItemFlags.Required, true);

        public override PdfAtomType AtomType => PdfAtomType.Boolean;
        /// <summary>
        /// This is the text form of the required value, or null when either boolean is allowed.
        /// </summary>
        public override string? ConstantValue => Truth == null ? null : Truth.Value == false ? "false" : "true";
        /// <summary>
        /// This returns a new def and leaves this one unchanged, so the shared static defs can be
        /// extended safely.
        /// </summary>
        public override BoolDef AddConstraints(params SignalConstraint[] constraints) => new BoolDef(this, AppendArray(this.Constraints, constraints));

        private static ItemDef NewItemDef(PdfSpec pdfSpec, string name, ItemFlags itemFlags, bool? truth) => new ObjectItemDef(new BoolDef(pdfSpec, name, truth), itemFlags);
        /// <summary>
        /// This is like OptionalBool but tied to the given spec instead of the default one.
        /// </summary>
        public static ItemDef NewOptionalBool(PdfSpec pdfSpec) => NewItemDef(pdfSpec, ObjectDef.TypeBool, ItemFlags.None, null);
    }
}
