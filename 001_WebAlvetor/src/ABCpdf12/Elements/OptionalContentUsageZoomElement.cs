/*
 * Wraps a dictionary with two optional real-number entries, EntryMin and EntryMax, both nullable
 * so an absent key reads as null. Neither is required, and Validate only reads each value under
 * its own Start call, leaving any exception from a read to the catch block, which passes it to
 * ReportException.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class OptionalContentUsageZoomElement : Element
    {
        public OptionalContentUsageZoomElement() { }
        public OptionalContentUsageZoomElement(Atom atom, IndirectObject host) : this()
        { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public OptionalContentUsageZoomElement(IndirectObject obj) : this()
        { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public OptionalContentUsageZoomElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()
        { return Element.Clone<OptionalContentUsageZoomElement>(this, Indirect); }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // Both keys map to PDF10, and only after the base class answered Unknown.
            if (entry == am.bkj(1513006422)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006380)) version = PDFVersion.PDF10;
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
                validation.Start(am.bkj(1513006422));
                // Reading runs the getter with ValidationContext set; the value itself is
                // discarded.
                _ = EntryMin;
                validation.Start(am.bkj(1513006380));
                _ = EntryMax;
                return;
            }
            catch (Exception e) { validation.ReportException(this, e); return; }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public double? EntryMin
        {
            get { return GetReal(am.bkj(1513006422)); }
            set { SetReal(am.bkj(1513006422), value); }
        }
        public double? EntryMax
        {
            get { return GetReal(am.bkj(1513006380)); }
            set { SetReal(am.bkj(1513006380), value); }
        }
        /// <summary>
        /// No field is cached at this level, so the override only forwards.
        /// </summary>
        public override void ClearCache()
        { base.ClearCache(); }
    }
}
