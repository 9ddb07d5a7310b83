/*
 * Describes the PDF null value, whose ConstantValue is always "null". The private constructors
 * leave only the optional and required static definitions, plus the copies made by AddConstraints,
 * which append constraints and carry nothing else.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class NullDef : ObjectDef
    {
        public static readonly ItemDef OptionalNull =
            new ObjectDef.ObjectItemDef(new NullDef(PdfSpecDef), ItemFlags.None);

        public static readonly ItemDef RequiredNull =
            new ObjectDef.ObjectItemDef(new NullDef(PdfSpecDef), ItemFlags.Required);

        private NullDef(PdfSpec pdfSpec) : base(pdfSpec, "null")
        {
        }

        private NullDef(NullDef def, SignalConstraint[] constraints) : base(def, constraints)
        {
        }

        public override PdfAtomType AtomType => PdfAtomType.Null;

        public override string ConstantValue => "null";


        public override NullDef AddConstraints(params SignalConstraint[]constraints) =>
            new NullDef(this, ItemDef.AppendArray(Constraints, constraints));
    }
}
