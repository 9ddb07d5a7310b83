/*
 * Decides which of several referenced object types a dictionary atom is, using the scheme named by
 * Actualization. Each scheme first reads the resolved Type name. Every scheme except GEOGCS_PROJCS
 * then falls back on which keys are present when Type is missing or unrecognised. Actualize turns
 * the chosen type into the matching ItemRef from Defs and pushes this variant onto the caller's
 * stack. Non-dictionary atoms and unrecognised dictionaries yield null, and AddSignals and
 * AddConstraints return new instances that keep the scheme and Defs.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class VariantDictItemDef : VariantItemDef
    {
        //////////////////////////////////////////////////////////////////
        // public
        //

        public enum DefActualization
        {
            PagesPage,
            OutlineOutlineItem,
            StructTreeRootStructElem,
            StructElemK,
            GEOGCS_PROJCS,
        }
        public readonly DefActualization Actualization;

        public VariantDictItemDef(ItemFlags flags, DefActualization actualization, params ItemDef[] defs) : base(flags, defs)
        {
            Actualization = actualization;
        }

        private VariantDictItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, DefActualization actualization, ItemDef[] defs) : base(flags, signals, constraints, defs)
        {
            Actualization = actualization;
        }

        public override PdfAtomType AtomType { get { return PdfAtomType.Dictionary; } }

        public override ItemDef GetActualDef(IResolver resolver, IndirectObject ioContext, Atom atom, Atom parentAtom, List<ItemDef> stack, ref CachedDef cachedDef)
        {
            DictAtom d = atom as DictAtom;
            if (d == null)
            {
                return null;
            }

            switch (Actualization)
            {
                case DefActualization.PagesPage:
                    // Any Type value that does not resolve to a NameAtom counts as having no type.
                    NameAtom type = resolver.Resolve(d["Type"]) as NameAtom;
                    if (type != null)
                    {
                        // A Type name other than Pages or Page is treated like a missing one and
                        // falls through to the key heuristics below.
                        switch (type.Text)
                        {
                            case "Pages": return Actualize(stack, PdfObjectType.Pages);
                            case "Page": return Actualize(stack, PdfObjectType.Page);
                        }
                    }
                    // no type - use heuristics
                    if (!PdfValidator.IsNullResolved(resolver.Resolve(d["Parent"]))) return Actualize(stack, PdfObjectType.Pages);
                    // Reached only when Parent is null or absent, because the Parent test above
                    // already returned Pages. A dictionary with neither key breaks out and yields
                    // null.
                    if (!PdfValidator.IsNullResolved(resolver.Resolve(d["Resources"]))) return Actualize(stack, PdfObjectType.Page);
                    break;

                // Unlike the other cases, this one never breaks: every dictionary is classed as
                // Outlines or OutlineItem, and null comes back only if Defs has no matching
                // ItemRef.
                case DefActualization.OutlineOutlineItem:
                    type = resolver.Resolve(d["Type"]) as NameAtom;
                    // A declared OutlineItem type maps to OutlineItem. Otherwise, && binds tighter
                    // than ||, so this means either the type is Outlines, or both First and Last
                    // are absent. Either case maps to Outlines; everything else becomes OutlineItem.
                    if (type != null && type.Text == "OutlineItem") return Actualize(stack, PdfObjectType.OutlineItem);
                    if (type != null && type.Text == "Outlines" || PdfValidator.IsNullResolved(resolver.Resolve(d["First"])) && PdfValidator.IsNullResolved(resolver.Resolve(d["Last"])))
                    {
                        return Actualize(stack, PdfObjectType.Outlines);
                    }
                    return Actualize(stack, PdfObjectType.OutlineItem);

                case DefActualization.StructTreeRootStructElem:
                    type = resolver.Resolve(d["Type"]) as NameAtom;
                    if (type != null)
                    {
                        switch (type.Text)
                        {
                            case "StructTreeRoot": return Actualize(stack, PdfObjectType.StructTreeRoot);
                            case "StructElem": return Actualize(stack, PdfObjectType.StructElem);
                        }
                    }
                    // no type - use heuristics
                    if (!PdfValidator.IsNullResolved(resolver.Resolve(d["P"])) || !PdfValidator.IsNullResolved(resolver.Resolve(d["S"]))) return Actualize(stack, PdfObjectType.StructElem);
                    // Runs only when neither P nor S is present, so a dictionary that carries both
                    // S and K is classed as StructElem; with none of the four keys the case breaks
                    // to null.
                    if (!PdfValidator.IsNullResolved(resolver.Resolve(d["K"])) || !PdfValidator.IsNullResolved(resolver.Resolve(d["IDTree"]))) return Actualize(stack, PdfObjectType.StructTreeRoot);
                    break;

                case DefActualization.StructElemK:
                    type = resolver.Resolve(d["Type"]) as NameAtom;
                    if (type != null)
                    {
                        switch (type.Text)
                        {
                            case "StructElem": return Actualize(stack, PdfObjectType.StructElem);
                            case "MCR": return Actualize(stack, PdfObjectType.MCR);
                            case "OBJR": return Actualize(stack, PdfObjectType.OBJR);
                        }
                    }
                    // no type - use heuristics
                    if (!PdfValidator.IsNullResolved(resolver.Resolve(d["P"])) || !PdfValidator.IsNullResolved(resolver.Resolve(d["S"]))) return Actualize(stack, PdfObjectType.StructElem);
                    // Each heuristic runs only if the ones above it failed: P or S means
                    // StructElem, then Pg means MCR, then Obj means OBJR. For example, a
                    // dictionary with Pg and Obj but no P or S becomes MCR.
                    if (!PdfValidator.IsNullResolved(resolver.Resolve(d["Pg"]))) return Actualize(stack, PdfObjectType.MCR);
                    if (!PdfValidator.IsNullResolved(resolver.Resolve(d["Obj"]))) return Actualize(stack, PdfObjectType.OBJR);
                    break;

                case DefActualization.GEOGCS_PROJCS:
                    type = resolver.Resolve(d["Type"]) as NameAtom;
                    if (type != null)
                    {
                        switch (type.Text)
                        {
                            case "GEOGCS": return Actualize(stack, PdfObjectType.GEOGCS);
                            case "PROJCS": return Actualize(stack, PdfObjectType.PROJCS);
                        }
                    }
                    // This scheme has no key heuristics, so a missing or different Type name
                    // always yields null.
                    break;
            }

            return null;
        }

        private ItemDef Actualize(List<ItemDef> stack, PdfObjectType type)
        {
            // Only ItemRef entries are considered and the first one with the wanted type wins;
            // other kinds of def in Defs are skipped.
            for (int i = 0; i < Defs.Length; ++i)
            {
                ItemRef ir = Defs[i] as ItemRef;
                if (ir != null && ir.Type == type)
                {
                    // The variant is pushed only on success, so a failed lookup leaves the stack
                    // untouched.
                    stack.Add(this);
                    return ir;
                }
            }
            return null;
        }

        public override ItemDef AddSignals(params Signal[] signals)
        {
            return new VariantDictItemDef(Flags, AppendArray(Signals, signals), Constraints, Actualization, Defs);
        }

        public override ItemDef AddConstraints(params Constraint[] constraints)
        {
            return new VariantDictItemDef(Flags, Signals, AppendArray(Constraints, constraints), Actualization, Defs);
        }

        public static ItemDef NewStructElemK(ItemFlags flags)
        {
            // Only the Required bit reaches the three alternatives, and the StructElem reference
            // also gets IsTreeChild; the variant itself keeps all of flags.
            ItemFlags rq = flags & ItemFlags.Required;
            return new VariantDictItemDef(flags, VariantDictItemDef.DefActualization.StructElemK,
                new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.StructElem, rq | ItemFlags.IsTreeChild, null, null),
                new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.MCR, rq, null, null),
                new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.OBJR, rq, null, null)
            );
        }
    }
}
