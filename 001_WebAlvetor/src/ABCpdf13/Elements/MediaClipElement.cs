/*
 * Base wrapper for clip dictionaries: Assign accepts only dictionary atoms, and the Type, S and N
 * entries are exposed as properties. MediaClipDataElement and MediaClipSectionElement derive from
 * it. They call its GetRequiredEntries, GetEntryVersion and Validate before adding their own
 * entries, so the checks made here run for them too.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    public class MediaClipElement : Element
    {
        public MediaClipElement() : base() { }
        public MediaClipElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public MediaClipElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public MediaClipElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        public override bool Assign(Atom atom, IndirectObject host) {
            // Rejects any atom that is not a DictAtom, even after the base assignment has
            // succeeded, so every subclass wrapper is backed by a dictionary.
            return base.Assign(atom, host) && Atom as DictAtom != null;
        }

        public override object Clone() { return Clone(this, Indirect); }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Only the EntryS key is required at this level.
            entries.AddRange(new string[] { am.bkj(1512988249) });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            // Base answers take priority; the Type, S and N keys map to PDF10, and anything else
            // stays None.
            var ans = base.GetEntryVersion(entry); if (ans != PDFVersion.None) return ans;
            if (entry == am.bkj(1512978064)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512993842)) ans = PDFVersion.PDF10;
            return ans;
        }

        public override void Validate(Validation validation) {
            try {
                // An early return still reaches the finally block, which calls Finish(this) and
                // clears ValidationContext.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string tempStr;
                tempStr = EntryType;
                // An absent Type is accepted; only a present value that differs is reported.
                if (tempStr != am.bkj(1513005701) && tempStr != null) validation.ReportIncorrectEntryValue(tempStr);
                validation.Start(am.bkj(1512988249));
                tempStr = EntryS;
                if (tempStr == null) validation.ReportMissingRequiredEntry();
                // Accepts either of the two S values that the subclasses each narrow to one. Any
                // other present value is reported as incorrect.
                if (tempStr != am.bkj(1513009194) && tempStr != am.bkj(1513009184) && tempStr != null) validation.ReportIncorrectEntryValue(tempStr);
                validation.Start(am.bkj(1512993842));
                // N is read with no value check.
                tempStr = EntryN;
            } catch (Exception x) { validation.ReportException(this, x); } finally { ValidationContext = null; validation.Finish(this); }
        }

        public string EntryType {
            // Type and S are read as names through GetName, while N is read as a string through
            // GetString.
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        public string EntryS {
            get { return GetName(am.bkj(1512988249)); }
            set { SetName(am.bkj(1512988249), value); }
        }

        public string EntryN {
            get { return GetString(am.bkj(1512993842)); }
            set { SetString(am.bkj(1512993842), value); }
        }

        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
