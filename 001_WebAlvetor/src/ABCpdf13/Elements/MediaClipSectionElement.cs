/*
 * Wraps a clip dictionary whose EntryD holds a further MediaClipElement, with optional Alt, MH and
 * BE entries beside it. Validate first runs the MediaClipElement checks and then narrows S to a
 * single value. It then recurses into EntryD, so a chain of nested clips is checked in one pass
 * with every report going to the same Validation. Wrappers are cached in this class's own
 * protected fields and are dropped by ClearCache.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    /// <summary>
    /// Clip section whose EntryD is another instance of this class or the clip data, so validation
    /// recurses along that chain.
    /// </summary>
    public class MediaClipSectionElement : MediaClipElement
    {
        /// <summary>
        /// Holds whatever AutodetectFactory produced for the D entry, typed as MediaClipElement.
        /// Null means the entry is unread or absent.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MediaClipElement mEntryD;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryAlt = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryMH;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryBE;

        public MediaClipSectionElement() : base() { }
        public MediaClipSectionElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        /// <summary>
        /// The inherited Assign requires a DictAtom, so any other atom makes this constructor throw
        /// ArgumentException.
        /// </summary>
        public MediaClipSectionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        /// <summary>
        /// Default leaves Indirect unchanged, and only relation.Host is used to create the new
        /// dictionary.
        /// </summary>
        public MediaClipSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
        /// <summary>
        /// Keeps the current Indirect flag on the copy.
        /// </summary>
        public override object Clone() { return Clone(this, Indirect); }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Appends the EntryS and EntryD keys after the base list, which already holds the
            // EntryS key.
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512994389) });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            // A non-None base answer wins; the six keys handled here map to PDF10.
            var ans = base.GetEntryVersion(entry); if (ans != PDFVersion.None) return ans;
            if (entry == am.bkj(1512978064)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994389)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005711)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005750)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512992558)) ans = PDFVersion.PDF10;
            return ans;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                // Runs the base Type and S checks, including its own Start and Finish for this
                // element.
                base.Validate(validation);
                // Set after base.Validate, because the base's finally block sets ValidationContext
                // to null.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string tempStr;
                int i;
                tempStr = EntryType;
                // An absent Type passes; only a present, differing value is reported.
                if (tempStr != am.bkj(1513005701) && tempStr != null) validation.ReportIncorrectEntryValue(tempStr);
                validation.Start(am.bkj(1512988249));
                tempStr = EntryS;
                if (tempStr == null) validation.ReportMissingRequiredEntry();
                // Only the second of the two values the base allows is accepted here. The value
                // accepted by MediaClipDataElement is reported as incorrect on a section.
                if (tempStr != am.bkj(1513009184) && tempStr != null) validation.ReportIncorrectEntryValue(tempStr);
                validation.Start(am.bkj(1512994389));
                MediaClipElement tempD = EntryD;
                // Unlike the data clip, a missing EntryD is reported here as a missing required
                // entry. A present one is validated as a full section or clip data, so validation
                // descends through every nested section.
                if (tempD != null) tempD.Validate(validation);
                else validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1513005711));
                IList<string> tempAlt = EntryAlt;
                if (tempAlt != null) {
                    int count = tempAlt.Count;
                    try {
                        // The array's context is set only while each item is read, and finally
                        // resets it even when a read throws.
                        mEntryAlt.ValidationContext = ValidationContext;
                        for (i = 0; i < count; ++i) { string val = tempAlt[i]; }
                    } finally {
                        mEntryAlt.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513005750));
                Element tempMH = EntryMH;
                // MH and BE are optional: each is validated only if present, and absence is not
                // reported.
                if (tempMH != null) tempMH.Validate(validation);
                validation.Start(am.bkj(1512992558));
                Element tempBE = EntryBE;
                if (tempBE != null) tempBE.Validate(validation);
            } catch (Exception x) { validation.ReportException(this, x); } finally { ValidationContext = null; validation.Finish(this); }
        }

        public MediaClipElement EntryD {
            // Read through the factory, as a section or clip data. A missing entry is not cached and
            // is looked up again on the next get.
            get { if (mEntryD == null) mEntryD = GetElement<MediaClipElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory); return mEntryD; }
            // Writes through the same autodetecting factory the getter uses. Null is passed
            // straight through, and the cache takes SetElement's result.
            set { mEntryD = SetElement<MediaClipElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value); }
        }

        public IList<string> EntryAlt {
            get { if (mEntryAlt == null) mEntryAlt = GetAtomicArrayElement<string>(am.bkj(1513005711), false, AtomicTypes.Strings); return mEntryAlt; }
            // Passes the cached array along with the new list, and caches the array returned.
            set { mEntryAlt = SetAtomicArrayElement<string>(am.bkj(1513005711), AtomicTypes.Strings, mEntryAlt, value); }
        }

        public Element EntryMH {
            // Read as plain Element with no factory, and cached once a non-null value is found.
            get { if (mEntryMH == null) mEntryMH = GetElement<Element>(am.bkj(1513005750), false, null); return mEntryMH; }
            set { mEntryMH = SetElement<Element>(am.bkj(1513005750), false, null, value); }
        }

        public Element EntryBE {
            get { if (mEntryBE == null) mEntryBE = GetElement<Element>(am.bkj(1512992558), false, null); return mEntryBE; }
            set { mEntryBE = SetElement<Element>(am.bkj(1512992558), false, null, value); }
        }

        /// <summary>
        /// Clears the four wrappers cached by this class after the base cache, forcing fresh reads
        /// on the next get.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryD = null;
            mEntryAlt = null;
            mEntryMH = null;
            mEntryBE = null;
        }
    }
}
