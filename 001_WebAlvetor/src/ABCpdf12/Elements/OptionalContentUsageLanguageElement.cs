/*
 * Wraps a dictionary with a required string entry, EntryLang, and an optional name entry,
 * EntryPreferred. The required key is registered through GetRequiredEntries and checked again in
 * Validate, which reports a missing string and rejects any preferred value other than null or one
 * of two accepted names. Construction and cloning follow the same steps as the sibling element
 * classes: bind an existing DictAtom or create a new dictionary in a related element's host.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class OptionalContentUsageLanguageElement : Element
    {
        public OptionalContentUsageLanguageElement() { }
        public OptionalContentUsageLanguageElement(Atom atom, IndirectObject host) : this()
        { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public OptionalContentUsageLanguageElement(IndirectObject obj) : this()
        { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public OptionalContentUsageLanguageElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()
        { return Element.Clone<OptionalContentUsageLanguageElement>(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Appends to the list the base class filled, so required keys from both levels come
            // back together.
            base.GetRequiredEntries(entries);
            entries.AddRange(new[] { am.bkj(1512994795) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // Both entries map to PDF10, but only after the base class answered Unknown.
            if (entry == am.bkj(1512994795)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006513)) version = PDFVersion.PDF10;
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // The report calls below name no entry, so each one follows the Start call for the
                // entry it checks.
                validation.Start(am.bkj(1512994795));
                string lang = EntryLang;
                // A null result is reported as missing, and checking carries on with the next
                // entry rather than stopping.
                if (lang == null) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1513006513));
                string state = EntryPreferred;
                // Null is allowed here because this entry is optional; only a present value
                // outside the two accepted names is reported.
                if (state != am.bkj(1513008748) && state != am.bkj(1513008741) && state != null) validation.ReportIncorrectEntryValue(state);
                return;
            }
            catch (Exception e) { validation.ReportException(this, e); return; }
            finally
            {
                // Cleared in finally so the context is dropped whether the checks returned early,
                // finished or threw.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryLang
        {
            get { return GetString(am.bkj(1512994795)); }
            set { SetString(am.bkj(1512994795), value); }
        }
        public string EntryPreferred
        {
            get { return GetName(am.bkj(1513006513)); }
            set { SetName(am.bkj(1513006513), value); }
        }
        public override void ClearCache()
        { base.ClearCache(); }
    }
}
