/*
 * Wraps a dictionary with two optional offset entries, EntryB and EntryE. Each is read through
 * AutodetectFactory as a MediaOffsetElement and cached until ClearCache runs. Validate checks each
 * present offset in turn under its own key, reporting into the same Validation, and raises nothing
 * when either one is missing.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    public class MediaClipSectionMhBeElement : Element
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MediaOffsetElement mEntryB = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MediaOffsetElement mEntryE = null;

        public MediaClipSectionMhBeElement() : base() { }
        public MediaClipSectionMhBeElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom, which includes any atom that is
        /// not a DictAtom.
        /// </summary>
        public MediaClipSectionMhBeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        public MediaClipSectionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        public override bool Assign(Atom atom, IndirectObject host) {
            // The dictionary check runs only after the base assignment succeeds.
            return base.Assign(atom, host) && Atom as DictAtom != null;
        }

        public override object Clone() { return Clone(this, Indirect); }

        public override PDFVersion GetEntryVersion(string entry) {
            var ans = base.GetEntryVersion(entry); if (ans != PDFVersion.None) return ans;
            // Both offset keys map to PDF10 unless the base already returned a version.
            if (entry == am.bkj(1512982751)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994373)) ans = PDFVersion.PDF10;
            return ans;
        }

        public override void Validate(Validation validation) {
            try {
                // Returning early still runs the finally block, so Finish(this) and clearing
                // ValidationContext always happen.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512982751));
                MediaOffsetElement tempB = EntryB;
                // Offsets are validated only when present; a missing one adds no report.
                if (tempB != null) tempB.Validate(validation);
                validation.Start(am.bkj(1512994373));
                MediaOffsetElement tempE = EntryE;
                if (tempE != null) tempE.Validate(validation);
            } catch (Exception x) { validation.ReportException(this, x); } finally { ValidationContext = null; validation.Finish(this); }
        }

        public MediaOffsetElement EntryB {
            // Caches the first non-null result; an absent entry is looked up again on each get.
            get { if (mEntryB == null) mEntryB = GetElement<MediaOffsetElement>(am.bkj(1512982751), false, ElementFactories.AutodetectFactory); return mEntryB; }
            // Uses the same factory as the getter, and caches whatever SetElement returns,
            // including for null.
            set { mEntryB = SetElement<MediaOffsetElement>(am.bkj(1512982751), false, ElementFactories.AutodetectFactory, value); }
        }

        public MediaOffsetElement EntryE {
            get { if (mEntryE == null) mEntryE = GetElement<MediaOffsetElement>(am.bkj(1512994373), false, ElementFactories.AutodetectFactory); return mEntryE; }
            set { mEntryE = SetElement<MediaOffsetElement>(am.bkj(1512994373), false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// Drops both cached offsets so the next get re-reads them from the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryB = null;
            mEntryE = null;
        }
    }
}
