using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{

	/// <summary>
	/// This represents a def of a indirect reference (i.e. an item, not an object), that
    /// may point to an item of a different type.  We store the PdfSpec too, because we occasionally
    /// need to check things like what the max version of a thing is.
    /// </summary>
	sealed class ItemRef : ItemDef {
        readonly PdfSpec pdfSpec;
        readonly PdfObjectType pdfType;
        /// <summary>
        /// Null signals or constraints are passed through as they are. The Add methods handle a
        /// null original through AppendArray.
        /// </summary>
        public ItemRef(PdfSpec pdfSpec, PdfObjectType pdfType, ItemFlags flags, Signal[]? signals, Constraint[]? constraints) : base(flags, signals!, constraints!) {
            this.pdfSpec = pdfSpec;
            this.pdfType = pdfType;
        }

        public override PdfSpec PdfSpec => pdfSpec;
        public override PdfObjectType Type => pdfType;
        public override ObjectDef? ObjectDef => null;
        public override PdfAtomType AtomType => PdfAtomType.None;
        /// <summary>
        /// A reference resolves to itself here, and no dereferencing takes place in this class.
        /// </summary>
        public override ItemDef GetActualDef(IResolver resolver, IndirectObject origin, Atom container, Atom pageContainer, List<ItemDef> defInfo, ref CachedDef cachedDef) => this;
        /// <summary>
        /// This keeps the spec, type and flags, and appends to the signals only.
        /// </summary>
        public override ItemDef AddSignals(params Signal[] addSignals) => new ItemRef(PdfSpec, Type, Flags, ItemDef.AppendArray(this.Signals, addSignals), this.Constraints);
        public override ItemDef AddConstraints(params Constraint[] addConstrains) => new ItemRef(PdfSpec, Type, Flags, this.Signals, ItemDef.AppendArray(this.Constraints, addConstrains));
    }
}
