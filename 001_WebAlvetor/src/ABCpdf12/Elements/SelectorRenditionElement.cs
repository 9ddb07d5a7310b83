/*
 * Represents a selector rendition whose R entry holds an array of renditions, each built through
 * ElementFactories.AutodetectFactory. The array wrapper is fetched lazily into mEntryR and dropped
 * by ClearCache. Validate checks the optional Type against Rendition and requires S to equal SR
 * and R to be present. It then validates every non-null item, lending this element's validation
 * context to the array while it does so.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
    public class SelectorRenditionElement : RenditionElement {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<RenditionElement> mEntryR;
        public SelectorRenditionElement() {
        }
        public SelectorRenditionElement(Atom atom, Objects.IndirectObject host)
            : this() {
            if (!Assign(atom, host)) throw new ArgumentException(@"Doc_Minor_AtomOrHost");
        }
        public SelectorRenditionElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(@"Doc_Minor_Obj");
        }
        public SelectorRenditionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override object Clone() {
            return Clone<SelectorRenditionElement>(this, Indirect);
        }

        /// <summary>
        /// Caches the wrapped array; Validate depends on this, since it uses mEntryR directly after
        /// reading EntryR.
        /// </summary>
        public ArrayElement<RenditionElement> EntryR { get { if (mEntryR == null) mEntryR = GetArrayElement<RenditionElement>(@"R", false, false, false, ElementFactories.AutodetectFactory); return mEntryR; } set { mEntryR = SetArrayElement<RenditionElement>(@"R", false, false, false, ElementFactories.AutodetectFactory, value); } }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Adds S and R on top of the base requirements; Type stays optional, as Validate only
            // checks its value when present.
            entries.AddRange(new string[] {@"S", @"R"});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ret = base.GetEntryVersion(entry); if (ret != 0) return ret;
            // All three entries map to PDF 1.0 when the base class returns 0.
            if (entry== @"Type") ret = PDFVersion.PDF10; else
            if (entry== @"S") ret = PDFVersion.PDF10; else
            if (entry== @"R") ret = PDFVersion.PDF10;
            return ret;
        }
        public override void Validate(Validation validation) {
            try {
                //locals
                string str;
                string str_entryS;
                ArrayElement<RenditionElement> array_entryR;
                int ii;
                //validate
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                //Type
                validation.Start(@"Type");
                str = EntryType;
                if (!(str == @"Rendition") && str != null) validation.ReportIncorrectEntryValue(str);
                //S
                validation.Start(@"S");
                str_entryS = EntryS;
                if (str_entryS == null) validation.ReportMissingRequiredEntry();
                // S must equal SR: S = MR, for example, reports an incorrect value, while a
                // missing S is reported only by the line above.
                if (!(str_entryS == @"SR") && str_entryS != null) validation.ReportIncorrectEntryValue(str_entryS);
                //R
                validation.Start(@"R");
                array_entryR = EntryR;
                if (array_entryR == null) validation.ReportMissingRequiredEntry();
                if (array_entryR != null) {
                    // Count is taken once before the loop, so the bound is fixed for the whole
                    // walk.
                    var ii_count_ = array_entryR.Count;
                    try {
                        // mEntryR is the same object EntryR just returned, because the getter
                        // stores into it; the context is cleared in finally even if an item
                        // throws.
                        mEntryR.ValidationContext = ValidationContext;
                        for (ii = 0; ii < ii_count_; ii++) {
                            RenditionElement item = array_entryR[ii];
                            // Null slots are skipped without a report, so an array like [x, null]
                            // validates only x.
                            if (item != null) item.Validate(validation);
                        }
                    } finally { mEntryR.ValidationContext = null; }
                }
            } catch (Exception exception) {
                validation.ReportException(this, exception);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public override void ClearCache() {
            base.ClearCache();
            // Dropping the array wrapper forces the next EntryR read to rebuild it from the R
            // entry.
            mEntryR = null;
        }
    }
}
