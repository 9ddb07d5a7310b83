/*
 * Wraps a clip dictionary as a MediaClipElement subtype that adds typed properties for the D, CT,
 * P, Alt, PL, MH and BE entries. Each property reads or writes its entry through the base Get/Set
 * helpers, using a key returned by am.bkj. All properties except EntryCT cache their wrapper in a
 * protected field. A cached field is replaced only by a setter or a later non-null read, and is
 * dropped by ClearCache. Validate checks the entries in a fixed order, calling validation.Start
 * with each key first. Nested elements receive the same Validation object, so all reports collect
 * in one run.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    /// <summary>
    /// Validation and required keys are built on top of MediaClipElement: each override calls the
    /// base version first and then adds the entries handled here.
    /// </summary>
    public class MediaClipDataElement : MediaClipElement
    {
        /// <summary>
        /// Typed as plain Element because EntryD may hold either a FileSpecificationElement or a
        /// FormXObjectElement. Null means the entry has not been read yet, or could not be
        /// resolved.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MediaPermissionsElement mEntryP = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryAlt = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MediaPlayersElement mEntryPL = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryMH;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryBE;

        public MediaClipDataElement() : base() { }
        /// <summary>
        /// Throws ArgumentException whenever Assign returns false, instead of leaving an unassigned
        /// wrapper behind.
        /// </summary>
        public MediaClipDataElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
        /// <summary>
        /// Assign(atom, host) is inherited from MediaClipElement, so an atom that is not a DictAtom
        /// makes this constructor throw.
        /// </summary>
        public MediaClipDataElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
        /// <summary>
        /// With CreationOptions.Default, Indirect keeps the value set by the parameterless
        /// constructor. Only relation.Host is taken from relation, and the new dictionary is
        /// created in that host.
        /// </summary>
        public MediaClipDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
        /// <summary>
        /// Passes the current Indirect flag so the copy is direct or indirect just like this
        /// element.
        /// </summary>
        public override object Clone() { return Clone(this, Indirect); }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Appends the EntryS and EntryD keys after the base list. The base has already
            // appended the EntryS key as well.
            entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512994389) });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            // A non-None answer from the base wins. Every key handled by this class maps to PDF10,
            // and any other key returns the base's None.
            var ans = base.GetEntryVersion(entry); if (ans != PDFVersion.None) return ans;
            if (entry == am.bkj(1512978064)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005711)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512988249)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512964928)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005728)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994389)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005753)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005750)) ans = PDFVersion.PDF10;
            else if (entry == am.bkj(1512992558)) ans = PDFVersion.PDF10;
            return ans;
        }

        public override void Validate(Validation validation) {
            // Any exception thrown during the checks is passed to ReportException against this
            // element and is not propagated.
            try {
                // An early return still runs the finally block, so Finish(this) is called and
                // ValidationContext is cleared on every path.
                if (!validation.Start(this)) return;
                // The base checks accept either of two S values; the S check below narrows this to
                // the one value allowed for this class.
                base.Validate(validation);
                // Set only after base.Validate, because the base clears ValidationContext in its
                // own finally block.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string tempStr;
                int i;
                tempStr = EntryType;
                // An absent Type entry is accepted; only a present value that differs from the
                // expected one is reported.
                if (tempStr != am.bkj(1513005701) && tempStr != null) validation.ReportIncorrectEntryValue(tempStr);
                validation.Start(am.bkj(1512988249));
                tempStr = EntryS;
                // A missing S is reported as missing, and a present wrong value as incorrect. Both
                // reports can never fire for the same value.
                if (tempStr == null) validation.ReportMissingRequiredEntry();
                if (tempStr != am.bkj(1513009194) && tempStr != null) validation.ReportIncorrectEntryValue(tempStr);
                validation.Start(am.bkj(1512994389));
                Element tempD = EntryD;
                // A missing D is reported. Otherwise the wrapper chosen by EntryD validates itself
                // into the same Validation.
                if (tempD == null) validation.ReportMissingRequiredEntry();
                if (tempD != null) tempD.Validate(validation);
                validation.Start(am.bkj(1513005728));
                // CT is read without any value check, so only an exception thrown while reading it
                // can produce a report.
                tempStr = EntryCT;
                validation.Start(am.bkj(1512964928));
                MediaPermissionsElement tempP = EntryP;
                if (tempP != null) tempP.Validate(validation);
                validation.Start(am.bkj(1513005711));
                IList<string> tempAlt = EntryAlt;
                if (tempAlt != null) {
                    int count = tempAlt.Count;
                    try {
                        // The array's context is set only while its items are read. It is reset in
                        // finally even if a read throws, so it never keeps this run's Validation.
                        mEntryAlt.ValidationContext = ValidationContext;
                        for (i = 0; i < count; ++i) { string val = tempAlt[i]; }
                    } finally {
                        mEntryAlt.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513005753));
                MediaPlayersElement tempPL = EntryPL;
                // P, PL, MH and BE are optional: each one is validated only if present, and
                // absence is never reported.
                if (tempPL != null) tempPL.Validate(validation);
                validation.Start(am.bkj(1513005750));
                Element tempMH = EntryMH;
                if (tempMH != null) tempMH.Validate(validation);
                validation.Start(am.bkj(1512992558));
                Element tempBE = EntryBE;
                if (tempBE != null) tempBE.Validate(validation);
            } catch (Exception x) { validation.ReportException(this, x); } finally { ValidationContext = null; validation.Finish(this); }
        }

        public Element EntryD {
            // The getter resolves the raw atom through Host. A dictionary lacking the key
            // am.bkj(1512997131) is wrapped as FileSpecificationElement through its factory. Any
            // other resolved value, a non-dictionary or a dictionary with that key, is wrapped as
            // FormXObjectElement. If resolution yields null, nothing is cached and the lookup
            // repeats on the next get.
            get { if (mEntryD == null) { var Atom = DictAtom[am.bkj(1512994389)]; var Res = Host.Resolve(Atom); if (Res != null) { var Dict = Res as DictAtom; if (Dict != null && Dict[am.bkj(1512997131)] == null) mEntryD = GetElement<FileSpecificationElement>(am.bkj(1512994389), true, ElementFactories.FileSpecificationFactory); else mEntryD = GetElement<FormXObjectElement>(am.bkj(1512994389), true, null); } } return mEntryD; }
            // The setter picks a branch by runtime type, testing FileSpecificationElement first.
            // Any other non-null value goes through AutodetectFactory, and null is passed with the
            // flag false. The cache always takes whatever SetElement returns.
            set { { if (value is FileSpecificationElement) mEntryD = SetElement<FileSpecificationElement>(am.bkj(1512994389), true, ElementFactories.FileSpecificationFactory, value as FileSpecificationElement); else if (value is FormXObjectElement) mEntryD = SetElement<FormXObjectElement>(am.bkj(1512994389), true, null, value as FormXObjectElement); else if (value != null) mEntryD = SetElement<Element>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, value); else mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, null); } }
        }

        public string EntryCT {
            // Not cached: every get reads the string from the dictionary again.
            get { return GetString(am.bkj(1513005728)); }
            set { SetString(am.bkj(1513005728), value); }
        }

        public MediaPermissionsElement EntryP {
            // Caches the first non-null result; an absent entry is looked up again on each get.
            get { if (mEntryP == null) mEntryP = GetElement<MediaPermissionsElement>(am.bkj(1512964928), false, null); return mEntryP; }
            set { mEntryP = SetElement<MediaPermissionsElement>(am.bkj(1512964928), false, null, value); }
        }

        public IList<string> EntryAlt {
            get { if (mEntryAlt == null) mEntryAlt = GetAtomicArrayElement<string>(am.bkj(1513005711), false, AtomicTypes.Strings); return mEntryAlt; }
            // Passes the current cached array along with the new list, and caches the array that
            // SetAtomicArrayElement returns.
            set { mEntryAlt = SetAtomicArrayElement<string>(am.bkj(1513005711), AtomicTypes.Strings, mEntryAlt, value); }
        }

        public MediaPlayersElement EntryPL {
            get { if (mEntryPL == null) mEntryPL = GetElement<MediaPlayersElement>(am.bkj(1513005753), false, null); return mEntryPL; }
            set { mEntryPL = SetElement<MediaPlayersElement>(am.bkj(1513005753), false, null, value); }
        }

        public Element EntryMH {
            // MH and BE are read as plain Element without a factory, so no type-specific wrapper
            // is chosen for them.
            get { if (mEntryMH == null) mEntryMH = GetElement<Element>(am.bkj(1513005750), false, null); return mEntryMH; }
            set { mEntryMH = SetElement<Element>(am.bkj(1513005750), false, null, value); }
        }

        public Element EntryBE {
            get { if (mEntryBE == null) mEntryBE = GetElement<Element>(am.bkj(1512992558), false, null); return mEntryBE; }
            set { mEntryBE = SetElement<Element>(am.bkj(1512992558), false, null, value); }
        }

        /// <summary>
        /// Resets all six cached wrappers after the base cache, so the next get re-reads each entry
        /// from the dictionary. EntryCT needs no reset because it is never cached.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryD = null;
            mEntryP = null;
            mEntryAlt = null;
            mEntryPL = null;
            mEntryMH = null;
            mEntryBE = null;
        }
    }
}
