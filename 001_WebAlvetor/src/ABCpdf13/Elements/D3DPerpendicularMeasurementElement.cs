/*
 * Wraps one PDF dictionary as a perpendicular 3D measurement element, exposing each entry as a
 * typed property keyed by a string from am.bkj. Array-valued entries and the nested
 * ProjectionAnnotationElement are fetched lazily and cached in protected fields until ClearCache
 * discards them, while string, real and integer entries are read from the host on every access.
 * GetRequiredEntries and GetEntryVersion extend the base class's answers, and Validate walks every
 * entry through the same properties, reporting missing, wrongly typed or out-of-range values into
 * a Validation object that it opens with Start and always closes with Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

    /// <summary>
    /// Holds five kinds of entry (numeric arrays, strings, reals, one integer and one nested
    /// element), with the entries shared by other measurement kinds handled in
    /// D3DMeasurementElement.
    /// </summary>
    public class D3DPerpendicularMeasurementElement : D3DMeasurementElement {


        // Entries.
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryAP = null;
        /// <summary>
        /// Each array field caches the wrapper its property getter obtains; a null field means
        /// either not fetched yet or absent in the host, so while an entry is absent every getter
        /// call repeats the lookup.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1 = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA2 = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryD1 = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTY = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC = null;
        /// <summary>
        /// Unlike the array caches, this holds a full element wrapper obtained through GetElement
        /// with its second argument set to true, and Validate checks that it has a Ref.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS = null;


        /// <summary>
        /// Constructor.
        /// </summary>
        ///
        public D3DPerpendicularMeasurementElement()
            : base() { }


        /// <summary>
        /// Create from an atom and an indirect object that hosts that atom.
        /// </summary>
        ///
        public D3DPerpendicularMeasurementElement(Atom atom, IndirectObject host)
            : this() {
            // Assign returning false means the atom could not be bound to this element type, so
            // construction fails with an ArgumentException rather than producing an unbound
            // wrapper.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }


        /// <summary>
        /// Create from an indirect object.
        /// </summary>
        ///
        public D3DPerpendicularMeasurementElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }


        /// <summary>
        /// Create from an existing element.
        /// </summary>
        ///
        public D3DPerpendicularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            // With CreationOptions.Default neither branch runs, so Indirect keeps whatever the
            // base constructor set; only the host of relation is used by Create, not relation
            // itself.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }


        public override object Clone() {
            // The current Indirect flag is passed on so the copy is stored the same way, directly
            // or as an indirect object, as the source.
            return Element.Clone<D3DPerpendicularMeasurementElement>(this, Indirect);
        }


        /// <summary>
        /// Base entries come first, then nine keys for this type are appended; duplicates are not
        /// filtered, so a key also listed by the base would appear twice.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                am.bkj(1512964490), am.bkj(1512976453), am.bkj(1512998862), am.bkj(1512998876), am.bkj(1512998855), am.bkj(1512993837), am.bkj(1512998843), am.bkj(1512991402), am.bkj(1512994349)
            });
        }


        /// <summary>
        /// The PDF version where a certain entry was introduced.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            // A non-default answer from the base class wins, so the checks below only decide
            // versions for keys the base does not know.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) return version;
            // Every key matched in this chain and in the switch maps to
            // PDFVersion.PDF17Extension3; order only matters for speed, since no key can match two
            // different results.
            if (entry == am.bkj(1512978064)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512964490)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512976453)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512993837)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998862)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998832)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998855)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998876)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998793)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998843)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998790)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512998815)) return PDFVersion.PDF17Extension3;
            switch (entry) {
                case "C": return PDFVersion.PDF17Extension3;
                case "P": return PDFVersion.PDF17Extension3;
                case "S": return PDFVersion.PDF17Extension3;
                case "U": return PDFVersion.PDF17Extension3;
                case "V": return PDFVersion.PDF17Extension3;
            }
            // Reached only when nothing matched, so this returns the base's default(PDFVersion),
            // meaning no version is known for the entry.
            return version;
        }


        /// <summary>
        /// Validate this element.
        /// </summary>
        public override void Validate(Validation validation) {

            // The early return below still passes through finally, so Finish is called even when
            // Start(this) returns false.
            try {

                // Check up.
                if (!validation.Start(this)) return;

                // Inherited.
                base.Validate(validation);

                // Inform elements.
                ValidationContext = validation;

                // Each validation.Start names the entry that the following Report calls refer to,
                // so a report must come after the Start for its own entry.
                validation.Start(am.bkj(1512978064));
                string entryType = EntryType;
                // A null type is accepted as absent; only a present value that differs from the
                // expected one is reported.
                if (entryType != am.bkj(1512998765) && entryType != null)
                    validation.ReportIncorrectEntryValue(entryType);
                validation.Start(am.bkj(1512964490));
                string entrySubtype = EntrySubtype;
                // A missing subtype gets only the missing-entry report, because the
                // incorrect-value test also requires a non-null value.
                if (entrySubtype == null) validation.ReportMissingRequiredEntry();
                if (entrySubtype != am.bkj(1512998272) && entrySubtype != null)
                    validation.ReportIncorrectEntryValue(entrySubtype);
                validation.Start(am.bkj(1512976453));
                IList<double> entryAP = EntryAP;
                if (entryAP == null) validation.ReportMissingRequiredEntry();
                // A non-null property result implies mEntryAP is set, since the getter stores what
                // it returns, so the field can carry the validation context safely here.
                if (entryAP != null) {
                    int len = entryAP.Count;
                    try {
                        mEntryAP.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; n++) {
                            var obj = entryAP[n];
                        }
                    } finally {
                        // Clearing the context in finally keeps a later, unrelated read of this
                        // array from reporting into a validation that has finished.
                        mEntryAP.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998862));
                IList<double> entryA1 = EntryA1;
                if (entryA1 == null) validation.ReportMissingRequiredEntry();
                if (entryA1 != null) {
                    int len = entryA1.Count;
                    try {
                        mEntryA1.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; n++) {
                            var obj = entryA1[n];
                        }
                    } finally {
                        mEntryA1.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998832));
                // N1 is read for optional presence only; no value it can hold is reported.
                string entryN1 = EntryN1;
                validation.Start(am.bkj(1512998876));
                IList<double> entryA2 = EntryA2;
                if (entryA2 == null) validation.ReportMissingRequiredEntry();
                if (entryA2 != null) {
                    int len = entryA2.Count;
                    try {
                        mEntryA2.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; n++) {
                            var obj = entryA2[n];
                        }
                    } finally {
                        mEntryA2.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998793));
                string entryN2 = EntryN2;
                validation.Start(am.bkj(1512998855));
                IList<double> entryD1 = EntryD1;
                if (entryD1 == null) validation.ReportMissingRequiredEntry();
                if (entryD1 != null) {
                    int len = entryD1.Count;
                    try {
                        mEntryD1.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; n++) {
                            var obj = entryD1[n];
                        }
                    } finally {
                        mEntryD1.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512993837));
                IList<double> entryTP = EntryTP;
                if (entryTP == null) validation.ReportMissingRequiredEntry();
                if (entryTP != null) {
                    int len = entryTP.Count;
                    try {
                        mEntryTP.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; n++) {
                            var obj = entryTP[n];
                        }
                    } finally {
                        mEntryTP.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998843));
                IList<double> entryTY = EntryTY;
                if (entryTY == null) validation.ReportMissingRequiredEntry();
                if (entryTY != null) {
                    int len = entryTY.Count;
                    try {
                        mEntryTY.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; n++) {
                            var obj = entryTY[n];
                        }
                    } finally {
                        mEntryTY.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512998790));
                // TS, like N1 and N2, is optional and has no range check.
                double? entryTS = EntryTS;
                validation.Start(am.bkj(1512994742));
                var entryColor = EntryC;
                // An absent colour array is allowed; a present one must have three components,
                // each between 0 and 1 inclusive.
                if (entryColor != null) {
                    int len = entryColor.Count;
                    // The length is reported but the loop still checks every component actually
                    // present, so [0.2, 0.3] gives one count report (expected 3, found 2) and no
                    // value reports.
                    if (len != 3) validation.ReportIncorrectNumberOfEntries(3, len);
                    try {
                        mEntryC.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; n++) {
                            double v = entryColor[n];
                            // For [0.5, 1.2, 0] only 1.2 fails, giving a single incorrect-value
                            // report carrying "1.2"; a component can trip only one of the two
                            // bounds.
                            if (v < 0) validation.ReportIncorrectEntryValue(v.ToString());
                            if (v > 1) validation.ReportIncorrectEntryValue(v.ToString());
                        }
                    } finally {
                        mEntryC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512991402));
                double? entryV = EntryV;
                // V and U are required scalars, so a null from either getter is reported as
                // missing.
                if (entryV == null) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1512994349));
                string entryU = EntryU;
                if (entryU == null) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1512964928));
                // P and UT are read but optional, with no value checks.
                int? entryP = EntryP;
                validation.Start(am.bkj(1512998815));
                string entryUT = EntryUT;
                validation.Start(am.bkj(1512988249));
                ProjectionAnnotationElement entryS = EntryS;
                if (entryS != null) {
                    // The nested element is expected to be an indirect object; a null Ref is
                    // reported, and the element is still validated recursively into the same
                    // Validation.
                    if (entryS.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entryS.Validate(validation);
                }

            }
            catch (Exception e) {
                // Any exception thrown while reading entries is recorded against this element
                // instead of escaping, so one malformed entry does not stop validation of the
                // whole document.
                validation.ReportException(this, e);
            }
            finally {
                // Resetting the context and finishing here keeps the Start and Finish calls for
                // this element paired on every path, including the early return and exceptions.
                ValidationContext = null;
                validation.Finish(this);
            }


        }


        public IList<double> EntryAP {
            // The first non-null wrapper is cached, so later reads reuse it until the setter or
            // ClearCache replaces it.
            get { return mEntryAP ?? (mEntryAP = GetAtomicArrayElement<double>(am.bkj(1512976453), false, AtomicTypes.Numbers)); }
            // The old cached wrapper is handed to SetAtomicArrayElement, and whatever it returns
            // becomes the new cache, keeping the field in step with what was written.
            set { mEntryAP = SetAtomicArrayElement<double>(am.bkj(1512976453), AtomicTypes.Numbers, mEntryAP, value); }
        }
        public IList<double> EntryA1 {
            get { return mEntryA1 ?? (mEntryA1 = GetAtomicArrayElement<double>(am.bkj(1512998862), false, AtomicTypes.Numbers)); }
            set { mEntryA1 = SetAtomicArrayElement<double>(am.bkj(1512998862), AtomicTypes.Numbers, mEntryA1, value); }
        }
        public string EntryN1 {
            // Scalar entries have no cache field, so each read goes back to the host through
            // GetString, GetReal or GetNum.
            get { return GetString(am.bkj(1512998832)); }
            set { SetString(am.bkj(1512998832), value); }
        }
        public IList<double> EntryA2 {
            get { return mEntryA2 ?? (mEntryA2 = GetAtomicArrayElement<double>(am.bkj(1512998876), false, AtomicTypes.Numbers)); }
            set { mEntryA2 = SetAtomicArrayElement<double>(am.bkj(1512998876), AtomicTypes.Numbers, mEntryA2, value); }
        }
        public string EntryN2 {
            get { return GetString(am.bkj(1512998793)); }
            set { SetString(am.bkj(1512998793), value); }
        }
        public IList<double> EntryD1 {
            get { return mEntryD1 ?? (mEntryD1 = GetAtomicArrayElement<double>(am.bkj(1512998855), false, AtomicTypes.Numbers)); }
            set { mEntryD1 = SetAtomicArrayElement<double>(am.bkj(1512998855), AtomicTypes.Numbers, mEntryD1, value); }
        }
        public IList<double> EntryTP {
            get { return mEntryTP ?? (mEntryTP = GetAtomicArrayElement<double>(am.bkj(1512993837), false, AtomicTypes.Numbers)); }
            set { mEntryTP = SetAtomicArrayElement<double>(am.bkj(1512993837), AtomicTypes.Numbers, mEntryTP, value); }
        }
        public IList<double> EntryTY {
            get { return mEntryTY ?? (mEntryTY = GetAtomicArrayElement<double>(am.bkj(1512998843), false, AtomicTypes.Numbers)); }
            set { mEntryTY = SetAtomicArrayElement<double>(am.bkj(1512998843), AtomicTypes.Numbers, mEntryTY, value); }
        }
        public double? EntryTS {
            get { return GetReal(am.bkj(1512998790)); }
            set { SetReal(am.bkj(1512998790), value); }
        }
        public IList<double> EntryC {
            // Validate expects this array to hold exactly three numbers in the range 0 to 1,
            // though the setter itself does not enforce that.
            get { return mEntryC ?? (mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers)); }
            set { mEntryC = SetAtomicArrayElement<double>(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value); }
        }
        public double? EntryV {
            get { return GetReal(am.bkj(1512991402)); }
            set { SetReal(am.bkj(1512991402), value); }
        }
        public string EntryU {
            get { return GetString(am.bkj(1512994349)); }
            set { SetString(am.bkj(1512994349), value); }
        }
        public int? EntryP {
            get { return GetNum(am.bkj(1512964928)); }
            set { SetNum(am.bkj(1512964928), value); }
        }
        public string EntryUT {
            get { return GetString(am.bkj(1512998815)); }
            set { SetString(am.bkj(1512998815), value); }
        }
        public ProjectionAnnotationElement EntryS {
            // The same true flag is passed to GetElement and SetElement, so reads and writes
            // handle this entry the same way.
            get { return mEntryS ?? (mEntryS = GetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null)); }
            set { mEntryS = SetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null, value); }
        }
        /// <summary>
        /// Dropping every cached wrapper makes the next getter fetch each array and the nested
        /// element again through the host, so a maintainer adding a cached entry must also null it
        /// here.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryAP = null;
            mEntryA1 = null;
            mEntryA2 = null;
            mEntryD1 = null;
            mEntryTP = null;
            mEntryTY = null;
            mEntryC = null;
            mEntryS = null;
        }
    }
}
