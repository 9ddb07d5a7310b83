/*
 * Chooses between candidate definitions for a value that may be a plain dictionary or a stream,
 * taking the first candidate whose concrete DictDef has the matching form. The value counts as a
 * stream when the enclosing indirect object is a StreamObject; otherwise the atom must be a
 * DictAtom. Each candidate's concrete def is found through cachedDef, by resolving an ItemRef by
 * type and following GetConcreteType. A rejected candidate has its cache flushed and its stack
 * entries removed, so the next one starts clean.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    sealed class VariantDictStreamItemDef : VariantItemDef
    {
        //////////////////////////////////////////////////////////////////
        // public
        //

        public VariantDictStreamItemDef(ItemFlags flags, params ItemDef[] defs) : base(flags, defs)
        {
        }

        private VariantDictStreamItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, ItemDef[] defs) : base(flags, signals, constraints, defs)
        {
        }

        /// <summary>
        /// Optional form: either an optional FormXObject reference or
        /// DictDef.OptionalAppearanceMap.
        /// </summary>
        public static readonly VariantDictStreamItemDef OptionalStateAppearance = new VariantDictStreamItemDef(ItemFlags.None,
            new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.FormXObject, ItemFlags.None, null, null),
            DictDef.OptionalAppearanceMap
        );

        /// <summary>
        /// Required form: either a required FormXObject reference or a dictionary built by
        /// DictDef.NewItemDef from a required name def and a required FormXObject reference.
        /// </summary>
        public static readonly VariantDictStreamItemDef RequiredStateAppearance = new VariantDictStreamItemDef(ItemFlags.Required,
            new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.FormXObject, ItemFlags.Required, null, null),
            DictDef.NewItemDef(ItemDef.PdfSpecDef, "Resources", ItemFlags.Required, NameDef.RequiredName, new ItemRef(ItemDef.PdfSpecDef, PdfObjectType.FormXObject, ItemFlags.Required, null, null))
        );

        public override PdfAtomType AtomType { get { return PdfAtomType.Dictionary; } }

        public override ItemDef GetActualDef(IResolver resolver, IndirectObject ioContext, Atom atom, Atom parentAtom, List<ItemDef> stack, ref CachedDef cachedDef)
        {
            // The stream test comes first, so in a stream context the atom is matched only against
            // stream DictDefs, even when it is a DictAtom.
            if (ioContext is StreamObject)
            {
                // Stack depth on entry; every rejected candidate truncates the stack back to this
                // depth, so entries pushed by its GetActualDef do not stay behind.
                int sc = stack.Count;
                for (int i = 0; i < Defs.Length; ++i)
                {
                    ItemDef actualDef = Defs[i].GetActualDef(resolver, ioContext, atom, parentAtom, stack, ref cachedDef);
                    if (actualDef != null)
                    {
                        // The cached ConcreteDef, then the cached RefDef, take precedence over the
                        // candidate's own ObjectDef, so no lookup is repeated while the cache
                        // holds a def.
                        ObjectDef def = cachedDef.ConcreteDef ?? cachedDef.RefDef ?? actualDef.ObjectDef;
                        if (def == null)
                        {
                            ItemRef ir = actualDef as ItemRef;
                            // A candidate with no object def that is not an ItemRef cannot be
                            // classified, so it is dropped.
                            if (ir == null)
                            {
                                cachedDef.Flush();
                                stack.RemoveRange(sc, stack.Count - sc);
                                continue;
                            }
                            def = cachedDef.RefDef = resolver.GetDef(ir.Type);
                            PdfObjectType oldType = PdfObjectType.None, newType;
                            // Follows GetConcreteType, passing the type just left as oldType,
                            // until it answers with the def's own type or 0; the last def reached
                            // is cached as ConcreteDef.
                            while ((newType = def.GetConcreteType(resolver, ioContext, atom, parentAtom, oldType)) != def.Type && newType != 0)
                            {
                                oldType = def.Type;
                                def = resolver.GetDef(newType);
                            }
                            cachedDef.ConcreteDef = def;
                        }
                        DictDef dictDef = def as DictDef;
                        // Any StreamMask bit marks the DictDef as a stream form; defs that are not
                        // DictDefs are rejected here.
                        if (dictDef != null && (dictDef.DictFlags & DictFlags.StreamMask) != 0)
                        {
                            stack.Add(this);
                            return actualDef;
                        }
                        cachedDef.Flush();
                        stack.RemoveRange(sc, stack.Count - sc);
                    }
                }
            }
            else if (atom is DictAtom)
            {
                // Plain-dictionary branch: it resolves each candidate the same way as above, but
                // accepts only DictDefs with no StreamMask bits.
                int sc = stack.Count;
                for (int i = 0; i < Defs.Length; ++i)
                {
                    ItemDef actualDef = Defs[i].GetActualDef(resolver, ioContext, atom, parentAtom, stack, ref cachedDef);
                    if (actualDef != null)
                    {
                        ObjectDef def = cachedDef.ConcreteDef ?? cachedDef.RefDef ?? actualDef.ObjectDef;
                        if (def == null)
                        {
                            ItemRef ir = actualDef as ItemRef;
                            if (ir == null)
                            {
                                cachedDef.Flush();
                                stack.RemoveRange(sc, stack.Count - sc);
                                continue;
                            }
                            def = cachedDef.RefDef = resolver.GetDef(ir.Type);
                            PdfObjectType oldType = PdfObjectType.None, newType;
                            while ((newType = def.GetConcreteType(resolver, ioContext, atom, parentAtom, oldType)) != def.Type && newType != 0)
                            {
                                oldType = def.Type;
                                def = resolver.GetDef(newType);
                            }
                            cachedDef.ConcreteDef = def;
                        }
                        DictDef dictDef = def as DictDef;
                        if (dictDef != null && (dictDef.DictFlags & DictFlags.StreamMask) == 0)
                        {
                            stack.Add(this);
                            return actualDef;
                        }
                        cachedDef.Flush();
                        stack.RemoveRange(sc, stack.Count - sc);
                    }
                }
            }
            // Reached when no candidate fits, or when the value is neither in a stream context nor
            // a dictionary.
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
