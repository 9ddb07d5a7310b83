/*
 * Object definition for string atoms with an optional Pattern, plus shared item definitions that
 * wrap one. NewItemDef and NewAppearance wrap a StringDef keyed "String" in an ObjectItemDef with
 * the given flags. AddConstraints returns a new StringDef built from this one, with the appended
 * constraints and the same Pattern.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class StringDef : ObjectDef
    {
        //////////////////////////////////////////////////////////////////
        // public
        //

        public readonly string Pattern;

        //////////////////////////////////////////////////////////////////
        // public data
        //

        public static readonly ItemDef OptionalString = NewItemDef(PdfSpecDef, ItemFlags.None, null);
        public static readonly ItemDef RequiredString = NewItemDef(PdfSpecDef, ItemFlags.Required, null);
        /// <summary>
        /// Built the same way as OptionalString, because NewAppearance calls the same constructor
        /// with PdfSpecDef and a null pattern.
        /// </summary>
        public static readonly ItemDef OptionalAppearance = NewAppearance(ItemFlags.None);
        public static readonly ItemDef RequiredAppearance = NewAppearance(ItemFlags.Required);

        //////////////////////////////////////////////////////////////////
        // public implementation
        //

        public StringDef(PdfSpec pdfSpec, PdfObjectType atom, string key, string pattern) : base(pdfSpec, atom, key)
        {
            Pattern = pattern;
        }

        //////////////////////////////////////////////////////////////////
        // private
        //

        private StringDef(PdfSpec pdfSpec, string key, string pattern) : base(pdfSpec, key)
        {
            Pattern = pattern;
        }

        /// <summary>
        /// Copy constructor behind AddConstraints; Pattern is taken unchanged from the source.
        /// </summary>
        private StringDef(StringDef source, SignalConstraint[] constraints) : base(source, constraints)
        {
            Pattern = source.Pattern;
        }

        public override PdfAtomType AtomType { get { return PdfAtomType.String; } }

        public override StringDef AddConstraints(params SignalConstraint[] constraints)
        {
            return new StringDef(this, ItemDef.AppendArray(Constraints, constraints));
        }

        /// <summary>
        /// The pattern is passed on as given, and the shared OptionalString and RequiredString
        /// items pass null here.
        /// </summary>
        public static ItemDef NewItemDef(PdfSpec pdfSpec, ItemFlags flags, string pattern)
        {
            return new ObjectItemDef(new StringDef(pdfSpec, "String", pattern), flags);
        }

        public static ItemDef NewAppearance(ItemFlags flags)
        {
            return new ObjectItemDef(new StringDef(PdfSpecDef, "String", null), flags);
        }
    }
}
