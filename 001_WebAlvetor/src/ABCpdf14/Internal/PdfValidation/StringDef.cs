/*
 * Object definition for PDF string values, with an optional Pattern that is kept across copies.
 * The shared item defs wrap it in ObjectItemDef as optional or required. AddConstraints builds a
 * new def and leaves this one unchanged.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal sealed class StringDef : ObjectDef
	{
		public readonly string Pattern;
		/// <summary>
		/// Static fields initialise in textual order. All four share the default spec, the "String"
		/// type name and a null pattern.
		/// </summary>
		public readonly static ItemDef OptionalString = StringDef.NewItemDef(ObjectDef.PdfSpecDef, ItemFlags.None, null);
		public readonly static ItemDef RequiredString = StringDef.NewItemDef(ObjectDef.PdfSpecDef, ItemFlags.Required, null);
		public readonly static ItemDef OptionalAppearance = StringDef.NewAppearance(ItemFlags.None);
		public readonly static ItemDef RequiredAppearance = StringDef.NewAppearance(ItemFlags.Required);

		public StringDef(PdfSpec pdfSpec, PdfObjectType type, string typeName, string pattern)
			: base(pdfSpec, type, typeName)
		{
			Pattern = pattern;
		}

		private StringDef(PdfSpec pdfSpec, string typeName, string pattern)
			: base(pdfSpec, typeName)
		{
			Pattern = pattern;
		}

		private StringDef(StringDef def, SignalConstraint[] constraints)
			: base(def, constraints)
		{
			Pattern = def.Pattern;
		}

		public override PdfAtomType AtomType
		{
			get
			{
				return PdfAtomType.String;
			}
		}

		/// <summary>
		/// Returns a copy with the new constraints appended to the existing ones. The private copy
		/// constructor carries Pattern over.
		/// </summary>
		public override StringDef AddConstraints(params SignalConstraint[] constraints)
		{
			return new StringDef(this, ItemDef.AppendArray(Constraints, constraints));
		}

		public static ItemDef NewItemDef(PdfSpec pdfSpec, ItemFlags flags, string pattern)
		{
			return new ObjectItemDef(new StringDef(pdfSpec, "String", pattern), flags);
		}

		/// <summary>
		/// Builds the same shape as NewItemDef, with the default spec and no pattern.
		/// </summary>
		public static ItemDef NewAppearance(ItemFlags flags)
		{
			return new ObjectItemDef(new StringDef(ObjectDef.PdfSpecDef, "String", null), flags);
		}
	}
}
