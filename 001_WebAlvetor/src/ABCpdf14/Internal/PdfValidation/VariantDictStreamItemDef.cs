/*
 * Variant that separates stream-backed dictionaries from plain ones. For a stream object it
 * accepts the first alternative whose resolved DictDef has a StreamMask flag; for a plain
 * dictionary atom it accepts the first whose DictDef has none. Each alternative's def is resolved
 * through the shared CachedDef. A rejected alternative's cache entries and defList additions are
 * rolled back before the next alternative is tried.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal sealed class VariantDictStreamItemDef : VariantItemDef
	{
		/// <summary>
		/// The optional form accepts a form XObject or an appearance map. The required form pairs a
		/// form XObject with a dictionary def built by DictDef.NewItemDef from "AS", a required
		/// name and a required form XObject reference.
		/// </summary>
		public readonly static VariantDictStreamItemDef OptionalStateAppearance = new VariantDictStreamItemDef(ItemFlags.None, new ItemDef[]
		{
			new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.FormXObject, ItemFlags.None, null, null),
			DictDef.OptionalAppearanceMap
		});
		public readonly static VariantDictStreamItemDef RequiredStateAppearance = new VariantDictStreamItemDef(ItemFlags.Required, new ItemDef[]
		{
			new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.FormXObject, ItemFlags.Required, null, null),
			DictDef.NewItemDef(ItemDef.PdfSpecDef, "AS", ItemFlags.Required, NameDef.RequiredName, new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.FormXObject, ItemFlags.Required, null, null))
		});

		public VariantDictStreamItemDef(ItemFlags flags, params ItemDef[] defs)
			: base(flags, defs)
		{
		}

		private VariantDictStreamItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, ItemDef[] defs)
			: base(flags, signals, constraints, defs)
		{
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
			// The stream test comes first and does not look at atom; only non-stream objects reach
			// the dictionary branch.
			if (obj is StreamObject)
			{
				// Records where defList stood, so a failed alternative can be trimmed back to it.
				int count = defList.Count;
				for (int i = 0; i < Defs.Length; i++)
				{
					ItemDef actualDef = Defs[i].GetActualDef(resolver, obj, atom, parent, defList, ref cached);
					if (actualDef != null)
					{
						// Reuses what the alternative's own resolution cached. It prefers the
						// concrete def, then the referenced def, then the def the alternative
						// declares.
						ObjectDef objectDef = cached.ConcreteDef ?? cached.RefDef ?? actualDef.ObjectDef;
						if (objectDef == null)
						{
							ItemRef itemRef = actualDef as ItemRef;
							if (itemRef == null)
							{
								cached.Flush();
								defList.RemoveRange(count, defList.Count - count);
								continue;
							}
							// Looks up the referenced def and follows GetConcreteType, passing the
							// previous type, until it returns the current type or None. The result
							// is cached for later steps.
							cached.RefDef = (objectDef = resolver.GetDef(itemRef.Type));
							PdfObjectType pdfObjectType2 = PdfObjectType.None;
							while (true)
							{
								PdfObjectType pdfObjectType = objectDef.GetConcreteType(resolver, obj, atom, parent, pdfObjectType2);
								if (pdfObjectType == objectDef.Type || pdfObjectType == PdfObjectType.None)
								{
									break;
								}
								pdfObjectType2 = objectDef.Type;
								objectDef = resolver.GetDef(pdfObjectType);
							}
							cached.ConcreteDef = objectDef;
						}
						DictDef dictDef = objectDef as DictDef;
						// Any bit of StreamMask counts, so a def that allows streams is accepted
						// for stream objects.
						if (dictDef != null && (dictDef.DictFlags & DictFlags.StreamMask) != DictFlags.None)
						{
							defList.Add(this);
							return actualDef;
						}
						cached.Flush();
						defList.RemoveRange(count, defList.Count - count);
					}
				}
			}
			else if (atom is DictAtom)
			{
				int count = defList.Count;
				for (int j = 0; j < Defs.Length; j++)
				{
					ItemDef actualDef = Defs[j].GetActualDef(resolver, obj, atom, parent, defList, ref cached);
					if (actualDef != null)
					{
						ObjectDef objectDef = cached.ConcreteDef ?? cached.RefDef ?? actualDef.ObjectDef;
						if (objectDef == null)
						{
							ItemRef itemRef = actualDef as ItemRef;
							if (itemRef == null)
							{
								cached.Flush();
								defList.RemoveRange(count, defList.Count - count);
								continue;
							}
							cached.RefDef = (objectDef = resolver.GetDef(itemRef.Type));
							PdfObjectType pdfObjectType2 = PdfObjectType.None;
							while (true)
							{
								PdfObjectType pdfObjectType = objectDef.GetConcreteType(resolver, obj, atom, parent, pdfObjectType2);
								if (pdfObjectType == objectDef.Type || pdfObjectType == PdfObjectType.None)
								{
									break;
								}
								pdfObjectType2 = objectDef.Type;
								objectDef = resolver.GetDef(pdfObjectType);
							}
							cached.ConcreteDef = objectDef;
						}
						DictDef dictDef = objectDef as DictDef;
						// The mirror test: only defs with no stream bits fit a plain dictionary.
						if (dictDef != null && (dictDef.DictFlags & DictFlags.StreamMask) == DictFlags.None)
						{
							defList.Add(this);
							return actualDef;
						}
						cached.Flush();
						defList.RemoveRange(count, defList.Count - count);
					}
				}
			}
			return null;
		}

		public override ItemDef AddSignals(params Signal[] signals)
		{
			return new VariantDictStreamItemDef(Flags, AppendArray(Signals, signals), Constraints, Defs);
		}

		public override ItemDef AddConstraints(params Constraint[] constraints)
		{
			return new VariantDictStreamItemDef(Flags, Signals, AppendArray(Constraints, constraints), Defs);
		}
	}
}
