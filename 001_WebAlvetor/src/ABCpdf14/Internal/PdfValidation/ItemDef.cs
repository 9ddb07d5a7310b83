/*
 * Abstract base for every validation item definition. It holds required or optional flags,
 * attached signals and constraints, plus the spec, object type, object definition and atom type
 * that each subclass supplies. GetActualDef lets a subclass supply the definition to use for a
 * given atom. The Add helpers wrap their arguments in a concrete Signal or Constraint and pass it
 * to the abstract AddSignals or AddConstraints.
 */
using WebAlvetor.ABCpdf14.Atoms;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfValidation
{
    internal abstract class ItemDef
    {
        public readonly ItemFlags Flags;
        public readonly Signal[] Signals;
        public readonly Constraint[] Constraints;

        public abstract PdfSpec PdfSpec { get; }

        public abstract PdfObjectType Type { get; }

        public abstract ObjectDef ObjectDef { get; }

        public abstract PdfAtomType AtomType { get; }
        
        /// <summary>
        /// The cached argument is passed by ref, so the callee writes into the caller's struct
        /// across calls. ItemRef ignores every argument and returns itself.
        /// </summary>
        public abstract ItemDef GetActualDef(IResolver resolver,
                                             IndirectObject obj,
                                             Atom atom,
                                             Atom parent,
                                             List<ItemDef> defList,
                                             ref CachedDef cached);

        public abstract ItemDef AddSignals(params Signal[] signals);

        public abstract ItemDef AddConstraints(params Constraint[] constraints);

        protected ItemDef(ItemFlags flags,
                          Signal[] signals,
                          Constraint[] constraints)
        {
            this.Flags = flags;
            this.Signals = signals;
            this.Constraints = constraints;
        }

        /// <summary>
        /// Forwards to ObjectDef's spec, letting subclasses build static definitions against the
        /// same default spec.
        /// </summary>
        protected static PdfSpec PdfSpecDef => ObjectDef.PdfSpecDef;

        public ItemDef AddExistenceSignal(int index) =>
            this.AddSignals(new ExistenceSignal(index));

        public ItemDef AddSkipValidationSignal(int index) =>
            this.AddSignals(new SkipValidationSignal(index));

        public ItemDef AddTextSignal(int index,
                                     string text) =>
            this.AddSignals(new TextSignal(index, text));

        public ItemDef AddNumberSignal(int index, double num) =>
            this.AddSignals(new NumberSignal(index, num));

        public ItemDef AddIntegerFlagSignal(int index,
                                            int flag) =>
            AddSignals(new IntegerFlagSignal(index, flag));
        
        public ItemDef AddDefSignal(int index,
                                    ItemDef def,
                                    string message) =>
            this.AddSignals(new DefSignal(index, def, message));

        public ItemDef AddSignalConstraint(int index,
                                           ConstraintFlags flags) =>
            this.AddConstraints(new SignalConstraint(index, flags));

        /// <summary>
        /// Passes false for the warning flag. Note that the constraint's constructor takes the
        /// warning flag first and the index difference second.
        /// </summary>
        public ItemDef AddArrayIntervalConstraint(int indexDiff) =>
            this.AddConstraints(new ArrayIntervalConstraint(false, indexDiff));

        public ItemDef AddArrayIntervalConstraint(int indexDiff, bool warn) =>
            this.AddConstraints(new ArrayIntervalConstraint(warn, indexDiff));

        /// <summary>
        /// When v0 is null, v1 itself is returned, not a copy. Otherwise a new array holds v0 then
        /// v1; for example, [a, b] and [c] give [a, b, c]. In that case v1 must be non-null,
        /// because its Length is read.
        /// </summary>
        public static T[] AppendArray<T>(T[] v0, T[] v1)
        {
            if (v0 == null)
            {
                return v1;
            }

            T[] array = new T[v0.Length + v1.Length];
            System.Array.Copy(v0, array, v0.Length);
            System.Array.Copy(v1, 0, array, v0.Length, v1.Length);
            return array;
        }

        /// <summary>
        /// Two slots for resolved object definitions, which Flush sets to null. As a struct, it
        /// must be passed by ref, as GetActualDef does, for updates to reach the caller.
        /// </summary>
        public struct CachedDef
        {
            public void Flush()
            {
                RefDef = null;
                ConcreteDef = null;
            }

            public ObjectDef RefDef;
            public ObjectDef ConcreteDef;
        }
    }
}
