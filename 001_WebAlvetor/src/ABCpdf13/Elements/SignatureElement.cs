/*
 * Wraps a signature dictionary and makes its filter, certificate, byte range, reference, change
 * counts and build or authentication properties available as typed accessors. New instances
 * default to indirect, and the Assign override binds only dictionary atoms. GetEntryVersion maps
 * each entry to the version that introduced it, and for SubFilter it also looks at the stored
 * value so it can add a deprecation flag. Validate visits the entries in a fixed order under
 * validation.Start, recurses into reference elements, and checks the number of change counts and
 * the allowed authentication types. Array and element entries are cached lazily until ClearCache
 * resets them.
 */
#pragma warning disable IDE0059
namespace WebAlvetor.ABCpdf13.Elements {
    public class SignatureElement : Element {
        #region public objects
        // SignatureElement object constructors

        // create default object
        public SignatureElement() : base() {
            // Signature elements start as indirect; the relation constructor can still make one
            // direct with CreationOptions.Direct, while Default keeps this setting.
            Indirect = true;
        }
        // create from atom
        public SignatureElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
            // Assign rejects non-dictionary atoms, so any other atom throws here.
            if (!Assign(atom, host)) {
                throw new System.ArgumentException("Atom and host are incompatible");
            }
        }
        // create from object
        public SignatureElement(Objects.IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new System.ArgumentException("Object is not compatible");
            }
        }
        // create from relation
        public SignatureElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Only Direct turns off the indirect default set by the parameterless constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
            // Returns false unless the base binding succeeds and the bound atom is a DictAtom.
            return base.Assign(atom, host) && (Atom is Atoms.DictAtom);
        }
        public override object Clone() {
            return Clone<SignatureElement>(this, Indirect);
        }

        /// <summary>
        /// Four entries are added after the base list: filter, contents, certificate and byte
        /// range.
        /// </summary>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(
            new string[] {
                eEntryFilter,
                eEntryContents,
                eEntryCert,
                eEntryByteRange});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            var vGot = base.GetEntryVersion(entry);
            // A non-default version from the base class ends the lookup; the switch only covers
            // entries that the base does not know.
            if (vGot != default(PDFVersion)) return vGot;
            switch (entry) {
                case eEntryType:
                case eEntryFilter:
                case eEntryContents:
                case eEntryCert:
                case eEntryM:
                case eEntryByteRange:
                case eEntryChanges:
                case eEntryContactInfo:
                case eEntryLocation:
                case eEntryName:
                case eEntryReason:
                    return PDFVersion.PDF10;
                // SubFilter starts at PDF13, and PDF20Deprecated is ORed in when the stored value
                // is eSubFilterSHA1 or eSubFilterSHA256. For example, a stored eSubFilterSHA256
                // yields PDF13 | PDF20Deprecated, and an absent value yields PDF13 alone.
                case eEntrySubFilter:
                    vGot = PDFVersion.PDF13;
                    var sGotSubFilter = EntrySubFilter;
                    // Breaking out of the switch leads to the final return of vGot, not to a
                    // return of the default version.
                    if (sGotSubFilter == null) break;
                    switch (sGotSubFilter) {
                        case eSubFilterSHA1: case eSubFilterSHA256: vGot |= PDFVersion.PDF20Deprecated; break;
                    }
                    break;
                case eEntryReference:
                    return PDFVersion.PDF15;
                // R dates from PDF10 and also carries the PDF20Deprecated flag.
                case eEntryR: return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                case eEntryV:
                case eEntryProp_Build:
                case eEntryProp_AuthTime:
                case eEntryProp_AuthType: return PDFVersion.PDF15;
                // These two build entries combine PDF15 with PDF17ErrataDeprecated.
                case eEntryProp_Build_PreRelease: return PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated;
                case eEntryProp_Build_REx: return PDFVersion.PDF15 | PDFVersion.PDF17ErrataDeprecated;
                default: return vGot;
            }
            // Only the SubFilter case reaches this line; every other case returns inside the
            // switch.
            return vGot;
        }
        public override void Validate(Validation validation) {
            try {
                // Even when Start declines this element, the finally block still clears
                // ValidationContext and calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(eEntryType);
                // Type is optional: null is accepted, eTypeSig passes, and any other name is
                // reported as an incorrect value.
                switch (EntryType) {
                    case eTypeSig:
                        break;
                    case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(EntryType);
                        break;
                }
                validation.Start(eEntryFilter);
                // Filter and Contents are checked for presence only; their values are not
                // inspected.
                if (EntryFilter == null) validation.ReportMissingRequiredEntry();
                validation.Start(eEntrySubFilter);
                var sGotSubFilter = EntrySubFilter;
                validation.Start(eEntryContents);
                if (EntryContents == null) validation.ReportMissingRequiredEntry();
                validation.Start(eEntryCert);
                var vGotCert = EntryCert;
                if (vGotCert != null) {
                    var cChildren = vGotCert.Count;
                    try {
                        // Each cached array gets the element's context for the length of its loop
                        // and loses it in the finally block, even if indexing throws.
                        mEntryCert.ValidationContext = ValidationContext;
                        for (var iChild = 0; iChild < cChildren; iChild++) {
                            var sTest = vGotCert[iChild];
                        }
                    } finally {
                        mEntryCert.ValidationContext = null;
                    }
                }
                validation.Start(eEntryByteRange);
                var vGotByteRange = EntryByteRange;
                if (vGotByteRange != null) {
                    var cChildren = vGotByteRange.Count;
                    try {
                        mEntryByteRange.ValidationContext = ValidationContext;
                        for (var iChild = 0; iChild < cChildren; iChild++) {
                            var iTest = vGotByteRange[iChild];
                        }
                    } finally {
                        mEntryByteRange.ValidationContext = null;
                    }
                }
                validation.Start(eEntryReference);
                var vGotReference = EntryReference;
                if (vGotReference != null) {
                    var cChildren = vGotReference.Count;
                    try {
                        mEntryReference.ValidationContext = ValidationContext;
                        for (var iChild = 0; iChild < cChildren; iChild++) {
                            var eTest = vGotReference[iChild];
                            // Reference entries are full elements, so each non-null one validates
                            // itself; null slots are skipped.
                            if (eTest != null) eTest.Validate(validation);
                        }
                    } finally {
                        mEntryReference.ValidationContext = null;
                    }
                }
                validation.Start(eEntryChanges);
                var vGotChanges = EntryChanges;
                if (vGotChanges != null) {
                    // Changes must hold exactly three numbers; for example, two values produce
                    // ReportIncorrectNumberOfEntries(3, 2), and the loop still runs over the two
                    // that exist.
                    const long cExpectedChildren = 3;
                    var cChildren = vGotChanges.Count;
                    if (cChildren != cExpectedChildren) validation.ReportIncorrectNumberOfEntries(cExpectedChildren, cChildren);
                    try {
                        mEntryChanges.ValidationContext = ValidationContext;
                        for (var iChild = 0; iChild < cChildren; iChild++) {
                            var iTest = vGotChanges[iChild];
                        }
                    } finally {
                        mEntryChanges.ValidationContext = null;
                    }
                }
                validation.Start(eEntryName);
                var sGotName = EntryName;
                validation.Start(eEntryM);
                var sGotM = EntryM;
                validation.Start(eEntryLocation);
                var sGotLocation = EntryLocation;
                validation.Start(eEntryReason);
                var sGotReason = EntryReason;
                validation.Start(eEntryContactInfo);
                var sGotContactInfo = EntryContactInfo;
                validation.Start(eEntryR);
                var iGotR = EntryR;
                validation.Start(eEntryV);
                var iGotV = EntryV;
                validation.Start(eEntryProp_Build);
                var eGotProp_Build = EntryProp_Build;
                // The build element is not validated recursively here; when it is present, its Ref
                // is passed to ValidationContext.Seen.
                if (eGotProp_Build != null && ValidationContext != null) ValidationContext.Seen(eGotProp_Build.Ref);
                validation.Start(eEntryProp_AuthTime);
                var iGotProp_AuthTime = EntryProp_AuthTime;
                validation.Start(eEntryProp_AuthType);
                var sGotProp_AuthType = EntryProp_AuthType;
                switch (sGotProp_AuthType) {
                    // Only the three listed auth-type names or an absent entry are accepted;
                    // anything else is reported with its actual value.
                    case eSigPropAuthTypePassword: case eSigPropAuthTypeSmartCard: case eSigPropAuthTypeBiometric: case null:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(sGotProp_AuthType);
                        break;
                }
            } catch (System.Exception ex) {
                // Exceptions from any entry are reported against this signature and do not escape
                // Validate.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType {
            // Name, string and number entries are read straight from the dictionary on each
            // access, with no cache.
            get { return GetName(eEntryType); }
            set { SetName(eEntryType, value); }
        }
        public string EntryFilter {
            get { return GetName(eEntryFilter); }
            set { SetName(eEntryFilter, value); }
        }
        public string EntrySubFilter {
            get { return GetName(eEntrySubFilter); }
            set { SetName(eEntrySubFilter, value); }
        }
        public string EntryContents {
            get { return GetString(eEntryContents); }
            set { SetString(eEntryContents, value); }
        }
        public System.Collections.Generic.IList<string> EntryCert {
            // Certificates are read as a list of strings and cached in mEntryCert until the setter
            // or ClearCache replaces it.
            get { if (mEntryCert == null) mEntryCert = GetAtomicArrayElement<string>(eEntryCert, true, AtomicTypes.Strings); return mEntryCert; }
            set { mEntryCert = SetAtomicArrayElement(eEntryCert, AtomicTypes.Strings, mEntryCert, value); }
        }
        public System.Collections.Generic.IList<int> EntryByteRange {
            // The byte range is exposed as a list of integers; the setter passes the old cache to
            // SetAtomicArrayElement and keeps the list it returns.
            get { if (mEntryByteRange == null) mEntryByteRange = GetAtomicArrayElement<int>(eEntryByteRange, false, AtomicTypes.Numbers); return mEntryByteRange; }
            set { mEntryByteRange = SetAtomicArrayElement(eEntryByteRange, AtomicTypes.Numbers, mEntryByteRange, value); }
        }
        public ArrayElement<SignatureReferenceElement> EntryReference {
            // Reference items are typed as SignatureReferenceElement and are built without a
            // factory.
            get { if (mEntryReference == null) mEntryReference = GetArrayElement<SignatureReferenceElement>(eEntryReference, false, false, false, null); return mEntryReference; }
            set { mEntryReference = SetArrayElement(eEntryReference, false, false, false, null, value); }
        }
        public System.Collections.Generic.IList<int> EntryChanges {
            // Change counts are cached the same way as the byte range; Validate expects exactly
            // three of them.
            get { if (mEntryChanges == null) mEntryChanges = GetAtomicArrayElement<int>(eEntryChanges, false, AtomicTypes.Numbers); return mEntryChanges; }
            set { mEntryChanges = SetAtomicArrayElement(eEntryChanges, AtomicTypes.Numbers, mEntryChanges, value); }
        }
        public string EntryName {
            get { return GetString(eEntryName); }
            set { SetString(eEntryName, value); }
        }
        public string EntryM {
            get { return GetString(eEntryM); }
            set { SetString(eEntryM, value); }
        }
        public string EntryLocation {
            get { return GetString(eEntryLocation); }
            set { SetString(eEntryLocation, value); }
        }
        public string EntryReason {
            get { return GetString(eEntryReason); }
            set { SetString(eEntryReason, value); }
        }
        public string EntryContactInfo {
            get { return GetString(eEntryContactInfo); }
            set { SetString(eEntryContactInfo, value); }
        }
        public int? EntryR {
            get { return GetNum(eEntryR); }
            set { SetNum(eEntryR, value); }
        }
        public int? EntryV {
            get { return GetNum(eEntryV); }
            set { SetNum(eEntryV, value); }
        }
        public Element EntryProp_Build {
            // Prop_Build is exposed as a plain Element with no factory, so no specialised type is
            // chosen for it.
            get { if (mEntryProp_Build == null) mEntryProp_Build = GetElement<Element>(eEntryProp_Build, false, null); return mEntryProp_Build; }
            set { mEntryProp_Build = SetElement(eEntryProp_Build, false, null, value); }
        }
        public int? EntryProp_AuthTime {
            get { return GetNum(eEntryProp_AuthTime); }
            set { SetNum(eEntryProp_AuthTime, value); }
        }
        public string EntryProp_AuthType {
            get { return GetName(eEntryProp_AuthType); }
            set { SetName(eEntryProp_AuthType, value); }
        }

        /// <summary>
        /// Resets all five cached arrays and elements so the next reads rebuild them; the uncached
        /// scalar accessors need no reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryCert = null;
            mEntryByteRange = null;
            mEntryReference = null;
            mEntryChanges = null;
            mEntryProp_Build = null;
        }
        #endregion

        #region protected objects
        /// <summary>
        /// Backing caches for the lazy properties above; null means the entry has not been read
        /// since the last set or ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryCert;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryByteRange;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<SignatureReferenceElement> mEntryReference;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryChanges;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryProp_Build;
        #endregion
    }
}
#pragma warning restore IDE0059
