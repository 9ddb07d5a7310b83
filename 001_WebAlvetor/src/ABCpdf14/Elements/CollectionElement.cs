using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Struct class describing a PDF collection.
    /// </summary>
    public class CollectionElement : Element
    {
        /// <summary>
        /// Child element wrappers are cached per entry and released together in ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionSchemaElement mEntrySchema;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionSortElement mEntrySort;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NavigatorElement mEntryNavigator;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<StreamElement> mEntryResources;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionColorsElement mEntryColors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FolderElement mEntryFolders;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionSplitElement mEntrySplit;

        /// <summary>
        /// Creates a new CollectionElement.
        /// </summary>
        public CollectionElement()
            : base()
        {
        }

        /// <summary>
        /// Creates a CollectionElement from an existing 'atom'.
        /// </summary>
        /// <param name="atom">Source atom.</param>
        /// <param name="host">Host indirect object.</param>
        public CollectionElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Creates a CollectionElement from an existing IndirectObject.
        /// </summary>
        /// <param name="obj">Existing object.</param>
        public CollectionElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new CollectionElement and initializes it with a 'relation'.
        /// </summary>
        /// <param name="relation">An element located in the same document or XRef stream.</param>
        /// <param name="options">Indirect or direct object.</param>
        public CollectionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host)
                && (this.Atom is DictAtom);
        }

        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Navigator and Folders are optional, so nothing is added to what the base class
            // requires.
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // Base class versions win; this list is only used for entries the base reports as
            // Unknown.
            if (ver != PDFVersion.None) return ver;
            if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512991848)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512994389)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512991878)) return PDFVersion.PDF10;
            if (entry == am.bkj(1512991901)) return PDFVersion.PDF10;
            // Navigator, Resources, Colors, Folders and Split need the extension level, while
            // Type, Schema, D, Sort and View need only the base version.
            if (entry == am.bkj(1512991908)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512976504)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512991845)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512991924)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512991862)) return PDFVersion.PDF17Extension3;
            return ver;
        }
        

        /// <summary>
        /// Checks this element satisfies PDF specifications.
        /// </summary>
        /// <param name="validation">The context used for validating.</param>
        /// <remarks>This method is intended for diagnostic purposes. Most users will just use Doc.Validate.</remarks>
        /// <seealso cref="Doc.Validate()"/>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                var type = EntryType;
                // A missing Type passes; a present one must equal the single allowed name.
                if (type != am.bkj(1512990923) && type != null)
                {
                    validation.ReportIncorrectEntryValue(type);
                }
                validation.Start(am.bkj(1512991848));
                var schema = EntrySchema;
                if (schema != null)
                {
                    schema.Validate(validation);
                }
                validation.Start(am.bkj(1512994389));
                // D is read only so that a failure to read it is caught and reported; its value is
                // not checked.
                var d = EntryD;
                validation.Start(am.bkj(1512991878));
                var sort = EntrySort;
                if (sort != null)
                {
                    sort.Validate(validation);
                }
                validation.Start(am.bkj(1512991901));
                var view = EntryView;
                // View must be null or one of the four listed names; the first of them is compared
                // using the same key as the D entry.
                if (view != am.bkj(1512994389)
                && view != am.bkj(1512991442)
                && view != am.bkj(1512991810)
                && view != am.bkj(1512994742)
                && view != null)
                {
                    validation.ReportIncorrectEntryValue(view);
                }
                validation.Start(am.bkj(1512991908));
                var navigator = EntryNavigator;
                if (navigator != null)
                {
                    // Navigator must be stored as an indirect object; a direct dictionary has no
                    // Ref and is reported before its contents are validated.
                    if (navigator.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    navigator.Validate(validation);
                }
                validation.Start(am.bkj(1512976504));
                var resources = EntryResources;
                if (resources != null)
                {
                    resources.Validate(validation);
                }
                validation.Start(am.bkj(1512991845));
                var colors = EntryColors;
                if (colors != null)
                {
                    colors.Validate(validation);
                }
                validation.Start(am.bkj(1512991924));
                var folders = EntryFolders;
                if (folders != null)
                {
                    // Folders must also be indirect, checked the same way as Navigator.
                    if (folders.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    folders.Validate(validation);
                }
                validation.Start(am.bkj(1512991862));
                var split = EntrySplit;
                if (split != null)
                {
                    split.Validate(validation);
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets the 'Type' entry (Optional).
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }
        /// <summary>
        /// Gets or sets the 'Schema' entry (Optional).
        /// </summary>
        public CollectionSchemaElement EntrySchema
        {
            get
            {
                if (mEntrySchema == null) mEntrySchema = GetElement<CollectionSchemaElement>(am.bkj(1512991848), false);
                return mEntrySchema;
            }
            set
            {
                // Schema, Sort, Colors and Split pass false here, while Navigator, Resources and
                // Folders pass true.
                mEntrySchema = SetElement<CollectionSchemaElement>(am.bkj(1512991848), false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'D' entry (Optional).
        /// </summary>
        public string EntryD
        {
            get { return GetString(am.bkj(1512994389)); }
            set { SetString(am.bkj(1512994389), value); }
        }
        /// <summary>
        /// Gets or sets the 'Sort' entry (Optional).
        /// </summary>
        public CollectionSortElement EntrySort
        {
            get
            {
                if (mEntrySort == null) mEntrySort = GetElement<CollectionSortElement>(am.bkj(1512991878), false);
                return mEntrySort;
            }
            set
            {
                mEntrySort = SetElement<CollectionSortElement>(am.bkj(1512991878), false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'View' entry (Optional).
        /// </summary>
        public string EntryView
        {
            get { return GetName(am.bkj(1512991901)); }
            set { SetName(am.bkj(1512991901), value); }
        }
        /// <summary>
        /// Gets or sets the 'Navigator' entry (Optional unless View == Navigator).
        /// </summary>
        public NavigatorElement EntryNavigator
        {
            get
            {
                if (mEntryNavigator == null) mEntryNavigator = GetElement<NavigatorElement>(am.bkj(1512991908), true);
                return mEntryNavigator;
            }
            set
            {
                mEntryNavigator = SetElement<NavigatorElement>(am.bkj(1512991908), true, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'Resources' entry (Optional).
        /// </summary>
        public NameTreeNodeElement<StreamElement> EntryResources
        {
            get
            {
                if (mEntryResources == null)
                {
                    mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>(am.bkj(1512976504), true);
                    if (mEntryResources != null)
                    {
                        // The Resources name tree clears its element factory as soon as it is
                        // first fetched, before it is cached.
                        mEntryResources.ElementFactory = null;
                    }
                }
                return mEntryResources;
            }
            set
            {
                mEntryResources = SetElement<NameTreeNodeElement<StreamElement>>(am.bkj(1512976504), true, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'Colors' entry (Optional).
        /// </summary>
        public CollectionColorsElement EntryColors
        {
            get
            {
                if (mEntryColors == null) mEntryColors = GetElement<CollectionColorsElement>(am.bkj(1512991845), false);
                return mEntryColors;
            }
            set
            {
                mEntryColors = SetElement<CollectionColorsElement>(am.bkj(1512991845), false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'Folders' entry (Optional).
        /// </summary>
        public FolderElement EntryFolders
        {
            get
            {
                if (mEntryFolders == null) mEntryFolders = GetElement<FolderElement>(am.bkj(1512991924), true);
                return mEntryFolders;
            }
            set
            {
                mEntryFolders = SetElement<FolderElement>(am.bkj(1512991924), true, null, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'Split' entry (Optional).
        /// </summary>
        public CollectionSplitElement EntrySplit
        {
            get
            {
                if (mEntrySplit == null) mEntrySplit = GetElement<CollectionSplitElement>(am.bkj(1512991862), false);
                return mEntrySplit;
            }
            set
            {
                mEntrySplit = SetElement<CollectionSplitElement>(am.bkj(1512991862), false, null, value);
            }
        }

        /// <summary>
        /// Clear the cached values of all descendant elements.
        /// If you update an element via the API, any other variables you have containing
        /// elements that are descendants of the updated element are likely to be stale.
        /// </summary>
        public override void ClearCache()
        {
            // All seven child wrappers are dropped so that the next read rebuilds them from the
            // current dictionary.
            base.ClearCache();
            mEntrySchema = null;
            mEntrySort = null;
            mEntryNavigator = null;
            mEntryResources = null;
            mEntryColors = null;
            mEntryFolders = null;
            mEntrySplit = null;
        }
    }
}
