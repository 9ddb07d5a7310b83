/*
 * Describes PDF dictionaries for validation in three forms: key names paired with item
 * definitions, a map whose keys and values each follow one item definition, or an undefined
 * dictionary marked by DictFlags.NotDefined. The NewItemDef overloads pick the matching private
 * constructor and wrap the DictDef in an ObjectItemDef with its flags. Only the public constructor
 * takes an object type and signals. AddConstraints copies every field into a new instance, leaving
 * shared static definitions unaltered.
 */
using WebAlvetor.ABCpdf14.Atoms;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class DictDef : ObjectDef
    {
        /// <summary>
        /// Undefined dictionaries carry only the NotDefined flag and have no item, key or mapped
        /// definitions.
        /// </summary>
        public static readonly ItemDef OptionalUndefinedDict =
            NewItemDef(PdfSpecDef, ItemFlags.None);

        public static readonly ItemDef RequiredUndefinedDict =
            NewItemDef(PdfSpecDef, ItemFlags.Required);

        /// <summary>
        /// Map form: the key definition is a required name, and the mapped definition is a required
        /// reference to a FormXObject. The Required variant below differs only in its flags.
        /// </summary>
        public static readonly ItemDef OptionalAppearanceMap =
            NewItemDef(PdfSpecDef,
                       "AppearanceMap",
                       ItemFlags.None,
                       NameDef.RequiredName,
                       new ItemRef(PdfSpecDef,
                                   PdfObjectType.FormXObject,
                                   ItemFlags.Required,
                                   null,
                                   null));

        public static readonly ItemDef RequiredAppearanceMap =
            NewItemDef(PdfSpecDef,
                       "AppearanceMap",
                       ItemFlags.Required,
                       NameDef.RequiredName,
                       new ItemRef(PdfSpecDef,
                                   PdfObjectType.FormXObject,
                                   ItemFlags.Required,
                                   null,
                                   null));

        /// <summary>
        /// Left at the enum's default value by the key-list constructor. It is NotDefined for
        /// undefined dictionaries and comes from the caller for the map forms.
        /// </summary>
        public readonly DictFlags DictFlags;
        /// <summary>
        /// Set only by the public constructor and carried over by the copy constructor, so it is
        /// null on every definition the factories here make.
        /// </summary>
        public readonly DefSignal[] Signals;
        /// <summary>
        /// Key-name-to-definition pairs; null for the map and undefined forms.
        /// </summary>
        public readonly KeyValuePair<string, ItemDef>[] ItemDefs;
        /// <summary>
        /// KeyDef and MappedDef are used by the map form and are null for the key-list and
        /// undefined forms built here.
        /// </summary>
        public readonly ItemDef KeyDef;
        public readonly ItemDef MappedDef;

        public DictDef(PdfSpec pdfSpec,
                       PdfObjectType type,
                       string typeName,
                       DictFlags dictFlags,
                       DefSignal[] signals,
                       ItemDef keyDef,
                       ItemDef mappedDef,
                       KeyValuePair<string, ItemDef>[] itemDefs): base(pdfSpec, type, typeName)
        {
            this.DictFlags = dictFlags;
            this.Signals = signals;
            this.ItemDefs = itemDefs;
            this.KeyDef = keyDef;
            this.MappedDef = mappedDef;
        }

        private DictDef(PdfSpec pdfSpec, string typeName) : base(pdfSpec, typeName)
            => this.DictFlags = DictFlags.NotDefined;

        private DictDef(PdfSpec pdfSpec,
                        string typeName,
                        KeyValuePair<string, ItemDef>[] itemDefs) : base(pdfSpec, typeName)
            => this.ItemDefs = itemDefs;

        private DictDef(PdfSpec pdfSpec,
                        string typeName,
                        DictFlags flags,
                        ItemDef keyDef,
                        ItemDef mappedDef) : base(pdfSpec, typeName)
        {
            this.DictFlags = flags;
            this.KeyDef = keyDef;
            this.MappedDef = mappedDef;
        }

        /// <summary>
        /// Shares the arrays and definitions of the source instance, so a copy from AddConstraints
        /// differs only in its constraints.
        /// </summary>
        private DictDef(DictDef def, SignalConstraint[] constraints) : base(def, constraints)
        {
            this.DictFlags = def.DictFlags;
            this.Signals = def.Signals;
            this.ItemDefs = def.ItemDefs;
            this.KeyDef = def.KeyDef;
            this.MappedDef = def.MappedDef;
        }

        public override PdfAtomType AtomType => PdfAtomType.Dictionary;

        public override DictDef AddConstraints(params SignalConstraint[] constraints) =>
            new DictDef(this, ItemDef.AppendArray(this.Constraints, constraints));

        /// <summary>
        /// Key-list form; DictFlags, KeyDef and MappedDef are left at their defaults.
        /// </summary>
        public static ItemDef NewItemDef(PdfSpec pdfSpec,
                                         string typeName,
                                         ItemFlags flags,
                                         KeyValuePair<string, ItemDef>[] itemDefs) =>
            new ObjectDef.ObjectItemDef(
                new DictDef(pdfSpec,
                            typeName,
                            itemDefs),
                flags);

        /// <summary>
        /// Map form with the generic name "Dict" and DictFlags.None. The next two overloads add a
        /// type name and then explicit DictFlags.
        /// </summary>
        public static ItemDef NewItemDef(PdfSpec pdfSpec,
                                         ItemFlags flags,
                                         ItemDef keyDef,
                                         ItemDef mappedDef) =>
            new ObjectDef.ObjectItemDef(
                new DictDef(pdfSpec,
                            "Dict",
                            DictFlags.None,
                            keyDef,
                            mappedDef),
                flags);

        public static ItemDef NewItemDef(PdfSpec pdfSpec, 
                                         string typeName,
                                         ItemFlags flags,
                                         ItemDef keyDef,
                                         ItemDef mappedDef) =>
            new ObjectDef.ObjectItemDef(
                new DictDef(pdfSpec,
                            typeName,
                            DictFlags.None,
                            keyDef,
                            mappedDef),
                flags);

        public static ItemDef NewItemDef(PdfSpec pdfSpec,
                                         string typeName,
                                         DictFlags dictFlags,
                                         ItemFlags flags,
                                         ItemDef keyDef,
                                         ItemDef mappedDef) =>
            new ObjectDef.ObjectItemDef(
                new DictDef(pdfSpec,
                            typeName,
                            dictFlags,
                            keyDef,
                            mappedDef),
                flags);

        /// <summary>
        /// Undefined form, with the generic name "Dict".
        /// </summary>
        public static ItemDef NewItemDef(PdfSpec pdfSpec,
                                         ItemFlags flags) =>
            new ObjectDef.ObjectItemDef(new DictDef(pdfSpec, "Dict"), flags);
    }
}
