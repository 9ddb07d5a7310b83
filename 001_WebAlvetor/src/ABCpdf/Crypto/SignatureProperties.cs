using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf.Crypto
{
    /// <summary>
    /// A class to handle signature properties that may well differ
    /// across a single CMS signature or different signatures themselves.
    /// </summary>
    internal class SignatureProperties
    {
        /// <summary>
        /// The certificate chain built during the last chain validation.
        /// </summary>
        public X509Chain CertificateChain;
        /// <summary>
        /// Whether the properties have been initialised.
        /// </summary>
        bool mInitialised;
        /// <summary>
        /// Whether the signatures are informed by an entire trust chain
        /// validation.
        /// </summary>
        bool mValidateEntireChain;
        /// <summary>
        /// True if changes have been made to the original
        /// byte range of the signed document since it was
        /// digitally signed.
        /// </summary>
        bool mIsModified = true;
        /// <summary>
        /// True if there is trust for the signing chain.
        /// </summary>
        bool mIsTrusted;
        /// <summary>
        /// True if the signing certificate was valid
        /// at the time of signing.
        /// </summary>
        bool mIsTimeValid;
        /// <summary>
        /// True if there is a discrepancy between the signed
        /// message digest of the data and the embedded signing
        /// certificate.
        /// </summary>
        bool mIsCorrupted;
        /// <summary>
        /// True if the signature is detached from the signed content.
        /// </summary>
        bool mIsDetached;
        /// <summary>
        /// Certificate that was used to sign the hash of the document. It should be part of
        /// file, but when the signature is invalid, there value may be <c>null</c>.
        /// </summary>
        X509Certificate2 mSigningCertificate;
        /// <summary>
        /// The certificates neccessary to verify the signing of this signature.
        /// </summary>
        X509Certificate2Collection mCMSCertificates;
        /// <summary>
        /// The trust chain certificates which were used to validate a signature.
        /// </summary>
        X509Certificate2Collection mTrustChainCertificates;
        /// <summary>
        /// The byte range revision number.
        /// </summary>
        int mRevision = -1;
        /// <summary>
        /// The hash contents (typically an array of bytes)
        /// </summary>
        string mContentsHash;
        /// <summary>
        /// Subject common name in the signing certificate.
        /// </summary>
        string mName;
        /// <summary>
        /// Whether the signed content type is PKCS#7 data.
        /// </summary>
        bool mContentIsPKCS7Data;
        /// <summary>
        /// Signatures must contain signed attributes eg., MessageDigest.
        /// The attributes are subject to the same PKCS#7 (RFC 2315) encoding
        /// rules as all other signed data in the message.
        /// </summary>
        bool mHasSignedMessageDigest;
        /// <summary>
        /// Whether the signature contains the OID CommitmentTypeIndication
        /// </summary>
        bool mHasCommitmentTypeIndication;
        /// <summary>
        /// Whether the signed attributes contain an ESS signing certificate attribute.
        /// </summary>
        public bool HasESSSigningCert;
        /// <summary>
        /// Whether the signed attributes contain an ESS signing certificate v2 attribute.
        /// </summary>
        public bool HasESSSigningCertv2;
        /// <summary>
        /// The signing time claimed in the signature dictionary.
        /// </summary>
        DateTime mSigDictClaimedSigningTime = DateTime.MinValue;
        /// <summary>
        /// Whether the signed attributes contain a PKCS#9 signing time attribute.
        /// </summary>
        bool mHasPkcs9SigningTime;
        /// <summary>
        /// The SubFilter of the signature dictionary.
        /// </summary>
        public string SubFilter = string.Empty;
        /// <summary>
        /// Is CAdES-detached not CAdES-detached-TSP
        /// </summary>
        public bool IsCAdESDetached;
        /// <summary>
        /// Is ETSI.RFC3161
        /// </summary>
        public bool IsETSI_RFC3161;
        /// <summary>
        /// Is ETSI.RFC3161 containing a document timestamp
        /// (which we can't tell from content type)
        /// </summary>
        public bool IsContentTypeTSTInfo;
        /// <summary>
        /// When a signature has a copy of certificates in the signing
        /// dictionary (it shouldn't it is deprecated), you will get a validation fail that
        /// the embedded PKCS#7 certificates don't match. Not normal.
        /// </summary>
        public bool HasSigDictCertsKey;
        /// <summary>
        /// A signature which contains an ETSI.RFC3161 document
        /// timestamp signed attributes in its content, or a CAdES-T
        /// timestamp in its unsigned attributes
        /// </summary>
        public bool IsTimestamped;
        /// <summary>
        /// Whether the signature has a valid trusted time
        /// either a document timestamp (which could itself be a
        /// detatched content type etsi.rfc3161) or a timestamped
        /// signature with a valid trusted timestamp (cades-T)
        /// </summary>
        public bool HasTrustedTimeForValidationData;
        /// <summary>
        /// Whether or not the LTV data is present in the signature as required
        /// by PAdES-B-LT and PAdES-B-LTA.
        /// </summary>
        public bool HasValidLTVData;
        /// <summary>
        /// Whether for a PAdES-B-LT or PAdES-B-B-LTA signature, the DSS dictionary contains the certificates
        /// Mandatory if the signature has LTV data
        /// </summary>
        public bool MissingDSSCerts;
        /// <summary>
        /// There should be at least one valid docment timestamp at a later revision than the
        /// revision containing the PAdES signature dictionary
        /// </summary>
        public bool HasLaterRevisionDocumentTimestamp;
        /// <summary>
        /// The object identifier (OID) that identifies the message digest algorithm (or hashing algorithm)
        /// used to create this signer’s digital signature.
        /// </summary>
        Oid mDigestAlgorithmOid;
        /// <summary>
        /// In a PAdES signature, the DSS dictionary contains the certificates.
        /// </summary>
        X509Certificate2Collection mDSSCertificates;
        /// <summary>
        /// LTV certifcates that are part of the certificate chain for the signing certificate
        /// </summary>
        List<X509Certificate2> mLTVCertificatesChain;
        /// <summary>
        /// LTV certificates that are not part of the certificate chain for the signing certificate,
        /// they are valid TSA or AATL certificates
        /// </summary>
        X509Certificate2Collection mNonSigLTVCertificates;
        /// <summary>
        /// Preferred signing time from the signature which is claimed, the
        /// actual signing time is not definitive. This date is present because
        /// it affects the revocation checking.
        /// </summary>
        DateTime mSigningTime = DateTime.MinValue;
        /// <summary>
        /// The real signing time from the trusted document timestamp contained in the signature
        /// </summary>
        public DateTime TrustedValidationTime = DateTime.MinValue;
        /// <summary>
        /// The time of the document timestamp.
        /// </summary>
        DateTime mDocumentTimestampTime = DateTime.MinValue;
        /// <summary>
        /// Tries to work out what PAdES level the signature can be considered to be in
        /// </summary>
        public SignatureCompliance Compliance = SignatureCompliance.None;
        /// <summary>
        /// The certificates which the user has explicitly told are valid.
        /// </summary>
        public CertificateCache CertificatesFromUser = CertificateCache.NewNull();
        /// <summary>
        /// Creates the properties for a signature with the given SubFilter and claimed signing time.
        /// </summary>
        public SignatureProperties(string inSubFilter, DateTime inSigningTime)
        {
            // SetSubFilter throws on a null, empty or unrecognised SubFilter, so no instance
            // exists without one of the recognised formats.
            SetSubFilter(inSubFilter);
            // MinValue here means the signature dictionary gave no signing time.
            // HasValidSigDictSigningDate then fails, and so does the baseline check.
            SigDictClaimedSigningTime = inSigningTime;
            // SigningTime starts as the claimed time. The validator may replace it with a
            // timestamp's time, and chain validation later uses it as the verification time.
            SigningTime = inSigningTime;
        }
        /// <summary>
        /// Get set whether initialised
        /// </summary>
        public bool Initialised { get => mInitialised; set => mInitialised = value; }
        /// <summary>
        /// Need to know whether or not revocation and stuff
        /// will be validated by trying to download the entire chain
        /// when there are no user trusted certificates.
        /// </summary>
        public bool ValidateEntireChain { get => mValidateEntireChain; set => mValidateEntireChain = value; }
        /// <summary>
        /// Get and set whether the document has been modified
        /// with respect to its signing
        /// </summary>
        public bool IsModified { get => mIsModified; set => mIsModified = value; }
        /// <summary>
        /// Gets whether there is a trust chain for the signing
        /// certificates or the cache of certificates is empty and
        /// the certificates have been embraced by windows.
        /// </summary>
        public bool IsTrusted { get => mIsTrusted; set => mIsTrusted = value; }
        /// <summary>
        /// Gets or sets whether the certificates were valid at the signing time.
        /// </summary>
        public bool IsTimeValid { get => mIsTimeValid; set => mIsTimeValid = value; }
        /// <summary>
        /// Whether the signature has been corrupted, this means
        /// the content hash doesn't match the encrypted signing data.
        /// </summary>
        public bool IsCorrupted { get => mIsCorrupted; set => mIsCorrupted = value; }
        /// <summary>
        /// Whether the signature is detached from the signed content.
        /// </summary>
        public bool IsDetached { get => mIsDetached; set => mIsDetached = value; }
        /// <summary>
        /// Gets the certificate that was used to decrypt and verfiy the
        /// signature contents. If the signature does not verify, a value of null
        /// will be returned.
        /// </summary>
        public X509Certificate2 SigningCertificate { get => mSigningCertificate; set => mSigningCertificate = value; }
        /// <summary>
        /// Certificates which were included with the signing in the
        /// signature. This list represents a potential chain, but it
        /// isn't guaranteed to be used.
        /// </summary>
        public X509Certificate2Collection CMSCertificates { get => mCMSCertificates; set => mCMSCertificates = value; }
        /// <summary>
        /// After a successful signature validation (ie, when <c>Trusted == true</c>),
        /// TrustChain contains the complete certificate chain that was used to verify the signing certificate.
        /// TrustChain[0] is the signing certificate, and subsequent elements are the certificates
        /// in the chain up to and including the trust anchor.
        /// </summary>
        public X509Certificate2Collection TrustChainCertificates { get => mTrustChainCertificates; set => mTrustChainCertificates = value; }
        /// <summary>
        /// The signed file revision
        /// </summary>
        public int Revision { get => mRevision; set => mRevision = value; }
        /// <summary>
        /// The content hash that needs to be compared to the encrypted
        /// signature value. Doesn't exist for encapsulated signatures
        /// </summary>
        public string ContentsHash { get => mContentsHash; set => mContentsHash = value; }
        /// <summary>
        /// Signature CommonName subject certificate name.
        /// </summary>
        public string Name { get => mName; set => mName = value; }
        /// <summary>
        /// Determine whether the signature contains certificate authorities to validate the signing chain
        /// </summary>
        public bool HasSignedDataCertificates => CMSCertificates != null && CMSCertificates.Count > 0;
        /// <summary>
        /// Whether the Content is Data object of type PKCS7
        /// </summary>
        public bool ContentIsPKCS7Data { get => mContentIsPKCS7Data; set => mContentIsPKCS7Data = value; }
        /// <summary>
        /// Whether there is Message Digest in the Signed Attributes
        /// </summary>
        public bool HasSignedMessageDigest { get => mHasSignedMessageDigest; set => mHasSignedMessageDigest = value; }
        /// <summary>
        /// Whether there is CommitmentTypeIndication
        /// </summary>
        public bool HasCommitmentTypeIndication => mHasCommitmentTypeIndication;
        /// <summary>
        /// There should be either ESSCertID or ESSCertIDv2
        /// </summary>
        /// <returns></returns>
        bool HasValidESSSigningCertificate()
        {
            // True when exactly one of two things holds: a v1 ESS signing certificate is present
            // with one of the two accepted digest algorithms, or a v2 one is present. Having both,
            // or neither, gives false. DigestAlgorithmOid must already be set, or this throws.
            return ((DigestAlgorithmOid.Value.Equals(am.bkj(1512968200)) || DigestAlgorithmOid.Value.Equals(am.bkj(1512969839)))
                        && HasESSSigningCert) ^ HasESSSigningCertv2;
        }
        /// <summary>
        /// The signing time claimed in the signature dictionary.
        /// </summary>
        public DateTime SigDictClaimedSigningTime { get => mSigDictClaimedSigningTime; set => mSigDictClaimedSigningTime = value; }
        /// <summary>
        /// If the date is MinValue then the date is not set.
        /// </summary>
        /// <returns></returns>
        public bool HasValidSigDictSigningDate() => SigDictClaimedSigningTime != System.DateTime.MinValue;
        /// <summary>
        /// Whether the signed attributes contain a PKCS#9 signing time attribute.
        /// </summary>
        public bool HasPkcs9SigningTime { get => mHasPkcs9SigningTime; set => mHasPkcs9SigningTime = value; }
        /// <summary>
        /// Whether the signature has a trusted time either from a
        /// document timestamp or a trusted timestamp embedded in the signature
        /// </summary>
        public bool SignatureHasTrustedTime => IsTimestamped || IsDocumentTimestamp;
        /// <summary>
        /// Whether the signature is a document timestamp
        /// </summary>
        public bool IsDocumentTimestamp => IsContentTypeTSTInfo && IsETSI_RFC3161;
        /// <summary>
        /// The document timestamp time when there is a later revision document timestamp.
        /// </summary>
        /// <returns></returns>
        public DateTime? GetValidationTime() => HasLaterRevisionDocumentTimestamp ? DocumentTimestampTime : (DateTime?)null;
        /// <summary>
        /// The digest algorithm of the signer.
        /// </summary>
        /// <returns></returns>
        public Oid DigestAlgorithmOid { get => mDigestAlgorithmOid; set => mDigestAlgorithmOid = value; }
        /// <summary>
        /// The certificates from a PAdES marked signature
        /// that are not present in the DSS dictionary cannot be trusted.
        /// </summary>
        public X509Certificate2Collection DSSCertificates { get => mDSSCertificates; internal set => mDSSCertificates = value; }
        /// <summary>
        /// The LTV certificates which are required to determine whether a trusted timestamp should be considered valid.
        /// This list is the trust chain certificates with the LTV certificates added.
        /// </summary>
        public List<X509Certificate2> LTVCertificatesChain { get => mLTVCertificatesChain; internal set => mLTVCertificatesChain = value; }
        /// <summary>
        /// LTV certificates in the DSS that are not part of the chain
        /// Valid TSA or AATL certificates
        /// </summary>
        public X509Certificate2Collection NonSigLTVCertifcates { get => mNonSigLTVCertificates; internal set => mNonSigLTVCertificates = value; }
        /// <summary>
        /// The most likely signing date. The user supplied date may be
        /// infeasibly altered, but for signatures with timestamps and ltv validity data,
        /// the timestamped date is the most reliable indication.
        /// </summary>
        public DateTime SigningTime { get => mSigningTime; set => mSigningTime = value; }
        /// <summary>
        /// The time of the document timestamp.
        /// </summary>
        public DateTime DocumentTimestampTime { get => mDocumentTimestampTime; internal set => mDocumentTimestampTime = value; }
        /// <summary>
        /// You may wonder why the ability to have LTV isn't included in checking
        /// the CAdES level. The answer is that PAdES requires the DSS dictionary. You
        /// can add data to the CMS and it will give a valid CAdES result in the API used.
        /// </summary>
        public void DeterminePAdESSignatureLevel()
        {
            if (IsDocumentTimestamp) {
                Compliance = SignatureCompliance.None;
            }

            // The B-B / B-T assessment is the base level. The LT and LTA steps below can only
            // raise it, never lower it.
            Compliance = GetMaxComplianceNonLTLevel();

            // Now we need to establish if LT or LTA are mandated, also, it's not reliable enough
            // to say that the signed document is LTA just because a seemingly valid document timestamp
            // is there, for two reasons. Firstly, it may not be there; secondly, even if it is there, it may
            // not be valid, we're not that interested in why it's not valid, we just need to know not to class
            // the signature as PAdES_B_LTA (which really would require the document timestamp if there wasn't
            // enough secure TSA (CAdES-T) timestamps).
            if (Compliance == SignatureCompliance.None || Compliance == SignatureCompliance.PAdES_B_B) {
                // LT and LTA build on B-T, so a signature without a trusted time (None or B-B)
                // stops here.
                return;
            }

            // Without valid LTV data the level stays B-T. LTA additionally needs a document
            // timestamp in a later revision than this signature.
            if (HasValidLTVData) {
                if (HasLaterRevisionDocumentTimestamp) {
                    Compliance = SignatureCompliance.PAdES_B_LTA;
                } else {
                    Compliance = SignatureCompliance.PAdES_B_LT;
                }
            }
        }
        /// <summary>
        /// For LT and LTA we need the option to assume B-T and not the other way around.
        /// Separate bool props are needed, so this helper is required to determine B status.
        /// </summary>
        public SignatureCompliance GetMaxComplianceNonLTLevel()
        {
            SignatureCompliance c = SignatureCompliance.None;

            // Only the CAdES-detached SubFilter, flagged in SetSubFilter, can reach any PAdES
            // level. Every other format reports None.
            if (!IsCAdESDetached) {
                return c;
            }

            if (!MeetsBaselineRequirements()) {
                return c;
            }

            // The baseline already holds here, so the only thing missing for B-T is a trusted
            // time.
            if (!MeetsTimestampRequirements()) {
                return SignatureCompliance.PAdES_B_B;
            }
            
            return SignatureCompliance.PAdES_B_T;
        }
        /// <summary>
        /// Whether the signature meets the PAdES baseline B-B requirements.
        /// </summary>
        bool MeetsBaselineRequirements()
        {
            // Uses & rather than &&, so every check runs even after one fails.
            // HasValidESSSigningCertificate therefore needs DigestAlgorithmOid set whatever the
            // other results are.
            return HasSignedDataCertificates
                & ContentIsPKCS7Data
                & HasSignedMessageDigest     // all signers should have an attribute of type message-digest
                & HasValidESSSigningCertificate()
                & HasValidSigDictSigningDate()
                & !HasPkcs9SigningTime      // Must not include signing time attribute
                & !HasSigDictCertsKey;       // Must not contain obsolete PDF data structure containing cert info that is not reliable
        }
        /// <summary>
        /// Whether the signature meets the PAdES baseline B-T requirements.
        /// </summary>
        bool MeetsTimestampRequirements()
        {
            // B-T includes all the B-B rules. A trusted time alone, on a signature that fails the
            // baseline, does not count.
            return MeetsBaselineRequirements() & SignatureHasTrustedTime;
        }
        /// <summary>
        /// Set the format of the signature.
        /// </summary>
        /// <param name="a">The SubFilter value.</param>
        void SetSubFilter(string a)
        {
            // Each recognised SubFilter decides IsDetached. Only one of them marks CAdES-detached,
            // and only one marks ETSI.RFC3161.
            if (a == am.bkj(1512969802))
            {
                IsDetached = true;
            } else if (a == am.bkj(1512969808))
            {
                // The one recognised SubFilter whose content is not detached.
                IsDetached = false;
            } else if (a == am.bkj(1512969786))
            {
                IsDetached = true;
            } else if (a == am.bkj(1512969731))
            {
                IsCAdESDetached = true;
                IsDetached = true;
            } else if (a == am.bkj(1512970217))
            {
                IsETSI_RFC3161 = true;
                IsDetached = true;
            } else if (a == null || a == string.Empty) {
                // Null and empty get their own message, separate from the one for an unrecognised
                // value.
                throw PDFException.Create(am.bkj(1512970236));
            } else {
                throw PDFException.Create(am.bkj(1512970163) + a + am.bkj(1512970092));
            }

            // Reached only for a recognised value, so SubFilter never holds a rejected string.
            SubFilter = a;
        }
    }
}
