/*
 * Wraps a dictionary atom carrying a single string entry, EntryBU, which is read and written
 * straight from the dictionary with nothing cached. Assign accepts only a DictAtom, so the
 * constructor taking an atom and host throws ArgumentException for anything else.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    public class MediaClipDataMhBeElement : Element
    {
        public MediaClipDataMhBeElement() : base() { }
        public MediaClipDataMhBeElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        public MediaClipDataMhBeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public MediaClipDataMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        public override bool Assign(Atom atom, IndirectObject host) {
            // Both conditions must hold. Because of short-circuiting, the dictionary test runs
            // only after the base assignment succeeds.
            return base.Assign(atom, host) && Atom as DictAtom != null;
        }

        public override object Clone() { return Clone(this, Indirect); }

        public override PDFVersion GetEntryVersion(string entry) {
            var ans = base.GetEntryVersion(entry); if (ans != PDFVersion.None) return ans;
            if (entry == am.bkj(1513005717)) ans = PDFVersion.PDF10;
            return ans;
        }

        public override void Validate(Validation validation) {
            try {
                // Returning here still runs the finally block, so Finish(this) is always paired
                // with Start.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1513005717));
                string tempStr;
                // EntryBU is only read, with no value check, so only an exception thrown while
                // reading it reaches ReportException.
                tempStr = EntryBU;
            } catch (Exception x) { validation.ReportException(this, x); } finally { ValidationContext = null; validation.Finish(this); }
        }

        public string EntryBU {
            get { return GetString(am.bkj(1513005717)); }
            set { SetString(am.bkj(1513005717), value); }
        }

        /// <summary>
        /// This class caches nothing, so only the base cache is cleared.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
