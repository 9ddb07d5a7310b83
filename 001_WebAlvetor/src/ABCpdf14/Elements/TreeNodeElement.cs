/*
 * Wraps one node of a tree of dictionaries and classifies it as root, intermediate or leaf by the
 * keys it carries. The parameterless constructor makes nodes indirect. Assign can switch a node to
 * direct before binding: a non-empty dictionary that carries any of three marker keys but no
 * Parent key counts as a direct root. ElementFactory only stores a factory for callers inside the
 * assembly; nothing shown here reads it.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Diagnostics;

    using Atoms;
    using Objects;

    public class TreeNodeElement : Element
    {
        //============================================================= constructors

        public TreeNodeElement()
        {
            Indirect = true;
        }

        public TreeNodeElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TreeNodeElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public TreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        //=================================================================== factory

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Factory mElementFactory;

        internal Factory ElementFactory
        {
            get { return mElementFactory; }
            set { mElementFactory = value; }
        }

        //================================================================= overrides

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Resolves through host first, so a reference to a dictionary is inspected through its
            // target; a non-dictionary gives null and skips the check.
            var dict = host.Resolve(atom) as DictAtom;
            if (dict != null && dict.Count > 0)
            {
                if (dict.Contains(am.bkj(1512965796)) || dict.Contains(am.bkj(1512965828)) || dict.Contains(am.bkj(1513006904)))
                {
                    // Runs before base.Assign so the Indirect flag is settled before binding.
                    // Example: a dictionary holding the Kids key (1512965796) and no Parent key
                    // becomes direct, while the same dictionary with a Parent key stays indirect.
                    if (!dict.Contains(am.bkj(1513006645))) Indirect = false; // a direct root - the rest need to be indirect
                }
            }
            if (!base.Assign(atom, host)) return false;
            // The bound atom must also be a dictionary; otherwise Assign returns false and the
            // constructors throw ArgumentException.
            if (!(Atom is DictAtom)) return false;
            return true; 
        }


        /// <summary>
        /// IsRoot tests only for a missing Parent key. IsIntermediate and IsLeaf first exclude
        /// roots and then split on Kids, so a root that has Kids is neither. All three are false
        /// when DictAtom is null.
        /// </summary>
        public bool IsRoot => DictAtom != null && DictAtom[am.bkj(1513006645)] == null; // Parent
        public bool IsIntermediate => !IsRoot && DictAtom != null && DictAtom[am.bkj(1512965796)] != null; // Kids
        public bool IsLeaf => !IsRoot && DictAtom != null && DictAtom[am.bkj(1512965796)] == null; // Kids
    }
}
