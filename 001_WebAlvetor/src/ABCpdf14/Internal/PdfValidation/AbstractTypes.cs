/*
 * Works out which concrete PdfObjectType a generic array, dictionary or variant stands for by
 * reading part of its contents. Each GetConcreteType reads one deciding value, maps it through a
 * sorted lookup table, and falls back to Type or to a configured missing or default subtype when
 * nothing matches. That value can be an array slot, a dictionary entry, an entry of the parent, an
 * inherited number masked by bits, or the first variant that matches. Each AddConstraints shown
 * builds a new def that shares the lookup tables and carries the longer constraint array.
 * AllSignalConstraint only groups other constraints.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	/// <summary>
	/// Chooses the concrete type from the name stored at one fixed position of an array.
	/// </summary>
	internal sealed class AbstractArrayDef : ObjectDef
	{
		/// <summary>
		/// Zero-based slot whose name selects the subtype. If an array has no element at this slot,
		/// the result is Type.
		/// </summary>
		public readonly int Index;
		/// <summary>
		/// Maps names to types using PdfValidator.NameComparer. Adding a duplicate name at
		/// construction throws ArgumentException from SortedList.Add.
		/// </summary>
		public readonly SortedList<string, PdfObjectType> Subtypes;

		public override PdfAtomType AtomType { get { return PdfAtomType.Array; } }
		public override Boolean Abstract { get { return true; } }

		//constructor

		public AbstractArrayDef(PdfSpec pdfSpec, PdfObjectType type, string typeName, int index, KeyValuePair<string, PdfObjectType>[] subtypes)
			: base(pdfSpec, type, typeName)
		{
			Index = index;
			Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
			for (int i = 0; i < subtypes.Length; ++i)
			{
				Subtypes.Add(subtypes[i].Key, subtypes[i].Value);
			}
		}

		//helpers

		private AbstractArrayDef(PdfSpec pdfSpec, String typeName, int index, KeyValuePair<string, PdfObjectType>[] subtypes)
			: base(pdfSpec, typeName)
		{
			Index = index;
			Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
			for (int i = 0; i < subtypes.Length; ++i)
			{
				Subtypes.Add(subtypes[i].Key, subtypes[i].Value);
			}
		}

		/// <summary>
		/// Copy used by AddConstraints. It shares the same Subtypes instance, and the shown code
		/// adds to that list only in constructors.
		/// </summary>
		private AbstractArrayDef(AbstractArrayDef def, SignalConstraint[] constraints)
			: base(def, constraints)
		{
			Index = def.Index;
			Subtypes = def.Subtypes;
		}

		//ObjectDef impl

		/// <summary>
		/// Return the type of the object itself, not any contents.
		/// </summary>
		public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, PdfObjectType baseType)
		{
			ArrayAtom array = atom as ArrayAtom;
			// The slot is resolved before the type check, so an indirect reference to a name still
			// counts. Example: with Index 0 and an array whose first element refers to a name,
			// that name is looked up. An empty array, a non-array atom or a non-name slot gives
			// null here, and Type comes back.
			NameAtom nameAtom = array == null || array.Count <= Index ? null : resolver.Resolve(array[Index]) as NameAtom;
			if (nameAtom == null) return Type;
			PdfObjectType res;
			// An unknown name is not an error here. It simply leaves the generic Type.
			if (!Subtypes.TryGetValue(nameAtom.Text, out res)) return Type;
			return res;
		}

		public override AbstractArrayDef AddConstraints(params SignalConstraint[] constraints)
		{
			return new AbstractArrayDef(this, ItemDef.AppendArray<SignalConstraint>(this.Constraints, constraints));
		}

		public static ItemDef NewItemDef(PdfSpec pdfSpec, ItemFlags flags, int index, KeyValuePair<string, PdfObjectType>[] subtypes)
		{
			// Builds the def through the constructor that takes only a type name, and wraps it
			// with the given flags in an ObjectItemDef.
			return new ObjectItemDef(new AbstractArrayDef(pdfSpec, am.bkj(1512574934), index, subtypes), flags);
		}
	}

	internal partial class AbstractDictDef : ObjectDef
	{
		/// <summary>
		/// Dictionary entry whose value decides the subtype. DecodeParmsDictDef sets it to null and
		/// reads its own keys instead.
		/// </summary>
		public readonly string Key;
		/// <summary>
		/// Returned when the entry is absent or resolves to null, unless it equals
		/// PdfObjectType.None.
		/// </summary>
		public readonly PdfObjectType MissingSubtype;
		/// <summary>
		/// Returned when the entry exists but is of the wrong kind or is not in the table, unless
		/// it is None.
		/// </summary>
		public readonly PdfObjectType DefaultSubtype;
		/// <summary>
		/// The shown constructors fill at most one of Subtypes and IntSubtypes. GetConcreteType
		/// checks Subtypes first.
		/// </summary>
		public readonly SortedList<string, PdfObjectType> Subtypes;
		public readonly SortedList<Int32, PdfObjectType> IntSubtypes;

		//definitions

		public static readonly ItemDef RequiredNonType5Halftone
			= NewItemDef(PdfSpecDef, ItemFlags.Required, am.bkj(1513009504),
				Pair(1, PdfObjectType.Type1Halftone),
				Pair(6, PdfObjectType.Type6Halftone),
				Pair(10, PdfObjectType.Type10Halftone),
				Pair(16, PdfObjectType.Type16Halftone));

		public override PdfAtomType AtomType { get { return PdfAtomType.Dictionary; } }
		public override Boolean Abstract { get { return true; } }

		//constructors

		public AbstractDictDef(PdfSpec pdfSpec, PdfObjectType type, string typeName, string key, PdfObjectType missingSubtype, PdfObjectType defaultSubtype) : base(pdfSpec, type, typeName)
		{
			this.Key = key;
			this.MissingSubtype = missingSubtype;
			this.DefaultSubtype = defaultSubtype;
		}

		public AbstractDictDef(PdfSpec pdfSpec, PdfObjectType type, string typeName, string key, PdfObjectType missingSubtype, PdfObjectType defaultSubtype, KeyValuePair<string, PdfObjectType>[] subtypes)
			: base(pdfSpec, type, typeName)
		{
			this.Key = key;
			this.MissingSubtype = missingSubtype;
			this.DefaultSubtype = defaultSubtype;
			this.Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
			for (int i = 0; i < subtypes.Length; ++i)
			{
				this.Subtypes.Add(subtypes[i].Key, subtypes[i].Value);
			}
		}

		public AbstractDictDef(PdfSpec pdfSpec, PdfObjectType type, string typeName, string key, PdfObjectType missingSubtype, PdfObjectType defaultSubtype, KeyValuePair<Int32, PdfObjectType>[] subtypes)
			: base(pdfSpec, type, typeName)
		{
			this.Key = key;
			this.MissingSubtype = missingSubtype;
			this.DefaultSubtype = defaultSubtype;
			this.IntSubtypes = new SortedList<Int32, PdfObjectType>(subtypes.Length);
			for (int i = 0; i < subtypes.Length; ++i)
			{
				this.IntSubtypes.Add(subtypes[i].Key, subtypes[i].Value);
			}
		}

		//helpers

		private AbstractDictDef(PdfSpec pdfSpec, String typeName, string key, KeyValuePair<string, PdfObjectType>[] subtypes)
			: base(pdfSpec, typeName)
		{
			this.Key = key;
			this.Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
			for (int i = 0; i < subtypes.Length; ++i)
			{
				this.Subtypes.Add(subtypes[i].Key, subtypes[i].Value);
			}
		}

		private AbstractDictDef(PdfSpec pdfSpec, String typeName, string key, KeyValuePair<Int32, PdfObjectType>[] subtypes)
			: base(pdfSpec, typeName)
		{
			this.Key = key;
			this.IntSubtypes = new SortedList<Int32, PdfObjectType>(subtypes.Length);
			for (int i = 0; i < subtypes.Length; ++i)
			{
				this.IntSubtypes.Add(subtypes[i].Key, subtypes[i].Value);
			}
		}

		/// <summary>
		/// Copy used by AddConstraints. The lookup tables are shared, not cloned.
		/// </summary>
		private AbstractDictDef(AbstractDictDef def, SignalConstraint[] constraints)
			: base(def, constraints)
		{
			this.Key = def.Key;
			this.MissingSubtype = def.MissingSubtype;
			this.DefaultSubtype = def.DefaultSubtype;
			this.Subtypes = def.Subtypes;
			this.IntSubtypes = def.IntSubtypes;
		}

		//ObjectDef impl

		/// <summary>
		/// Return the type of the object itself, not any contents.
		/// </summary>
		public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, PdfObjectType baseType)
		{
			DictAtom dict = atom as DictAtom;
			if (dict == null) return Type;
			// The entry is resolved, so an indirect value is followed before its kind is tested.
			atom = resolver.Resolve(dict[Key]);
			PdfObjectType res;
			if (Subtypes != null)
			{
				NameAtom nameAtom = atom as NameAtom;
				if (nameAtom == null)
				{
					// Only an absent or null value takes the missing branch. A value of the wrong
					// kind skips it and ends at the default.
					if (PdfValidator.IsNullResolved(atom))
					{
						// When MissingSubtype is None, a missing entry yields Type directly and
						// never reaches DefaultSubtype.
						if (MissingSubtype != PdfObjectType.None) return MissingSubtype;
						return Type;
					}
				}
				else if (Subtypes.TryGetValue(nameAtom.Text, out res))
				{
					return res;
				}
			}
			else if (IntSubtypes != null)
			{
				NumAtom numAtom = atom as NumAtom;
				if (numAtom == null)
				{
					if (PdfValidator.IsNullResolved(atom))
					{
						if (MissingSubtype != PdfObjectType.None) return MissingSubtype;
						return Type;
					}
				}
				else if (IntSubtypes.TryGetValue(numAtom.Num, out res))
				{
					return res;
				}
			}
			else if (MissingSubtype != PdfObjectType.None && PdfValidator.IsNullResolved(atom))
			{
				return MissingSubtype;
			}
			// Reached by unmatched values, values of the wrong kind, and table-less defs whose
			// entry is present.
			if (DefaultSubtype != PdfObjectType.None) return DefaultSubtype;
			return Type;
		}

		/// <summary>
		/// Returns a new def and leaves this one unchanged. Callers must use the return value.
		/// </summary>
		public override AbstractDictDef AddConstraints(params SignalConstraint[] constraints)
		{
			return new AbstractDictDef(this, ItemDef.AppendArray<SignalConstraint>(this.Constraints, constraints));
		}

		//dictionary subtypes

		public static AbstractDictDef NewDecodeParmsDictDef(PdfObjectType type, string typeName, string[] filterKeys, string[] decodeParmsKeys, params KeyValuePair<string, PdfObjectType>[] subtypes)
		{
			return new DecodeParmsDictDef(type, typeName, filterKeys, decodeParmsKeys, subtypes);
		}

		public static AbstractDictDef NewTransformParamsDictDef(PdfObjectType type, string typeName, string key, params KeyValuePair<string, PdfObjectType>[] subtypes)
		{
			return new TransformParamsDictDef(type, typeName, key, subtypes);
		}

		public static AbstractDictDef NewFieldDictDef(PdfObjectType type, string typeName, string key, PdfObjectType defaultSubtype, params KeyValuePair<string, PdfObjectType>[] subtypes)
		{
			return new FieldDictDef(type, typeName, key, defaultSubtype, subtypes);
		}

		public static AbstractDictDef NewBtnFieldDictDef(PdfObjectType type, string typeName, string key, PdfObjectType defaultSubtype, Int32 valueMask, params KeyValuePair<Int32, PdfObjectType>[] subtypes)
		{
			return new BtnFieldDictDef(type, typeName, key, defaultSubtype, valueMask, subtypes);
		}

		/// <summary>
		/// Both NewItemDef overloads use the same type-name value. They differ only in whether the
		/// table is keyed by name or by integer.
		/// </summary>
		public static ItemDef NewItemDef(PdfSpec pdfSpec, ItemFlags flags, string key, params KeyValuePair<string, PdfObjectType>[] subtypes)
		{
			return new ObjectItemDef(new AbstractDictDef(pdfSpec, am.bkj(1512574907), key, subtypes), flags);
		}

		public static ItemDef NewItemDef(PdfSpec pdfSpec, ItemFlags flags, string key, params KeyValuePair<Int32, PdfObjectType>[] subtypes)
		{
			return new ObjectItemDef(new AbstractDictDef(pdfSpec,  am.bkj(1512574907), key, subtypes), flags);
		}

		private static KeyValuePair<string, PdfObjectType> Pair(string key, PdfObjectType type)
		{
			return new KeyValuePair<string, PdfObjectType>(key, type);
		}

		private static KeyValuePair<Int32, PdfObjectType> Pair(Int32 key, PdfObjectType type)
		{
			return new KeyValuePair<Int32, PdfObjectType>(key, type);
		}

		/// <summary>
		/// The deciding name lives in the parent dictionary under Key, not in the object itself.
		/// </summary>
		private sealed class TransformParamsDictDef : AbstractDictDef
		{
			public TransformParamsDictDef(PdfObjectType type, string typeName, string key, KeyValuePair<string, PdfObjectType>[] subtypes)
				: base(ObjectDef.PdfSpecDef, type, typeName, key, PdfObjectType.None, PdfObjectType.None, subtypes)
			{ }

			/// <summary>
			/// Reports that GetConcreteType reads the parent atom, which this class needs in order
			/// to pick a subtype.
			/// </summary>
			public override Boolean ReferencesParent { get { return true; } }

			/// <summary>
			/// Return the type of the object itself, not any contents.
			/// </summary>
			public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, PdfObjectType baseType)
			{
				DictAtom parentDict = parent as DictAtom;
				if (parentDict == null) return Type;
				// Both the parent and the object must be dictionaries. Otherwise Type is returned,
				// with no fallback subtype.
				if (!(atom is DictAtom)) return Type;
				NameAtom nameAtom = resolver.Resolve(parentDict[Key]) as NameAtom;
				PdfObjectType res;
				if (nameAtom != null && Subtypes.TryGetValue(nameAtom.Text, out res)) return res;
				return Type;
			}
		}

		/// <summary>
		/// Chooses a subtype from integer flags, keeping only the bits in ValueMask before the
		/// lookup.
		/// </summary>
		private sealed class BtnFieldDictDef : AbstractDictDef
		{
			public readonly int ValueMask;

			/// <summary>
			/// The constructor passes defaultSubtype as both MissingSubtype and DefaultSubtype, so
			/// those two fields hold the same value.
			/// </summary>
			public BtnFieldDictDef(PdfObjectType type, string typeName, string key, PdfObjectType defaultSubtype, int valueMask, KeyValuePair<Int32, PdfObjectType>[] subtypes)
				: base(ObjectDef.PdfSpecDef, type, typeName, key, defaultSubtype, defaultSubtype, subtypes)
			{
				this.ValueMask = valueMask;
			}

			/// <summary>
			/// Return the type of the object itself, not any contents.
			/// </summary>
			public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, PdfObjectType baseType)
			{
				DictAtom dict = atom as DictAtom;
				if (dict == null) return Type;
				atom = resolver.Resolve(dict[Key]);
				NumAtom nameAtom = atom as NumAtom;
				if (nameAtom == null)
				{
					// When the local entry is not a number, it falls back to the value the
					// resolver reports as inherited for the same key.
					nameAtom = resolver.GetInherited(Key) as NumAtom;
					// The baseType check keeps the Field def from being consulted while the field
					// type itself is being resolved. That def is asked only when no number was
					// found either locally or by inheritance.
					if (nameAtom == null && baseType != PdfObjectType.Field && ((AbstractDictDef)resolver.GetDef(PdfObjectType.Field)).GetConcreteType(resolver, obj, dict, parent, baseType) != Type)
					{
						if (!PdfValidator.IsNullResolved(atom)) return DefaultSubtype;
						return MissingSubtype;
					}
				}
				PdfObjectType res;
				// An absent number looks up key 0. Example: ValueMask 6 and flags 13 give 13 & 6 =
				// 4, so IntSubtypes[4] is used if present, and DefaultSubtype if not.
				if (IntSubtypes.TryGetValue(nameAtom == null ? 0 : nameAtom.Num & ValueMask, out res)) return res;
				return DefaultSubtype;
			}
		}

		/// <summary>
		/// Chooses a field subtype from a name found locally or by inheritance. When no name
		/// matches, it inspects other entries of the dictionary or of its array children.
		/// </summary>
		private sealed class FieldDictDef : AbstractDictDef
		{
			/// <summary>
			/// MissingSubtype and DefaultSubtype both receive defaultSubtype.
			/// </summary>
			public FieldDictDef(PdfObjectType type, string typeName, string key, PdfObjectType defaultSubtype, KeyValuePair<string, PdfObjectType>[] subtypes)
				: base(ObjectDef.PdfSpecDef, type, typeName, key, defaultSubtype, defaultSubtype, subtypes)
			{ }

			/// <summary>
			/// Return the type of the object itself, not any contents.
			/// </summary>
			public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, PdfObjectType baseType)
			{
				// get local then inherited
				DictAtom dict = atom as DictAtom;
				if (dict == null) return Type;
				atom = resolver.Resolve(dict[Key]);
				NameAtom nameAtom = atom as NameAtom;
				if (nameAtom == null)
				{
					// Inheritance is tried only when the local value is not a name. A local name
					// that is not in the table does not trigger the inherited lookup.
					nameAtom = resolver.GetInherited(Key) as NameAtom;
				}
				PdfObjectType res;
				if (nameAtom != null && Subtypes.TryGetValue(nameAtom.Text, out res)) return res;

				// With no array under this key, the dictionary's own entries are tested. With an
				// empty array, DefaultSubtype is returned.
				ArrayAtom kidsArray = resolver.Resolve(dict[am.bkj(1512965796)]) as ArrayAtom;
				if (kidsArray == null)
				{
					nameAtom = resolver.Resolve(dict[am.bkj(1512964490)]) as NameAtom;
					if (nameAtom != null)
					{
						// A present name that differs from the expected text returns at once. Only
						// when the name is absent is the second entry tested.
						if (nameAtom.Text != am.bkj(1512976342)) return DefaultSubtype;
					}
					else
					{
						nameAtom = resolver.Resolve(dict[am.bkj(1512978064)]) as NameAtom;
						if (nameAtom == null || nameAtom.Text != am.bkj(1512994722)) return DefaultSubtype;
					}
				}
				else if (kidsArray.Count > 0)
				{
					int i = 0;
					int kidsCount = kidsArray.Count;
					// Elements that are not dictionaries are skipped. The loop stops at the first
					// child dictionary that meets either name test.
					while (i < kidsCount)
					{
						DictAtom kidsDict = resolver.Resolve(kidsArray[i]) as DictAtom;
						if (kidsDict != null)
						{
							nameAtom = resolver.Resolve(kidsDict[am.bkj(1512964490)]) as NameAtom;
							if (nameAtom != null)
							{
								if (nameAtom.Text == am.bkj(1512976342)) break;
							}
							else
							{
								nameAtom = resolver.Resolve(kidsDict[am.bkj(1512978064)]) as NameAtom;
								if (nameAtom != null && nameAtom.Text == am.bkj(1512994722)) break;
							}
						}
						++i;
					}
					// When i reaches kidsCount, no child met a test.
					if (i >= kidsCount) return DefaultSubtype;
				}
				else
				{
					return DefaultSubtype;
				}
				if (!PdfValidator.IsNullResolved(atom)) return DefaultSubtype;
				return MissingSubtype;
			}
		}

		private sealed partial class DecodeParmsDictDef : AbstractDictDef
		{
			/// <summary>
			/// Alternative parent keys for the filter entry, tried in order.
			/// </summary>
			public readonly string[] FilterKeys;
			/// <summary>
			/// Alternative parent keys for the parameters entry, tried for the filter key that was
			/// found.
			/// </summary>
			public readonly string[] DecodeParmsKeys;

			public DecodeParmsDictDef(PdfObjectType type, string typeName, string[] filterKeys, string[] decodeParmsKeys, KeyValuePair<string, PdfObjectType>[] subtypes)
				: base(ObjectDef.PdfSpecDef, type, typeName, null, PdfObjectType.None, PdfObjectType.None, subtypes)
			{
				FilterKeys = filterKeys;
				DecodeParmsKeys = decodeParmsKeys;
			}

			public override Boolean ReferencesParent { get { return true; } }

			/// <summary>
			/// Return the type of the object itself, not any contents.
			/// </summary>
			public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, PdfObjectType baseType)
			{
				DictAtom parentDict = parent as DictAtom;
				if (parentDict == null) return Type;
				if (!(atom is DictAtom)) return Type;
				for (int i = 0; i < FilterKeys.Length; ++i)
				{
					Atom filtersAtom = resolver.Resolve(parentDict[FilterKeys[i]]);
					if (!PdfValidator.IsNullResolved(filtersAtom))
					{
						for (int j = 0; j < DecodeParmsKeys.Length; ++j)
						{
							Atom parmsAtom = resolver.Resolve(parentDict[DecodeParmsKeys[j]]);
							PdfObjectType res;
							// The first parameters key whose value locates the object and names a
							// known filter decides the result.
							if (!PdfValidator.IsNullResolved(parmsAtom) && Validates(resolver, atom, filtersAtom, parmsAtom, out res)) return res;
						}
						break;
					}
				}
				return Type;
			}

			/// <summary>
			/// Finds the filter that the parms dictionary belongs to: the parms entry itself when
			/// it is a dictionary, or the array slot holding it, which pairs with the same slot of
			/// the filter array. The filter's name picks the subtype.
			/// </summary>
			private bool Validates(IResolver resolver, Atom atom, Atom filtersAtom, Atom parmsAtom, out PdfObjectType res)
			{
				res = Type;
				int index = -1;
				if (parmsAtom is DictAtom)
				{
					// A single parameters dictionary can only pair with filter position 0.
					if (parmsAtom.Equals(atom)) index = 0;
				}
				else if (parmsAtom is ArrayAtom parmsArray)
				{
					// Example: filters [/A /B] and parameters [null D], where the object is D. The
					// object is found at index 1, so /B is looked up in Subtypes.
					for (int i = 0; i < parmsArray.Count && index < 0; ++i)
						if (atom.Equals(resolver.Resolve(parmsArray[i]))) index = i;
				}
				if (index < 0) return false;
				NameAtom filter = filtersAtom as NameAtom;
				if (filtersAtom is ArrayAtom filtersArray)
					filter = index < filtersArray.Count ? resolver.Resolve(filtersArray[index]) as NameAtom : null;
				else if (index != 0)
					filter = null;
				if (filter == null || Subtypes == null) return false;
				return Subtypes.TryGetValue(filter.Text, out res);
			}
		}
	}

	/// <summary>
	/// Resolves a variant type by finding the first of its item defs that matches the object.
	/// </summary>
	internal sealed class AbstractVariantDef : ObjectDef
	{
		public readonly VariantItemDef Def;

		//constructor

		public AbstractVariantDef(PdfSpec pdfSpec, PdfObjectType type, string typeName, ItemDef[] itemDefs)
			: base(pdfSpec, type, typeName)
		{
			// The item defs are wrapped as one required VariantItemDef that GetActualDef searches.
			Def = new VariantItemDef(ItemFlags.Required, itemDefs);
		}

		//helpers

		private AbstractVariantDef(AbstractVariantDef def, SignalConstraint[] constraints)
			: base(def, constraints)
		{
			Def = def.Def;
		}

		//ObjectDef impl

		public override PdfAtomType AtomType { get { return PdfAtomType.None; } }
		public override Boolean Abstract { get { return true; } }

		/// <summary>
		/// Return the type of the object itself, not any contents.
		/// </summary>
		public override PdfObjectType GetConcreteType(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, PdfObjectType baseType)
		{
			// pick the first that validates
			ItemDef.CachedDef state = new ItemDef.CachedDef();
			// A fresh CachedDef and an empty list are passed on each call, so no search state is
			// kept between calls.
			ItemDef matchingDef = Def.GetActualDef(resolver, obj, atom, parent, new List<ItemDef>(), ref state);
			if (matchingDef == null) return Type;
			// An ItemRef gives its type directly. Any other matching def is asked for its own
			// concrete type, so nested abstract defs can narrow the type further.
			ItemRef itemRef = matchingDef as ItemRef;
			if (itemRef == null)
			{
				if (matchingDef.ObjectDef == null) return Type;
				return matchingDef.ObjectDef.GetConcreteType(resolver, obj, atom, parent, baseType);
			}
			else
			{
				return itemRef.Type;
			}
		}

		public override AbstractVariantDef AddConstraints(params SignalConstraint[] constraints)
		{
			return new AbstractVariantDef(this, ItemDef.AppendArray<SignalConstraint>(this.Constraints, constraints));
		}
	}

	/// <summary>
	/// Groups constraints under ConstraintType.AllSignal. It stores the array it is given without
	/// copying it.
	/// </summary>
	internal sealed class AllSignalConstraint : SignalConstraintBase
	{
		public readonly SignalConstraintBase[] Constraints;

		public AllSignalConstraint(SignalConstraintBase[] constraints)
		{ this.Constraints = constraints; }

		public override ConstraintType Type { get { return ConstraintType.AllSignal; } }
	}
}
