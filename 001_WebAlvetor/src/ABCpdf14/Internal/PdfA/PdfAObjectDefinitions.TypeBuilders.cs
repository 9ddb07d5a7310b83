/*
 * Static factory helpers build validation definitions for names, strings, arrays, dictionaries and
 * streams by calling the NameDef, StringDef, ArrayDef and DictDef constructors or their NewItemDef
 * factories. Overloads without a PdfSpec argument pass the shared PdfSpecDef, and absent signals,
 * references, key/value definitions or enum tables are passed as null. The Type helpers build
 * standalone definitions from a PdfObjectType and a name. The Item helpers build ItemDef entries
 * that can be placed inside array or dictionary definitions. Merge flattens grouped dictionary
 * entries before they reach the DictDef constructor.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	internal static partial class PdfAObjectDefinitions
	{
		private static NameDef NameType(PdfSpec spec, PdfObjectType type, string name, KeyValuePair<string, NameDef.EnumDef>[] values)
		{
			// Passes no text signals and no reference, so the enum table in values is the only
			// content given beyond spec, type and name.
			return new NameDef(spec, type, name, (TextSignal[])null, (string)null, values);
		}

		private static NameDef NameType(PdfObjectType type, string name, SignalConstraint[] constraints, KeyValuePair<string, NameDef.EnumDef>[] values)
		{
			// AddConstraints is chained onto the new definition, and its return value is what the
			// caller gets; text signals are null here, unlike the overload below.
			return new NameDef(PdfSpecDef, type, name, (TextSignal[])null, (string)null, values).AddConstraints(constraints);
		}

		private static NameDef NameType(PdfObjectType type, string name, TextSignal[] signals, KeyValuePair<string, NameDef.EnumDef>[] values)
		{
			return new NameDef(PdfSpecDef, type, name, signals, (string)null, values);
		}

		private static ItemDef NameItem(ItemFlags flags)
		{
			// An unconstrained, optional-unless-flagged name item: no reference and no enum table,
			// so only ItemFlags shapes it.
			return NameDef.NewItemDef(PdfSpecDef, flags, (string)null, (KeyValuePair<string, NameDef.EnumDef>[])null);
		}

		private static ItemDef NameItem(ItemFlags flags, KeyValuePair<string, NameDef.EnumDef>[] values)
		{
			return NameDef.NewItemDef(PdfSpecDef, flags, (string)null, values);
		}

		private static ItemDef NameItem(PdfSpec spec)
		{
			return NameDef.NewItemDef(spec, ItemFlags.None, (string)null, (KeyValuePair<string, NameDef.EnumDef>[])null);
		}

		private static ItemDef NameItem(string reference)
		{
			// The reference string is handed to NewItemDef as is; every other name property takes
			// its default.
			return NameDef.NewItemDef(PdfSpecDef, ItemFlags.None, reference, (KeyValuePair<string, NameDef.EnumDef>[])null);
		}

		private static ItemDef NameItem(KeyValuePair<string, NameDef.EnumDef>[] values)
		{
			return NameDef.NewItemDef(PdfSpecDef, ItemFlags.None, (string)null, values);
		}

		private static ItemDef NameItem(PdfSpec spec, KeyValuePair<string, NameDef.EnumDef>[] values)
		{
			return NameDef.NewItemDef(spec, ItemFlags.None, (string)null, values);
		}

		private static ItemDef RequiredNameItem(PdfSpec spec)
		{
			// Same as NameItem(PdfSpec) except that ItemFlags.Required is set in place of
			// ItemFlags.None.
			return NameDef.NewItemDef(spec, ItemFlags.Required, (string)null, (KeyValuePair<string, NameDef.EnumDef>[])null);
		}

		private static ItemDef RequiredNameItem(string reference)
		{
			return NameDef.NewItemDef(PdfSpecDef, ItemFlags.Required, reference, (KeyValuePair<string, NameDef.EnumDef>[])null);
		}

		private static ItemDef RequiredNameItem(KeyValuePair<string, NameDef.EnumDef>[] values)
		{
			return NameDef.NewItemDef(PdfSpecDef, ItemFlags.Required, (string)null, values);
		}

		private static KeyValuePair<string, NameDef.EnumDef> EnumValue(string name)
		{
			// Each enum value is stored as a name/EnumDef pair; this overload gives the EnumDef
			// the default spec and null constraints.
			return new KeyValuePair<string, NameDef.EnumDef>(name, new NameDef.EnumDef(PdfSpecDef, null));
		}

		private static KeyValuePair<string, NameDef.EnumDef> EnumValue(string name, SignalConstraint[] constraints)
		{
			// Attaches constraints to one enumerated name, for example EnumValue("X", c) yields
			// the pair ("X", EnumDef(PdfSpecDef, c)).
			return new KeyValuePair<string, NameDef.EnumDef>(name, new NameDef.EnumDef(PdfSpecDef, constraints));
		}

		private static KeyValuePair<string, NameDef.EnumDef> EnumValue(PdfSpec spec, string name)
		{
			return new KeyValuePair<string, NameDef.EnumDef>(name, new NameDef.EnumDef(spec, null));
		}

		private static StringDef StringType(PdfObjectType type, string name, string pattern)
		{
			// The pattern string goes to StringDef unchanged; this helper adds only the default
			// spec.
			return new StringDef(PdfSpecDef, type, name, pattern);
		}

		private static ItemDef StringItem(string reference)
		{
			// The required and optional string-item helpers differ only in the ItemFlags value;
			// the reference is forwarded unchanged.
			return StringDef.NewItemDef(PdfSpecDef, ItemFlags.None, reference);
		}

		private static ItemDef RequiredStringItem(string reference)
		{
			return StringDef.NewItemDef(PdfSpecDef, ItemFlags.Required, reference);
		}

		private static ItemDef StringItem(PdfSpec spec)
		{
			return StringDef.NewItemDef(spec, ItemFlags.None, null);
		}

		private static ItemDef RequiredStringItem(PdfSpec spec)
		{
			return StringDef.NewItemDef(spec, ItemFlags.Required, null);
		}

		private static ItemDef StringItem(ItemFlags flags)
		{
			return StringDef.NewItemDef(PdfSpecDef, flags, null);
		}

		private static ArrayDef ArrayType(PdfObjectType type, string name, int count, ItemDef[] items)
		{
			// The single count is passed to the two-argument Subdef constructor, while the
			// overload below passes separate minimum and maximum counts.
			return new ArrayDef(PdfSpecDef, type, name, new ArrayDef.Subdef(count, items));
		}

		private static ArrayDef ArrayType(PdfObjectType type, string name, int minCount, int maxCount, ItemDef[] items)
		{
			return new ArrayDef(PdfSpecDef, type, name, new ArrayDef.Subdef(minCount, maxCount, items));
		}

		private static ArrayDef ArrayType(PdfSpec spec, PdfObjectType type, string name, int count, ItemDef[] items)
		{
			return new ArrayDef(spec, type, name, new ArrayDef.Subdef(count, items));
		}

		private static ArrayDef ArrayType(PdfObjectType type, string name, ArrayDef.Subdef subdef)
		{
			return new ArrayDef(PdfSpecDef, type, name, subdef);
		}

		private static ItemDef ArrayItem(ItemDef element)
		{
			// Each of the four single-element array helpers wraps element in a one-entry ItemDef
			// array and passes -1 as the Subdef count; they differ only in spec and in the
			// Required flag.
			return PdfValidation.ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new ArrayDef.Subdef(-1, new ItemDef[] { element }));
		}

		private static ItemDef ArrayItem(PdfSpec spec, ItemDef element)
		{
			return PdfValidation.ArrayDef.NewItemDef(spec, ItemFlags.None, new ArrayDef.Subdef(-1, new ItemDef[] { element }));
		}

		private static ItemDef RequiredArrayItem(ItemDef element)
		{
			return PdfValidation.ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.Required, new ArrayDef.Subdef(-1, new ItemDef[] { element }));
		}

		private static ItemDef RequiredArrayItem(PdfSpec spec, ItemDef element)
		{
			return PdfValidation.ArrayDef.NewItemDef(spec, ItemFlags.Required, new ArrayDef.Subdef(-1, new ItemDef[] { element }));
		}

		private static ItemDef ArrayItem(ItemFlags flags, int count, params ItemDef[] items)
		{
			// Because items is a params array, callers can list element definitions inline, for
			// example ArrayItem(ItemFlags.None, 2, a, b).
			return PdfValidation.ArrayDef.NewItemDef(PdfSpecDef, flags, new ArrayDef.Subdef(count, items));
		}

		private static ItemDef ArrayItem(PdfSpec spec, ItemFlags flags, int count, ItemDef[] items)
		{
			return PdfValidation.ArrayDef.NewItemDef(spec, flags, new ArrayDef.Subdef(count, items));
		}

		private static ItemDef ArrayItem(ItemFlags flags, ItemDef first, params ItemDef[] items)
		{
			// The separate first parameter means a call must supply at least one element
			// definition; first and the remaining items go to the Subdef(first, items)
			// constructor.
			return PdfValidation.ArrayDef.NewItemDef(PdfSpecDef, flags, new ArrayDef.Subdef(first, items));
		}

		private static ItemDef ArrayItem(PdfSpec spec, ItemFlags flags, ItemDef first, ItemDef[] items)
		{
			return PdfValidation.ArrayDef.NewItemDef(spec, flags, new ArrayDef.Subdef(first, items));
		}

		private static DictDef DictType(PdfObjectType type, string name, KeyValuePair<string, ItemDef>[] entries)
		{
			// An explicit-entries dictionary with no flags, no signals and no generic key or value
			// definition.
			return new DictDef(PdfSpecDef, type, name, DictFlags.None, (DefSignal[])null, (ItemDef)null, (ItemDef)null, entries);
		}

		private static DictDef DictType(PdfSpec spec, PdfObjectType type, string name, params KeyValuePair<string, ItemDef>[] entries)
		{
			return new DictDef(spec, type, name, DictFlags.None, (DefSignal[])null, (ItemDef)null, (ItemDef)null, entries);
		}

		/// <summary>
		/// Returns groups' entries in group order followed by entries, with no de-duplication, so a
		/// key that occurs twice stays twice in the result.
		/// </summary>
		private static KeyValuePair<string, ItemDef>[] Merge(KeyValuePair<string, ItemDef>[][] groups, KeyValuePair<string, ItemDef>[] entries)
		{
			// With no groups, entries is returned as is, including null or empty.
			if (groups == null || groups.Length == 0)
				return entries;
			// One group and no extra entries returns that group's own array rather than a copy, so
			// changes to the result also change the group.
			if ((entries == null || entries.Length == 0) && groups.Length == 1)
				return groups[0];

			// Example: groups of 2 and 3 entries plus 1 extra entry give total 6; a null entries
			// contributes 0. Every group must be non-null, because its Length is read here.
			int total = entries == null ? 0 : entries.Length;
			foreach (KeyValuePair<string, ItemDef>[] group in groups)
				total += group.Length;

			KeyValuePair<string, ItemDef>[] result = new KeyValuePair<string, ItemDef>[total];
			int offset = 0;
			// Copies each group at the running offset; in the example the groups land at indexes 0
			// and 2, and offset ends at 5.
			foreach (KeyValuePair<string, ItemDef>[] group in groups)
			{
				group.CopyTo(result, offset);
				offset += group.Length;
			}
			if (entries != null)
				entries.CopyTo(result, offset);
			return result;
		}

		private static DictDef DictType(PdfObjectType type, string name, KeyValuePair<string, ItemDef>[][] groups, KeyValuePair<string, ItemDef>[] entries)
		{
			// Grouped entries are flattened by Merge before the DictDef constructor sees them.
			return new DictDef(PdfSpecDef, type, name, DictFlags.None, (DefSignal[])null, (ItemDef)null, (ItemDef)null, Merge(groups, entries));
		}

		private static DictDef DictType(PdfSpec spec, PdfObjectType type, string name, KeyValuePair<string, ItemDef>[][] groups, KeyValuePair<string, ItemDef>[] entries)
		{
			return new DictDef(spec, type, name, DictFlags.None, (DefSignal[])null, (ItemDef)null, (ItemDef)null, Merge(groups, entries));
		}

		private static DictDef DictType(PdfObjectType type, string name, ItemDef keyDef, ItemDef valueDef)
		{
			// Builds a dictionary described by a key definition and a value definition rather than
			// by named entries; entries is null.
			return new DictDef(PdfSpecDef, type, name, DictFlags.None, (DefSignal[])null, keyDef, valueDef, (KeyValuePair<string, ItemDef>[])null);
		}

		private static DictDef DictType(PdfObjectType type, string name, ItemDef keyDef, ItemDef valueDef, KeyValuePair<string, ItemDef>[] entries)
		{
			// Combines named entries with key and value definitions, so both can be given to one
			// DictDef.
			return new DictDef(PdfSpecDef, type, name, DictFlags.None, (DefSignal[])null, keyDef, valueDef, entries);
		}

		private static DictDef DictType(PdfSpec spec, PdfObjectType type, string name, ItemDef keyDef, ItemDef valueDef, KeyValuePair<string, ItemDef>[] entries)
		{
			return new DictDef(spec, type, name, DictFlags.None, (DefSignal[])null, keyDef, valueDef, entries);
		}

		private static DictDef DictType(PdfObjectType type, string name, DictFlags flags, KeyValuePair<string, ItemDef>[] entries)
		{
			return new DictDef(PdfSpecDef, type, name, flags, (DefSignal[])null, (ItemDef)null, (ItemDef)null, entries);
		}

		private static DictDef DictType(PdfSpec spec, PdfObjectType type, string name, DictFlags flags, KeyValuePair<string, ItemDef>[] entries)
		{
			return new DictDef(spec, type, name, flags, (DefSignal[])null, (ItemDef)null, (ItemDef)null, entries);
		}

		private static DictDef DictType(PdfObjectType type, string name, DefSignal[] signals, KeyValuePair<string, ItemDef>[][] groups, KeyValuePair<string, ItemDef>[] entries)
		{
			// The only DictType overload here that accepts DefSignal values; all the others pass
			// null signals.
			return new DictDef(PdfSpecDef, type, name, DictFlags.None, signals, (ItemDef)null, (ItemDef)null, Merge(groups, entries));
		}

		private static DictDef UndefinedDictType(PdfObjectType type, string name)
		{
			// NotDefined is set and every definition argument is null, so this dictionary has only
			// a type and a name.
			return new DictDef(PdfSpecDef, type, name, DictFlags.NotDefined, (DefSignal[])null, (ItemDef)null, (ItemDef)null, (KeyValuePair<string, ItemDef>[])null);
		}

		private static DictDef StreamType(PdfObjectType type, string name, KeyValuePair<string, ItemDef>[] entries)
		{
			// Stream definitions reuse DictDef, with IsStream marking the dictionary as a stream's
			// dictionary.
			return new DictDef(PdfSpecDef, type, name, DictFlags.IsStream, (DefSignal[])null, (ItemDef)null, (ItemDef)null, entries);
		}

		private static DictDef StreamType(PdfSpec spec, PdfObjectType type, string name, KeyValuePair<string, ItemDef>[] entries)
		{
			return new DictDef(spec, type, name, DictFlags.IsStream, (DefSignal[])null, (ItemDef)null, (ItemDef)null, entries);
		}

		private static DictDef StreamType(PdfObjectType type, string name, DictFlags flags, KeyValuePair<string, ItemDef>[] entries)
		{
			// IsStream is OR-ed with the caller's flags, so it is set whatever flags the caller
			// passes.
			return new DictDef(PdfSpecDef, type, name, DictFlags.IsStream | flags, (DefSignal[])null, (ItemDef)null, (ItemDef)null, entries);
		}

		private static DictDef StreamType(PdfSpec spec, PdfObjectType type, string name, DictFlags flags, KeyValuePair<string, ItemDef>[] entries)
		{
			return new DictDef(spec, type, name, DictFlags.IsStream | flags, (DefSignal[])null, (ItemDef)null, (ItemDef)null, entries);
		}

		private static DictDef ContentStreamType(PdfObjectType type, string name, KeyValuePair<string, ItemDef>[] entries)
		{
			// Uses IsContentStream on its own, not combined with IsStream.
			return new DictDef(PdfSpecDef, type, name, DictFlags.IsContentStream, (DefSignal[])null, (ItemDef)null, (ItemDef)null, entries);
		}

		private static DictDef UndefinedContentStreamType(PdfObjectType type, string name)
		{
			// NotDefined and IsContentStream are combined, giving a content-stream type that has
			// no entry definitions.
			return new DictDef(PdfSpecDef, type, name, DictFlags.NotDefined | DictFlags.IsContentStream, (DefSignal[])null, (ItemDef)null, (ItemDef)null, (KeyValuePair<string, ItemDef>[])null);
		}

		private static DictDef DictType(PdfObjectType type, string name, ItemDef item)
		{
			// Forwards to a DictType overload that takes the spec first, supplying PdfSpecDef
			// along with the type, name and item.
			return DictType(PdfSpecDef, type, name, item);
		}
	}
}
