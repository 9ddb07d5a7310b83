/*
 * Wraps a dictionary that links to its first and last OutlineItemElement and carries a type name
 * and an integer count. Unlike the optional content element classes, a new instance defaults to
 * Indirect, and the two child links are cached in fields that ClearCache drops. Validate checks
 * the type against one accepted name, requires each present child to have a Ref, then validates
 * each child with the same Validation object before reading the count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class OutlineElement : Element
    {
        /// <summary>
        /// Cached wrappers for the two child links; null until the matching property is read or
        /// set, and null again after ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryFirst;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineItemElement mEntryLast;
        public OutlineElement()
        {
            // Every other constructor chains here first, so the Atom and IndirectObject
            // constructors keep this default before Assign runs.
            Indirect = true;
        }
        public OutlineElement(Atom atom, IndirectObject host) : this()
        { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public OutlineElement(IndirectObject obj) : this()
        { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public OutlineElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            // Runs after the parameterless constructor, so Direct is the only option that turns
            // the Indirect default off.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()
        { return Element.Clone<OutlineElement>(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Three keys are required here; the type key is not among them, though GetEntryVersion
            // knows it.
            entries.AddRange(new[] { am.bkj(1513006861), am.bkj(1513006394), am.bkj(1513006385) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // All four keys map to PDF10, and only when the base class returned Unknown.
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006861)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006394)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006385)) version = PDFVersion.PDF10;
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
                // Null passes, so the type entry may be omitted; any present value must equal the
                // single accepted name.
                if (type != am.bkj(1512990871) && type != null) validation.ReportIncorrectEntryValue(type);
                validation.Start(am.bkj(1513006861));
                OutlineItemElement first = EntryFirst;
                if (first != null)
                {
                    // A child without a Ref is reported as not indirect but is still validated on
                    // the next line.
                    if (first.Ref == null) { if (ValidationContext != null) ValidationContext.ReportNotIndirectObject(); }
                    // The child runs its own Start and Finish against the same Validation object,
                    // so its findings go to the same validation as this element's.
                    first.Validate(validation);
                }
                validation.Start(am.bkj(1513006394));
                OutlineItemElement last = EntryLast;
                if (last != null)
                {
                    if (last.Ref == null) { if (ValidationContext != null) ValidationContext.ReportNotIndirectObject(); }
                    last.Validate(validation);
                }
                validation.Start(am.bkj(1513006385));
                // The count is only read; its sign and size are not checked here.
                _ = EntryCount;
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
        public OutlineItemElement EntryFirst
        {
            // Fetched once with true and null and cached; a null result is fetched again on the
            // next read, because the cache stays null.
            get { if (mEntryFirst == null) mEntryFirst = GetElement<OutlineItemElement>(am.bkj(1513006861), true, null); return mEntryFirst; }
            // The setter caches whatever SetElement returns, keeping the field in step with the
            // stored link.
            set { mEntryFirst = SetElement<OutlineItemElement>(am.bkj(1513006861), true, null, value); }
        }
        public OutlineItemElement EntryLast
        {
            get { if (mEntryLast == null) mEntryLast = GetElement<OutlineItemElement>(am.bkj(1513006394), true, null); return mEntryLast; }
            set { mEntryLast = SetElement<OutlineItemElement>(am.bkj(1513006394), true, null, value); }
        }
        public int? EntryCount
        {
            get { return GetNum(am.bkj(1513006385)); }
            set { SetNum(am.bkj(1513006385), value); }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // Both links are dropped so the next reads fetch them again from the dictionary.
            mEntryFirst = null;
            mEntryLast = null;
        }
    }
}
