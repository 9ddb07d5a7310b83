/*
 * Wraps a dictionary with a required name entry, EntryType, and a required array of strings,
 * EntryName. The array is wrapped in an AtomicArrayElement cached in mEntryName, filled lazily by
 * the getter, replaced by the setter and dropped by ClearCache. Validate checks the type against
 * three accepted names, then reads every item of the array while the array's ValidationContext is
 * set to this element's. Both keys are also returned by GetRequiredEntries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class OptionalContentUsageUserElement : Element
    {
        /// <summary>
        /// Cached wrapper for the array entry; null until EntryName is first read or set, and null
        /// again after ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryName;
        public OptionalContentUsageUserElement() { }
        public OptionalContentUsageUserElement(Atom atom, IndirectObject host) : this()
        { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public OptionalContentUsageUserElement(IndirectObject obj) : this()
        { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public OptionalContentUsageUserElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()
        { return Element.Clone<OptionalContentUsageUserElement>(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Both the type key and the array key are added, in that order, after the base class's
            // keys.
            entries.AddRange(new[] { am.bkj(1512978064), am.bkj(1512998614) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512998614)) version = PDFVersion.PDF10;
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string type = EntryType;
                // Null is reported once, as missing; the value test on the next line excludes
                // null, so it adds no second report.
                if (type == null) validation.ReportMissingRequiredEntry();
                // A present type must equal one of three accepted names, otherwise it is reported
                // with its value.
                if (type != am.bkj(1513006436) && type != am.bkj(1513006450) && type != am.bkj(1513006408) && type != null) validation.ReportIncorrectEntryValue(type);
                validation.Start(am.bkj(1512998614));
                IList<string> name = EntryName;
                // EntryName's getter stores its result in mEntryName and returns that field, so
                // when name is not null mEntryName is the same object and is safe to use below.
                if (name == null) validation.ReportMissingRequiredEntry();
                if (name != null)
                {
                    int count = name.Count;
                    // Items are read and discarded; the inner finally clears the array's context
                    // before any exception from an item reaches the outer catch.
                    try { mEntryName.ValidationContext = ValidationContext; for (int i = 0; i < count; i++) { _ = name[i]; } } finally { mEntryName.ValidationContext = null; }
                }
                return;
            }
            catch (Exception e) { validation.ReportException(this, e); return; }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }
        public IList<string> EntryName
        {
            get
            {
                // Fetched once with true and AtomicTypes.Strings and kept; if the fetch returns
                // null, the next read tries again because the cache stays null.
                if (mEntryName == null) mEntryName = GetAtomicArrayElement<string>(am.bkj(1512998614), true, AtomicTypes.Strings);
                return mEntryName;
            }
            // The old cached wrapper is handed to SetAtomicArrayElement and whatever it returns
            // becomes the cache, keeping the field in step with the stored entry.
            set { mEntryName = SetAtomicArrayElement<string>(am.bkj(1512998614), AtomicTypes.Strings, mEntryName, value); }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cache makes the next EntryName read fetch the array from the dictionary
            // again.
            mEntryName = null;
        }
    }
}
