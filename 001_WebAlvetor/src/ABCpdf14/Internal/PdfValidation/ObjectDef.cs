/*
 * Base for validation type definitions. Each one holds the PDF spec that introduced it, an object
 * type, a type name with a capitalized copy, and an optional constraint array. ObjectItemDef
 * adapts any definition into an ItemDef that carries item flags, signals and constraints. Its
 * AddSignals and AddConstraints return new wrappers around the same definition instead of changing
 * the existing one. Subclasses supply AtomType and their own AddConstraints.
 */
using System;
using WebAlvetor.ABCpdf14.Internal.PdfA;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation;

internal abstract class ObjectDef
{
	protected sealed class ObjectItemDef : ItemDef
	{
		private readonly ObjectDef objectDef;

		public override PdfSpec PdfSpec => ObjectDef.PdfSpec;

		public override PdfObjectType Type => PdfObjectType.None;

		public override ObjectDef ObjectDef => objectDef;

		public override PdfAtomType AtomType => objectDef.AtomType;

		public ObjectItemDef(ObjectDef def, ItemFlags flags)
			: base(flags, null, null)
		{
			objectDef = def;
		}

		private ObjectItemDef(ObjectDef def, ItemFlags flags, Signal[] signals, Constraint[] constraints)
			: base(flags, signals, constraints)
		{
			objectDef = def;
		}

		/// <summary>
		/// An object item is already concrete, so resolving it against the actual atom returns this
		/// wrapper unchanged.
		/// </summary>
		public override ItemDef GetActualDef(IResolver resolver, WebAlvetor.ABCpdf14.Objects.IndirectObject obj, WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Atoms.Atom parent, System.Collections.Generic.List<ItemDef> defList, ref CachedDef cached)
		{
			return this;
		}

		public override ItemDef AddSignals(params Signal[] signals)
		{
			return new ObjectItemDef(ObjectDef, Flags, ItemDef.AppendArray(Signals, signals), Constraints);
		}

		public override ItemDef AddConstraints(params Constraint[] constraints)
		{
			return new ObjectItemDef(ObjectDef, Flags, Signals, ItemDef.AppendArray(Constraints, constraints));
		}
	}

	public readonly PdfSpec PdfSpec;

	public readonly PdfObjectType Type;

	public readonly string TypeName;

	public readonly string CapTypeName;

	public readonly SignalConstraint[] Constraints;

	public virtual string ConstantValue => null;

	public abstract PdfAtomType AtomType { get; }

	public virtual bool Abstract => false;

	public virtual bool ReferencesParent => false;

	/// <summary>
	/// Compares references rather than contents, so it matches only when TypeName is the same
	/// instance as one of these literals; string literals are interned, so a literal name passed to
	/// the constructor matches.
	/// </summary>
	public bool TypeNameIsDefaultAbstract
	{
		get
		{
			if (!((object)TypeName == "Object") && !((object)TypeName == "Ruleset") && !((object)TypeName == "StreamFilter"))
			{
				return (object)TypeName == "StreamLUT";
			}
			return true;
		}
	}

	/// <summary>
	/// Builds a new 1.4 spec on each access; NumberDef uses it as its default spec.
	/// </summary>
	internal static PdfSpec PdfSpecDef => new PdfSpec(1, 4);

	internal static PdfSpec PdfSpec5 => new PdfSpec(1, 5);

	protected ObjectDef(PdfSpec pdfSpec, PdfObjectType type, string typeName)
	{
		PdfSpec = pdfSpec;
		Type = type;
		TypeName = typeName;
		CapTypeName = Capitalize(typeName);
	}

	/// <summary>
	/// Leaves Type at its default value and Constraints null.
	/// </summary>
	protected ObjectDef(PdfSpec pdfSpec, string typeName)
	{
		PdfSpec = pdfSpec;
		TypeName = typeName;
		CapTypeName = Capitalize(typeName);
	}

	/// <summary>
	/// The constraints replace those of def rather than add to them; callers pass an array that is
	/// already appended.
	/// </summary>
	protected ObjectDef(ObjectDef def, SignalConstraint[] constraints)
	{
		PdfSpec = def.PdfSpec;
		Type = def.Type;
		TypeName = def.TypeName;
		CapTypeName = def.CapTypeName;
		Constraints = constraints;
	}

	public override string ToString()
	{
		return " (" + ((int)Type).ToString(PdfValidator.NumberFormat) + " " + Type.ToString();
	}

	public abstract ObjectDef AddConstraints(params SignalConstraint[] constraints);

	/// <summary>
	/// An empty name is returned as it is, while a null name would throw on Length.
	/// </summary>
	private static string Capitalize(string name)
	{
		if (name.Length > 0)
		{
			char c = char.ToUpperInvariant(name[0]);
			if (c != name[0])
			{
				string text = c + name.Substring(1);
				// Returns the interned copy when one exists, and otherwise the newly built string.
				return string.IsInterned(text) ?? text;
			}
		}
		return name;
	}

	/// <summary>
	/// A spec equal to the 1.4 default, with any PDF/A marker ignored, never counts as above; any
	/// other spec goes through AboveAny.
	/// </summary>
	public static bool NonDefPdfSpecIsAboveAny(in PdfSpec pdfSpec, PdfALevel level, PdfVer pdfVer)
	{
		if (!pdfSpec.PdfVerEquals(PdfSpecDef))
		{
			return pdfSpec.AboveAny(level, pdfVer);
		}
		return false;
	}

	public virtual PdfObjectType GetConcreteType(IResolver resolver, WebAlvetor.ABCpdf14.Objects.IndirectObject obj, WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Atoms.Atom parent, PdfObjectType baseType)
	{
		return Type;
	}

	public static ItemDef NewItemDef(ObjectDef def, ItemFlags flags)
	{
		return new ObjectItemDef(def, flags);
	}
}
