/*
 * General variant definition: an item that may match any of several candidate defs, where null
 * Defs means any value is accepted. GetActualDef walks the candidates in order and works out each
 * one's atom type, either directly or by resolving and following concrete types through cachedDef.
 * Apart from one shortcut, it compares that type with the atom's own type. The first candidate
 * that passes and yields an actual def is returned after this variant is pushed onto the stack,
 * while a rejected candidate flushes the cache and truncates the stack to its entry depth.
 * AddSignals and AddConstraints return new instances.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    class VariantItemDef : ItemDef
    {
        //////////////////////////////////////////////////////////////////
        // public
        //

        public readonly ItemDef[] Defs;

        //////////////////////////////////////////////////////////////////
        // public data
        //

        public static readonly VariantItemDef OptionalAny = NewAny(ItemFlags.None);
        /// <summary>
        /// NewAny leaves Defs null, so these items accept every atom and GetActualDef returns the
        /// variant itself.
        /// </summary>
        public static readonly VariantItemDef RequiredAny = NewAny(ItemFlags.Required);
        public static readonly VariantItemDef RequiredNullableNum = new VariantItemDef(ItemFlags.Required,
            NumberDef.RequiredNum,
            NullDef.RequiredNull
        );
        public static readonly VariantItemDef RequiredNullableName = new VariantItemDef(ItemFlags.Required,
            NameDef.RequiredName,
            NullDef.RequiredNull
        );
        public static readonly VariantItemDef OptionalStringOrStream = new VariantItemDef(ItemFlags.None,
            StringDef.NewItemDef(PdfSpecDef, ItemFlags.None, null),
            new ItemRef(PdfSpecDef, PdfObjectType.Stream, ItemFlags.None, null, null)
        );
        public static readonly VariantItemDef RequiredStringOrStream = new VariantItemDef(ItemFlags.Required,
            StringDef.NewItemDef(PdfSpecDef, ItemFlags.Required, null),
            new ItemRef(PdfSpecDef, PdfObjectType.Stream, ItemFlags.Required, null, null)
        );
        /// <summary>
        /// Either an Action reference or an array def whose Subdef holds a required Action
        /// reference.
        /// </summary>
        public static readonly VariantItemDef OptionalActionOrArray = new VariantItemDef(ItemFlags.None,
            new ItemRef(PdfSpecDef, PdfObjectType.Action, ItemFlags.None, null, null),
            ArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, new ArrayDef.Subdef(-1, new ItemRef(PdfSpecDef, PdfObjectType.Action, ItemFlags.Required, null, null)))
        );

        //////////////////////////////////////////////////////////////////
        // public implementation
        //

        public VariantItemDef(ItemFlags flags, params ItemDef[] defs) : base(flags, null, null)
        {
            Defs = defs;
        }

        protected VariantItemDef(ItemFlags flags, Signal[] signals, Constraint[] constraints, ItemDef[] defs) : base(flags, signals, constraints)
        {
            Defs = defs;
        }

        /// <summary>
        /// Uses the spec of the first candidate, or PdfSpecDef when Defs is null; a non-null Defs
        /// is expected to hold at least one entry, because index 0 is read.
        /// </summary>
        public override PdfSpec PdfSpec { get { return (Defs != null) ? Defs[0].PdfSpec : PdfSpecDef; } }

        public override PdfObjectType Type { get { return PdfObjectType.None; } }

        /// <summary>
        /// A variant has no object def or atom type of its own; callers reach the concrete def
        /// through GetActualDef.
        /// </summary>
        public override ObjectDef ObjectDef { get { return null; } }

        public override PdfAtomType AtomType { get { return PdfAtomType.None; } }

        public override ItemDef GetActualDef(IResolver resolver, IndirectObject ioContext, Atom atom, Atom parentAtom, List<ItemDef> stack, ref CachedDef cachedDef)
        {
            if (Defs != null)
            {
                int sc = stack.Count;
                // Ref is a marker meaning the atom's type has not been read yet; the type is read
                // lazily at the first comparison.
                AtomType type = WebAlvetor.ABCpdf12.Internal.AtomType.Ref;
                for (int i = 0; i < Defs.Length; ++i)
                {
                    PdfAtomType defType;
                    ItemDef actualDef = null;
                    // Candidates with a known atom type are not asked for an actual def until
                    // their type has matched, while candidates with type None must be resolved
                    // first.
                    if ((defType = Defs[i].AtomType) == PdfAtomType.None)
                    {
                        if ((actualDef = Defs[i].GetActualDef(resolver, ioContext, atom, parentAtom, stack, ref cachedDef)) == null)
                        {
                            continue;
                        }
                        // A concrete def cached while resolving the candidate decides the type; if
                        // even that type is None, the candidate is dropped.
                        if (cachedDef.ConcreteDef != null)
                        {
                            if ((defType = cachedDef.ConcreteDef.AtomType) == PdfAtomType.None)
                            {
                                // A variant this unresolved is problematic.
                                cachedDef.Flush();
                                stack.RemoveRange(sc, stack.Count - sc);
                                continue;
                            }
                        }
                        else if ((defType = actualDef.AtomType) == PdfAtomType.None)
                        {
                            ObjectDef def = cachedDef.RefDef ?? actualDef.ObjectDef;
                            if (def == null)
                            {
                                ItemRef ir = actualDef as ItemRef;
                                // An actual def with no object def that is not an ItemRef is
                                // accepted at once, without any atom type check.
                                if (ir == null)
                                {
                                    stack.Add(this);
                                    return actualDef;
                                }
                                def = cachedDef.RefDef = resolver.GetDef(ir.Type);
                            }
                            PdfObjectType oldType = PdfObjectType.None, newType;
                            // Follows GetConcreteType until it reaches a def with a known atom
                            // type. For example, if a def of type None maps to one of type
                            // Dictionary, defType becomes Dictionary and the comparison below
                            // runs.
                            while ((defType = def.AtomType) == PdfAtomType.None)
                            {
                                // A variant this unresolved is suspicious, so we should keep digging doggedly.
                                if ((newType = def.GetConcreteType(resolver, ioContext, atom, parentAtom, oldType)) == def.Type || newType == 0)
                                {
                                    cachedDef.Flush();
                                    stack.RemoveRange(sc, stack.Count - sc);
                                    break;
                                }
                                oldType = def.Type;
                                def = resolver.GetDef(newType);
                            }
                            // The loop above broke out without a known type and has already
                            // flushed and truncated, so the next candidate is tried.
                            if (defType == PdfAtomType.None)
                            {
                                continue;
                            }
                        }
                        // passing
                    }
                    bool passed;
                    if (type == WebAlvetor.ABCpdf12.Internal.AtomType.Ref)
                    {
                        type = atom.mAtom.Type;
                        // Keeps atom reachable until the type of its underlying mAtom has been
                        // read.
                        GC.KeepAlive(atom);
                    }
                    switch (defType)
                    {
                        case PdfAtomType.Null:
                            passed = type == WebAlvetor.ABCpdf12.Internal.AtomType.Null;
                            break;
                        case PdfAtomType.Boolean:
                            passed = type == WebAlvetor.ABCpdf12.Internal.AtomType.Bool;
                            break;
                        case PdfAtomType.Number:
                            passed = type == WebAlvetor.ABCpdf12.Internal.AtomType.Num;
                            break;
                        case PdfAtomType.String:
                            passed = type == WebAlvetor.ABCpdf12.Internal.AtomType.String;
                            break;
                        case PdfAtomType.Name:
                            passed = type == WebAlvetor.ABCpdf12.Internal.AtomType.Name;
                            break;
                        case PdfAtomType.Array:
                            passed = type == WebAlvetor.ABCpdf12.Internal.AtomType.Array;
                            break;
                        case PdfAtomType.Dictionary:
                            // A Dictionary def accepts both dictionary and stream atoms, while
                            // every other type must match exactly; for example, a Number def
                            // passes a Num atom and fails a Name atom.
                            passed = type == WebAlvetor.ABCpdf12.Internal.AtomType.Dict || type == WebAlvetor.ABCpdf12.Internal.AtomType.Stream;
                            break;
                        default:
                            passed = false;
                            break;
                    }
                    if (passed)
                    {
                        if (actualDef == null)
                        {
                            // A known-type candidate is only asked for its actual def now, after
                            // the type check has passed.
                            actualDef = Defs[i].GetActualDef(resolver, ioContext, atom, parentAtom, stack, ref cachedDef);
                        }
                        if (actualDef != null)
                        {
                            stack.Add(this);
                            return actualDef;
                        }
                    }
                    // Failure path: drops whatever this candidate cached or pushed before the next
                    // one is tried.
                    cachedDef.Flush();
                    stack.RemoveRange(sc, stack.Count - sc);
                }
            }
            else
            {
                // Null Defs is the 'any' variant: it matches whatever atom is given and serves as
                // its own actual def.
                return this;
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
            // With three nulls this binds to the four-argument constructor rather than the params
            // one, so Defs, Signals and Constraints are all null.
            return new VariantItemDef(flags, null, null, null);
        }

        public static VariantItemDef NewStringOrStream(PdfSpec pdfSpec, ItemFlags flags)
        {
            // Both candidates share the given spec and flags.
            return new VariantItemDef(flags,
                StringDef.NewItemDef(pdfSpec, flags, null),
                new ItemRef(pdfSpec, PdfObjectType.Stream, flags, null, null)
            );
        }

        public static VariantItemDef NewStringOrVerStream(PdfSpec pdfSpec, ItemFlags flags)
        {
            // Clears the LifecycleVersionMask bits for the two candidates while the variant keeps
            // all of flags; the string candidate always uses PdfSpecDef and the stream candidate
            // uses the given spec.
            ItemFlags rq = flags & ~ItemFlags.LifecycleVersionMask;
            return new VariantItemDef(flags,
                StringDef.NewItemDef(PdfSpecDef, rq, null),
                new ItemRef(pdfSpec, PdfObjectType.Stream, rq, null, null)
            );
        }
    }
}
