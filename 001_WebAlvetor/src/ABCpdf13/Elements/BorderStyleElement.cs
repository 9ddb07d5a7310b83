/*
 * Binds a dictionary atom describing a border as a typed element with Type, W, S and D entries,
 * and reads the D array lazily into a cached field. Validate walks the entries in order, opening
 * each with validation.Start, reporting names outside the allowed sets and recursing into every
 * non-null item of D. An exception raised during the checks is reported against this element, and
 * the finally block clears ValidationContext and calls Finish in every case. ClearCache drops the
 * cached D array so the next read rebuilds it from the dictionary.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
    public class BorderStyleElement : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryD;
        public BorderStyleElement() : base() { }
        public BorderStyleElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public BorderStyleElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        public BorderStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Binding succeeds only when the base accepts the atom and it is a dictionary, so the atom
        /// and object constructors throw for anything else.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
        public override object Clone() { return Clone(this, Indirect); }

        ///<exclude/>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown) return v;
            switch (entry) {
                case "Type": return PDFVersion.PDF10;
                case "W": return PDFVersion.PDF10;
                case "S": return PDFVersion.PDF10;
                case "D": return PDFVersion.PDF10;
                default: return v;
            }
        }
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string EntryType; { EntryType = this.EntryType;
                    // Type may be absent, but when present it must be the name Border.
                    if (EntryType != "Border" && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
                }
                validation.Start("W");
                double? EntryW; { EntryW = this.EntryW;
                }
                validation.Start("S");
                string EntryS; { EntryS = this.EntryS;
                    if (EntryS != "S" && EntryS != "D" && EntryS != "B" && EntryS != "I" && EntryS != "U" && EntryS != null) validation.ReportIncorrectEntryValue(EntryS);
                }
                validation.Start("D");
                ArrayElement<Element> EntryD; { EntryD = this.EntryD;
                    // The array's own ValidationContext is set for the item loop and reset in
                    // finally even if an item throws; null items are skipped.
                    if (EntryD != null) { int n = EntryD.Count; try { mEntryD.ValidationContext = ValidationContext; for (int i = 0; i < n; i++) { Element e = EntryD[i];if (e != null) e.Validate(validation); } } finally { mEntryD.ValidationContext = null; } }
                }
            }
            catch (Exception e) {
                validation.ReportException(this, e);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType { get { return GetName("Type"); } set{ SetName("Type", value); } }
        public double? EntryW { get { return GetReal("W"); } set{ SetReal("W", value); } }
        public string EntryS { get { return GetName("S"); } set{ SetName("S", value); } }
        /// <summary>
        /// The getter reads D only once and keeps the result until ClearCache; the setter stores
        /// whatever SetArrayElement returns as the new cache.
        /// </summary>
        public ArrayElement<Element> EntryD { get { if (mEntryD == null) { mEntryD = GetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory); } return mEntryD; } set { mEntryD = SetArrayElement("D", false, false, false, ElementFactories.AutodetectFactory, value); } }
        public override void ClearCache() {
            base.ClearCache();
            mEntryD = null;
        }
    }
}
