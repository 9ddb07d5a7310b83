/*
 * Wraps a dictionary node of a tree that defaults to indirect, and classifies it as root,
 * intermediate or leaf by which keys its dictionary holds. Before binding, Assign may switch a
 * root node to direct, using the same key tests that the classification properties use.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class TreeNodeElement : Element
    {
        public TreeNodeElement()
            : base()
        {
            Indirect = true;
        }

        public TreeNodeElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        public TreeNodeElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        public TreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Create options
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Factory mElementFactory;
        internal Factory ElementFactory
        {
            get { return mElementFactory; }
            set { mElementFactory = value; }
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            DictAtom rootDict = host.Resolve(atom) as DictAtom;
            // A non-empty dictionary that has any of the three keys but lacks the
            // am.bkj(1513006645) key (the key whose absence makes IsRoot true) becomes direct.
            // Empty or non-dictionary atoms leave Indirect as set. For example, a dictionary
            // holding only the am.bkj(1512965796) key is made direct and later reports IsRoot.
            if (rootDict is not null && rootDict.Count > 0)
            {
                if (rootDict.Contains(am.bkj(1512965796)) ||
                    rootDict.Contains(am.bkj(1512965828)) ||
                    rootDict.Contains(am.bkj(1513006904)))
                {
                    if (!rootDict.Contains(am.bkj(1513006645))) Indirect = false;
                }
            }
            return
                base.Assign(atom, host) &&
                Atom is DictAtom;
        }

        /// <summary>
        /// For any dictionary exactly one of the three properties is true. No am.bkj(1513006645)
        /// key means root; otherwise the am.bkj(1512965796) key decides intermediate versus leaf.
        /// With no DictAtom, all three are false.
        /// </summary>
        public bool IsRoot { get { return DictAtom is not null && DictAtom[am.bkj(1513006645)] is null; } }
        public bool IsIntermediate { get { return !IsRoot && DictAtom is not null && DictAtom[am.bkj(1512965796)] is not null; } }
        public bool IsLeaf { get { return !IsRoot && DictAtom is not null && DictAtom[am.bkj(1512965796)] is null; } }
    }
}
