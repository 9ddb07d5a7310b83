/*
 * Dictionary-typed variant that decides which tagged alternative a dictionary is, according to its
 * Actualization mode. Each mode first reads the /Type name, and most modes then fall back to the
 * presence of characteristic keys. The chosen PdfObjectType is mapped to the first ItemRef in Defs
 * with that Type. A successful pick appends this def to defList; no matching key or alternative
 * gives null. NewStructElemK builds the usual StructElem, MCR or OBJR variant.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal sealed class VariantDictItemDef : VariantItemDef
	{
		public readonly VariantDictItemDef.DefActualization Actualization;
		public enum DefActualization
		{
			PagesPage,
			OutlineOutlineItem,
			StructTreeRootStructElem,
			StructElemK,
			GEOGCS_PROJCS
		}

		public VariantDictItemDef(ItemFlags flags, VariantDictItemDef.DefActualization actualization, params ItemDef[] defs)
			: base(flags, defs)
		{
			Actualization = actualization;
		}

		private VariantDictItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, VariantDictItemDef.DefActualization actualization, ItemDef[] defs)
			: base(flags, signals, constraints, defs)
		{
			Actualization = actualization;
		}

		public override PdfAtomType AtomType
		{
			get
			{
				return PdfAtomType.Dictionary;
			}
		}

		public override ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, List<ItemDef> defList, ref CachedDef cached)
		{
			DictAtom dictAtom = atom as DictAtom;
			if (dictAtom == null)
			{
				return null;
			}
			// A /Type name that the mode does not list does not end the search. Control drops to
			// the key checks below, except in GEOGCS_PROJCS, which has none.
			switch (Actualization)
			{
			case VariantDictItemDef.DefActualization.PagesPage:
				NameAtom nameAtom = resolver.Resolve(dictAtom["Type"]) as NameAtom;
				if (nameAtom != null)
				{
					string text = nameAtom.Text;
					if (!(text == "Pages"))
					{
						if (text == "Page")
						{
							return GetTaggedDef(defList, PdfObjectType.Page);
						}
					}
					else
					{
						return GetTaggedDef(defList, PdfObjectType.Pages);
					}
				}
				// Without a usable /Type, /Kids marks a page tree node and /Contents marks a page.
				// For example, a dictionary with /Kids but no /Type is taken as Pages. If neither
				// key is present, the result is null.
				if (!PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["Kids"])))
				{
					return GetTaggedDef(defList, PdfObjectType.Pages);
				}
				if (!PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["Contents"])))
				{
					return GetTaggedDef(defList, PdfObjectType.Page);
				}
				break;
			case VariantDictItemDef.DefActualization.OutlineOutlineItem:
				nameAtom = (resolver.Resolve(dictAtom["Type"]) as NameAtom);
				// The dictionary is treated as the outline root when /Type is Outlines, or when
				// both /Parent and /First resolve to null. Every other dictionary becomes an
				// OutlineItem, so this mode returns null only if Defs lacks the matching ItemRef.
				if ((nameAtom != null && nameAtom.Text == "Outlines") || (PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["Parent"])) && PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["First"]))))
				{
					return GetTaggedDef(defList, PdfObjectType.Outlines);
				}
				return GetTaggedDef(defList, PdfObjectType.OutlineItem);
			case VariantDictItemDef.DefActualization.StructTreeRootStructElem:
				nameAtom = (resolver.Resolve(dictAtom["Type"]) as NameAtom);
				if (nameAtom != null)
				{
					string text = nameAtom.Text;
					if (!(text == "StructTreeRoot"))
					{
						if (text == "StructElem")
						{
							return GetTaggedDef(defList, PdfObjectType.StructElem);
						}
					}
					else
					{
						return GetTaggedDef(defList, PdfObjectType.StructTreeRoot);
					}
				}
				// /RoleMap or /ClassMap marks the structure tree root and is checked before /S or
				// /P. A dictionary with both /RoleMap and /S therefore counts as StructTreeRoot.
				if (!PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["RoleMap"])) || !PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["ClassMap"])))
				{
					return GetTaggedDef(defList, PdfObjectType.StructTreeRoot);
				}
				if (!PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["S"])) || !PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["P"])))
				{
					return GetTaggedDef(defList, PdfObjectType.StructElem);
				}
				break;
			case VariantDictItemDef.DefActualization.StructElemK:
				nameAtom = (resolver.Resolve(dictAtom["Type"]) as NameAtom);
				if (nameAtom != null)
				{
					string text = nameAtom.Text;
					if (!(text == "StructElem"))
					{
						if (text == "MCR")
						{
							return GetTaggedDef(defList, PdfObjectType.MCR);
						}
						if (text == "OBJR")
						{
							return GetTaggedDef(defList, PdfObjectType.OBJR);
						}
					}
					else
					{
						return GetTaggedDef(defList, PdfObjectType.StructElem);
					}
				}
				// Order matters when a dictionary has several keys: /S or /P wins over /MCID, and
				// /MCID wins over /Obj.
				if (!PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["S"])) || !PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["P"])))
				{
					return GetTaggedDef(defList, PdfObjectType.StructElem);
				}
				if (!PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["MCID"])))
				{
					return GetTaggedDef(defList, PdfObjectType.MCR);
				}
				if (!PdfValidator.IsNullResolved(resolver.Resolve(dictAtom["Obj"])))
				{
					return GetTaggedDef(defList, PdfObjectType.OBJR);
				}
				break;
			case VariantDictItemDef.DefActualization.GEOGCS_PROJCS:
				nameAtom = (resolver.Resolve(dictAtom["Type"]) as NameAtom);
				if (nameAtom != null)
				{
					string text = nameAtom.Text;
					if (!(text == "GEOGCS"))
					{
						if (text == "PROJCS")
						{
							return GetTaggedDef(defList, PdfObjectType.PROJCS);
						}
					}
					else
					{
						return GetTaggedDef(defList, PdfObjectType.GEOGCS);
					}
				}
				break;
			}
			return null;
		}

		private ItemDef GetTaggedDef(List<ItemDef> defList, PdfObjectType type)
		{
			// Only ItemRef alternatives can match. The first one with the requested Type is
			// returned and the rest are ignored.
			for (int i = 0; i < Defs.Length; i++)
			{
				ItemRef itemRef = Defs[i] as ItemRef;
				if (itemRef != null && itemRef.Type == type)
				{
					defList.Add(this);
					return itemRef;
				}
			}
			return null;
		}

		public override ItemDef AddSignals(params Signal[] signals)
		{
			// Copies keep Actualization and Defs unchanged.
			return new VariantDictItemDef(Flags, AppendArray(Signals, signals), Constraints, Actualization, Defs);
		}

		public override ItemDef AddConstraints(params Constraint[] constraints)
		{
			return new VariantDictItemDef(Flags, Signals, AppendArray(Constraints, constraints), Actualization, Defs);
		}

		public static ItemDef NewStructElemK(ItemFlags flags)
		{
			// Only the Required bit passes to the alternatives, and the StructElem alternative
			// also gets IsTreeChild. The outer def keeps every flag it was given.
			ItemFlags flags2 = flags & ItemFlags.Required;
			return new VariantDictItemDef(flags, VariantDictItemDef.DefActualization.StructElemK, new ItemDef[]
			{
				new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.StructElem, flags2 | ItemFlags.IsTreeChild, null, null),
				new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.MCR, flags2, null, null),
				new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.OBJR, flags2, null, null)
			});
		}
	}
}
