/*
 * Wraps a box style dictionary with a C number array, a W real, an S name and a D array of further
 * elements, and caches C and D after their first read. Validate checks each entry under its own
 * validation scope. C must have three items, each between 0 and 1. S must be S or D. Each non-null
 * D item goes through that item's own Validate. The cached arrays persist until ClearCache, after
 * which the properties reread the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
    public class BoxStyleElement : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryD;
        public BoxStyleElement() : base() { }
        public BoxStyleElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        public BoxStyleElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        public BoxStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Rejects any atom that is not a dictionary, which makes the atom and object constructors
        /// throw ArgumentException.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is DictAtom); }
        public override object Clone() { return Clone(this, Indirect); }

        ///<exclude/>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.Unknown) return v;
            switch (entry) {
                case "C": return PDFVersion.PDF10;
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
                validation.Start("C");
                IList<double> EntryC; { EntryC = this.EntryC;
                    // The count and each value are checked independently, so a wrong length does
                    // not stop the range checks. For example, [0.2, 1.5, 0, 0.3] reports four
                    // entries instead of three and then the value 1.5.
                    if (EntryC != null) { int n = EntryC.Count; if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);try { mEntryC.ValidationContext = ValidationContext; for (int i = 0; i < n; i++) { double e = EntryC[i];if (e < 0) validation.ReportIncorrectEntryValue(e.ToString()); if (e > 1) validation.ReportIncorrectEntryValue(e.ToString()); } } finally { mEntryC.ValidationContext = null; } }
                }
                validation.Start("W");
                double? EntryW; { EntryW = this.EntryW;
                }
                validation.Start("S");
                string EntryS; { EntryS = this.EntryS;
                    // Only S, D or an absent entry pass.
                    if (EntryS != "S" && EntryS != "D" && EntryS != null) validation.ReportIncorrectEntryValue(EntryS);
                }
                validation.Start("D");
                ArrayElement<Element> EntryD; { EntryD = this.EntryD;
                    // Null items are skipped, and the array's ValidationContext is restored to
                    // null even if an item's check throws.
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
        /// <summary>
        /// The setter passes the current cache to SetAtomicArrayElement and keeps its result, so
        /// later reads return that result rather than rereading C.
        /// </summary>
        public IList<double> EntryC { get { if (mEntryC == null) { mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers); } return mEntryC; } set { mEntryC = SetAtomicArrayElement("C", AtomicTypes.Numbers, mEntryC, value); } }
        public double? EntryW { get { return GetReal("W"); } set{ SetReal("W", value); } }
        public string EntryS { get { return GetName("S"); } set{ SetName("S", value); } }
        public ArrayElement<Element> EntryD { get { if (mEntryD == null) { mEntryD = GetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory); } return mEntryD; } set { mEntryD = SetArrayElement("D", false, false, false, ElementFactories.AutodetectFactory, value); } }
        public override void ClearCache() {
            base.ClearCache();
            mEntryC = null;
            mEntryD = null;
        }
    }
}
