/*
 * Chooses one of several array definitions for an array atom by inspecting the atom's content,
 * using the scheme named by Actualization. GetActualDef returns null for non-array atoms and for
 * content the scheme does not recognise. On a match, the helper pushes this variant onto the
 * caller's stack before it returns the chosen def. AddSignals and AddConstraints return new
 * instances that keep the flags, Actualization and Defs.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class VariantArrayItemDef : VariantItemDef
    {
        //////////////////////////////////////////////////////////////////
        // public
        //

        public enum DefActualization
        {
            AttributeBorderColor,
        }
        public readonly DefActualization Actualization;

        public VariantArrayItemDef(ItemFlags flags, DefActualization actualization, params ItemDef[] defs) : base(flags, defs)
        {
            Actualization = actualization;
        }

        private VariantArrayItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, DefActualization actualization, ItemDef[] defs) : base(flags, signals, constraints, defs)
        {
            Actualization = actualization;
        }

        public override PdfAtomType AtomType { get { return PdfAtomType.Array; } }

        public override ItemDef GetActualDef(IResolver resolver, IndirectObject ioContext, Atom atom, Atom parentAtom, List<ItemDef> stack, ref CachedDef cachedDef)
        {
            ArrayAtom a = atom as ArrayAtom;
            if (a == null)
            {
                return null;
            }

            switch (Actualization)
            {
                case DefActualization.AttributeBorderColor:
                    // Only the first element decides. For [1 0 0] it resolves to a NumAtom, so the
                    // numeric-array def is chosen, while an empty array passes null on to the
                    // checks below.
                    atom = (a.Count > 0) ? resolver.Resolve(a[0]) : null;
                    if (atom is NumAtom) return NumIndependence(stack);
                    if (atom is ArrayAtom || PdfValidator.IsNullResolved(atom)) return ArrayIndependence(stack);
                    // Any other first element, such as a name or a string, leaves the switch and
                    // yields null.
                    break;
            }

            return null;
        }

        private ItemDef NumIndependence(List<ItemDef> stack)
        {
            for (int i = 0; i < Defs.Length; ++i)
            {
                ArrayDef ad = Defs[i].ObjectDef as ArrayDef;
                // Picks the first ArrayDef whose first item def is a NumberDef; when ItemDefs is
                // non-null it must have at least one entry, because index 0 is read directly.
                if (ad != null && ad.ItemDefs != null && ad.ItemDefs[0].ObjectDef is NumberDef)
                {
                    stack.Add(this);
                    return Defs[i];
                }
            }
            return null;
        }

        private ItemDef ArrayIndependence(List<ItemDef> stack)
        {
            for (int i = 0; i < Defs.Length; ++i)
            {
                ArrayDef ad = Defs[i].ObjectDef as ArrayDef;
                // Same scan as NumIndependence, but it looks for an array whose first item def is
                // itself a variant.
                if (ad != null && ad.ItemDefs != null && ad.ItemDefs[0] is VariantItemDef)
                {
                    stack.Add(this);
                    return Defs[i];
                }
            }
            return null;
        }

        public override ItemDef AddSignals(params Signal[] signals)
        {
            return new VariantArrayItemDef(Flags, AppendArray(Signals, signals), Constraints, Actualization, Defs);
        }

        public override ItemDef AddConstraints(params Constraint[] constraints)
        {
            return new VariantArrayItemDef(Flags, Signals, AppendArray(Constraints, constraints), Actualization, Defs);
        }
    }
}
