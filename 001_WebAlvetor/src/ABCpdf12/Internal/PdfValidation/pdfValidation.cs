/*
 * Defines schema entries for a PDF validator: definitions that describe what array and dictionary
 * objects must contain, plus a few constraint records attached to their items. The abstract
 * definitions do not describe content themselves. Each GetConcreteType reads the atom being
 * checked and returns a more specific PdfObjectType to validate against, falling back to its own
 * Type when nothing matches. It may look at a subtype name at an array position, a dictionary key,
 * inherited field values, or the parent dictionary passed as preceding. Each AddConstraints builds
 * a new definition that copies the original's fields and appends constraints, leaving the original
 * untouched. Static NewItemDef helpers wrap an unnamed definition in an ObjectItemDef carrying
 * ItemFlags, and ArrayDef.Subdef pairs an item-count definition with the per-item definitions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    /// <summary>
    /// Abstract array definition whose concrete type is chosen by a name stored at a fixed position
    /// in the array being validated.
    /// </summary>
    internal sealed class AbstractArrayDef : ObjectDef
    {
        /// <summary>
        /// Zero-based position of the name element that selects the subtype; arrays whose Count is
        /// at or below this value keep the abstract Type.
        /// </summary>
        public readonly int Index;

        /// <summary>
        /// Maps subtype names to concrete types using PdfValidator.NameComparer; built once in the
        /// constructors and shared by copies made through AddConstraints.
        /// </summary>
        public readonly SortedList<string, PdfObjectType> Subtypes;

        public AbstractArrayDef(PdfSpec spec, PdfObjectType type, string name, int index, KeyValuePair<string, PdfObjectType>[] subtypes)
            : base(spec, type, name)
        {
            this.Index = index;
            // Capacity is preset to the pair count. SortedList.Add throws ArgumentException when
            // two pairs have keys the comparer treats as equal, so each name may appear only once.
            this.Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
            for (int index2 = 0; index2 < subtypes.Length; ++index2)
            {
                this.Subtypes.Add(subtypes[index2].Key, subtypes[index2].Value);
            }
        }

        /// <summary>
        /// Unnamed variant used by NewItemDef; passes fullName to the base instead of a type and a
        /// name.
        /// </summary>
        private AbstractArrayDef(PdfSpec spec, string fullName, int index, KeyValuePair<string, PdfObjectType>[] subtypes)
            : base(spec, fullName)
        {
            this.Index = index;
            this.Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
            for (int index2 = 0; index2 < subtypes.Length; ++index2)
            {
                this.Subtypes.Add(subtypes[index2].Key, subtypes[index2].Value);
            }
        }

        /// <summary>
        /// Copy constructor for AddConstraints: the base receives the combined constraint array,
        /// while Index and the same Subtypes instance are reused.
        /// </summary>
        private AbstractArrayDef(AbstractArrayDef left, SignalConstraint[] constraints)
            : base(left, constraints)
        {
            this.Index = left.Index;
            this.Subtypes = left.Subtypes;
        }

        public override PdfAtomType AtomType
        {
            get
            {
                return PdfAtomType.Array;
            }
        }

        public override bool Abstract
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns a mapped subtype only when the atom is an array long enough to hold position
        /// Index and that element, after resolver.Resolve, is a name listed in Subtypes. With Index
        /// 0 and a listed name as the first item, that name's type is returned. A non-array, a
        /// short array, a non-name element or an unlisted name all yield this.Type.
        /// </summary>
        public override PdfObjectType GetConcreteType(IResolver resolver, Objects.IndirectObject container, Atoms.Atom atom, Atoms.Atom preceding, PdfObjectType checkAgainst)
        {
            if (!(atom is Atoms.ArrayAtom arrayAtom) || arrayAtom.Count <= this.Index || !(resolver.Resolve(arrayAtom[this.Index]) is Atoms.NameAtom nameAtom))
                return this.Type;
            PdfObjectType pdfObjectType;
            return !this.Subtypes.TryGetValue(nameAtom.Text, out pdfObjectType) ? this.Type : pdfObjectType;
        }

        /// <summary>
        /// Builds a new definition rather than modifying this one; ItemDef.AppendArray joins the
        /// current and the added constraints.
        /// </summary>
        public override AbstractArrayDef AddConstraints(params SignalConstraint[] constraints)
        {
            return new AbstractArrayDef(this, ItemDef.AppendArray(this.Constraints, constraints));
        }

        /// <summary>
        /// Creates a required-or-optional ItemDef, per flags, for an inline abstract array keyed on
        /// the name at position index.
        /// </summary>
        public static ItemDef NewItemDef(PdfSpec spec, ItemFlags flags, int index, KeyValuePair<string, PdfObjectType>[] subtypes)
        {
            return new ObjectDef.ObjectItemDef(
                new AbstractArrayDef(spec, nameof (AbstractArrayDef), index, subtypes),
                flags);
        }
    }

    internal partial class AbstractDictDef : ObjectDef
    {
        /// <summary>
        /// Dictionary key whose value selects the subtype; DecodeParmsDictDef passes null here
        /// because it selects from the parent dictionary instead.
        /// </summary>
        public readonly string Key;
        /// <summary>
        /// Returned when the key's value resolves to null; PdfObjectType.None means fall back to
        /// this.Type.
        /// </summary>
        public readonly PdfObjectType MissingSubtype;
        /// <summary>
        /// Returned when the key holds a value of the wrong atom kind or one missing from the
        /// lookup table; None means fall back to this.Type.
        /// </summary>
        public readonly PdfObjectType DefaultSubtype;
        /// <summary>
        /// Each constructor sets at most one of Subtypes and IntSubtypes. GetConcreteType tests
        /// Subtypes first, and a definition with neither table is driven only by MissingSubtype and
        /// DefaultSubtype.
        /// </summary>
        public readonly SortedList<string, PdfObjectType> Subtypes;
        public readonly SortedList<int, PdfObjectType> IntSubtypes;
        /// <summary>
        /// Selects a halftone type from the integer HalftoneType key, mapping 1, 6, 10 and 16 to
        /// concrete types. Any other integer reaches the DefaultSubtype/Type fallback. Built
        /// through the private constructor, so MissingSubtype and DefaultSubtype keep the enum's
        /// default value.
        /// </summary>
        public static readonly ItemDef RequiredNonType5Halftone = AbstractDictDef.NewItemDef(ObjectDef.PdfSpecDef, ItemFlags.Required, "HalftoneType", new KeyValuePair<int, PdfObjectType>(1, PdfObjectType.Type1Halftone), new KeyValuePair<int, PdfObjectType>(6, PdfObjectType.Type6Halftone), new KeyValuePair<int, PdfObjectType>(10, PdfObjectType.Type10Halftone), new KeyValuePair<int, PdfObjectType>(16, PdfObjectType.Type16Halftone));

        /// <summary>
        /// Builds a definition with no lookup table, so only a null key value and the two fallbacks
        /// affect the result.
        /// </summary>
        public AbstractDictDef(
            PdfSpec spec,
            PdfObjectType type,
            string name,
            string key,
            PdfObjectType missingSubtype,
            PdfObjectType defaultSubtype)
            : base(spec, type, name)
        {
            this.Key = key;
            this.MissingSubtype = missingSubtype;
            this.DefaultSubtype = defaultSubtype;
        }

        public AbstractDictDef(
            PdfSpec spec,
            PdfObjectType type,
            string name,
            string key,
            PdfObjectType missingSubtype,
            PdfObjectType defaultSubtype,
            KeyValuePair<string, PdfObjectType>[] subtypes)
            : base(spec, type, name)
        {
            this.Key = key;
            this.MissingSubtype = missingSubtype;
            this.DefaultSubtype = defaultSubtype;
            // Name table ordered by PdfValidator.NameComparer; duplicate names make SortedList.Add
            // throw.
            this.Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
            for (int index = 0; index < subtypes.Length; ++index)
                this.Subtypes.Add(subtypes[index].Key, subtypes[index].Value);
        }

        public AbstractDictDef(
            PdfSpec spec,
            PdfObjectType type,
            string name,
            string key,
            PdfObjectType missingSubtype,
            PdfObjectType defaultSubtype,
            KeyValuePair<int, PdfObjectType>[] subtypes)
            : base(spec, type, name)
        {
            this.Key = key;
            this.MissingSubtype = missingSubtype;
            this.DefaultSubtype = defaultSubtype;
            // Integer table using default int ordering; duplicate integers make Add throw.
            this.IntSubtypes = new SortedList<int, PdfObjectType>(subtypes.Length);
            for (int index = 0; index < subtypes.Length; ++index)
                this.IntSubtypes.Add(subtypes[index].Key, subtypes[index].Value);
        }

        /// <summary>
        /// The private constructors back the NewItemDef helpers. They assign no MissingSubtype or
        /// DefaultSubtype, so those keep the enum's default value.
        /// </summary>
        private AbstractDictDef(
            PdfSpec spec,
            string fullName,
            string key,
            KeyValuePair<string, PdfObjectType>[] subtypes)
            : base(spec, fullName)
        {
            this.Key = key;
            this.Subtypes = new SortedList<string, PdfObjectType>(subtypes.Length, PdfValidator.NameComparer);
            for (int index = 0; index < subtypes.Length; ++index)
                this.Subtypes.Add(subtypes[index].Key, subtypes[index].Value);
        }

        private AbstractDictDef(
            PdfSpec spec,
            string fullName,
            string key,
            KeyValuePair<int, PdfObjectType>[] subtypes)
            : base(spec, fullName)
        {
            this.Key = key;
            this.IntSubtypes = new SortedList<int, PdfObjectType>(subtypes.Length);
            for (int index = 0; index < subtypes.Length; ++index)
                this.IntSubtypes.Add(subtypes[index].Key, subtypes[index].Value);
        }

        /// <summary>
        /// AddConstraints copy: every selection field, including the same table instances, carries
        /// over unchanged.
        /// </summary>
        private AbstractDictDef(AbstractDictDef left, SignalConstraint[] constraints)
            : base(left, constraints)
        {
            this.Key = left.Key;
            this.MissingSubtype = left.MissingSubtype;
            this.DefaultSubtype = left.DefaultSubtype;
            this.Subtypes = left.Subtypes;
            this.IntSubtypes = left.IntSubtypes;
        }

        public override PdfAtomType AtomType
        {
            get
            {
                return PdfAtomType.Dictionary;
            }
        }

        public override bool Abstract
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Resolves the value under Key and tries whichever table exists. With Subtypes, a listed
        /// name returns its type, and a value resolving to null returns MissingSubtype, or
        /// this.Type when that is None. Any other value, including an unlisted name or a number,
        /// goes to the last line. IntSubtypes works the same with NumAtom.Num as the lookup key.
        /// With neither table, only a null value with a MissingSubtype set is handled specially.
        /// </summary>
        public override PdfObjectType GetConcreteType(
          IResolver resolver,
          Objects.IndirectObject container,
          Atoms.Atom atom,
          Atoms.Atom preceding,
          PdfObjectType checkAgainst)
        {
            if (!(atom is Atoms.DictAtom dictAtom))
                return this.Type;
            // Reuses atom for the resolved key value; the dictionary itself stays reachable
            // through dictAtom.
            atom = resolver.Resolve(dictAtom[this.Key]);
            PdfObjectType pdfObjectType;
            if (this.Subtypes != null)
            {
                if (atom is Atoms.NameAtom nameAtom)
                {
                    if (this.Subtypes.TryGetValue(nameAtom.Text, out pdfObjectType))
                        return pdfObjectType;
                }
                else if (PdfValidator.IsNullResolved(atom))
                    return this.MissingSubtype != PdfObjectType.None ? this.MissingSubtype : this.Type;
            }
            else if (this.IntSubtypes != null)
            {
                if (atom is Atoms.NumAtom numAtom)
                {
                    if (this.IntSubtypes.TryGetValue(numAtom.Num, out pdfObjectType))
                        return pdfObjectType;
                }
                else if (PdfValidator.IsNullResolved(atom))
                    return this.MissingSubtype != PdfObjectType.None ? this.MissingSubtype : this.Type;
            }
            else if (this.MissingSubtype != PdfObjectType.None && PdfValidator.IsNullResolved(atom))
                return this.MissingSubtype;
            // Fallback for unmatched or wrongly typed values: DefaultSubtype, or this.Type when
            // DefaultSubtype is None.
            return this.DefaultSubtype != PdfObjectType.None ? this.DefaultSubtype : this.Type;
        }

        public override AbstractDictDef AddConstraints(params SignalConstraint[] constraints)
        {
            return new AbstractDictDef(this, ItemDef.AppendArray(Constraints, constraints));
        }

        /// <summary>
        /// Factories for the nested subclasses, each of which uses PdfSpecDef as its spec.
        /// </summary>
        public static AbstractDictDef NewDecodeParmsDictDef(
          PdfObjectType type,
          string name,
          string[] prefilters,
          string[] postfilters,
          params KeyValuePair<string, PdfObjectType>[] subtypes)
        {
            return new DecodeParmsDictDef(type, name, prefilters, postfilters, subtypes);
        }

        public static AbstractDictDef NewTransformParamsDictDef(
          PdfObjectType type,
          string name,
          string key,
          params KeyValuePair<string, PdfObjectType>[] subtypes)
        {
            return new TransformParamsDictDef(type, name, key, subtypes);
        }

        public static AbstractDictDef NewFieldDictDef(
          PdfObjectType type,
          string name,
          string key,
          PdfObjectType defaultSubtype,
          params KeyValuePair<string, PdfObjectType>[] subtypes)
        {
            return new FieldDictDef(type, name, key, defaultSubtype, subtypes);
        }

        public static AbstractDictDef NewBtnFieldDictDef(
          PdfObjectType type,
          string name,
          string key,
          PdfObjectType defaultSubtype,
          int flagMask,
          params KeyValuePair<int, PdfObjectType>[] subtypes)
        {
            return new BtnFieldDictDef(type, name, key, defaultSubtype, flagMask, subtypes);
        }

        /// <summary>
        /// Wraps an unnamed abstract dictionary keyed on key in an ObjectItemDef; this overload
        /// takes name subtypes and the next one integer subtypes.
        /// </summary>
        public static ItemDef NewItemDef(
          PdfSpec spec,
          ItemFlags flags,
          string key,
          params KeyValuePair<string, PdfObjectType>[] subtypes)
        {
            return new ObjectDef.ObjectItemDef(
              new AbstractDictDef(spec, nameof (AbstractDictDef), key, subtypes),
              flags);
        }

        public static ItemDef NewItemDef(
          PdfSpec spec,
          ItemFlags flags,
          string key,
          params KeyValuePair<int, PdfObjectType>[] subtypes)
        {
            return new ObjectDef.ObjectItemDef(
              new AbstractDictDef(spec, nameof (AbstractDictDef), key, subtypes),
              flags);
        }

        private static KeyValuePair<string, PdfObjectType> MakePair(string token, PdfObjectType type)
        {
            return new KeyValuePair<string, PdfObjectType>(token, type);
        }

        private static KeyValuePair<int, PdfObjectType> MakePair(int token, PdfObjectType type)
        {
            return new KeyValuePair<int, PdfObjectType>(token, type);
        }

        /// <summary>
        /// Field dictionary whose subtype is chosen by masking an integer flags value, taken from
        /// Key or, when no number is there, from the resolver's inherited value.
        /// </summary>
        private sealed class BtnFieldDictDef : AbstractDictDef
        {
            /// <summary>
            /// Bit mask applied to the flags number before the IntSubtypes lookup.
            /// </summary>
            public readonly int Mask;

            /// <summary>
            /// Passes defaultSubtype as both MissingSubtype and DefaultSubtype, so every fallback
            /// path below yields the same type.
            /// </summary>
            public BtnFieldDictDef(
              PdfObjectType type,
              string name,
              string key,
              PdfObjectType defaultSubtype,
              int flagMask,
              KeyValuePair<int, PdfObjectType>[] subtypes)
              : base(
                AbstractDictDef.PdfSpecDef,
                type,
                name,
                key,
                defaultSubtype,
                defaultSubtype,
                subtypes)
            {
                this.Mask = flagMask;
            }

            /// <summary>
            /// Reads the number under Key, or the inherited number if the key holds none. When
            /// neither exists and checkAgainst is not Field, the Field definition is asked about
            /// the same atom. If its answer is not this.Type, the default is returned with no table
            /// lookup. Otherwise the number ANDed with Mask picks the type (a value of 6 with Mask
            /// 4 looks up 4), using 0 when there is no number. Unlisted results give
            /// DefaultSubtype.
            /// </summary>
            public override PdfObjectType GetConcreteType(
              IResolver resolver,
              Objects.IndirectObject container,
              Atoms.Atom atom,
              Atoms.Atom preceding,
              PdfObjectType checkAgainst)
            {
                if (!(atom is Atoms.DictAtom dictAtom))
                    return this.Type;
                Atoms.Atom @object = resolver.Resolve(dictAtom[this.Key]);
                if (!(@object is Atoms.NumAtom atomA))
                {
                    atomA = resolver.GetInherited(this.Key) as Atoms.NumAtom;
                    // The definition returned by GetDef(PdfObjectType.Field) must be an
                    // AbstractDictDef, or the cast throws InvalidCastException; the whole
                    // cross-check is skipped when checkAgainst is Field.
                    if (atomA == null && checkAgainst != PdfObjectType.Field && ((AbstractDictDef)resolver.GetDef(PdfObjectType.Field)).GetConcreteType(resolver, container, atom, preceding, checkAgainst) != this.Type)
                        return PdfValidator.IsNullResolved(@object) ? this.MissingSubtype : this.DefaultSubtype;
                }
                PdfObjectType pdfObjectType;
                // With no number found, the lookup key becomes 0, so a 0 entry in IntSubtypes
                // covers fields that lack the flags value.
                return !this.IntSubtypes.TryGetValue(atomA != null ? atomA.Num & this.Mask : 0, out pdfObjectType) ? this.DefaultSubtype : pdfObjectType;
            }
        }

        private sealed partial class DecodeParmsDictDef : AbstractDictDef
        {
            /// <summary>
            /// Key names looked up in the parent dictionary in array order; the first one present
            /// decides the outcome.
            /// </summary>
            public readonly string[] _primaryFilters;
            /// <summary>
            /// Further parent keys, each tried together with the chosen primary value.
            /// </summary>
            public readonly string[] _secondaryFilters;

            /// <summary>
            /// Passes a null Key and None for both fallbacks, so selection depends only on the
            /// parent dictionary and ValidateDecodeParams.
            /// </summary>
            public DecodeParmsDictDef(
              PdfObjectType type,
              string name,
              string[] primaryFilters,
              string[] secondaryFilters,
              KeyValuePair<string, PdfObjectType>[] subtypes)
              : base(AbstractDictDef.PdfSpecDef, type, name, null, PdfObjectType.None, PdfObjectType.None, subtypes)
            {
                this._primaryFilters = primaryFilters;
                this._secondaryFilters = secondaryFilters;
            }

            /// <summary>
            /// Reports true because GetConcreteType reads the parent dictionary received as
            /// preceding.
            /// </summary>
            public override bool ReferencesParent
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Needs both preceding and atom to be dictionaries. Finds the first primary key whose
            /// value in the parent does not resolve to null. It then pairs that value with each
            /// non-null secondary key value through ValidateDecodeParams and returns the first type
            /// it yields. If the primary keys are A and B and the parent has only B, A is skipped
            /// and B is used.
            /// </summary>
            public override PdfObjectType GetConcreteType(
              IResolver resolver,
              Objects.IndirectObject container,
              Atoms.Atom atom,
              Atoms.Atom preceding,
              PdfObjectType checkAgainst)
            {
                if (!(preceding is Atoms.DictAtom dictAtom1))
                    return this.Type;
                if (!(atom is Atoms.DictAtom dictAtom2))
                    return this.Type;
                for (int index1 = 0; index1 < this._primaryFilters.Length; ++index1)
                {
                    Atoms.Atom object1 = resolver.Resolve(dictAtom1[this._primaryFilters[index1]]);
                    if (!PdfValidator.IsNullResolved(object1))
                    {
                        for (int index2 = 0; index2 < this._secondaryFilters.Length; ++index2)
                        {
                            Atoms.Atom object2 = resolver.Resolve(dictAtom1[this._secondaryFilters[index2]]);
                            PdfObjectType type;
                            if (!PdfValidator.IsNullResolved(object2) && ValidateDecodeParams(resolver, dictAtom2, object1, object2, out type))
                                return type;
                        }
                        // Stops after the first present primary key even when no secondary pairing
                        // succeeded, so later primary keys are never tried.
                        break;
                    }
                }
                // No accepted pairing leaves the abstract Type.
                return this.Type;
            }
        }

        /// <summary>
        /// Field dictionary whose subtype comes from a name under Key, possibly inherited. When no
        /// listed name is found, it inspects the entries named by PdfValidator.s_Subtype, s_FT and
        /// s_Fields.
        /// </summary>
        private sealed class FieldDictDef : AbstractDictDef
        {
            /// <summary>
            /// MissingSubtype and DefaultSubtype both receive defaultSubtype, so the final return
            /// gives the same type whichever branch it takes.
            /// </summary>
            public FieldDictDef(
              PdfObjectType type,
              string name,
              string key,
              PdfObjectType defaultSubtype,
              KeyValuePair<string, PdfObjectType>[] subtypes)
              : base(
                AbstractDictDef.PdfSpecDef,
                type,
                name,
                key,
                defaultSubtype,
                defaultSubtype,
                subtypes)
            {
            }

            /// <summary>
            /// A listed name, direct or inherited, wins immediately. Without an s_Fields array, the
            /// dictionary must have s_Subtype equal to s_Widget or, lacking a name there, s_FT
            /// equal to s_Sig. With an s_Fields array, at least one dictionary kid must pass that
            /// same test. A failed test returns DefaultSubtype; passing reaches the last line.
            /// </summary>
            public override PdfObjectType GetConcreteType(
              IResolver resolver,
              Objects.IndirectObject container,
              Atoms.Atom atom,
              Atoms.Atom preceding,
              PdfObjectType checkAgainst)
            {
                if (!(atom is Atoms.DictAtom dictAtom))
                    return this.Type;
                // atom now holds the resolved Key value and is reused by the final null test.
                atom = resolver.Resolve(dictAtom[this.Key]);
                Atoms.NameAtom nameAtom;
                if (!(atom is Atoms.NameAtom nameAtom2))
                {
                    // Inherited lookup runs only when the direct value is not a name; a non-name
                    // inherited value leaves nameAtom null and skips the table.
                    nameAtom = resolver.GetInherited(this.Key) as Atoms.NameAtom;
                }
                else
                    nameAtom = nameAtom2;
                PdfObjectType pdfObjectType;
                if (nameAtom != null && this.Subtypes.TryGetValue(nameAtom.Text, out pdfObjectType))
                    return pdfObjectType;
                Atoms.ArrayAtom arrayAtom = resolver.Resolve(dictAtom[PdfValidator.s_Fields]) as Atoms.ArrayAtom;
                if (arrayAtom == null)
                {
                    nameAtom = resolver.Resolve(dictAtom[PdfValidator.s_Subtype]) as Atoms.NameAtom;
                    if (nameAtom != null)
                    {
                        // A name under s_Subtype decides alone; s_FT is read only when s_Subtype
                        // does not resolve to a name.
                        if (nameAtom.Text != PdfValidator.s_Widget)
                            return this.DefaultSubtype;
                    }
                    else
                    {
                        nameAtom = resolver.Resolve(dictAtom[PdfValidator.s_FT]) as Atoms.NameAtom;
                        if (nameAtom == null || nameAtom.Text != PdfValidator.s_Sig)
                            return this.DefaultSubtype;
                    }
                }
                else
                {
                    // An empty s_Fields array cannot hold a qualifying kid.
                    if (arrayAtom.Count <= 0)
                        return this.DefaultSubtype;
                    int index1 = 0;
                    int count = arrayAtom.Count;
                    // Linear scan: non-dictionary kids and kids failing both tests advance index1,
                    // while a qualifying kid breaks out with index1 still below count.
                    while (index1 < count)
                    {
                        if (!(resolver.Resolve(arrayAtom[index1]) is Atoms.DictAtom dictAtom1))
                            ++index1;
                        else
                        {
                            nameAtom = resolver.Resolve(dictAtom1[PdfValidator.s_Subtype]) as Atoms.NameAtom;
                            Atoms.NameAtom nameAtom1;
                            if (nameAtom != null)
                            {
                                if (!(nameAtom.Text != PdfValidator.s_Widget))
                                    break;
                                ++index1;
                            }
                            else
                            {
                                nameAtom1 = resolver.Resolve(dictAtom1[PdfValidator.s_FT]) as Atoms.NameAtom;
                                if (nameAtom1 != null && !(nameAtom1.Text != PdfValidator.s_Sig))
                                    break;
                                ++index1;
                            }
                        }
                    }
                    // index1 reaching count means no kid qualified.
                    if (index1 >= count)
                        return this.DefaultSubtype;
                }
                // Both outcomes equal the constructor's defaultSubtype.
                return !PdfValidator.IsNullResolved(atom) ? this.DefaultSubtype : this.MissingSubtype;
            }
        }

        /// <summary>
        /// Dictionary whose subtype is selected by a name under Key in the parent dictionary, not
        /// in the dictionary itself.
        /// </summary>
        private sealed class TransformParamsDictDef : AbstractDictDef
        {
            public TransformParamsDictDef(
              PdfObjectType type,
              string name,
              string key,
              KeyValuePair<string, PdfObjectType>[] subtypes)
              : base(AbstractDictDef.PdfSpecDef, type, name, key, PdfObjectType.None, PdfObjectType.None, subtypes)
            {
            }

            public override bool ReferencesParent
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Returns this.Type unless preceding and atom are both dictionaries and the parent's
            /// Key value resolves to a name listed in Subtypes; the atom's own entries are never
            /// read.
            /// </summary>
            public override PdfObjectType GetConcreteType(
              IResolver resolver,
              Objects.IndirectObject container,
              Atoms.Atom atom,
              Atoms.Atom preceding,
              PdfObjectType checkAgainst)
            {
                if (!(preceding is Atoms.DictAtom dictAtom))
                    return this.Type;
                if (!(atom is Atoms.DictAtom))
                    return this.Type;
                return resolver.Resolve(dictAtom[this.Key]) is Atoms.NameAtom nameAtom2 && this.Subtypes.TryGetValue(nameAtom2.Text, out PdfObjectType pdfObjectType) ? pdfObjectType : this.Type;
            }
        }
    }

    /// <summary>
    /// Abstract definition that accepts any atom kind and defers to whichever alternative in Def
    /// matches the atom.
    /// </summary>
    internal sealed class AbstractVariantDef : ObjectDef
    {
        /// <summary>
        /// Required VariantItemDef built over the alternative ItemDefs given to the constructor.
        /// </summary>
        public readonly VariantItemDef Def;

        public AbstractVariantDef(PdfSpec spec, PdfObjectType type, string name, ItemDef[] defs)
            : base(spec, type, name)
        {
            this.Def = new VariantItemDef(ItemFlags.Required, defs);
        }

        private AbstractVariantDef(AbstractVariantDef left, SignalConstraint[] constraints)
            : base(left, constraints)
        {
            this.Def = left.Def;
        }

        public override PdfAtomType AtomType
        {
            get
            {
                // None because the alternatives may expect different atom kinds.
                return PdfAtomType.None;
            }
        }

        public override bool Abstract
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Asks the variant for the matching alternative, using a new empty list and a fresh cache
        /// on each call, so no state carries between calls. An ItemRef match returns its Type. A
        /// match with an ObjectDef delegates to that definition's GetConcreteType, so nested
        /// abstract definitions resolve further. No match, or a match without an ObjectDef, yields
        /// this.Type.
        /// </summary>
        public override PdfObjectType GetConcreteType(
          IResolver resolver,
          Objects.IndirectObject container,
          Atoms.Atom atom,
          Atoms.Atom preceding,
          PdfObjectType checkAgainst)
        {
            ItemDef.CachedDef cache = default(ItemDef.CachedDef);
            ItemDef actualDef = this.Def.GetActualDef(resolver, container, atom, preceding, new List<ItemDef>(), ref cache);
            if (actualDef == null)
                return this.Type;
            return !(actualDef is ItemRef itemRef) ? (actualDef.ObjectDef != null ? actualDef.ObjectDef.GetConcreteType(resolver, container, atom, preceding, checkAgainst) : this.Type) : itemRef.Type;
        }

        public override AbstractVariantDef AddConstraints(params SignalConstraint[] constraints)
        {
            return new AbstractVariantDef(this, ItemDef.AppendArray(Constraints, constraints));
        }
    }

    /// <summary>
    /// Constraint record grouping several signal constraints under ConstraintType.AllSignal; it
    /// keeps the given array and performs no evaluation itself.
    /// </summary>
    internal sealed class AllSignalConstraint : SignalConstraintBase
    {
        public readonly SignalConstraintBase[] Constraints;

        public AllSignalConstraint(SignalConstraintBase[] constraints)
        {
            this.Constraints = constraints;
        }

        public override ConstraintType Type
        {
            get
            {
                return ConstraintType.AllSignal;
            }
        }
    }

    /// <summary>
    /// Concrete array definition: CountDef is a number definition applied to the array length, and
    /// ItemDefs describe the elements.
    /// </summary>
    internal sealed class ArrayDef : ObjectDef
    {
        public readonly ItemDef CountDef;
        public readonly ItemDef[] ItemDefs;
        /// <summary>
        /// Exactly two elements, each StringDef.RequiredString.
        /// </summary>
        public static readonly ItemDef OptionalFileIdentifier = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new Subdef(2, StringDef.RequiredString));
        /// <summary>
        /// Length is described by NumberDef.RequiredNonNegativeEvenInteger, and elements by
        /// RequiredNum; the optional and required forms differ only in ItemFlags.
        /// </summary>
        public static readonly ItemDef OptionalNumberPairArray = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new Subdef(NumberDef.RequiredNonNegativeEvenInteger, NumberDef.RequiredNum));
        public static readonly ItemDef RequiredNumberPairArray = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.Required, new Subdef(NumberDef.RequiredNonNegativeEvenInteger, NumberDef.RequiredNum));
        /// <summary>
        /// Interval arrays: NewIntervalArray applies AddArrayIntervalConstraint(1) to the element
        /// definition before wrapping.
        /// </summary>
        public static readonly ItemDef OptionalIntervalArray = ArrayDef.NewIntervalArray(ItemFlags.None, NumberDef.RequiredNum);
        public static readonly ItemDef OptionalNonNegativeIntegerIntervalArray = ArrayDef.NewIntervalArray(ItemFlags.None, NumberDef.RequiredNonNegativeInteger);
        /// <summary>
        /// Four elements, each RequiredNum with AddArrayIntervalConstraint(1) applied.
        /// </summary>
        public static readonly ItemDef Optional2DIntervalArray = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new Subdef(4, NumberDef.RequiredNum.AddArrayIntervalConstraint(1)));
        public static readonly ItemDef Optional3DPoint = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new Subdef(3, NumberDef.RequiredNum));
        public static readonly ItemDef Required3DPoint = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.Required, new Subdef(3, NumberDef.RequiredNum));
        public static readonly ItemDef OptionalMatrix = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new Subdef(6, NumberDef.RequiredNum));
        public static readonly ItemDef RequiredMatrix = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.Required, new Subdef(6, NumberDef.RequiredNum));
        public static readonly ItemDef OptionalRelatedFiles = ArrayDef.NewRelatedFiles(PdfSpecDef, ItemFlags.None);
        public static readonly ItemDef RequiredIntervalArray = ArrayDef.NewIntervalArray(ItemFlags.Required, NumberDef.RequiredNum);
        /// <summary>
        /// Any length, since count -1 maps to AnyCount; elements are numbers carrying a
        /// loose-increasing ArrayMonotoneConstraint.
        /// </summary>
        public static readonly ItemDef RequiredLooseIncArray = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.Required, new Subdef(-1, NumberDef.RequiredNum.AddConstraints(ArrayMonotoneConstraint.NewLooseIncreasing())));
        public static readonly ItemDef OptionalDeviceRGBColor = NewOptionalDeviceRGBColor(PdfSpecDef);
        public static readonly ItemDef RequiredDeviceRGBColor = NewRequiredDeviceRGBColor(PdfSpecDef);
        /// <summary>
        /// Count uses an inline NumberDef whose enum arguments list 0, 1, 3 and 4; elements use
        /// RequiredWithinUnit.
        /// </summary>
        public static readonly ItemDef OptionalDeviceColor = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new Subdef(NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, 0, -1, 0, NumberDef.MakeEnum(0.0), NumberDef.MakeEnum(1.0), NumberDef.MakeEnum(3.0), NumberDef.MakeEnum(4.0)), NumberDef.RequiredWithinUnit));
        /// <summary>
        /// The last ItemDef is a nested required array of any length holding RequiredNonNegativeNum
        /// values.
        /// </summary>
        public static readonly ItemDef OptionalBorder = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new Subdef(NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 1.0, 3.0, 4.0, 0, -1, 0, null), NumberDef.RequiredNum, NumberDef.RequiredNum, NumberDef.RequiredNum, ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.Required, new Subdef(-1, NumberDef.RequiredNonNegativeNum))));
        public static readonly ItemDef OptionalQuadPoints = NewQuadPoints(PdfSpecDef, ItemFlags.None);
        public static readonly ItemDef RequiredQuadPoints = NewQuadPoints(PdfSpecDef, ItemFlags.Required);
        /// <summary>
        /// Elements are described by an ItemRef to PdfObjectType.Lang and by
        /// StringDef.RequiredString, with the length checked by RequiredNonNegativeEvenInteger.
        /// </summary>
        public static readonly ItemDef OptionalMultiLangText = ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new Subdef(NumberDef.RequiredNonNegativeEvenInteger, new ItemRef(PdfSpecDef, PdfObjectType.Lang, ItemFlags.Required, null, null), StringDef.RequiredString));

        /// <summary>
        /// Named constructor; takes the count and element definitions from subdef.
        /// </summary>
        public ArrayDef(PdfSpec spec, PdfObjectType type, string name, Subdef subdef)
            : base(spec, type, name)
        {
            this.CountDef = subdef.CountDef;
            this.ItemDefs = subdef.ItemDefs;
        }

        private ArrayDef(PdfSpec spec, string fullName, Subdef subdef)
            : base(spec, fullName)
        {
            this.CountDef = subdef.CountDef;
            this.ItemDefs = subdef.ItemDefs;
        }

        /// <summary>
        /// AddConstraints copy sharing CountDef and the same ItemDefs array.
        /// </summary>
        private ArrayDef(ArrayDef left, SignalConstraint[] constraints)
            : base(left, constraints)
        {
            this.CountDef = left.CountDef;
            this.ItemDefs = left.ItemDefs;
        }

        public override PdfAtomType AtomType
        {
            get
            {
                return PdfAtomType.Array;
            }
        }

        public override ArrayDef AddConstraints(params SignalConstraint[] constraints)
        {
            return new ArrayDef(this, ItemDef.AppendArray(this.Constraints, constraints));
        }

        public static ItemDef NewItemDef(PdfSpec spec, ItemFlags flags, Subdef subdef)
        {
            return new ObjectDef.ObjectItemDef(
              new ArrayDef(spec, nameof (ArrayDef), subdef),
              flags);
        }

        public static ItemDef NewItemDef(PdfSpec spec, string fullName, ItemFlags flags, Subdef subdef)
        {
            return new ObjectDef.ObjectItemDef(
              new ArrayDef(spec, fullName, subdef),
              flags);
        }

        /// <summary>
        /// Builds an interval array in PdfSpecDef with AddArrayIntervalConstraint(1) applied to
        /// itemDef.
        /// </summary>
        public static ItemDef NewIntervalArray(ItemFlags flags, ItemDef itemDef)
        {
            return ArrayDef.NewItemDef(
              PdfSpecDef,
              flags,
              new Subdef(NumberDef.RequiredNonNegativeEvenInteger, itemDef.AddArrayIntervalConstraint(1)));
        }

        /// <summary>
        /// Elements are described by a string definition and an ItemRef to
        /// PdfObjectType.EmbeddedFile; that ItemRef always uses PdfSpecDef, whatever spec is
        /// passed.
        /// </summary>
        public static ItemDef NewRelatedFiles(PdfSpec spec, ItemFlags flags)
        {
            return ArrayDef.NewItemDef(
              spec,
              flags,
              new Subdef(NumberDef.RequiredNonNegativeEvenInteger, StringDef.RequiredString, new ItemRef(PdfSpecDef, PdfObjectType.EmbeddedFile, ItemFlags.Required, null, null)));
        }

        public static ItemDef NewQuadPoints(PdfSpec spec, ItemFlags flags)
        {
            return ArrayDef.NewItemDef(spec, flags, new Subdef(NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 8.0, double.NaN, double.NaN, 0, -1, 0, null), NumberDef.RequiredNum));
        }

        /// <summary>
        /// Exactly three RequiredWithinUnit components; the next method differs only by
        /// ItemFlags.Required.
        /// </summary>
        public static ItemDef NewOptionalDeviceRGBColor(PdfSpec spec)
        {
            return ArrayDef.NewItemDef(spec, ItemFlags.None, new Subdef(3, NumberDef.RequiredWithinUnit));
        }

        public static ItemDef NewRequiredDeviceRGBColor(PdfSpec spec)
        {
            return ArrayDef.NewItemDef(spec, ItemFlags.Required, new Subdef(3, NumberDef.RequiredWithinUnit));
        }

        /// <summary>
        /// LayoutKind.Auto lets the runtime choose the field order of this struct.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        public readonly struct Subdef
        {
            public readonly ItemDef CountDef;
            public readonly ItemDef[] ItemDefs;
            
            /// <summary>
            /// Maps exactCount to a count definition: 2, 3 and 4 reuse cached definitions, and any
            /// negative value uses AnyCount. Other values build a new definition, so 6 gives bounds
            /// 6..6 through NewCountDef.
            /// </summary>
            public Subdef(int exactCount, params ItemDef[] itemDefs)
            {
                switch (exactCount)
                {
                    case 2:
                        this.CountDef = Subdef._2Count;
                        break;
                    case 3:
                        this.CountDef = Subdef._3Count;
                        break;
                    case 4:
                        this.CountDef = Subdef._4Count;
                        break;
                    case -1:
                        this.CountDef = Subdef.AnyCount;
                        break;
                    default:
                        this.CountDef = exactCount < 0 ? Subdef.AnyCount : Subdef.NewCountDef(exactCount);
                        break;
                }
                this.ItemDefs = itemDefs;
            }

            /// <summary>
            /// Range form: minCount and maxCount fill the same NumberDef positions NewCountDef uses
            /// for its bounds, and a negative maxCount becomes NaN, the value AnyCount uses for its
            /// upper bound.
            /// </summary>
            public Subdef(int minCount, int maxCount, params ItemDef[] itemDefs)
            {
                this.CountDef = NumberDef.NewItemDef(ObjectDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 1.0, (double)minCount, maxCount < 0 ? double.NaN : (double)maxCount, 0, -1, 0, null);
                this.ItemDefs = itemDefs;
            }

            /// <summary>
            /// Accepts a prebuilt count definition such as
            /// NumberDef.RequiredNonNegativeEvenInteger.
            /// </summary>
            public Subdef(ItemDef countDef, params ItemDef[] itemDefs)
            {
                this.CountDef = countDef;
                this.ItemDefs = itemDefs;
            }

            /// <summary>
            /// Cached count definitions shared by every Subdef with these counts; hidden from the
            /// debugger's variable view.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
            private static readonly ItemDef AnyCount = Subdef.NewCountDef(-1);
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
            private static readonly ItemDef _2Count = Subdef.NewCountDef(2);
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
            private static readonly ItemDef _3Count = Subdef.NewCountDef(3);
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
            private static readonly ItemDef _4Count = Subdef.NewCountDef(4);

            /// <summary>
            /// Lower bound is exactCount clamped at 0, and upper bound is exactCount, or NaN when
            /// negative: 3 gives 3..3 and -1 gives 0..NaN.
            /// </summary>
            private static ItemDef NewCountDef(int exactCount)
            {
                return NumberDef.NewItemDef(ObjectDef.PdfSpecDef, ItemFlags.Required, NumberFlags.None, 0.0, 1.0, (double)Math.Max(0, exactCount), exactCount < 0 ? double.NaN : (double)exactCount, 0, -1, 0, null);
            }
        }
    }

    /// <summary>
    /// Constraint record for ArrayInterval checks; it stores an index distance and forwards the
    /// placeholder flag to the base.
    /// </summary>
    internal sealed class ArrayIntervalConstraint : Constraint
    {
        /// <summary>
        /// Index distance used by the interval check, stored as given.
        /// </summary>
        public readonly int BoundIndexDiff;

        public ArrayIntervalConstraint(bool usesUnresolvedPlaceholder, int boundIndexDiff)
          : base(usesUnresolvedPlaceholder)
        {
            this.BoundIndexDiff = boundIndexDiff;
        }

        public override ConstraintType Type
        {
            get
            {
                return ConstraintType.ArrayInterval;
            }
        }
    }

    /// <summary>
    /// Monotonicity constraint for array elements. The constructor is private and
    /// NewLooseIncreasing is the only factory, so Flags is always
    /// MonotoneConstraintFlags.Increasing.
    /// </summary>
    internal sealed class ArrayMonotoneConstraint : Constraint
    {
        public readonly MonotoneConstraintFlags Flags;

        private ArrayMonotoneConstraint(MonotoneConstraintFlags flags)
        {
            this.Flags = flags;
        }

        public override ConstraintType Type
        {
            get
            {
                return ConstraintType.ArrayMonotone;
            }
        }

        /// <summary>
        /// Uses the Increasing flag alone; RequiredLooseIncArray attaches the result to its element
        /// definition.
        /// </summary>
        public static ArrayMonotoneConstraint NewLooseIncreasing()
        {
            return new ArrayMonotoneConstraint(MonotoneConstraintFlags.Increasing);
        }
    }
}
