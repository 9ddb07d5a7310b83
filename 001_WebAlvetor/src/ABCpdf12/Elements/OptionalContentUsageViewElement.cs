/*
 * Wraps a dictionary with one required name entry, EntryViewState, limited to two accepted names.
 * The key is both returned by GetRequiredEntries and enforced in Validate, which reports an absent
 * value and a value outside the two names as separate problems. Construction, cloning and version
 * lookup follow the same steps as the sibling element classes.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class OptionalContentUsageViewElement : Element
    {
        public OptionalContentUsageViewElement() { }
        public OptionalContentUsageViewElement(Atom atom, IndirectObject host) : this()
        { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public OptionalContentUsageViewElement(IndirectObject obj) : this()
        { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public OptionalContentUsageViewElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()
        { return Element.Clone<OptionalContentUsageViewElement>(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Added after the base class's keys so both sets are returned together.
            entries.AddRange(new[] { am.bkj(1513006406) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // Reached only when the base class returned Unknown.
            if (entry == am.bkj(1513006406)) version = PDFVersion.PDF10;
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is called even when Start
                // declines this element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1513006406));
                string state = EntryViewState;
                // Example: with no entry, state is null and only the missing report fires; with an
                // unlisted name, only the incorrect-value report on the next line fires, carrying
                // that name.
                if (state == null) validation.ReportMissingRequiredEntry();
                if (state != am.bkj(1513008748) && state != am.bkj(1513008741) && state != null) validation.ReportIncorrectEntryValue(state);
                return;
            }
            catch (Exception e) { validation.ReportException(this, e); return; }
            finally
            {
                // Cleared in finally so the context does not outlive this call, whatever path it
                // took.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryViewState
        {
            get { return GetName(am.bkj(1513006406)); }
            set { SetName(am.bkj(1513006406), value); }
        }
        public override void ClearCache()
        { base.ClearCache(); }
    }
}
