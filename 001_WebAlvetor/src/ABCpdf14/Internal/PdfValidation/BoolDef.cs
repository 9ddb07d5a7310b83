/*
 * Describes a boolean PDF value for validation, optionally pinned to true or false. Private
 * constructors make MakeBoolDef, together with the static fields and NewOptionalBool built on it,
 * the only way to create one. Each result is wrapped in an ObjectItemDef with its flags.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class BoolDef : ObjectDef
    {
        public static readonly ItemDef OptionalBool =
            MakeBoolDef(PdfSpecDef,
                        "Boolean",
                        ItemFlags.None,
                        null);

        public static readonly ItemDef RequiredBool =
            MakeBoolDef(PdfSpecDef,
                        "Boolean",
                        ItemFlags.Required,
                        null);

        public static readonly ItemDef OptionalFalse =
            MakeBoolDef(PdfSpecDef,
                        "Boolean",
                        ItemFlags.None,
                        false);

        public static readonly ItemDef RequiredTrue =
            MakeBoolDef(PdfSpecDef,
                        "Boolean",
                        ItemFlags.Required,
                        true);

        /// <summary>
        /// Null means either boolean is described; a value pins the definition to that value.
        /// </summary>
        public readonly bool? Truth;

        private BoolDef(PdfSpec pdfSpec,
                        string typeName,
                        bool? truth) : base(pdfSpec,
                                            typeName)
        {
            this.Truth = truth;
        }

        private BoolDef(BoolDef def, SignalConstraint[] constraints) : base(def, constraints)
        {
            this.Truth = def.Truth;
        }

        public override PdfAtomType AtomType => PdfAtomType.Boolean;

        /// <summary>
        /// Returns "true" or "false" only when Truth is set, and null otherwise. For example,
        /// RequiredTrue yields "true" and OptionalBool yields null.
        /// </summary>
        public override string ConstantValue
        {
            get
            {
                bool? truth = Truth;
                return truth != null ? ((bool)truth ? "true" : "false") : null;
            }
        }

        /// <summary>
        /// Returns a copy that keeps Truth and carries the existing constraints followed by the new
        /// ones.
        /// </summary>
        public override BoolDef AddConstraints(params SignalConstraint[] constraints) =>
            new BoolDef(this, ItemDef.AppendArray(Constraints, constraints));

        private static ItemDef MakeBoolDef(PdfSpec pdfSpec,
                                           string typeName,
                                           ItemFlags flags,
                                           bool? truth) =>
            new ObjectDef.ObjectItemDef(new BoolDef(pdfSpec, typeName, truth), flags);

        /// <summary>
        /// Same shape as OptionalBool, but for a caller-given spec instead of PdfSpecDef.
        /// </summary>
        public static ItemDef NewOptionalBool(PdfSpec pdfSpec) =>
            MakeBoolDef(pdfSpec, "Boolean", ItemFlags.None, null);
    }
}
