/*
 * Describes a PDF name value for validation: an optional pattern, optional text signals and an
 * optional set of allowed enum values, each enum value carrying its own spec and constraints. Enum
 * values are copied into a SortedList ordered by PdfValidator.NameComparer, and a definition with
 * exactly one enum value exposes it as ConstantValue. The factories wrap the definition in an
 * ObjectItemDef with its flags. AddConstraints returns a copy that shares the same pattern,
 * signals and sorted list.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal sealed class NameDef : ObjectDef
    {
        /// <summary>
        /// Both pass a null pattern and an empty params array, so EnumValues stays null.
        /// </summary>
        public static readonly ItemDef OptionalName =
            NewItemDef(PdfSpecDef, ItemFlags.None, null);

        public static readonly ItemDef RequiredName =
            NewItemDef(PdfSpecDef, ItemFlags.Required, null);

        /// <summary>
        /// Set only by the public constructor, so it is null for definitions made by the factories
        /// here.
        /// </summary>
        public readonly TextSignal[] TextSignals;
        public readonly string Pattern;
        /// <summary>
        /// Null when no enum values were given, never an empty list.
        /// </summary>
        public readonly SortedList<string, NameDef.EnumDef> EnumValues;

        public NameDef(PdfSpec pdfSpec,
                       PdfObjectType type,
                       string typeName,
                       TextSignal[] textSignals,
                       string pattern,
                       KeyValuePair<string, EnumDef>[] enumValues) :
                           base(pdfSpec, type, typeName)
        {
            this.Pattern = pattern;
            this.TextSignals = textSignals;

            // SortedList.Add throws on a key that the comparer finds equal to one already added,
            // so each enum name must be distinct; the capacity is preset to the array length.
            if (enumValues != null && enumValues.Length > 0)
            {
                this.EnumValues = new SortedList<string, EnumDef>(enumValues.Length,
                                                                  PdfValidator.NameComparer);

                for (int i = 0; i < enumValues.Length; ++i)
                {
                    EnumValues.Add(enumValues[i].Key, enumValues[i].Value);
                }
            }
        }

        /// <summary>
        /// Builds enum values the same way as the public constructor, but sets no object type and
        /// no text signals.
        /// </summary>
        private NameDef(PdfSpec pdfSpec,
                        string typeName,
                        string pattern,
                        KeyValuePair<string, EnumDef>[] enumValues) : base(pdfSpec, typeName)
        {
            this.Pattern = pattern;

            if (enumValues != null && enumValues.Length > 0)
            {
                this.EnumValues = new SortedList<string, EnumDef>(enumValues.Length,
                                                                  PdfValidator.NameComparer);

                for (int i = 0; i < enumValues.Length; ++i)
                {
                    EnumValues.Add(enumValues[i].Key, enumValues[i].Value);
                }
            }
        }

        /// <summary>
        /// The copy shares the source's SortedList instance rather than rebuilding it.
        /// </summary>
        private NameDef(NameDef def, SignalConstraint[] constraints) : base(def, constraints)
        {
            this.TextSignals = def.TextSignals;
            this.Pattern = def.Pattern;
            this.EnumValues = def.EnumValues;
        }

        public override PdfAtomType AtomType => PdfAtomType.Name;

        /// <summary>
        /// Keys[0] is the only key when Count is 1. With no enum values or with two or more there
        /// is no constant; for example, {X} gives "X" but {X, Y} gives null.
        /// </summary>
        public override string ConstantValue
            => this.EnumValues != null && this.EnumValues.Count == 1
                   ? this.EnumValues.Keys[0]
                   : null;

        public override NameDef AddConstraints(params SignalConstraint[]constraints) =>
            new NameDef(this, ItemDef.AppendArray(Constraints, constraints));

        public static ItemDef NewItemDef(PdfSpec pdfSpec,
                                         ItemFlags flags,
                                         string pattern,
                                         params KeyValuePair<string, EnumDef>[] enumValues) =>
            new ObjectDef.ObjectItemDef(
                new NameDef(pdfSpec,
                            "Name",
                            pattern,
                            enumValues),
                flags);

        public static ItemDef NewItemDef(PdfSpec pdfSpec,
                                         string typeName,
                                         ItemFlags flags,
                                         string pattern,
                                         params KeyValuePair<string, EnumDef>[] enumValues) =>
            new ObjectDef.ObjectItemDef(
                new NameDef(pdfSpec,
                            typeName,
                            pattern,
                            enumValues),
                flags);


        /// <summary>
        /// Per-value data stored against each enum name: the spec the value belongs to and its own
        /// signal constraints.
        /// </summary>
        public struct EnumDef
        {
            public readonly PdfSpec PdfSpec;
            public readonly SignalConstraint[] Constraints;

            public EnumDef(PdfSpec pdfSpec,
                           SignalConstraint[] constraints)
            {
                this.PdfSpec = pdfSpec;
                this.Constraints = constraints;
            }
        }
    }
}
