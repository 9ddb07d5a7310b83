/*
 * Wraps a dictionary whose one required entry, EntrySubtype, must be a name from a fixed set of
 * four. GetRequiredEntries and GetEntryVersion both list that key, and Validate reads it through
 * the property, reporting a missing value and, separately, any value outside the set. Exceptions
 * thrown while reading are caught and passed to ReportException instead of leaving Validate.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class OptionalContentUsagePageElement : Element
    {
        public OptionalContentUsagePageElement() { }
        public OptionalContentUsagePageElement(Atom atom, IndirectObject host) : this()
        { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public OptionalContentUsagePageElement(IndirectObject obj) : this()
        { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public OptionalContentUsagePageElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()
        { return Element.Clone<OptionalContentUsagePageElement>(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the subtype key is added; it is the same key EntrySubtype reads and writes.
            entries.AddRange(new[] { am.bkj(1512964490) });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // Checked only after the base class returned Unknown; every other key stays Unknown.
            if (entry == am.bkj(1512964490)) version = PDFVersion.PDF10;
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish(this) is always paired
                // with this Start.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512964490));
                string subtype = EntrySubtype;
                // A null subtype is reported only as missing, because the value test on the next
                // line skips null, so the entry never gets two reports.
                if (subtype == null) validation.ReportMissingRequiredEntry();
                // Example: a name outside the four fails all four inequalities, is not null, and
                // is reported as incorrect with that name attached.
                if (subtype != am.bkj(1513006465) && subtype != am.bkj(1513006494) && subtype != am.bkj(1512993865) && subtype != am.bkj(1512998431) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
                return;
            }
            catch (Exception e) { validation.ReportException(this, e); return; }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntrySubtype
        {
            get { return GetName(am.bkj(1512964490)); }
            set { SetName(am.bkj(1512964490), value); }
        }
        /// <summary>
        /// No field is cached at this level, so the override only forwards to the base class.
        /// </summary>
        public override void ClearCache()
        { base.ClearCache(); }
    }
}
