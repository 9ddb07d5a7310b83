using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Details certificate seed values (see SeedValueElement) describing required features and requirements of certificate based signatures.
    /// </summary>
    public class CertificateSeedValueElement : Element
    {
        /// <summary>
        /// Constructs a new CertificateSeedValueElement.
        /// </summary>
        public CertificateSeedValueElement() : base() { }

        /// <summary>
        /// Creates a new CertificateSeedValueElement from an existing Atom and IndirectObject host.
        /// </summary>
        /// <param name="atom">Atom to use</param>
        /// <param name="host">IndirectObject containing the Atom</param>
        public CertificateSeedValueElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

        /// <summary>
        /// Creates a new CertificateSeedValueElement from an existing IndirectObject.
        /// </summary>
        /// <param name="obj">IndirectObject to use</param>
        public CertificateSeedValueElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

        /// <summary>
        /// Creates a new CertificateSeedValueElement from an existing Element.
        /// </summary>
        /// <param name="relation">Existing element to relate the new element to</param>
        /// <param name="options">CreationOption to apply when creating the element</param>
        public CertificateSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        /// <summary>
        /// Points this Element at a new Atom and host.  Used when establishing a new Element or recycling an old one.
        /// </summary>
        /// <param name="atom">Atom to use.</param>
        /// <param name="host">IndirectObject containing the Atom.</param>
        /// <returns>True if Assign was performed successfully</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted, and a non-dictionary atom makes the constructors
            // throw ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Returns a copy of the Element as a new added indirect object.
        /// </summary>
        public override object Clone()
        {
            return Clone<CertificateSeedValueElement>(this, Indirect);
        }
        /// <summary>
        /// Adds a list of required entries based on the entries present, and bases additional requirements on the dictionary type.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // The signature policy entries are optional, so only the base requirements apply.
            base.GetRequiredEntries(entries);
        }

        /// <summary>
        /// Gets the earliest PDF version the given entry name is valid for.
        /// </summary>
        /// <param name="entry">Entry name to check against.</param>
        /// <returns>Earliest PDF version entry name is valid for.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions win, and the local table decides only when the base returns None.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.None) return entryVersion;
            // These three entries are the only ones here reported as PDF17, and all other listed
            // entries are PDF10.
            if (entry == am.bkj(1512992655) || entry == am.bkj(1512992671) || entry == am.bkj(1512992701))
                entryVersion = PDFVersion.PDF17;
            else if (entry == am.bkj(1512978064) || entry == am.bkj(1512992682) || entry == am.bkj(1512992675) || entry == am.bkj(1512992622)
                || entry == am.bkj(1512992635) || entry == am.bkj(1512992625) || entry == am.bkj(1512992299) || entry == am.bkj(1512992304)
                || entry == am.bkj(1512992275) || entry == am.bkj(1512992758))
                entryVersion = PDFVersion.PDF10;
            return entryVersion;
        }

        /// <summary>
        /// Validate this element against the PDF spec.
        /// </summary>
        /// <param name="validation">Validation process context.</param>
        public override void Validate(Validation validation)
        {
            // One shared loop index is reused by every array walk below.
            int position;

            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string tempType = EntryType;
                // A missing Type is allowed, but a present one must match the single expected
                // name.
                if (tempType != null && tempType != am.bkj(1512992591)) validation.ReportIncorrectEntryValue(tempType);
                validation.Start(am.bkj(1512992682));
                int? tempFf = EntryFf;
                validation.Start(am.bkj(1512992675));
                IList<string> tempSubject = EntrySubject;
                if (tempSubject != null) {
                    int count = tempSubject.Count;
                    try {
                        // The array element takes the same context, so its own reports land in
                        // this validation run, and finally detaches it even if reading throws.
                        mEntrySubject.ValidationContext = ValidationContext;
                        for (position = 0; position < count; position++) {
                            // Items are read only to surface conversion errors, and no per-item
                            // value rule applies.
                            string v = tempSubject[position];
                        }
                    } finally {
                        mEntrySubject.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512992655));
                // The getter fills mEntrySubjectDN, which is why the field can be used below
                // whenever the returned array is non-null.
                ArrayElement<Element> tempSubjectDN = EntrySubjectDN;
                if (tempSubjectDN != null) {
                    int count = tempSubjectDN.Count;
                    try {
                        mEntrySubjectDN.ValidationContext = ValidationContext;
                        for (position = 0; position < count; position++) {
                            Element v = tempSubjectDN[position];
                            // Each child dictionary is validated recursively, and null items are
                            // skipped rather than reported.
                            if (v != null) v.Validate(validation);
                        }
                    } finally {
                        mEntrySubjectDN.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512992671));
                IList<string> tempKeyUsage = EntryKeyUsage;
                if (tempKeyUsage != null) {
                    int count = tempKeyUsage.Count;
                    try {
                        mEntryKeyUsage.ValidationContext = ValidationContext;
                        for (position = 0; position < count; position++) {
                            string v = tempKeyUsage[position];
                        }
                    } finally {
                        mEntryKeyUsage.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512992622));
                IList<string> tempIssuer = EntryIssuer;
                if (tempIssuer != null) {
                    int count = tempIssuer.Count;
                    try {
                        mEntryIssuer.ValidationContext = ValidationContext;
                        for (position = 0; position < count; position++) {
                            string v = tempIssuer[position];
                        }
                    } finally {
                        mEntryIssuer.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512992635));
                IList<string> tempOID = EntryOID;
                if (tempOID != null) {
                    int count = tempOID.Count;
                    try {
                        mEntryOID.ValidationContext = ValidationContext;
                        for (position = 0; position < count; position++) {
                            string v = tempOID[position];
                        }
                    } finally {
                        mEntryOID.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512992625));
                string tempURL = EntryURL;
                validation.Start(am.bkj(1512992701));
                string tempURLType = EntryURLType;
                validation.Start(am.bkj(1512992299));
                string tempSignaturePolicyOID = EntrySignaturePolicyOID;
                validation.Start(am.bkj(1512992304));
                string tempSignaturePolicyHashValue = EntrySignaturePolicyHashValue;
                validation.Start(am.bkj(1512992275));
                string tempSignaturePolicyHashAlgorithm = EntrySignaturePolicyHashAlgorithm;
                validation.Start(am.bkj(1512992758));
                IList<string> tempSignaturePolicyCommitmentType = EntrySignaturePolicyCommitmentType;
                if (tempSignaturePolicyCommitmentType != null) {
                    int count = tempSignaturePolicyCommitmentType.Count;
                    try {
                        mEntrySignaturePolicyCommitmentType.ValidationContext = ValidationContext;
                        for (position = 0; position < count; position++) {
                            string v = tempSignaturePolicyCommitmentType[position];
                        }
                    } finally {
                        mEntrySignaturePolicyCommitmentType.ValidationContext = null;
                    }
                }
                // Cleared here and again in finally, so the context never survives an exception.
                ValidationContext = null;
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        /// <summary>
        /// The type of PDF object that this dictionary describes.  Enter value - optional.
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        /// <summary>
        /// Various flags values determined by entries within the certificate seed dictionary, and their interpretation, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public int? EntryFf
        {
            get { return GetNum(am.bkj(1512992682)); }
            set { SetNum(am.bkj(1512992682), value); }
        }

        /// <summary>
        /// Cached wrapper for the array, created lazily by the getter and dropped by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntrySubject;
        /// <summary>
        /// Array of postscript names of subject distinguished name attributes that are left unsigned and may be left unspecified by signer, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public IList<string> EntrySubject
        {
            get {
                // The wrapper is built once and reused, so later reads see the same list instance
                // until the cache is cleared.
                if (mEntrySubject == null) mEntrySubject = GetAtomicArrayElement<string>(am.bkj(1512992675), false, AtomicTypes.Strings);
                return mEntrySubject;
            }
            // The setter stores whatever wrapper SetAtomicArrayElement returns, keeping the cache
            // in step with the written entry.
            set { mEntrySubject = SetAtomicArrayElement<string>(am.bkj(1512992675), AtomicTypes.Strings, mEntrySubject, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntrySubjectDN;
        /// <summary>
        /// Array of dictionaries containing distinguished names and values to be present in the subject dn of the signing certificate, PDFVersion 17.  Enter value - optional.
        /// </summary>
        public ArrayElement<Element> EntrySubjectDN
        {
            get  {
                // The autodetect factory lets each array item come back as whatever element type
                // matches its content.
                if (mEntrySubjectDN == null) mEntrySubjectDN = GetArrayElement<Element>(am.bkj(1512992655), false, false, false, ElementFactories.AutodetectFactory);
                return mEntrySubjectDN;
            }
            set { mEntrySubjectDN = SetArrayElement<Element>(am.bkj(1512992655), false, false, false, ElementFactories.AutodetectFactory, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryKeyUsage;
        /// <summary>
        /// Array of bit PDF strings specifying key usage extensions in the certificate supplied by the signer, PDFVersion 17.  Enter value - optional.
        /// </summary>
        public IList<string> EntryKeyUsage
        {
            get {
                if (mEntryKeyUsage == null) mEntryKeyUsage = GetAtomicArrayElement<string>(am.bkj(1512992671), false, AtomicTypes.Strings);
                return mEntryKeyUsage;
            }
            set { mEntryKeyUsage = SetAtomicArrayElement<string>(am.bkj(1512992671), AtomicTypes.Strings, mEntryKeyUsage, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryIssuer;
        /// <summary>
        /// Array of PDF strings specifying the acceptable issuers of the signer's certificate, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public IList<string> EntryIssuer
        {
            get {
                if (mEntryIssuer == null) mEntryIssuer = GetAtomicArrayElement<string>(am.bkj(1512992622), false, AtomicTypes.Strings);
                return mEntryIssuer;
            }
            set { mEntryIssuer = SetAtomicArrayElement<string>(am.bkj(1512992622), AtomicTypes.Strings, mEntryIssuer, value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryOID;
        /// <summary>
        /// Array of OIDs used to specify required certificate's extended key usage, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public IList<string> EntryOID
        {
            get {
                if (mEntryOID == null) mEntryOID = GetAtomicArrayElement<string>(am.bkj(1512992635), false, AtomicTypes.Strings);
                return mEntryOID;
            }
            set { mEntryOID = SetAtomicArrayElement<string>(am.bkj(1512992635), AtomicTypes.Strings, mEntryOID, value); }
        }

        /// <summary>
        /// URL where a conforming reader may obtain a certificate satisfying the requirements described by its containing seed value dictionary, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public string EntryURL
        {
            get { return GetString(am.bkj(1512992625)); }
            set { SetString(am.bkj(1512992625), value); }
        }

        /// <summary>
        /// Type defining the format of the data returned by conforming web cert services, PDFVersion 17.  Enter value - optional.
        /// </summary>
        public string EntryURLType
        {
            get { return GetName(am.bkj(1512992701)); }
            set { SetName(am.bkj(1512992701), value); }
        }

        /// <summary>
        /// OID identifying a preferred signature policy at the time the signature is created, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public string EntrySignaturePolicyOID
        {
            get { return GetString(am.bkj(1512992299)); }
            set { SetString(am.bkj(1512992299), value); }
        }

        /// <summary>
        /// Hash value of the signature policy, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public string EntrySignaturePolicyHashValue
        {
            get { return GetString(am.bkj(1512992304)); }
            set { SetString(am.bkj(1512992304), value); }
        }

        /// <summary>
        /// Specifies the hash algorithm used to calculate the hash value of the signature policy, PDFVersion 10.  Enter value - optional.
        /// </summary>
        public string EntrySignaturePolicyHashAlgorithm
        {
            get { return GetName(am.bkj(1512992275)); }
            set { SetName(am.bkj(1512992275), value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntrySignaturePolicyCommitmentType;
        /// <summary>
        /// Array of OIDs
        /// </summary>
        public IList<string> EntrySignaturePolicyCommitmentType
        {
            get {
                if (mEntrySignaturePolicyCommitmentType == null) mEntrySignaturePolicyCommitmentType = GetAtomicArrayElement<string>(am.bkj(1512992758), false, AtomicTypes.Strings);
                return mEntrySignaturePolicyCommitmentType;
            }
            set { mEntrySignaturePolicyCommitmentType = SetAtomicArrayElement<string>(am.bkj(1512992758), AtomicTypes.Strings, mEntrySignaturePolicyCommitmentType, value); }
        }



        /// <summary>
        /// Every cached array wrapper is dropped so the next read rebuilds it from the current
        /// dictionary.
        /// </summary>
        override public void ClearCache()
        {
            base.ClearCache();
            mEntrySubject = null;
            mEntrySubjectDN = null;
            mEntryKeyUsage = null;
            mEntryIssuer = null;
            mEntryOID = null;
            mEntrySignaturePolicyCommitmentType = null;
        }

    }
}
