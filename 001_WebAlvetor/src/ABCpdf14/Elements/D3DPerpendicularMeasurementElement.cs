/*
 * Exposes a PDF dictionary as typed properties and checks it against a fixed set of rules. Each
 * property reads or writes one dictionary key through helpers inherited from the base element.
 * Array-valued entries and the single nested element are wrapped once, cached in protected fields,
 * and reused until ClearCache drops them. Validate walks the keys in a fixed order, reporting
 * missing, wrongly valued or wrongly sized entries to the supplied Validation. GetRequiredEntries
 * and GetEntryVersion give the required keys and the PDF version for the same keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    public class D3DPerpendicularMeasurementElement : D3DMeasurementElement {

        /// <summary>
        /// Cached wrapper for the EntryAP array, filled by the EntryAP getter or setter; null means
        /// not yet fetched. The other array fields follow the same pattern and ClearCache resets
        /// all of them.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryAP;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA2;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryD1;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTY;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        /// <summary>
        /// Cached nested element for EntryS, filled the same lazy way as the array fields.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS;

        /// <summary>
        /// Does no work itself; every other constructor chains here before binding or creating the
        /// underlying object.
        /// </summary>
        public D3DPerpendicularMeasurementElement() {
        }

        public D3DPerpendicularMeasurementElement(Atoms.Atom atom, IndirectObject host)
            : this() {
            // Assign returns false when the atom and host cannot back this element type, and
            // construction then fails with an ArgumentException.
            if (!Assign(atom, host)) {
                throw new System.ArgumentException(am._("InvalidObjectType"));
            }
        }

        public D3DPerpendicularMeasurementElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException(am._("InvalidObjectType"));
            }
        }

        /// <summary>
        /// CreationOptions.Default touches neither branch, so Indirect keeps whatever value the
        /// base class gives it; only the explicit options force it one way.
        /// </summary>
        public D3DPerpendicularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            // The new object is created in the same host as relation; relation itself is not
            // otherwise linked here.
            Create(relation.Host);
        }

        public override object Clone() {
            // Passes the current Indirect flag, so a clone of an indirect element is cloned as
            // indirect and a direct one as direct.
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            // The base class's required keys are added first, and this class appends nine more
            // after them.
            base.GetRequiredEntries(entries);
            // These nine keys match the ones Validate reports through ReportMissingRequiredEntry.
            // The keys behind EntryN1, EntryN2, EntryTS, EntryC, EntryP, EntryUT and EntryS are
            // optional and are not listed.
            entries.AddRange(new string[] { RS.DK1_23B13E641741A9812CC7AD703836DB02, RS.DK1_A7A167457B5C587D2BE3474FA941E208, RS.RD1_2952EE0E5CF73ADDC1FBC531492E4362, RS.DK2_C2B093F6DC510139366488366CFE58DD, RS.DK1_1068DBC9F012590E0B9DF4B03EDE5D20, "TP", "TY", RS.RD1_7B850EFC980A2DCC2D3BA41968D57CD3, RS.RD1_528BACB3C3F2E8948B6F5D6C1621FCE4 });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ret = base.GetEntryVersion(entry);
            // A version known to the base class takes priority. Only entries the base does not
            // recognise fall through to this class's list. Any name in neither list stays
            // PDFVersion.None.
            if (ret != PDFVersion.None) {
                return ret;
            }
            // All seventeen keys here map to PDFVersion.PDF17Extension3. Examples are "TS" and
            // "UT", which are optional entries. Every key that a property in this class touches is
            // listed, together with the key checked first in Validate.
            switch (entry) {
                case RS.RD1_28B362FF7AD97E4AF401E30641A3B08D:
                case RS.DK1_23B13E641741A9812CC7AD703836DB02:
                case RS.DK1_A7A167457B5C587D2BE3474FA941E208:
                case RS.RD1_2952EE0E5CF73ADDC1FBC531492E4362:
                case RS.RD1_D4703C24E0F022F9ABE36FC93B3A7201:
                case RS.DK2_C2B093F6DC510139366488366CFE58DD:
                case RS.RD1_87D16F8886AC28CAD0DC976267BFD644:
                case RS.DK1_1068DBC9F012590E0B9DF4B03EDE5D20:
                case "TP":
                case "TY":
                case "TS":
                case RS.DK1_3D6380436FE3DBD20E782D15B8F13201:
                case RS.RD1_7B850EFC980A2DCC2D3BA41968D57CD3:
                case RS.RD1_528BACB3C3F2E8948B6F5D6C1621FCE4:
                case RS.RD1_2A116D736A7B846C38DBFE18A363F06B:
                case "UT":
                case RS.DK2_AF3020B43DA06FDB39623FA51C838F89:
                    ret = PDFVersion.PDF17Extension3;
                    break;
            }
            return ret;
        }

        public override void Validate(Validation validation) {
            // The early return below still runs the finally block, so ValidationContext is cleared
            // and validation.Finish(this) is called even when Start declines this element.
            try {
                // start
                if (!validation.Start(this)) {
                    return;
                }

                // validate
                base.Validate(validation);
                // Stays set while the entries are checked so the array wrappers and the EntryS
                // check can report through it; it is reset in the finally block.
                ValidationContext = validation;

                // start entry
                validation.Start(RS.RD1_28B362FF7AD97E4AF401E30641A3B08D);
                // Type
                var EntryType_all = EntryType;
                // An absent value is accepted, and only a present value that differs from the
                // expected constant is reported.
                if (!(EntryType_all == RS.DK1_2E1D2BD23488FC657BEB7B4888E0DD89 || EntryType_all == null)) {
                    validation.ReportIncorrectEntryValue(EntryType_all);
                }

                // start entry
                validation.Start(RS.DK1_23B13E641741A9812CC7AD703836DB02);
                // Subtype
                var EntrySubtype_all = EntrySubtype;
                // A missing value is reported once here. The value check below excludes null, so
                // an absent entry does not also count as an incorrect value.
                if (EntrySubtype_all == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (!(EntrySubtype_all == RS.DK2_2BC1AE37FFAE2989CBA91A50C037DA36 || EntrySubtype_all == null)) {
                    validation.ReportIncorrectEntryValue(EntrySubtype_all);
                }

                // start array
                validation.Start(RS.DK1_A7A167457B5C587D2BE3474FA941E208);
                // Reading EntryAP fills mEntryAP, so when AP_all is non-null it is the same object
                // as the field given the context below.
                var AP_all = EntryAP;
                if (AP_all == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (AP_all != null) {
                    var AP_count_all = AP_all.Count;
                    try {
                        // The array gets the validation context only while its items are read, and
                        // the finally block removes it even if indexing throws.
                        mEntryAP.ValidationContext = ValidationContext;
                        for (int i1 = 0 ; i1 < AP_count_all ; i1++) {
                            var AP_item_all = AP_all[i1];
                        }
                    } finally {
                        mEntryAP.ValidationContext = null;
                    }
                }

                // start array
                validation.Start(RS.RD1_2952EE0E5CF73ADDC1FBC531492E4362);
                var A1_all = EntryA1;
                if (A1_all == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (A1_all != null) {
                    var A1_count_all = A1_all.Count;
                    try {
                        mEntryA1.ValidationContext = ValidationContext;
                        for (int i2 = 0 ; i2 < A1_count_all ; i2++) {
                            var A1_item_all = A1_all[i2];
                        }
                    } finally {
                        mEntryA1.ValidationContext = null;
                    }
                }

                // start string
                validation.Start(RS.RD1_D4703C24E0F022F9ABE36FC93B3A7201);
                // N1
                var N1_all = EntryN1;

                // start array
                validation.Start(RS.DK2_C2B093F6DC510139366488366CFE58DD);
                // A2 follows the same required-array pattern as AP and A1.
                var A2_all = EntryA2;
                if (A2_all == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (A2_all != null) {
                    var A2_count_all = A2_all.Count;
                    try {
                        mEntryA2.ValidationContext = ValidationContext;
                        for (int i3 = 0 ; i3 < A2_count_all ; i3++) {
                            var A2_item_all = A2_all[i3];
                        }
                    } finally {
                        mEntryA2.ValidationContext = null;
                    }
                }

                // start string
                validation.Start(RS.RD1_87D16F8886AC28CAD0DC976267BFD644);
                // N2
                var N2_all = EntryN2;

                // start array
                validation.Start(RS.DK1_1068DBC9F012590E0B9DF4B03EDE5D20);
                // D1 is required and is checked like the other number arrays.
                var D1_all = EntryD1;
                if (D1_all == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (D1_all != null) {
                    var D1_count_all = D1_all.Count;
                    try {
                        mEntryD1.ValidationContext = ValidationContext;
                        for (int i4 = 0 ; i4 < D1_count_all ; i4++) {
                            var D1_item_all = D1_all[i4];
                        }
                    } finally {
                        mEntryD1.ValidationContext = null;
                    }
                }

                // start array
                validation.Start("TP");
                // TP and TY are required arrays under literal key names and use the same pattern
                // as AP.
                var TP_all = EntryTP;
                if (TP_all == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (TP_all != null) {
                    var TP_count_all = TP_all.Count;
                    try {
                        mEntryTP.ValidationContext = ValidationContext;
                        for (int i5 = 0 ; i5 < TP_count_all ; i5++) {
                            var TP_item_all = TP_all[i5];
                        }
                    } finally {
                        mEntryTP.ValidationContext = null;
                    }
                }

                // start array
                validation.Start("TY");
                var TY_all = EntryTY;
                if (TY_all == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (TY_all != null) {
                    var TY_count_all = TY_all.Count;
                    try {
                        mEntryTY.ValidationContext = ValidationContext;
                        for (int i6 = 0 ; i6 < TY_count_all ; i6++) {
                            var TY_item_all = TY_all[i6];
                        }
                    } finally {
                        mEntryTY.ValidationContext = null;
                    }
                }

                // Number
                validation.Start("TS");
                // TS is optional and is read without any range check.
                var TS_all = EntryTS;

                // start array
                validation.Start(RS.DK1_3D6380436FE3DBD20E782D15B8F13201);
                // C is optional, but when present it must hold exactly three numbers, each from 0
                // to 1.
                var C_all = EntryC;
                if (C_all != null) {
                    var C_count_all = C_all.Count;
                    // A wrong count does not stop the item checks. For [0.5, 1.2] this reports an
                    // expected count of 3 against 2, then reports 1.2 as out of range.
                    if (C_count_all != 3) {
                        validation.ReportIncorrectNumberOfEntries(3, C_count_all);
                    }
                    try {
                        mEntryC.ValidationContext = ValidationContext;
                        for (int i7 = 0 ; i7 < C_count_all ; i7++) {
                            var C_item_all = C_all[i7];
                            // The two bounds are checked separately, so each out-of-range item
                            // gives one report; 0 and 1 themselves pass.
                            if (C_item_all < 0) {
                                validation.ReportIncorrectEntryValue(C_item_all.ToString());
                            }
                            if (C_item_all > 1) {
                                validation.ReportIncorrectEntryValue(C_item_all.ToString());
                            }
                        }
                    } finally {
                        mEntryC.ValidationContext = null;
                    }
                }

                // Number
                validation.Start(RS.RD1_7B850EFC980A2DCC2D3BA41968D57CD3);
                // V and U are required scalars: only their absence is reported, not their value.
                var V_all = EntryV;
                if (V_all == null) {
                    validation.ReportMissingRequiredEntry();
                }

                // string
                validation.Start(RS.RD1_528BACB3C3F2E8948B6F5D6C1621FCE4);
                var U_all = EntryU;
                if (U_all == null) {
                    validation.ReportMissingRequiredEntry();
                }

                // Number
                validation.Start(RS.RD1_2A116D736A7B846C38DBFE18A363F06B);
                // P and UT are optional and are read without checks.
                var P_all = EntryP;

                // string
                validation.Start("UT");
                var UT_all = EntryUT;

                // start constructor
                validation.Start(RS.DK2_AF3020B43DA06FDB39623FA51C838F89);
                // EntryS is optional. When present it must be an indirect object, and it is then
                // validated with the same Validation, so its reports fall under this element.
                var S_all = EntryS;
                if (S_all != null) {
                    // A null Ref means the element is stored directly rather than as a reference,
                    // which is reported through the context set earlier.
                    if (S_all.Ref == null && ValidationContext != null) {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    S_all.Validate(validation);
                }
            } catch (Exception e) {
                // Any exception raised while checking entries is recorded against this element
                // instead of escaping, and the checks after the failing point are skipped.
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        // entry
        public IList<double> EntryAP {
            // Wraps the stored array on first access and returns the cached wrapper afterwards.
            // Edits through the returned list therefore act on the cached object until ClearCache
            // runs.
            get {
                if (mEntryAP == null) {
                    mEntryAP = GetAtomicArrayElement<double>(RS.DK1_A7A167457B5C587D2BE3474FA941E208, false, AtomicTypes.Numbers);
                }
                return mEntryAP;
            }
            set {
                // SetAtomicArrayElement receives the old wrapper and returns the one to cache, so
                // the field always tracks the latest assignment.
                mEntryAP = SetAtomicArrayElement<double>(RS.DK1_A7A167457B5C587D2BE3474FA941E208, AtomicTypes.Numbers, mEntryAP, value);
            }
        }

        // entry
        public IList<double> EntryA1 {
            get {
                if (mEntryA1 == null) {
                    mEntryA1 = GetAtomicArrayElement<double>(RS.RD1_2952EE0E5CF73ADDC1FBC531492E4362, false, AtomicTypes.Numbers);
                }
                return mEntryA1;
            }
            set {
                mEntryA1 = SetAtomicArrayElement<double>(RS.RD1_2952EE0E5CF73ADDC1FBC531492E4362, AtomicTypes.Numbers, mEntryA1, value);
            }
        }

        // entry
        public string EntryN1 {
            get {
                // String and number entries have no cache field and are read from the dictionary
                // on every access.
                return GetString(RS.RD1_D4703C24E0F022F9ABE36FC93B3A7201);
            }
            set {
                SetString(RS.RD1_D4703C24E0F022F9ABE36FC93B3A7201, value);
            }
        }

        // entry
        public IList<double> EntryA2 {
            get {
                if (mEntryA2 == null) {
                    // The A2 getter and setter follow the AP pattern for their own key.
                    mEntryA2 = GetAtomicArrayElement<double>(RS.DK2_C2B093F6DC510139366488366CFE58DD, false, AtomicTypes.Numbers);
                }
                return mEntryA2;
            }
            set {
                mEntryA2 = SetAtomicArrayElement<double>(RS.DK2_C2B093F6DC510139366488366CFE58DD, AtomicTypes.Numbers, mEntryA2, value);
            }
        }

        // entry
        public string EntryN2 {
            get {
                return GetString(RS.RD1_87D16F8886AC28CAD0DC976267BFD644);
            }
            set {
                SetString(RS.RD1_87D16F8886AC28CAD0DC976267BFD644, value);
            }
        }

        // entry
        public IList<double> EntryD1 {
            get {
                if (mEntryD1 == null) {
                    // The D1 getter and setter follow the AP pattern for their own key.
                    mEntryD1 = GetAtomicArrayElement<double>(RS.DK1_1068DBC9F012590E0B9DF4B03EDE5D20, false, AtomicTypes.Numbers);
                }
                return mEntryD1;
            }
            set {
                mEntryD1 = SetAtomicArrayElement<double>(RS.DK1_1068DBC9F012590E0B9DF4B03EDE5D20, AtomicTypes.Numbers, mEntryD1, value);
            }
        }

        // entry
        public IList<double> EntryTP {
            get {
                if (mEntryTP == null) {
                    // The TP getter and setter use the literal key "TP" and follow the AP pattern.
                    mEntryTP = GetAtomicArrayElement<double>("TP", false, AtomicTypes.Numbers);
                }
                return mEntryTP;
            }
            set {
                mEntryTP = SetAtomicArrayElement<double>("TP", AtomicTypes.Numbers, mEntryTP, value);
            }
        }

        // entry
        public IList<double> EntryTY {
            get {
                if (mEntryTY == null) {
                    // The TY getter and setter use the literal key "TY" and follow the AP pattern.
                    mEntryTY = GetAtomicArrayElement<double>("TY", false, AtomicTypes.Numbers);
                }
                return mEntryTY;
            }
            set {
                mEntryTY = SetAtomicArrayElement<double>("TY", AtomicTypes.Numbers, mEntryTY, value);
            }
        }

        // entry
        public double? EntryTS {
            get {
                // TS is exposed as a nullable double through GetReal, unlike EntryP, which uses an
                // integer accessor.
                return GetReal("TS");
            }
            set {
                SetReal("TS", value);
            }
        }

        // entry
        public IList<double> EntryC {
            get {
                if (mEntryC == null) {
                    // Validate checks this array for exactly three values, each from 0 to 1; this
                    // property itself enforces neither rule.
                    mEntryC = GetAtomicArrayElement<double>(RS.DK1_3D6380436FE3DBD20E782D15B8F13201, false, AtomicTypes.Numbers);
                }
                return mEntryC;
            }
            set {
                mEntryC = SetAtomicArrayElement<double>(RS.DK1_3D6380436FE3DBD20E782D15B8F13201, AtomicTypes.Numbers, mEntryC, value);
            }
        }

        // entry
        public double? EntryV {
            get {
                // V is a required number for Validate, but this property accepts any value.
                return GetReal(RS.RD1_7B850EFC980A2DCC2D3BA41968D57CD3);
            }
            set {
                SetReal(RS.RD1_7B850EFC980A2DCC2D3BA41968D57CD3, value);
            }
        }

        // entry
        public string EntryU {
            get {
                return GetString(RS.RD1_528BACB3C3F2E8948B6F5D6C1621FCE4);
            }
            set {
                SetString(RS.RD1_528BACB3C3F2E8948B6F5D6C1621FCE4, value);
            }
        }

        // entry
        public int? EntryP {
            get {
                // P is read and written as a nullable int through GetNum and SetNum, not as a real
                // like TS and V.
                return GetNum(RS.RD1_2A116D736A7B846C38DBFE18A363F06B);
            }
            set {
                SetNum(RS.RD1_2A116D736A7B846C38DBFE18A363F06B, value);
            }
        }

        // entry
        public string EntryUT {
            get {
                return GetString("UT");
            }
            set {
                SetString("UT", value);
            }
        }

        // entry
        public ProjectionAnnotationElement EntryS {
            get {
                if (mEntryS == null) {
                    // The element is created on first access and reused afterwards. The setter
                    // below stores whatever SetElement returns, so the cache follows the last
                    // assignment.
                    mEntryS = GetElement<ProjectionAnnotationElement>(RS.DK2_AF3020B43DA06FDB39623FA51C838F89, true, null);
                }
                return mEntryS;
            }
            set {
                mEntryS = SetElement<ProjectionAnnotationElement>(RS.DK2_AF3020B43DA06FDB39623FA51C838F89, true, null, value);
            }
        }

        public override void ClearCache() {
            // The base cache is cleared first, then every cached wrapper in this class, so the
            // next property read fetches fresh wrappers from the dictionary.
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
