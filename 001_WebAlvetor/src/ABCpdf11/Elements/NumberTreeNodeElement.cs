/*
 * Wraps one node of a PDF number tree and exposes its Kids, Nums and Limits entries as lazily
 * built, cached typed views. Child nodes are built by kidsfactory, which hands each child this
 * node's ElementFactory, so a custom value factory set higher up reaches the values of every child
 * node built beneath it. Nums items are built by numsfactory, which turns keys into plain elements
 * and values into T. Validate walks the same views, recursing into child nodes and value elements
 * while the shared Validation object tracks position.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Dictionary element - NumberTreeNodeElement.
    /// </summary>
    public class NumberTreeNodeElement<T> : TreeNodeElement where T : Element, new()
    {
        /// <summary>
        /// Cached reference to value of Kids entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ArrayElement<NumberTreeNodeElement<T>> mEntryKids;

        /// <summary>
        /// Cached reference to value of Nums entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ArrayElement<Element> mEntryNums;

        /// <summary>
        /// Cached reference to value of Limits entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AtomicArrayElement<int> mEntryLimits;

        /// <summary>
        /// Create a NumberTreeNodeElement and mark it for indirect creation
        /// </summary>
        public NumberTreeNodeElement()
        {
            // The default is indirect; only the relation constructor can switch it to direct, and
            // it does so before calling Create.
            this.Indirect = true;
        }

        /// <summary>
        /// Create a Element from an atom and a host
        /// </summary>
        /// <param name="atom">Underlying atom</param>
        /// <param name="host">Owning host</param>
        public NumberTreeNodeElement(Atom atom, IndirectObject host)
            : this()
        {
            // A false Assign aborts construction with ArgumentException instead of returning an
            // unbound node.
            if (!this.Assign(atom, host)) { throw new ArgumentException("Could not assign atom to element"); }
        }

        /// <summary>
        /// Create a Element from an indirect object
        /// </summary>
        /// <param name="obj">The indirect object to work from</param>
        public NumberTreeNodeElement(IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj)) { throw new ArgumentException("Could not assign indirect object to element"); }
        }

        /// <summary>
        /// Create a NumberTreeNodeElement, based on relation parameter options
        /// </summary>
        /// <param name="relation">Element from which new element is created</param>
        /// <param name="options">[Optional] If CreationOptions.Indirect or CreationOptions.Direct is specified, wrapping type is overridden. Any other value is ignored.</param>
        public NumberTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // CreationOptions.Default leaves the Indirect value set by this(), so new nodes stay
            // indirect unless Direct is passed.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            // The node is created in the relation's host, which puts it in the same document as
            // the element it relates to.
            this.Create(relation.Host);
        }

        /// <summary>
        /// Returns the PDFVersion for the specified entry.
        /// </summary>
        /// <param name="entry">Entry of interest.</param>
        /// <returns>Entry version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins, so only the three tree entries are decided
            // here, all as PDF 1.0.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) { return version; }
            if (entry == ElementNames.Kids || entry == ElementNames.Nums || entry == ElementNames.Limits) { return PDFVersion.PDF10; }
            return PDFVersion.None;
        }

        /// <summary>
        /// Validity checks for this/sub objects (Optimising / Analysis).
        /// </summary>
        /// <param name="validation">Validation state for this analysis pass.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is called and
                // ValidationContext is cleared even when Start refuses this node.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start(ElementNames.Kids);
                {
                    ArrayElement<NumberTreeNodeElement<T>> entry = this.EntryKids;
                    if (entry != null)
                    {
                        try
                        {
                            // The context is set on the array only while its items are read; the
                            // finally block resets it even if a child throws.
                            entry.ValidationContext = validation;
                            int count = entry.Count;
                            for (int i = 0; i < count; i += 1)
                            {
                                NumberTreeNodeElement<T> value = entry[i];
                                // Kids items that come back null are skipped instead of reported.
                                if (value != null) { value.Validate(validation); }
                            }
                        }
                        finally { entry.ValidationContext = null; }
                    }
                }

                validation.Start(ElementNames.Nums);
                {
                    ArrayElement<Element> entry = this.EntryNums;
                    if (entry != null)
                    {
                        try
                        {
                            entry.ValidationContext = validation;
                            int count = entry.Count;
                            // Nums must alternate key and value, so an odd count such as 5 leaves
                            // the last key without a value; the report is given 5 and 6.
                            if ((count % 2) == 1) { validation.ReportIncorrectNumberOfEntries(count, count + 1); }
                            for (int i = 0; i < count; i += 1)
                            {
                                Element value = entry[i];
                                if (value != null)
                                {
                                    // Even indices (0, 2, 4, …) are keys: each is recorded with
                                    // Seen and must wrap a number atom.
                                    if ((i % 2) == 0)
                                    {
                                        validation.Start(i);
                                        validation.Seen(value.Ref);
                                        if (value.NumAtom == null) { validation.ReportIncorrectItemType(typeof(NumAtom).Name, value.Atom.GetType().Name, value.Atom); }
                                    }
                                    if ((i % 2) == 1)
                                    {
                                        // Odd indices are values and must already be of type T, as
                                        // built by numsfactory; anything else is reported with T's
                                        // name and the actual type name.
                                        if (value is T) { value.Validate(validation); }
                                        else
                                        {
                                            validation.Start(i);
                                            validation.ReportIncorrectItemType(typeof(T).Name, value.GetType().Name, value.Atom);
                                        }
                                    }
                                }
                            }
                        }
                        finally { entry.ValidationContext = null; }
                    }
                }

                validation.Start(ElementNames.Limits);
                {
                    IList<int> entry = this.EntryLimits;
                    if (entry != null)
                    {
                        // mEntryLimits is the object the getter just returned, so setting its
                        // context covers the reads below.
                        this.mEntryLimits.ValidationContext = this.ValidationContext;
                        int count = entry.Count;
                        try
                        {
                            // Limits holds the lowest and highest key of the node, so any count
                            // other than 2 is reported.
                            if (count != 2) { validation.ReportIncorrectNumberOfEntries(2, count); }
                            for (int i = 0; i < count; i += 1)
                            {
                                int value = entry[i];
                            }
                        }
                        finally { this.mEntryLimits.ValidationContext = null; }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception is reported against this node and not rethrown, so the caller's
                // validation pass carries on.
                validation.ReportException(this, e);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Underlying value of entry Kids - &lt;see cref="ArrayElement{NumberTreeNodeElement{T}}"/>.
        /// </summary>
        public ArrayElement<NumberTreeNodeElement<T>> EntryKids
        {
            get
            {
                // The array view is built once on first read and reused until the setter or a
                // cache reset replaces it.
                if (this.mEntryKids == null) { this.mEntryKids = this.GetArrayElement<NumberTreeNodeElement<T>>(ElementNames.Kids, false, false, false, this.kidsfactory); }
                return this.mEntryKids;
            }
            // The setter keeps the element that SetArrayElement returns as the new cached view.
            set { this.mEntryKids = this.SetArrayElement<NumberTreeNodeElement<T>>(ElementNames.Kids, false, false, false, this.kidsfactory, value); }
        }

        /// <summary>
        /// Resolves the atom through the host, then tries to bind it as a child node; on success
        /// the child inherits this node's ElementFactory, and on failure null is returned, which
        /// Validate skips.
        /// </summary>
        private Element kidsfactory(Atom a, IndirectObject b, object c)
        {
            b.Resolve(a);
            NumberTreeNodeElement<T> e = new NumberTreeNodeElement<T>();
            if (e.Assign(a, b))
            {
                e.ElementFactory = this.ElementFactory;
                return e;
            }
            return null;
        }

        /// <summary>
        /// Underlying value of entry Nums - &lt;see cref="ArrayElement{Element}"/>.
        /// </summary>
        public ArrayElement<Element> EntryNums
        {
            get
            {
                if (this.mEntryNums == null) { this.mEntryNums = this.GetArrayElement<Element>(ElementNames.Nums, false, false, false, this.numsfactory); }
                return this.mEntryNums;
            }
            set { this.mEntryNums = this.SetArrayElement<Element>(ElementNames.Nums, false, false, false, this.numsfactory, value); }
        }

        /// <summary>
        /// c is cast to int and read as the item's index in Nums; its parity picks key or value.
        /// </summary>
        private Element numsfactory(Atom a, IndirectObject b, object c)
        {
            // Even index: a key, wrapped as a plain Element whose NumAtom Validate checks.
            if (((int)c) % 2 == 0) { return new Element(a, b); }
            // Odd index: a custom ElementFactory takes priority over every type-specific rule
            // below.
            if (this.ElementFactory != null) { return this.ElementFactory(a, b, c); }
            // With no custom factory, some T types get a shared factory; for example, index 3 with
            // T as RenditionElement goes to AutodetectFactory.
            if (typeof(T) == typeof(FileSpecificationElement)) { return ElementFactories.FileSpecificationFactory(a, b, c); }
            if (typeof(T) == typeof(RenditionElement)) { return ElementFactories.AutodetectFactory(a, b, c); }
            if (typeof(T) == typeof(WebCaptureContentSetElement)) { return ElementFactories.AutodetectFactory(a, b, c); }
            if (typeof(T) == typeof(Element)) { return ElementFactories.AutodetectFactory(a, b, c); }
            // Other types get a fresh T bound to the atom, or null when Assign rejects it.
            T value = new T();
            return value.Assign(a, b) ? value : null as T;
        }

        /// <summary>
        /// Underlying value of entry Limits - &lt;see cref="IList{int}"/>.
        /// </summary>
        public IList<int> EntryLimits
        {
            get
            {
                // Limits is read as an atomic array of numbers and cached like the other entries.
                if (this.mEntryLimits == null) { this.mEntryLimits = this.GetAtomicArrayElement<int>(ElementNames.Limits, false, AtomicTypes.Numbers); }
                return this.mEntryLimits;
            }
            // The current cached array is passed to SetAtomicArrayElement along with the new
            // value, and its result becomes the cache.
            set { this.mEntryLimits = this.SetAtomicArrayElement<int>(ElementNames.Limits, AtomicTypes.Numbers, this.mEntryLimits, value); }
        }
    }
}
