/*
 * Wraps a dictionary with two optional name entries, EntrySubtype and EntryPrintState; neither is
 * listed as required, since GetRequiredEntries is not overridden. Validate visits both keys in
 * turn: the subtype is read but its value is not tested, while the print state must be null or one
 * of two accepted names. Exceptions raised during either read are reported through ReportException
 * rather than thrown.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class OptionalContentUsagePrintElement : Element
    {
        public OptionalContentUsagePrintElement() { }
        public OptionalContentUsagePrintElement(Atom atom, IndirectObject host) : this()
        { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public OptionalContentUsagePrintElement(IndirectObject obj) : this()
        { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public OptionalContentUsagePrintElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone()
        { return Element.Clone<OptionalContentUsagePrintElement>(this, Indirect); }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // Both keys map to PDF10, and only when the base class returned Unknown.
            if (entry == am.bkj(1512964490)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006487)) version = PDFVersion.PDF10;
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
                validation.Start(am.bkj(1512964490));
                // Only the getter runs here, with ValidationContext set; if reading throws, the
                // catch below reports it for this element.
                _ = EntrySubtype;
                validation.Start(am.bkj(1513006487));
                string state = EntryPrintState;
                // Null passes as an absent optional entry; any other value must equal one of the
                // two accepted names.
                if (state != am.bkj(1513008748) && state != am.bkj(1513008741) && state != null) validation.ReportIncorrectEntryValue(state);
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
        public string EntryPrintState
        {
            get { return GetName(am.bkj(1513006487)); }
            set { SetName(am.bkj(1513006487), value); }
        }
        public override void ClearCache()
        { base.ClearCache(); }
    }
}
