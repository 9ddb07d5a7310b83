/*
 * General variant item def that tries its alternatives in order and returns the first whose PDF
 * atom type fits the actual atom. Alternatives that report no atom type, such as nested variants
 * or references, are first resolved through their own GetActualDef and the resolver until a
 * concrete atom type appears. Null Defs makes an "any" def that returns itself. On success this
 * def is appended to defList. Each failed alternative has its CachedDef flushed and defList
 * trimmed back.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal class VariantItemDef : ItemDef
	{
		public readonly ItemDef[] Defs;
		/// <summary>
		/// Built with null Defs, so GetActualDef accepts any atom and returns the def itself.
		/// </summary>
		public readonly static VariantItemDef OptionalAny = VariantItemDef.NewAny(ItemFlags.None);
		public readonly static VariantItemDef RequiredAny = VariantItemDef.NewAny(ItemFlags.Required);
		public readonly static VariantItemDef RequiredNullableNum = new VariantItemDef(ItemFlags.Required, new ItemDef[]
		{
			NumberDef.RequiredNum,
			NullDef.RequiredNull
		});
		public readonly static VariantItemDef RequiredNullableName = new VariantItemDef(ItemFlags.Required, new ItemDef[]
		{
			NameDef.RequiredName,
			NullDef.RequiredNull
		});
		public readonly static VariantItemDef OptionalStringOrStream = new VariantItemDef(ItemFlags.None, new ItemDef[]
		{
			StringDef.NewItemDef(ItemDef.PdfSpecDef, ItemFlags.None, null),
			new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.Stream, ItemFlags.None, null, null)
		});
		public readonly static VariantItemDef RequiredStringOrStream = new VariantItemDef(ItemFlags.Required, new ItemDef[]
		{
			StringDef.NewItemDef(ItemDef.PdfSpecDef, ItemFlags.Required, null),
			new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.Stream, ItemFlags.Required, null, null)
		});
		/// <summary>
		/// Accepts a single action reference or an array whose items are required action
		/// references.
		/// </summary>
		public readonly static VariantItemDef OptionalActionOrArray = new VariantItemDef(ItemFlags.None, new ItemDef[]
		{
			new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.Action, ItemFlags.None, null, null),
			ArrayDef.NewItemDef(ItemDef.PdfSpecDef, ItemFlags.None, new ArrayDef.Subdef(-1, new ItemDef[]
			{
				new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.Action, ItemFlags.Required, null, null)
			}))
		});

		public VariantItemDef(ItemFlags flags, params ItemDef[] defs)
			: base(flags, null, null)
		{
			Defs = defs;
		}

		protected VariantItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, ItemDef[] defs)
			: base(flags, signals, constraints)
		{
			Defs = defs;
		}

		/// <summary>
		/// Reports the first alternative's spec, or the default spec when Defs is null.
		/// </summary>
		public override PdfSpec PdfSpec
		{
			get
			{
				if (Defs != null)
				{
					return Defs[0].PdfSpec;
				}
				return ItemDef.PdfSpecDef;
			}
		}

		public override PdfObjectType Type
		{
			get
			{
				return PdfObjectType.None;
			}
		}

		public override ObjectDef ObjectDef
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Returning None lets an enclosing VariantItemDef recognise this def as a variant and
		/// resolve it through GetActualDef instead of comparing atom types directly.
		/// </summary>
		public override PdfAtomType AtomType
		{
			get
			{
				return PdfAtomType.None;
			}
		}

		public override ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, List<ItemDef> defList, ref CachedDef cached)
		{
			if (Defs == null)
			{
				return this;
			}
			int count = defList.Count;
			// Ref means "not read yet". The atom's own type is fetched once, on the first
			// alternative that reaches the type match.
			Internal.AtomType atomType = Internal.AtomType.Ref;
			for (int i = 0; i < Defs.Length; i++)
			{
				ItemDef itemDef = null;
				PdfAtomType atomType2 = Defs[i].AtomType;
				if (PdfAtomType.None == atomType2)
				{
					itemDef = Defs[i].GetActualDef(resolver, obj, atom, parent, defList, ref cached);
					if (itemDef == null)
					{
						continue;
					}
					// A concrete def cached by the nested resolution decides the atom type. If
					// even that is None, the alternative is dropped.
					if (cached.ConcreteDef != null)
					{
						atomType2 = cached.ConcreteDef.AtomType;
						if (PdfAtomType.None == atomType2)
						{
							cached.Flush();
							defList.RemoveRange(count, defList.Count - count);
							continue;
						}
					}
					else
					{
						atomType2 = itemDef.AtomType;
						if (PdfAtomType.None == atomType2)
						{
							ObjectDef objectDef = cached.RefDef ?? itemDef.ObjectDef;
							if (objectDef == null)
							{
								ItemRef itemRef = itemDef as ItemRef;
								// A non-reference def without an ObjectDef, such as an
								// any-variant, is accepted at once with no type check.
								if (itemRef == null)
								{
									defList.Add(this);
									return itemDef;
								}
								objectDef = (cached.RefDef = resolver.GetDef(itemRef.Type));
							}
							PdfObjectType type = PdfObjectType.None;
							// Walks concrete types until some def reports an atom type. If
							// GetConcreteType stops at the same type or at None first, the
							// alternative is discarded.
							while (PdfAtomType.None == (atomType2 = objectDef.AtomType))
							{
								PdfObjectType concreteType = objectDef.GetConcreteType(resolver, obj, atom, parent, type);
								if (concreteType == objectDef.Type || PdfObjectType.None == concreteType)
								{
									cached.Flush();
									defList.RemoveRange(count, defList.Count - count);
									break;
								}
								type = objectDef.Type;
								objectDef = resolver.GetDef(concreteType);
							}
							if (PdfAtomType.None == atomType2)
							{
								continue;
							}
						}
					}
				}
				if (atomType == Internal.AtomType.Ref)
				{
					atomType = atom.mAtom.Type;
					// Keeps atom reachable until after its mAtom has been read.
					GC.KeepAlive(atom);
				}
				bool flag;
				switch (atomType2)
				{
				case PdfAtomType.Null:
					flag = (atomType == Internal.AtomType.Null);
					break;
				case PdfAtomType.Boolean:
					flag = (atomType == Internal.AtomType.Bool);
					break;
				case PdfAtomType.Number:
					flag = (atomType == Internal.AtomType.Num);
					break;
				case PdfAtomType.String:
					flag = (atomType == Internal.AtomType.String);
					break;
				case PdfAtomType.Name:
					flag = (atomType == Internal.AtomType.Name);
					break;
				case PdfAtomType.Array:
					flag = (atomType == Internal.AtomType.Array);
					break;
				case PdfAtomType.Dictionary:
					// Dictionary alternatives accept both dictionaries and streams; every other
					// atom type must match exactly.
					flag = (atomType == Internal.AtomType.Dict || atomType == Internal.AtomType.Stream);
					break;
				default:
					flag = false;
					break;
				}
				if (flag)
				{
					if (itemDef == null)
					{
						// An alternative with a concrete atom type is resolved only here, after
						// its type has matched.
						itemDef = Defs[i].GetActualDef(resolver, obj, atom, parent, defList, ref cached);
					}
					if (itemDef != null)
					{
						defList.Add(this);
						return itemDef;
					}
				}
				// Reached on a type mismatch or a failed resolution. It clears the cache and
				// removes this alternative's defList entries.
				cached.Flush();
				defList.RemoveRange(count, defList.Count - count);
			}
			return null;
		}

		public override ItemDef AddSignals(params Signal[] signals)
		{
			return new VariantItemDef(Flags, AppendArray(Signals, signals), Constraints, Defs);
		}

		public override ItemDef AddConstraints(params Constraint[] constraints)
		{
			return new VariantItemDef(Flags, Signals, AppendArray(Constraints, constraints), Defs);
		}

		public static VariantItemDef NewAny(ItemFlags flags)
		{
			return new VariantItemDef(flags, (Signal[])null, (Constraint[])null, (ItemDef[])null);
		}

		public static VariantItemDef NewStringOrStream(PdfSpec pdfSpec, ItemFlags flags)
		{
			return new VariantItemDef(flags, new ItemDef[]
			{
				StringDef.NewItemDef(pdfSpec, flags, null),
				new ItemRef(pdfSpec, PdfObjectType.Stream, flags, null, null)
			});
		}

		public static VariantItemDef NewStringOrVerStream(PdfSpec pdfSpec, ItemFlags flags)
		{
			// MatchCreated and Obsolete stay on the outer def but are cleared from both
			// alternatives. The string alternative uses the default spec, while the stream uses
			// pdfSpec.
			ItemFlags flags2 = flags & ~(ItemFlags.MatchCreated | ItemFlags.Obsolete);
			return new VariantItemDef(flags, new ItemDef[]
			{
				StringDef.NewItemDef(ItemDef.PdfSpecDef, flags2, null),
				new ItemRef(pdfSpec, PdfObjectType.Stream, flags2, null, null)
			});
		}
	}
}
