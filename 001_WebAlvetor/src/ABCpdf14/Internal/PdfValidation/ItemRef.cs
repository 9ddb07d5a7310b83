/*
 * Refers to a PDF object type instead of describing a value itself. It keeps the spec and object
 * type, reports no ObjectDef and atom type None, and its GetActualDef returns the reference
 * unchanged. AddSignals and AddConstraints build a new ItemRef with the appended array and copy
 * the other fields, so a reference held in a shared static definition is never altered.
 */
using WebAlvetor.ABCpdf14.Atoms;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class ItemRef : ItemDef
    {
        private readonly PdfSpec pdfSpec;
        private readonly PdfObjectType type;

        /// <summary>
        /// Signals and constraints default to null. AppendArray then returns just the added array.
        /// </summary>
        public ItemRef(PdfSpec pdfSpec,
                       PdfObjectType type,
                       ItemFlags flags = ItemFlags.None,
                       Signal[] signals = null,
                       Constraint[] constraints = null) : base(flags, signals, constraints)
        {
            this.pdfSpec = pdfSpec;
            this.type = type;
        }

        public override PdfSpec PdfSpec => this.pdfSpec;

        public override PdfObjectType Type => this.type;

        public override ObjectDef ObjectDef => null;

        public override PdfAtomType AtomType => PdfAtomType.None;

        public override ItemDef GetActualDef(IResolver resolver,
                                             IndirectObject obj,
                                             Atom atom,
                                             Atom parent,
                                             List<ItemDef> defList,
                                             ref ItemDef.CachedDef cached) => this;

        public override ItemDef AddSignals(params Signal[] signals) =>
            new ItemRef(this.PdfSpec,
                        this.Type, 
                        this.Flags,
                        ItemDef.AppendArray(this.Signals, signals),
                        this.Constraints);

        public override ItemDef AddConstraints(params Constraint[] constraints) =>
            new ItemRef(this.PdfSpec,
                        this.Type, 
                        this.Flags,
                        this.Signals,
                        ItemDef.AppendArray(this.Constraints, constraints));
    }
}
