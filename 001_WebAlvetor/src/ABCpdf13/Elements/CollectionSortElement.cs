using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>Class implementing a generic document Collection Sort structure as described in section 2.3.5.11, "Collection Sort Dictionaries", of PDF
    /// 1.7 Extension Level 3.
    /// </summary>
    public class CollectionSortElement : Element
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CollectionSortElement()
        {
        }

        /// <summary>
        /// Constructor. Creates an CollectionSortElement with the specified atom and host.
        /// </summary>
        /// <param name="atom">The atom representing, or containing, this element</param>
        /// <param name="host">The host document that this element belongs to</param>
        /// <remarks>
        /// Atom and host must be such that the created element can access its parent, if it has one.
        /// </remarks>
        public CollectionSortElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructor. Creates an CollectionSortElement from the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object from which to create the element</param>
        public CollectionSortElement(Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructor. Creates an CollectionSortElement with the specified relation element, optionally being indirect.
        /// </summary>
        /// <param name="relation">A relation element; it can be any element deriving from WebAlvetor.ABCpdf13.Elements.Element but is commonly a WebAlvetor.ABCpdf13.Elements.SpecialElement.</param>
        /// <param name="options">Creation options, if this is WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect the created element is indirect.</param>
        public CollectionSortElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == Elements.CreationOptions.Indirect)
                Indirect = true;
            if (options == Elements.CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>Assign a CollectionSortElement to the implementing object. Called by implementing class's constructor.</summary>
        /// <param name="atom">The pdf atom (could be a pdf dictionary (DictAtom) or reference to a dictionary (RefAtom))</param>
        /// <param name="host">The pdf object (file) to which this element belongs</param>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>
        /// Deep copy CollectionSortElement. By default the copy is direct, even if the original is indirect. Override ElementsOptions.CloneBehaviorMode
        /// to alter behavior so that cloning an indirect element reurns an inidrect element.</summary>
        /// <returns>A new CollectionSortElement</returns>
        public override object Clone()
        {
            return Element.Clone<CollectionSortElement>(this, Indirect);
        }

        /// <summary>
        /// The required key is the same one EntryS reads.
        /// </summary>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512988249) });
        }

        /// <inheritdoc/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Undefined)
                return version;
            // Keys not listed here stay Undefined.
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512987307)) version = PDFVersion.PDF10;
            return version;
        }

        /// <inheritdoc/>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string s0 = EntryType;
                if (s0 != am.bkj(1512992212) && s0 != null)
                    validation.ReportIncorrectEntryValue(s0);
                validation.Start(am.bkj(1512988249));
                IList<string> s1 = EntryS;
                // A missing array is reported and its item loop is skipped.
                if (s1 == null)
                    validation.ReportMissingRequiredEntry();
                if (s1 != null)
                {
                    int n2 = s1.Count;
                    try
                    {
                        // mEntryS was filled by the EntryS read above. Each item is read only so
                        // that any read problem reports through this context.
                        mEntryS.ValidationContext = ValidationContext;
                        for (int i0 = 0; i0 < n2; i0++) { var x0 = s1[i0]; }
                    }
                    finally
                    {
                        // Cleared in finally, so an item that throws does not leave the context
                        // attached.
                        mEntryS.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512987307));
                // This array is optional, so a missing one is not reported.
                IList<bool> s2 = EntryA;
                if (s2 != null)
                {
                    int n3 = s2.Count;
                    try
                    {
                        mEntryA.ValidationContext = ValidationContext;
                        for (int i1 = 0; i1 < n3; i1++) { var x1 = s2[i1]; }
                    }
                    finally
                    {
                        mEntryA.ValidationContext = null;
                    }
                }
            }
            catch (Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>The Type entry in the dictionary. This entry's value is always Literals.CollectionSort.</summary>
        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>Typed representation of S from PDF 1.7 Extension Level 3 Specification</summary>
        public IList<string> EntryS
        {
            get
            {
                // The wrapper is created once and then cached until ClearCache.
                if (mEntryS == null)
                    mEntryS = base.GetAtomicArrayElement<string>(am.bkj(1512988249), true, AtomicTypes.Names);
                return mEntryS;
            }
            set
            {
                // The setter returns the wrapper now in use, and that replaces the cached one.
                mEntryS = base.SetAtomicArrayElement<string>(am.bkj(1512988249), AtomicTypes.Names, mEntryS, value);
            }
        }

        /// <summary>Typed representation of A from PDF 1.7 Extension Level 3 Specification</summary>
        public IList<bool> EntryA
        {
            get
            {
                if (mEntryA == null)
                    mEntryA = base.GetAtomicArrayElement<bool>(am.bkj(1512987307), true, AtomicTypes.Booleans);
                return mEntryA;
            }
            set
            {
                mEntryA = base.SetAtomicArrayElement<bool>(am.bkj(1512987307), AtomicTypes.Booleans, mEntryA, value);
            }
        }

        /// <inheritdoc/>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached wrappers makes the next get read the dictionary again.
            mEntryS = null;
            mEntryA = null;
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryS;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<bool> mEntryA;
    }
}
