using System;
using System.Collections.Generic;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    /// <summary>
    /// Defines a PDF dictionary which will test the shape of dictionaries (e.g. which
    /// keys are present with which values) with the AddDict method.  DictDef subclasses
    /// ObjectDef because they have distiguishing metadata that's attached to the dict
    /// such as a "/Type /FooBar" entry.
    /// </summary>
    sealed class DictDef : ObjectDef
    {
        /// <summary>
        /// Flags a dictionary type as supporting containing no specific keys (e.g. the
        /// content of a Resources dictionary.  This type is used usually when declaring
        /// the value type of a KeyMap.
        /// </summary>
        public readonly DictFlags DictFlags;

        /// <summary>
        /// Signals are internal messages that can be picked up when descending the tree
        /// and validating Atoms, Streams, Dictionaries and Array.
        /// </summary>
        public readonly DefSignal[] Signals;

        /// <summary>
        /// The list of items
        /// </summary>
        public readonly KeyValuePair<string, ItemDef>[] ItemDefs;

        /// <summary>
        /// The key and value defs are used for map-like dictionaries whose keys are not fixed in
        /// advance.
        /// </summary>
        public readonly ItemDef? KeyDef;
        public readonly ItemDef? MappedDef;

        public DictDef(PdfSpec pdfSpec, PdfObjectType referenceType, string expectedTypeEntry, DictFlags dictFlags, DefSignal[] signals, ItemDef? keyDef, ItemDef? mappedDef, KeyValuePair<string, ItemDef>[] itemDefs)
            : base(pdfSpec, referenceType, expectedTypeEntry)
        {
            this.DictFlags = dictFlags;
            this.Signals = signals;
            this.ItemDefs = itemDefs;
            this.KeyDef = keyDef;
            this.MappedDef = mappedDef;
        }
        /// <summary>
        /// This is an undefined dictionary. Signals, ItemDefs, KeyDef and MappedDef stay null here,
        /// so callers must check for null before using them.
        /// </summary>
        private DictDef(PdfSpec pdfSpec, string name) : base(pdfSpec, name)
        {
            this.DictFlags = DictFlags.NotDefined;
        }
        /// <summary>
        /// This is a fixed-key dictionary. DictFlags keeps its default value, and Signals stays
        /// null.
        /// </summary>
        private DictDef(PdfSpec pdfSpec, string name, KeyValuePair<string, ItemDef>[] items) : base(pdfSpec, name)
        {
            this.ItemDefs = items;
        }
        /// <summary>
        /// This is a map-style dictionary. ItemDefs and Signals stay null, so each key is checked
        /// against keyDef and each value against mappedDef.
        /// </summary>
        private DictDef(PdfSpec pdfSpec, string name, DictFlags dictFlags, ItemDef? keyDef, ItemDef? mappedDef) : base(pdfSpec, name)
        {
            this.DictFlags = dictFlags;
            this.KeyDef = keyDef;
            this.MappedDef = mappedDef;
        }
        /// <summary>
        /// The copy shares the arrays of the original rather than cloning them, and only the
        /// constraints differ.
        /// </summary>
        private DictDef(DictDef original, SignalConstraint[] constraints) : base(original, constraints)
        {
            DictFlags = original.DictFlags;
            Signals = original.Signals;
            ItemDefs = original.ItemDefs;
            KeyDef = original.KeyDef;
            MappedDef = original.MappedDef;
        }

        public static readonly ItemDef OptionalUndefinedDict = NewItemDef(PdfSpecDef, ItemFlags.None);
        public static readonly ItemDef RequiredUndefinedDict = NewItemDef(PdfSpecDef, ItemFlags.Required);
        /// <summary>
        /// An appearance map requires name keys, and each value must be an indirect reference to a
        /// form XObject.
        /// </summary>
        public static readonly ItemDef OptionalAppearanceMap = NewItemDef(PdfSpecDef, "{ApperanceMap}", ItemFlags.None, NameDef.RequiredName, new ItemRef(PdfSpecDef, PdfObjectType.FormXObject, ItemFlags.Required, null, null));
        public static readonly ItemDef RequiredAppearanceMap = NewItemDef(PdfSpecDef, "{ApperanceMap}", ItemFlags.Required, NameDef.RequiredName, new ItemRef(PdfSpecDef, PdfObjectType.FormXObject, ItemFlags.Required, null, null));
        public override PdfAtomType AtomType => PdfAtomType.Dictionary;
        /// <summary>
        /// This returns a new def, so the shared static instances are never changed.
        /// </summary>
        public override DictDef AddConstraints(params SignalConstraint[] constraints) => new DictDef(this, AppendArray(this.Constraints, constraints));
        public static ItemDef NewItemDef(PdfSpec pdfSpec, string name, ItemFlags flags, KeyValuePair<string, ItemDef>[] items) => new ObjectItemDef(new DictDef(pdfSpec, name, items), flags);
        public static ItemDef NewItemDef(PdfSpec pdfSpec, ItemFlags flags, ItemDef keyDef, ItemDef mappedDef) => new ObjectItemDef(new DictDef(pdfSpec, ObjectDef.TypeDict, DictFlags.None, keyDef, mappedDef), flags);
        public static ItemDef NewItemDef(PdfSpec pdfSpec, string name, ItemFlags flags, ItemDef keyDef, ItemDef mappedDef) => new ObjectItemDef(new DictDef(pdfSpec, name, DictFlags.None, keyDef, mappedDef), flags);
        public static ItemDef NewItemDef(PdfSpec pdfSpec, string name, DictFlags dictFlags, ItemFlags itemFlags, ItemDef keyDef, ItemDef mappedDef) => new ObjectItemDef(new DictDef(pdfSpec, name, dictFlags, keyDef, mappedDef), itemFlags);
        /// <summary>
        /// This uses the private constructor that marks the dictionary DictFlags.NotDefined, so its
        /// keys are not checked.
        /// </summary>
        public static ItemDef NewItemDef(PdfSpec pdfSpec, ItemFlags flags) => new ObjectItemDef(new DictDef(pdfSpec, ObjectDef.TypeDict), flags);
    }
}
