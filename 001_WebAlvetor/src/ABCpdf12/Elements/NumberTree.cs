/*
 * Models a node of a PDF number tree, plus a thin tree wrapper around a root node. Each node
 * exposes three cached arrays. Kids holds child nodes, built by a factory that passes this node's
 * ElementFactory down so the whole tree shares one way of building values. Nums is a flat list of
 * alternating integer keys and values, where the index parity decides whether an entry becomes a
 * plain Element or a T. Limits holds the node's key range. Validate recurses into every non-null
 * kid, checks that Nums pairs numeric keys with T values, and expects Limits to hold exactly two
 * numbers.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents the <c>NumberTreeNode</c> class as defined in PDF 1.3+.
    /// </summary>
    /// <typeparam name="T">
    /// The type of the children.
    /// </typeparam>
    public class NumberTreeNodeElement<T> : TreeNodeElement where T : Element, new()
    {
        #region properties

        public ArrayElement<NumberTreeNodeElement<T>> EntryKids
        {
            get
            {
                if (mEntryKids == null)
                {
                    // Kids are wrapped lazily through KidFactory and cached until the setter
                    // replaces them.
                    mEntryKids = GetArrayElement<NumberTreeNodeElement<T>>(PDFNames.KIDS, false, false, false, KidFactory);
                }
                return mEntryKids;
            }
            set
            {
                mEntryKids = SetArrayElement<NumberTreeNodeElement<T>>(PDFNames.KIDS, false, false, false, KidFactory, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ArrayElement<NumberTreeNodeElement<T>> mEntryKids;
        private Element KidFactory(Atom atom, IndirectObject host, object context)
        {
            // The atom is resolved against the host before the node is assigned, and an atom that
            // cannot be assigned as a node yields null instead of throwing.
            host.Resolve(atom);
            NumberTreeNodeElement<T> ele = new NumberTreeNodeElement<T>();
            if (ele.Assign(atom, host))
            {
                // Passing the parent's factory down keeps value construction the same at every
                // depth of the tree.
                ele.ElementFactory = ElementFactory;
                return ele;
            }
            return null;
        }

        public ArrayElement<Element> EntryNums
        {
            get
            {
                if (mEntryNums == null)
                {
                    mEntryNums = GetArrayElement<Element>(PDFNames.NUMS, false, false, false, NumFactory);
                }
                return mEntryNums;
            }
            set
            {
                mEntryNums = SetArrayElement<Element>(PDFNames.NUMS, false, false, false, NumFactory, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ArrayElement<Element> mEntryNums;
        private Element NumFactory(Atom atom, IndirectObject host, object context)
        {
            // The context is unboxed as an int index. Even positions such as 0 and 2 are keys and
            // become plain Elements; odd positions such as 1 and 3 are values, matching the split
            // that Validate uses.
            if ((int)context % 2 == 0) return new Element(atom, host);
            // For values, an explicit ElementFactory wins over the type-based choices below.
            if (ElementFactory != null) return ElementFactory(atom, host, context);
            // For these element types, values are built by the shared factories in
            // ElementFactories rather than by new T.
            if (typeof(T) == typeof(FileSpecificationElement)) return ElementFactories.FileSpecificationFactory(atom, host, context);
            if (typeof(T) == typeof(RenditionElement)) return ElementFactories.AutodetectFactory(atom, host, context);
            if (typeof(T) == typeof(WebCaptureContentSetElement)) return ElementFactories.AutodetectFactory(atom, host, context);
            if (typeof(T) == typeof(Element)) return ElementFactories.AutodetectFactory(atom, host, context);
            // Otherwise a fresh T is tried, and an atom it can't assign becomes a null entry,
            // which Validate skips.
            T ele = new T();
            return ele.Assign(atom, host) ? ele : null;
        }

        public IList<int> EntryLimits
        {
            get
            {
                if (mEntryLimits == null)
                {
                    // Limits is read as an atomic array of numbers typed as int.
                    mEntryLimits = GetAtomicArrayElement<int>(PDFNames.LIMITS, false, AtomicTypes.Numbers);
                }
                return mEntryLimits;
            }
            set
            {
                mEntryLimits = SetAtomicArrayElement<int>(PDFNames.LIMITS, AtomicTypes.Numbers, mEntryLimits, value);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private AtomicArrayElement<int> mEntryLimits;
        
        #endregion

        #region constructors
        /// <summary>
        /// Initialises a new instance of the <c>NumberTreeNode</c> class.
        /// </summary>
        public NumberTreeNodeElement() { Indirect = true; }
        /// <summary>
        /// Initialises a new instance of the <c>NumberTreeNode</c> class.
        /// </summary>
        /// <param name="atom">
        /// The atom to represent.
        /// </param>
        /// <param name="host">
        /// <see cref="IndirectObject"/> for the host.
        /// </param>
        public NumberTreeNodeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(AtomErrorMessage); }
        /// <summary>
        /// Initialises a new instance of the <c>NumberTreeNode</c> class.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="IndirectObject"/> to represent.
        /// </param>
        public NumberTreeNodeElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(ObjectErrorMessage); }
        /// <summary>
        /// Initialises a new instance of the <c>NumberTreeNode</c> class.
        /// </summary>
        /// <param name="relation">
        /// The related element to use for adding to the document.
        /// </param>
        /// <param name="options">
        /// How to add the array to the document.
        /// </param>
        public NumberTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        #endregion

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;

            // Kids, Nums and Limits map to PDF 1.0 when the base class knows no version for the
            // key.
            if (entry == PDFNames.KIDS || entry == PDFNames.NUMS || entry == PDFNames.LIMITS) return PDFVersion.PDF10;
            return PDFVersion.None;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // The finally block runs Finish even on this early return.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(PDFNames.KIDS);
                ArrayElement<NumberTreeNodeElement<T>> kids = EntryKids;
                if (kids != null)
                {
                    try
                    {
                        // The context is set on the kids array only while its items are read, and
                        // the finally block removes it.
                        kids.ValidationContext = validation;
                        int kidCount = kids.Count;
                        for (int k = 0; k < kidCount; k++)
                        {
                            NumberTreeNodeElement<T> item = kids[k];
                            // Each child validates itself in turn, so the whole subtree below this
                            // node is checked.
                            if (item != null) item.Validate(validation);
                        }
                    }
                    finally
                    {
                        kids.ValidationContext = null;
                    }
                }

                validation.Start(PDFNames.NUMS);
                ArrayElement<Element> nums = EntryNums;
                if (nums != null)
                {
                    try
                    {
                        nums.ValidationContext = validation;
                        int count = nums.Count;
                        // Nums must hold key/value pairs, so an odd count such as 5 is reported
                        // together with 6, the even count it would need.
                        if (count % 2 == 1) validation.ReportIncorrectNumberOfEntries(count, count + 1);

                        for (int i = 0; i < count; i++)
                        {
                            Element num = nums[i];
                            if (num != null)
                            {
                                if (i % 2 == 0)
                                {
                                    validation.Start(i);
                                    // Each key's reference is marked as seen, and the key must
                                    // carry a numeric atom; otherwise the actual atom type is
                                    // reported against NumAtom.
                                    validation.Seen(num.Ref);
                                    if (num.NumAtom == null) validation.ReportIncorrectItemType(typeof(Atoms.NumAtom).Name, num.Atom.GetType().Name, num.Atom);
                                }
                                if (i % 2 == 1)
                                {
                                    // A value is validated only if it was built as T; anything
                                    // else is reported with the expected and actual type names.
                                    if (num is T) num.Validate(validation);
                                    else
                                    {
                                        validation.Start(i);
                                        validation.ReportIncorrectItemType(typeof(T).Name, num.GetType().Name, num.Atom);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        nums.ValidationContext = null;
                    }
                }

                validation.Start(PDFNames.LIMITS);
                IList<int> limits = EntryLimits;
                if (limits != null)
                {
                    try
                    {
                        mEntryLimits.ValidationContext = validation;
                        int limitCount = limits.Count;
                        // Limits must hold exactly two numbers; the items are then read without
                        // being compared to the keys.
                        if (limitCount != 2) validation.ReportIncorrectNumberOfEntries(2, limitCount);
                        for (int l = 0; l < limitCount; l++)
                        {
                            int item = limits[l];
                        }
                    }
                    finally
                    {
                        mEntryLimits.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions during validation become a report on this node.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
    }

    /// <summary>
    /// Represents a number tree.
    /// </summary>
    public class NumberTree<T> : NameOrNumberTree<int, T> where T : Element, new() 
    {
        /// <summary>
        /// The tree uses int keys and keeps the given node as its root.
        /// </summary>
        public NumberTree(NumberTreeNodeElement<T> root) { Root = root; }
    }
}
