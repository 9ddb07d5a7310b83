/*
 * Represents a dictionary that maps the keys CropBox, BleedBox, TrimBox and ArtBox to box style
 * dictionaries. Each value is read lazily as a BoxStyleElement and cached in its own field.
 * Validate checks the keys one after another, starting a validation scope per key and handing each
 * present box to BoxStyleElement.Validate. An exception from these steps is caught and reported
 * against this element, after which ValidationContext is cleared and Finish is called. ClearCache
 * resets all four cached fields together, so the next read of each property fetches it again.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
    public class BoxColorInformationElement : Element {
        /// <summary>
        /// Each cache field stays null until its property is first read or set, and ClearCache
        /// returns it to null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryCropBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryBleedBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryTrimBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BoxStyleElement mEntryArtBox;
        public BoxColorInformationElement() : base() { }
        public BoxColorInformationElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public BoxColorInformationElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// The new dictionary is created in relation.Host; relation itself serves only to supply
        /// that host.
        /// </summary>
        public BoxColorInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
        public override object Clone() { return Clone(this, Indirect); }

        ///<exclude/>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion v = base.GetEntryVersion(entry);
            // Base versions take precedence; the four box keys default to PDF 1.0 and other keys
            // stay Unknown.
            if (v != PDFVersion.Unknown) return v;
            switch (entry) {
                case "CropBox": return PDFVersion.PDF10;
                case "BleedBox": return PDFVersion.PDF10;
                case "TrimBox": return PDFVersion.PDF10;
                case "ArtBox": return PDFVersion.PDF10;
                default: return v;
            }
        }
        public override void Validate(Validation validation) {
            try {
                // When Start returns false the method returns at once, but the finally block below
                // still clears ValidationContext and calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("CropBox");
                // A missing box yields null and is skipped, so a dictionary with none of the four
                // keys produces no reports from this level.
                BoxStyleElement EntryCropBox; { EntryCropBox = this.EntryCropBox;
                    if (EntryCropBox != null) EntryCropBox.Validate(validation);
                }
                validation.Start("BleedBox");
                BoxStyleElement EntryBleedBox; { EntryBleedBox = this.EntryBleedBox;
                    if (EntryBleedBox != null) EntryBleedBox.Validate(validation);
                }
                validation.Start("TrimBox");
                BoxStyleElement EntryTrimBox; { EntryTrimBox = this.EntryTrimBox;
                    if (EntryTrimBox != null) EntryTrimBox.Validate(validation);
                }
                validation.Start("ArtBox");
                BoxStyleElement EntryArtBox; { EntryArtBox = this.EntryArtBox;
                    if (EntryArtBox != null) EntryArtBox.Validate(validation);
                }
            }
            catch (Exception  e) {
                // Reporting here ends the checks for this dictionary; any box after the step that
                // threw is not validated in this pass.
                validation.ReportException(this, e);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        ///<exclude/>
        public BoxStyleElement EntryCropBox { get { if (mEntryCropBox == null) { mEntryCropBox = GetElement<BoxStyleElement>("CropBox", false, null); } return mEntryCropBox; } set { mEntryCropBox = SetElement("CropBox", false, null, value); } }
        ///<exclude/>
        public BoxStyleElement EntryBleedBox { get { if (mEntryBleedBox == null) { mEntryBleedBox = GetElement<BoxStyleElement>("BleedBox", false, null); } return mEntryBleedBox; } set { mEntryBleedBox = SetElement("BleedBox", false, null, value); } }
        ///<exclude/>
        public BoxStyleElement EntryTrimBox { get { if (mEntryTrimBox == null) { mEntryTrimBox = GetElement<BoxStyleElement>("TrimBox", false, null); } return mEntryTrimBox; } set { mEntryTrimBox = SetElement("TrimBox", false, null, value); } }
        ///<exclude/>
        public BoxStyleElement EntryArtBox { get { if (mEntryArtBox == null) { mEntryArtBox = GetElement<BoxStyleElement>("ArtBox", false, null); } return mEntryArtBox; } set { mEntryArtBox = SetElement("ArtBox", false, null, value); } }
        public override void ClearCache() {
            // The base cache is cleared first, then all four box fields, so every property rereads
            // its dictionary entry on next access.
            base.ClearCache();
            mEntryCropBox = null;
            mEntryBleedBox = null;
            mEntryTrimBox = null;
            mEntryArtBox = null;
        }
    }
}
