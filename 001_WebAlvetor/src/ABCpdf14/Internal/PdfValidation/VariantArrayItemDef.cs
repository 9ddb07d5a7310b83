/*
 * Array-typed variant that picks one of its alternative defs by looking at the array's first
 * element. With AttributeBorderColor, a number as first element selects the alternative whose
 * array items start with a NumberDef. An array or null first element selects the alternative whose
 * first item def is itself a variant. When a choice is made, this def is appended to defList
 * before the chosen def is returned.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
	internal sealed class VariantArrayItemDef : VariantItemDef
	{
		public readonly VariantArrayItemDef.DefActualization Actualization;
		public enum DefActualization
		{
			AttributeBorderColor
		}

		public VariantArrayItemDef(ItemFlags flags, VariantArrayItemDef.DefActualization actualization, params ItemDef[] defs)
			: base(flags, defs)
		{
			Actualization = actualization;
		}

		private VariantArrayItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, VariantArrayItemDef.DefActualization actualization, ItemDef[] defs)
			: base(flags, signals, constraints, defs)
		{
			Actualization = actualization;
		}

		public override PdfAtomType AtomType
		{
			get
			{
				return PdfAtomType.Array;
			}
		}

		public override ItemDef GetActualDef(IResolver resolver, IndirectObject obj, Atom atom, Atom parent, List<ItemDef> defList, ref CachedDef cached)
		{
			ArrayAtom arrayAtom = atom as ArrayAtom;
			if (arrayAtom == null)
			{
				return null;
			}
			if (Actualization == VariantArrayItemDef.DefActualization.AttributeBorderColor)
			{
				// Only the first element is inspected, resolved through the resolver; an empty
				// array gives null here. Example: [0 0 1] leads to the number-array alternative.
				atom = ((arrayAtom.Count > 0) ? resolver.Resolve(arrayAtom[0]) : null);
				if (atom is NumAtom)
				{
					return GetNumberArrayDef(defList);
				}
				if (atom is ArrayAtom || PdfValidator.IsNullResolved(atom))
				{
					return GetVariantArrayDef(defList);
				}
			}
			return null;
		}

		private ItemDef GetNumberArrayDef(List<ItemDef> defList)
		{
			for (int i = 0; i < Defs.Length; i++)
			{
				ArrayDef arrayDef = Defs[i].ObjectDef as ArrayDef;
				// The first matching alternative wins. ItemDefs[0] is read directly, so each array
				// alternative needs at least one item def.
				if (arrayDef != null && arrayDef.ItemDefs != null && arrayDef.ItemDefs[0].ObjectDef is NumberDef)
				{
					defList.Add(this);
					return Defs[i];
				}
			}
			return null;
		}

		private ItemDef GetVariantArrayDef(List<ItemDef> defList)
		{
			for (int i = 0; i < Defs.Length; i++)
			{
				ArrayDef arrayDef = Defs[i].ObjectDef as ArrayDef;
				if (arrayDef != null && arrayDef.ItemDefs != null && arrayDef.ItemDefs[0] is VariantItemDef)
				{
					defList.Add(this);
					return Defs[i];
				}
			}
			return null;
		}

		public override ItemDef AddSignals(params Signal[] signals)
		{
			// Copies keep Actualization and Defs; only the signals or constraints grow.
			return new VariantArrayItemDef(Flags, AppendArray(Signals, signals), Constraints, Actualization, Defs);
		}

		public override ItemDef AddConstraints(params Constraint[] constraints)
		{
			return new VariantArrayItemDef(Flags, Signals, AppendArray(Constraints, constraints), Actualization, Defs);
		}
	}
}
