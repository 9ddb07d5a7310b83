using WebAlvetor.ABCpdf12.Atoms;
using NullObject = WebAlvetor.ABCpdf12.Atoms.Null;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    /// <summary>
    /// A def for the null object which allows us to check for the
    /// presence of nulls explicitly (rendering them legal).
    /// </summary>
    sealed class NullDef : ObjectDef
    {
        /// <summary>
        /// The name is fixed as "/Null", so every NullDef has the same name and constant value.
        /// </summary>
        NullDef(PdfSpec pdfSpec) : base(pdfSpec, "/Null") { }
        private NullDef(NullDef original, SignalConstraint[] constraints) : base(original, constraints) { }

        /// <summary>
        /// With this def, an explicit null counts as a valid value and is not treated as an error.
        /// </summary>
        public static readonly ItemDef OptionalNull = new ObjectItemDef(new NullDef(PdfSpecDef), ItemFlags.None);
        public static readonly ItemDef RequiredNull = new ObjectItemDef(new NullDef(PdfSpecDef), ItemFlags.Required);

        public override PdfAtomType AtomType => PdfAtomType.Null;

        /// <summary>
        /// The constant value is always "/Null", since a null object has only one possible value.
        /// </summary>
        public override string? ConstantValue => "/Null";
        /// <summary>
        /// This returns a new instance, so the shared static null defs stay unchanged.
        /// </summary>
        public override NullDef AddConstraints(params SignalConstraint[] constraints) => new NullDef(this, AppendArray(this.Constraints, constraints));
    }
}
