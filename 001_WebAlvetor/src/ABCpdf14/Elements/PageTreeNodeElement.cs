using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// PageTreeNodeElement element
    /// </summary>
    public class PageTreeNodeElement : Element
    {
        #region public

        /// <summary>
        /// Creates an empty element.
        /// </summary>
        public PageTreeNodeElement()
        {
            // Page tree nodes default to indirect objects, unlike the other elements in this group
            // whose parameterless constructors leave Indirect as the base sets it.
            Indirect = true;
        }

        /// <summary>Initializes a new instance of the <see cref="PageTreeNodeElement"/> class.</summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="T:System.ArgumentException"></exception>
        public PageTreeNodeElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false when the base rejects the atom or it is not a dictionary; the
            // constructor turns that into an exception.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>Initializes a new instance of the <see cref="PageTreeNodeElement"/> class.</summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="T:System.ArgumentException"></exception>
        public PageTreeNodeElement(IndirectObject obj) : this()
        {
            // Same rule as the atom constructor, applied to a whole indirect object.
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Creates an element with the object.
        /// </summary>
        /// <param name="relation"><see cref="Element"/> to be assigned to the element.</param>
        /// <param name="options">Append options.</param>
        public PageTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default keeps the indirect form set by the parameterless constructor; only Direct
            // makes the node a direct object.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // The node is created in the host of the related element, so both belong to one
            // document.
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns the <see cref="Atom"/> with the <see cref="DictAtom"/> to the element.
        /// </summary>
        /// <param name="atom">Atom being tested.</param>
        /// <param name="host"><see cref="IndirectObject"/> that this element belongs to.</param>
        /// <returns></returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment must succeed first because it sets Atom, which is then checked
            // to be a dictionary.
            if (!base.Assign(atom, host))
            {
                return false;
            }
            return Atom is DictAtom;
        }

        /// <summary>
        /// Clones the <see cref="PageTreeNodeElement"/>.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Indirect is passed through so the clone keeps this node's direct or indirect form.
            return Element.Clone<PageTreeNodeElement>(this, Indirect);
        }

        /// <summary>
        /// Gets the entries that are required for this element to be valid.
        /// </summary>
        /// <param name="entries">List that will contain the required entries for this element.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Four keys are required: those read by EntryType, EntryParent, EntryKids and
            // EntryCount.
            entries.AddRange(new string[]{am.bkj(1512978064), am.bkj(1512976456), am.bkj(1512965796), am.bkj(1513006385)});
        }

        /// <summary>
        /// Gets the version of the document version from which the particular entry is supported.
        /// </summary>
        /// <param name="entry">PDF element.</param>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class takes precedence over the table below.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
            {
                return version;
            }
            // Every key this node exposes dates from PDF 1.0; unlisted keys return
            // PDFVersion.None.
            if (entry == am.bkj(1512978064)
                || entry == am.bkj(1512976456)
                || entry == am.bkj(1512965796)
                || entry == am.bkj(1513006385)
                || entry == am.bkj(1512976504)
                || entry == am.bkj(1513019904)
                || entry == am.bkj(1512991417)
                || entry == am.bkj(1513005885))
            {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Gets or sets ValidateAsRoot.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ValidateAsRoot
        {
            get
            {
                // When true, Validate treats the node as the tree root: the parent entry must be
                // absent rather than required.
                return mValidateAsRoot;
            }
            set
            {
                mValidateAsRoot = value;
            }
        }

        /// <summary>
        /// Validates the <see cref="PageTreeNodeElement"/> object.
        /// </summary>
        /// <param name="validation">Parent Validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when the node should not be validated, such as when it was
                // already visited; since nodes link to their parent and kids, this stops the walk
                // looping.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set after base.Validate and cleared in finally, so it is
                // only live while this node's own entries are checked.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string entryType = EntryType;
                // A missing type is reported as missing, and a present but different name is
                // reported as incorrect, so the two reports never both fire.
                if (entryType == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (!(entryType == am.bkj(1512991566)) && entryType != null)
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkj(1512976456));
                PageTreeNodeElement entryParent = EntryParent;
                // For the root a parent entry is reported as an unknown entry name; for any other
                // node a missing parent is reported as a missing required entry.
                if (ValidateAsRoot && entryParent != null)
                {
                    validation.ReportUnknownEntryName(am.bkj(1512976456));
                }
                else
                {
                    if (!ValidateAsRoot)
                    {
                        if (entryParent == null)
                        {
                            validation.ReportMissingRequiredEntry();
                        }
                    }
                }
                if (entryParent != null)
                {
                    // The parent is expected to be an indirect reference; a direct parent
                    // dictionary is reported but is still validated below.
                    if (entryParent.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    // Validating the parent relies on Start in the parent to stop a revisit, since
                    // the parent in turn validates this node as one of its kids.
                    entryParent.Validate(validation);
                }
                validation.Start(am.bkj(1512965796));
                ArrayElement<Element> entryKids = EntryKids;
                if (entryKids == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Each kid is validated in order; null kids, such as entries the factory could not
                // turn into a page or node, are skipped without a report.
                if (entryKids != null)
                {
                    int num = entryKids.Count;
                    try
                    {
                        // The cached kids array gets this node's context only for the loop, and
                        // finally clears it even if a kid throws.
                        mEntryKids.ValidationContext = ValidationContext;
                        int num2 = 0;
                        while (num2 < num)
                        {
                            Element element = entryKids[num2];
                            if (element != null)
                            {
                                element.Validate(validation);
                            }
                            num2++;
                        }
                    }
                    finally
                    {
                        mEntryKids.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513006385));
                // Count is only checked for presence; it is not compared with the number of kids.
                if (EntryCount == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512976504));
                ResourceElement entryResources = EntryResources;
                // Resources, MediaBox and CropBox are optional, so each is validated only when
                // present.
                entryResources?.Validate(validation);
                validation.Start(am.bkj(1513019904));
                RectangleElement entryMediaBox = EntryMediaBox;
                entryMediaBox?.Validate(validation);
                validation.Start(am.bkj(1512991417));
                RectangleElement entryCropBox = EntryCropBox;
                entryCropBox?.Validate(validation);
                validation.Start(am.bkj(1513005885));
                // Reading Rotate lets a value of the wrong type surface through the catch below;
                // no range is checked.
                int? entryRotate = EntryRotate;
            }
            catch (Exception exception)
            {
                // Any exception while reading entries is reported against this node instead of
                // aborting the whole validation.
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                // Finish runs on every path, including the early return, so each Start is paired
                // with a Finish.
                validation.Finish(this);
            }
        }
        #endregion

        #region entry getters

        #region standard entries

        /// <summary>
        /// Gets or sets the Type entry.
        /// </summary>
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
        /// <summary>
        /// Gets or sets the Parent entry.
        /// </summary>
        public PageTreeNodeElement EntryParent
        {
            get
            {
                if (mEntryParent == null)
                {
                    // The parent is read once and cached; ClearCache resets it when the dictionary
                    // changes.
                    mEntryParent = GetElement<PageTreeNodeElement>(am.bkj(1512976456), true, null);
                }
                return mEntryParent;
            }
            set
            {
                mEntryParent = SetElement<PageTreeNodeElement>(am.bkj(1512976456), true, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the Kids entry.
        /// </summary>
        public ArrayElement<Element> EntryKids
        {
            get
            {
                if (mEntryKids == null)
                {
                    // Kids are built through the page-or-node factory, so each item may be a page
                    // or another tree node.
                    mEntryKids = GetArrayElement<Element>(am.bkj(1512965796), true, false, false, ElementFactories.PageOrPageNodeFactory);
                }
                return mEntryKids;
            }
            set
            {
                // The setter keeps the array returned by SetArrayElement so the cache matches what
                // was written.
                mEntryKids = SetArrayElement<Element>(am.bkj(1512965796), true, false, false, ElementFactories.PageOrPageNodeFactory, value);
            }
        }
        /// <summary>
        /// Gets or sets the Count entry.
        /// </summary>
        public int? EntryCount
        {
            get
            {
                return GetNum(am.bkj(1513006385));
            }
            set
            {
                SetNum(am.bkj(1513006385), value);
            }
        }
        /// <summary>
        /// Gets or sets the Resources entry.
        /// </summary>
        public ResourceElement EntryResources
        {
            get
            {
                if (mEntryResources == null)
                {
                    // Each element-valued entry is cached on first read and only ClearCache or the
                    // setter replaces it.
                    mEntryResources = GetElement<ResourceElement>(am.bkj(1512976504), false, null);
                }
                return mEntryResources;
            }
            set
            {
                mEntryResources = SetElement<ResourceElement>(am.bkj(1512976504), false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the MediaBox entry.
        /// </summary>
        public RectangleElement EntryMediaBox
        {
            get
            {
                if (mEntryMediaBox == null)
                {
                    mEntryMediaBox = GetElement<RectangleElement>(am.bkj(1513019904), false, null);
                }
                return mEntryMediaBox;
            }
            set
            {
                mEntryMediaBox = SetElement<RectangleElement>(am.bkj(1513019904), false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the CropBox entry.
        /// </summary>
        public RectangleElement EntryCropBox
        {
            get
            {
                if (mEntryCropBox == null)
                {
                    mEntryCropBox = GetElement<RectangleElement>(am.bkj(1512991417), false, null);
                }
                return mEntryCropBox;
            }
            set
            {
                mEntryCropBox = SetElement<RectangleElement>(am.bkj(1512991417), false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the Rotate entry.
        /// </summary>
        public int? EntryRotate
        {
            get
            {
                return GetNum(am.bkj(1513005885));
            }
            set
            {
                SetNum(am.bkj(1513005885), value);
            }
        }
        /// <summary>
        /// Deletes the cached value for the each of the entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Every cached field must be reset here; a field left out would keep returning a stale
            // element after the dictionary changes.
            mEntryParent = null;
            mEntryKids = null;
            mEntryResources = null;
            mEntryMediaBox = null;
            mEntryCropBox = null;
        }
        #endregion

        #region protected declarations

        /// <summary>
        /// Caches the entry value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageTreeNodeElement mEntryParent;/// <summary>
                                                   /// Caches the entry value.
                                                   /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryKids;/// <summary>
                                                   /// Caches the entry value.
                                                   /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ResourceElement mEntryResources;/// <summary>
                                                  /// Caches the entry value.
                                                  /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryMediaBox;/// <summary>
                                                  /// Caches the entry value.
                                                  /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryCropBox;/// <summary>
                                                 /// Whether the node is validated as the root of the page tree.
                                                 /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mValidateAsRoot;
        #endregion
        #endregion
    }

}
