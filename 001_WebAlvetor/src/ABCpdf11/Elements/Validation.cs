namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    using WebAlvetor.ABCpdf14.Internal;

    /// <summary>
    /// The context in which to validate and PDF document.
    /// </summary>
    public abstract class Validation
    {
        #region Object Model
        /// <summary>
        /// Use this to indicate starting to validate an element.
        /// </summary>
        /// <param name="element">element starting</param>
        /// <returns>TRUE if element has not been validated before false otherwise</returns>
        public abstract bool Start(Element element);

        /// <summary>
        /// Use this to indicate starting to validate a named entry.
        /// </summary>
        /// <param name="entry">entry name</param>
        public abstract void Start(string entry);

        /// <summary>
        /// Use this to indicate starting to validate an array by index.
        /// </summary>
        /// <param name="index">index</param>
        public abstract void Start(int index);

        /// <summary>
        /// Use this to indicate finished with an element.
        /// </summary>
        /// <param name="element"></param>
        public abstract void Finish(Element element);

        /// <summary>
        /// Use this to indicate a <see cref="RefAtom"/> was visited.
        /// </summary>
        /// <param name="refAtom">Atom to report</param>
        public abstract void Seen(RefAtom refAtom);

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        /// <param name="entry">entry name</param>
        /// <param name="version">required version to support this entry name</param>
        public abstract void ReportEntryVersion(string entry, PDFVersion version);

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        /// <param name="entry">entry name</param>
        public abstract void ReportUnknownEntryName(string entry);

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        /// <param name="value">value name</param>
        public abstract void ReportIncorrectEntryValue(string value);

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        public abstract void ReportMissingRequiredEntry();

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        public abstract void ReportNotIndirectObject();

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        /// <param name="expectedType">type expected</param>
        /// <param name="actualType">type </param>
        public abstract void ReportIncorrectItemType(string expectedType, string actualType, Atom atom);

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        public abstract void ReportIncorrectNumberOfEntries(int expected, int found);

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        public abstract void ReportException(Element element, Exception ex);

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        public abstract void ReportRecursiveStructure();
        #endregion
    }

    /// <summary>
    /// A base class to implement the <see cref="Validation"/>.
    /// </summary>
    public abstract class ValidationBase : Validation
    {
        #region Object Model
        /// <summary>
        /// All types.
        /// </summary>
        public static HashSet<string> AllTypes
        {
            get
            {
                // A new set is built on each call, so callers may modify it freely.
                HashSet<string> hs = new HashSet<string>(Constants.sClassNames);
                return hs;
            }
        }

        /// <summary>
        /// Keeps track of which element types have been validated.
        /// </summary>
        public HashSet<string> Coverage
        {
            get { return this.mCoverage; }
            set { this.mCoverage = value; }
        }

        /// <summary>
        /// Keeps track of objects validated.
        /// </summary>
        public Stack<ValidationStackNode> Stack
        {
            get { return this.mStack; }
            set { this.mStack = value; }
        }

        /// <summary>
        /// Returns the set of objects validated.
        /// </summary>
        public HashSet<int> Done { get { return new HashSet<int>(this.mSeenCounts.Keys); } }

        /// <summary>
        /// Use this to indicate starting to validate an element.
        /// </summary>
        /// <param name="element">element starting</param>
        /// <returns>TRUE if element has not been validated before false otherwise</returns>
        public override bool Start(Element element)
        {
            // Coverage records type names. A duplicate type is simply ignored by the set.
            if (this.Coverage != null) { this.Coverage.Add(element.GetType().Name); }
            // Every Start pushes a node, and Finish always pops one, so the calls must stay
            // paired.
            if (this.Stack != null) { this.Stack.Push(new ValidationStackNode(element)); }
            if (element.Owner != null)
            {
                Atom atom = element.Atom; if (atom is DictAtom || atom is ArrayAtom)
                {
                    // Atoms are keyed by their unwrapped pointer, so different wrappers of the
                    // same atom map to one entry.
                    IntPtr ptr = Element.GetUnwrappedAtom(atom);

                    AtomVisit visit = null;
                    this.mOpenAtoms.TryGetValue(ptr, out visit);

                    // Recursion means the same atom is already open under a different element.
                    // Re-entry by the same element only deepens the visit.
                    bool pass = visit != null && !ReferenceEquals(visit.VisitedElement, element);

                    if (visit == null) { visit = new AtomVisit(element); }

                    // The depth is incremented even when recursion is reported. This matters
                    // because callers still call Finish, which decrements it again.
                    visit.Depth++;

                    this.mOpenAtoms[ptr] = visit;

                    if (pass)
                    {
                        ReportRecursiveStructure();
                        return false;
                    }
                }
            }

            int count = 0;
            RefAtom refAtom = element.Ref;

            if (refAtom != null) { this.mSeenCounts.TryGetValue(refAtom.ID, out count); }

            // Elements with an owner are always validated. Others are skipped once their object
            // has been seen.
            return count <= 0 || element.Owner != null;
        }

        /// <summary>
        /// Use this to indicate finished with an element.
        /// </summary>
        /// <param name="element"></param>
        public override void Finish(Element element)
        {
            if (element.Owner != null)
            {
                Atom atom = element.Atom; if (atom is DictAtom || atom is ArrayAtom)
                {
                    IntPtr ptr = Element.GetUnwrappedAtom(atom);

                    AtomVisit visit = null;
                    this.mOpenAtoms.TryGetValue(ptr, out visit);

                    // Finish assumes Start has registered the atom. At depth 1 the slot is set to
                    // null rather than removed, and a null slot is treated as closed.
                    if (visit.Depth-- == 1) { this.mOpenAtoms[ptr] = null; };
                }
            }

            if (this.Stack != null)
            {
                this.Stack.Pop();
            }
        }

        /// <summary>
        /// Use this to indicate starting to validate a named entry.
        /// </summary>
        /// <param name="entry">entry name</param>
        public override void Start(string entry)
        {
            // Peek throws if the stack is empty, so this must be called between Start and Finish.
            if (this.Stack != null) { this.Stack.Peek().Entry = entry; }
        }

        /// <summary>
        /// Use this to indicate starting to validate an array by index.
        /// </summary>
        /// <param name="index">index</param>
        public override void Start(int index)
        {
            if (this.Stack != null) { this.Stack.Peek().Index = index; }
        }

        /// <summary>
        /// Use this to indicate a <see cref="RefAtom"/> was visited.
        /// </summary>
        /// <param name="refAtom">Atom to report</param>
        public override void Seen(RefAtom refAtom)
        {
            if (refAtom != null)
            {
                int refID = refAtom.ID;
                int count = 0;

                // A missing ID leaves count at 0, so the first visit stores 1.
                this.mSeenCounts.TryGetValue(refAtom.ID, out count);

                this.mSeenCounts[refID] = count + 1;
            }
        }

        /// <summary>
        /// Use this to report on problems encountered during validation.
        /// </summary>
        /// <param name="expectedType">type expected</param>
        /// <param name="actualType">type </param>
        public override void ReportIncorrectItemType(string expectedType, string actualType, Atom atom)
        {
            RefAtom refAtom = atom as RefAtom;
            // A wrongly typed referenced object is still counted as visited.
            if (refAtom != null) { this.Seen(refAtom); }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Returns a stack trace of the current validation.
        /// </summary>
        /// <returns>string</returns>
        public string GetStackTrace()
        {
            string rc = string.Empty;

            int i; Element lasteElement;

            // ToArray lists the top of the stack first, so the loop below runs from the root to
            // the top.
            ValidationStackNode[] stackNodes = this.Stack.ToArray();
            lasteElement = null;

            for (i = this.Stack.Count - 1; i >= 0; i--)
            {
                ValidationStackNode stackNode = stackNodes[i];

                // Consecutive nodes for the same element are merged, and only the first node of
                // such a run adds its entry name.
                if (stackNode.Element != lasteElement)
                {
                    if (lasteElement != null) { rc += StringTable.Get(1512971238); }
                    rc += stackNode.Element.GetType().Name;
                    if (stackNode.Element.Ref != null) { rc += StringTable.Get(1513016547) + stackNode.Element.Ref.ID.ToString() + StringTable.Get(1512984179); }
                    if (stackNode.Entry.Length > 0) { rc += StringTable.Get(1513016571) + stackNode.Entry + StringTable.Get(1513016560); }
                }

                lasteElement = stackNode.Element;
            }

            return rc;
        }
        #endregion

        #region Local Variables

        /// <summary>
        /// Keeps track of which element types have been validated.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<string> mCoverage;

        /// <summary>
        /// Stack of elements currently being validated.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Stack<ValidationStackNode> mStack;

        /// <summary>
        /// Keep track of which objects have been validated.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, int> mSeenCounts = new Dictionary<int, int>();

        /// <summary>
        /// This tracks atoms currently open in Start, keyed by pointer through a custom comparer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<IntPtr, AtomVisit> mOpenAtoms = new Dictionary<IntPtr, AtomVisit>(new IntPtrComparer());

        /// <summary>
        /// Depth counts nested Start calls on one atom by the element that first opened it.
        /// </summary>
        private sealed class AtomVisit
        {
            public Element VisitedElement;
            public int Depth;

            public AtomVisit(Element element) { this.VisitedElement = element; this.Depth = 0; }
        }

        #endregion
    }

    /// <summary>
    /// For use by a <see cref="ValidationBase"/> to keep track of progress.
    /// </summary>
    public class ValidationStackNode
    {
        #region Object Model

        /// <summary>
        /// Instantiates tne object.
        /// </summary>
        /// <param name="element">associated element</param>
        public ValidationStackNode(Element element)
        {
            // An Index of -1 means no array index has been set. Entry starts empty so
            // GetStackTrace can test its length.
            this.Element_set(element); this.Entry = string.Empty; this.Index = -1;
        }

        /// <summary>
        /// Associated element.
        /// </summary>
        public Element Element { get { return this.mElement; } }

        /// <summary>
        /// Entry name.
        /// </summary>
        public string Entry
        {
            get { return this.mEntry; }
            set { this.mEntry = value; }
        }

        /// <summary>
        /// Array index.
        /// </summary>
        public int Index
        {
            get { return this.mIndex; }
            set { this.mIndex = value; }
        }
        #endregion

        #region Local Variables

        /// <summary>
        /// Associated element.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Element mElement;

        private void Element_set(Element element) { this.mElement = element; }

        /// <summary>
        /// Entry name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mEntry;

         /// <summary>
        /// Array index.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mIndex;

        #endregion
    }
}
