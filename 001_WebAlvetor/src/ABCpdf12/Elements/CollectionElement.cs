/*
 * Wraps a dictionary atom whose entries are a type name, a string EntryD, a view name and seven
 * sub-elements (schema, sort, navigator, a resources name tree, colors, folders and split), each
 * exposed as a typed property. Sub-element properties load lazily through GetElement and are
 * cached in the m-fields until a setter replaces them or ClearCache drops them. The string and
 * name entries are read fresh on every access. Validate checks EntryType and EntryView against
 * their allowed names and reports Navigator or Folders when they are not indirect. It then calls
 * each present sub-element's own Validate with the same Validation instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class CollectionElement : Element
    {
        public CollectionElement()
            : base()
        {
        }

        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom, for example when it is not a
        /// DictAtom.
        /// </summary>
        public CollectionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        public CollectionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// CreationOptions.Default keeps the default Indirect setting, while the other two options
        /// override it before Create builds the dictionary in relation's host.
        /// </summary>
        public CollectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Accepts only dictionary atoms, and that test runs only after base.Assign succeeds.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Element.Clone<CollectionElement>(this, Indirect);
        }
        /// <summary>
        /// Caches for the sub-element properties. A null field makes the getter look the entry up
        /// again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CollectionSchemaElement mEntrySchema;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CollectionSortElement mEntrySort;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NavigatorElement mEntryNavigator;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<StreamElement> mEntryResources;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CollectionColorsElement mEntryColors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FolderElement mEntryFolders;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CollectionSplitElement mEntrySplit;

        /// <summary>
        /// Adds no entries to those required by the base class; Navigator and Folders are optional.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Versions known to the base class take precedence over this class's own mapping.
            PDFVersion rc = base.GetEntryVersion(entry);
            if (rc != PDFVersion.Unknown)
            {
                return rc;
            }
            // The keys for EntryType, EntrySchema, EntryD, EntrySort and EntryView map to PDF10.
            // Those for EntryNavigator, EntryResources, EntryColors, EntryFolders and EntrySplit
            // map to PDF17Extension3, and any other key returns Unknown.
            if (entry == am.bkj(1512978064))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991848))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512994389))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991878))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991901))
            {
                rc = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991908))
            {
                rc = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1512976504))
            {
                rc = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1512991845))
            {
                rc = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1512991924))
            {
                rc = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1512991862))
            {
                rc = PDFVersion.PDF17Extension3;
            }

            return rc;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // Finish(this) in the finally block runs even on this early return.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string _EntryType = EntryType;
                // An absent EntryType passes, and a present one must equal the single expected
                // name.
                if (_EntryType != null && _EntryType != am.bkj(1512990923))
                {
                    validation.ReportIncorrectEntryValue(_EntryType);
                }

                validation.Start(am.bkj(1512991848));
                CollectionSchemaElement _EntrySchema = EntrySchema;
                if (_EntrySchema != null)
                {
                    // Sub-elements are validated recursively by passing the same Validation
                    // object, after Start has been called with their key.
                    _EntrySchema.Validate(validation);
                }

                validation.Start(am.bkj(1512994389));
                string _EntryD = EntryD;

                validation.Start(am.bkj(1512991878));
                CollectionSortElement _EntrySort = EntrySort;
                if (_EntrySort != null)
                {
                    _EntrySort.Validate(validation);
                }

                validation.Start(am.bkj(1512991901));
                string _EntryView = EntryView;
                // EntryView may be absent or equal one of four allowed names. Any other value is
                // reported once.
                if (_EntryView != null
                    && _EntryView != am.bkj(1512994389)
                    && _EntryView != am.bkj(1512991442)
                    && _EntryView != am.bkj(1512991810)
                    && _EntryView != am.bkj(1512994742))
                {
                    validation.ReportIncorrectEntryValue(_EntryView);
                }

                validation.Start(am.bkj(1512991908));
                NavigatorElement _EntryNavigator = EntryNavigator;
                if (_EntryNavigator != null)
                {
                    // Navigator must be stored as an indirect object, so a null Ref is reported.
                    // Its contents are still validated afterwards.
                    if (_EntryNavigator.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    _EntryNavigator.Validate(validation);
                }

                validation.Start(am.bkj(1512976504));
                NameTreeNodeElement<StreamElement> _EntryResources = EntryResources;
                if (_EntryResources != null)
                {
                    _EntryResources.Validate(validation);
                }

                validation.Start(am.bkj(1512991845));
                CollectionColorsElement _EntryColors = EntryColors;
                if (_EntryColors != null)
                {
                    _EntryColors.Validate(validation);
                }

                validation.Start(am.bkj(1512991924));
                FolderElement _EntryFolders = EntryFolders;
                if (_EntryFolders != null)
                {
                    // The same indirect-object rule as for Navigator applies to Folders, which are
                    // also validated even when that report fires.
                    if (_EntryFolders.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    _EntryFolders.Validate(validation);
                }

                validation.Start(am.bkj(1512991862));
                CollectionSplitElement _EntrySplit = EntrySplit;
                if (_EntrySplit != null)
                {
                    _EntrySplit.Validate(validation);
                }

                return;
            }
            catch (Exception t)
            {
                // Exceptions are reported against this element and swallowed, so the checks after
                // the failing entry are skipped but the caller carries on.
                validation.ReportException(this, t);
            }
            finally
            {
                // Clears the context and closes this element's validation on success, on early
                // return and on exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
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
        public CollectionSchemaElement EntrySchema
        {
            get
            {
                // Lazy load and cache. A missing entry leaves the field null, so each later access
                // retries the lookup.
                if (mEntrySchema == null)
                {
                    mEntrySchema = GetElement<CollectionSchemaElement>(am.bkj(1512991848), false);
                }
                return mEntrySchema;
            }
            set
            {
                // Caches what SetElement returns, replacing any earlier cached element.
                mEntrySchema = SetElement(am.bkj(1512991848), false, null, value);
            }
        }
        public string EntryD
        {
            get
            {
                return GetString(am.bkj(1512994389));
            }
            set
            {
                SetString(am.bkj(1512994389), value);
            }
        }
        public CollectionSortElement EntrySort
        {
            get
            {
                if (mEntrySort == null)
                {
                    mEntrySort = GetElement<CollectionSortElement>(am.bkj(1512991878), false);
                }
                return mEntrySort;
            }
            set
            {
                mEntrySort = SetElement(am.bkj(1512991878), false, null, value);
            }
        }
        public string EntryView
        {
            get
            {
                return GetName(am.bkj(1512991901));
            }
            set
            {
                SetName(am.bkj(1512991901), value);
            }
        }
        public NavigatorElement EntryNavigator
        {
            get
            {
                if (mEntryNavigator == null)
                {
                    // Passes true as the second argument, as the EntryResources and EntryFolders
                    // getters and setters also do, while the other sub-element properties pass
                    // false.
                    mEntryNavigator = GetElement<NavigatorElement>(am.bkj(1512991908), true);
                }
                return mEntryNavigator;
            }
            set
            {
                mEntryNavigator = SetElement(am.bkj(1512991908), true, null, value);
            }
        }
        public NameTreeNodeElement<StreamElement> EntryResources
        {
            get
            {
                if (mEntryResources == null)
                {
                    // ElementFactory is set to null only right after a successful first load. An
                    // element installed through the setter is cached as SetElement returns it,
                    // without this step.
                    mEntryResources = GetElement<NameTreeNodeElement<StreamElement>>(am.bkj(1512976504), true);
                    if (mEntryResources != null)
                    {
                        mEntryResources.ElementFactory = null;
                    }
                }
                return mEntryResources;
            }
            set
            {
                mEntryResources = SetElement(am.bkj(1512976504), true, null, value);
            }
        }
        public CollectionColorsElement EntryColors
        {
            get
            {
                if (mEntryColors == null)
                {
                    mEntryColors = GetElement<CollectionColorsElement>(am.bkj(1512991845), false);
                }
                return mEntryColors;
            }
            set
            {
                mEntryColors = SetElement(am.bkj(1512991845), false, null, value);
            }
        }
        public FolderElement EntryFolders
        {
            get
            {
                if (mEntryFolders == null)
                {
                    mEntryFolders = GetElement<FolderElement>(am.bkj(1512991924), true);
                }
                return mEntryFolders;
            }
            set
            {
                mEntryFolders = SetElement(am.bkj(1512991924), true, null, value);
            }
        }
        public CollectionSplitElement EntrySplit
        {
            get
            {
                if (mEntrySplit == null)
                {
                    mEntrySplit = GetElement<CollectionSplitElement>(am.bkj(1512991862), false);
                }
                return mEntrySplit;
            }
            set
            {
                mEntrySplit = SetElement(am.bkj(1512991862), false, null, value);
            }
        }

        /// <summary>
        /// Clears all seven cached sub-elements so they are read again on next access. EntryType,
        /// EntryD and EntryView are never cached.
        /// </summary>
        public override void ClearCache()
        {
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
