/*
 * Models a PDF signature form field that can be signed with a certificate or a caller-supplied
 * signing delegate, timestamped, given long-term validation data, certified or locked, and
 * validated. Signing is deferred: each Sign or Timestamp call configures a signer object, wraps it
 * in a SignatureHelper and adds the field name to the document's pending list, which
 * FindSignatureToSign later scans for a field whose helper is set. Commit first runs
 * PartialCommit, which for B-LT and B-LTA levels commits, adds long-term validation data and may
 * queue a document timestamp, and then commits the document. Validate clears every cached result
 * and refills it from the SignatureValidator's properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using SignatureHelper = WebAlvetor.ABCpdf14.Internal.X509.SignatureHelper;

namespace WebAlvetor.ABCpdf12.Objects {
    [Category("Component")]
    [Description("A digital Signature Field.")]
    public class Signature :
        Field, IEquatable<Signature> {


        #region v_vars

        /// <summary>
        /// Cleared at the start of each Sign and Timestamp call and set only after the signer is
        /// fully configured, so a failed call leaves it null and FindSignatureToSign skips this
        /// field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SignatureHelper SignatureHelper;

        /// <summary>
        /// One instance is reused for every Sign call on this field; each call overwrites all of
        /// its settings before Initialise, and SigningTime reads its time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CryptographicMessageSigner CMSSigner =
            new CryptographicMessageSigner();

        /// <summary>
        /// Starts true and is reset to true (and the three flags below to false) at the start of
        /// every Validate, so until a validation completes the field reports modified, untrusted,
        /// not time-valid and not secure.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIsModified = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIsTrusted;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIsTimeValid;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIsSecure;

        /// <summary>
        /// Digest algorithm found by the last Validate; null before validation or after one that
        /// throws.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Oid mAlgorithm;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Uri mTimestampServiceUrl;

        /// <summary>
        /// Passed to the CMS signer on Sign, to the timestamper and to long-term validation in
        /// PartialCommit, and is the hash for the B-LTA document timestamp.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Oid mTimestampHashAlgorithm =
            new Oid(am.bkj(1513018282));

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValidationPolicyType mValidationPolicy;

        /// <summary>
        /// Set by the caller through CompliancePades, but Validate overwrites it with the level it
        /// detects without going through the setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PadesLevel mCompliancePades;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RevocationPolicy mDSSPolicy =
            RevocationPolicy.OcspThenCrl;

        /// <summary>
        /// Set true by Validate and cleared by the CompliancePades setter; while true,
        /// PartialCommit does nothing and returns false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mComplianceValidated;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<X509Certificate2> mReferenceCertificates;

        /// <summary>
        /// True only while PartialCommit's body runs and reset in its finally block; a nested
        /// PartialCommit call on the same field sees it and returns false at once.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mInPartialCommit;

        /// <summary>
        /// Local copy of the signer name; a non-blank value here wins over the name stored in the
        /// field dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mSigner;

        /// <summary>
        /// Cached signing time; the getter reloads it from the dictionary whenever it still holds
        /// the default value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime mSigningUtcTime;

        /// <summary>
        /// Set from sizeEstimate by the delegate overload of Sign; passed to the CMS signer and
        /// reused as the B-LTA timestamp reserve in PartialCommit when a custom signer exists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int MaxSignatureLength;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValidationInfo mValidity;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SigningDelegate mCustomSigner;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SigningDelegate2 mCustomSigner2;

        /// <summary>
        /// Passed on to signers by a numeric cast to SigningDelegateArgumentType, so its flag
        /// values are handed over as they stand.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DataType mCustomSignerArgumentType;

        #endregion

        internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
        }

        #region v_props
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public RevocationPolicy DSSPolicy {
            get { return mDSSPolicy; }
            set { mDSSPolicy = value; }
        }

        #endregion
        #region v_methods

        [Category("Settings")]
        [Description("Test whether the two Signatures are the same.")]
        public bool Equals(Signature other) {
            return base.Equals(other);
        }
        #endregion
        #region v_inst_props
        
        [Category("Settings")]
        [Description("The compliance level of the signature.")]
        public PadesLevel CompliancePades {
            get { return mCompliancePades; }
            set { mCompliancePades = value;
                mComplianceValidated = false; }
        }

        [Category("Settings")]
        [Description("The validation policy for certificates.")]
        public ValidationPolicyType ValidationPolicy {
            get { return mValidationPolicy; }
            set { mValidationPolicy = value; }
        }

        [Category("Settings")]
        [Description("The validation properties of the signature returned by the last call to Validate().")]
        public ValidationInfo Validity {
            get { return mValidity; }
            private set { mValidity = value; }
        }

        #endregion
        #region v_inst_methods

        [Category("Operation")]
        [Description("Return binary X509 certificate(s) data.")]
        public IEnumerable<byte[]> GetCertificates() {
            int outCount;
            return GetCertificates(out outCount);
        }

        [Category("Operation")]
        [Description("Return binary X509 certificate(s) data.")]
        public IEnumerable<byte[]> GetCertificates(out int outCount) {
            return X509.GetCertificates(AbstractDoc.Create(Doc), ID, SubFilter, out outCount);
        }

        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(string path, string password) {
            if (!File.Exists(path))
                throw PDFException.Create(am.bkj(1512974416));
            using FileStream fs = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read);
            Sign(fs, password);
        }

        [Category("Settings")]
        [Description("Sign a signature using a CustomSigner signing delegate.")]
        public void Sign(Oid oid, DataType dataType, int sizeEstimate, X509Certificate2 cert) {
            if (sizeEstimate < 32)
                throw PDFException.Create(am.bkj(1513015219) + 32);
            MaxSignatureLength = sizeEstimate;
            CustomSignerArgumentType = dataType;
            if (CustomSigner == null &&
                CustomSigner2 == null)
                throw PDFException.Create(am.bkj(1513024582));
            Sign(cert, (SecureString)null, oid);
        }

        [Category("Settings")]
        [Description("Sign a signature using a CustomSigner signing delegate.")]
        public void Sign(Oid oid, DataType dataType, int sizeEstimate) {
            // Same as the overload above with no certificate.
            Sign(oid, dataType, sizeEstimate, null);
        }

        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(byte[] data, string password) {
            using var ms = new MemoryStream(data);
            Sign(ms, password);
        }

        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(Stream stream, string password) {
            Sign(stream, password, null);
        }

        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(Stream stream, string password, Oid oid) {
            var cert = SigningCertificate.GetExportableCertFromStream(stream, password);
            Sign(cert, true, oid, null);
        }

        [Category("Settings")]
        [Description("Sign a signature using a private key.")]
        public void Sign(X509Certificate2 cert, bool silent) {
            if (CompliancePades > PadesLevel.None)
                Sign(cert, null, new Oid(CryptoConfig.MapNameToOID(am.bkj(1513018282))));
            else
                Sign(cert, silent, null, default);
        }
        
        [Category("Settings")]
        [Description("Sign a signature using a private key.")]
        public void Sign(X509Certificate2 cert, bool silent, Oid oid, X509IncludeOption? option) {
            var algorithmType = oid ?? new Oid(CryptoConfig.MapNameToOID(am.bkj(1513018282)));
            if (CompliancePades > PadesLevel.None) {
                Sign(cert, null, algorithmType);
                return;
            }
            // Cleared first so that an exception below leaves no stale helper for
            // FindSignatureToSign to pick up.
            SignatureHelper = null;
            try {
                // Reads a size multiplier from the document's integer settings at object 0 before
                // each signing.
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, am.bkj(1512974387));
                CMSSigner.TimestampServiceUrl = mTimestampServiceUrl;
                CMSSigner.TimestampHashAlgorithm = mTimestampHashAlgorithm;
                // A new SD captures CustomSigner and CustomSigner2 as they are now; its Signer is
                // null when neither is set, and delegates assigned after this call are not seen.
                CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
                CMSSigner.ExternalSignerArgumentType =
                    (SigningDelegateArgumentType)CustomSignerArgumentType;
                CMSSigner.MaxSignatureLength = MaxSignatureLength;
                CMSSigner.Compliance = (SignatureCompliance)mCompliancePades;
                CMSSigner.Initialise(cert, null,
                    oid, silent, option);
                // Copies the name and time chosen by Initialise into the field; a blank name or
                // default time leaves the existing entries alone.
                SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
                SignatureHelper = new SignatureHelper(CMSSigner);
                // Registered last, so only a fully configured field is queued; repeated calls add
                // the name again, which is harmless because FindSignatureToSign returns the first
                // match.
                RegisterSelf();
            } catch (PDFException) {
                throw;
            } catch (Exception ex) {
                throw PDFException.Transcode(ex, false);
            }
        }
        
        [Category("Settings")]
        [Description("Sign a signature using a private key - supports Hardware Security Modules")]
        public void Sign(X509Certificate2 cert, SecureString password, Oid oid) {
            SignatureHelper = null;
            try {
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, am.bkj(1512974387));
                CMSSigner.TimestampServiceUrl = mTimestampServiceUrl;
                CMSSigner.TimestampHashAlgorithm = mTimestampHashAlgorithm;
                CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
                CMSSigner.ExternalSignerArgumentType =
                    (SigningDelegateArgumentType)CustomSignerArgumentType;
                CMSSigner.MaxSignatureLength = MaxSignatureLength;
                CMSSigner.Compliance = (SignatureCompliance)mCompliancePades;
                CMSSigner.Initialise(cert, password,
                    oid, password != null, X509IncludeOption.WholeChain);
                SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
                SignatureHelper = new SignatureHelper(CMSSigner);
                RegisterSelf();
            } catch (PDFException) {
                throw;
            } catch (Exception ex) {
                throw PDFException.Transcode(ex, false);
            }
        }

        [Category("Settings")]
        [Description("The delegate called to perform a custom signing of the PDF content digest and signed attributes.")]
        public virtual SigningDelegate CustomSigner {
            get { return mCustomSigner; }
            set { mCustomSigner = value; }
        }
        
        [Category("Settings")]
        [Description("The delegate called to perform a custom signing and timestamping of the PDF content digest and signed attributes.")]
        public virtual SigningDelegate2 CustomSigner2 {
            get { return mCustomSigner2; }
            set { mCustomSigner2 = value; }
        }

        #endregion
        #region v_inst_protected
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal virtual DataType CustomSignerArgumentType {
            get { return mCustomSignerArgumentType; }
            set { mCustomSignerArgumentType = value; }
        }

        #endregion
        #region v_inst_internal
        
        [Category("Settings")]
        [Description("The revision at which the signature was signed.")]
        public virtual int SigningRevision {
            get {
                var r = ResolveObj(Atom.GetItem(Atom, am.bkj(1512991402)));

                return r == null ? Revision : r.Revision;
            }
        }

        #endregion
        #region v_inst_other

        /// <summary>
        /// Blank names and default times are ignored so existing values survive; ToUniversalTime
        /// treats a time of Unspecified kind as local before converting.
        /// </summary>
        internal void SetSignerNameAndDate(string pkSigner, DateTime time) {
            if (!string.IsNullOrWhiteSpace(pkSigner))
                Signer = pkSigner;
            if (time != default)
                SigningUtcTime = time.ToUniversalTime();
        }

        /// <summary>
        /// Keeps whatever argument type is already stored on the field.
        /// </summary>
        public void Timestamp(Oid oid, int reserve) {
            Timestamp(oid, CustomSignerArgumentType, reserve);
        }

        /// <summary>
        /// Logs to XSettings.Log when set and otherwise to a throwaway builder. A timestamp needs
        /// either a URL or a delegate, or it throws before changing any state.
        /// </summary>
        public void Timestamp(Oid oid, DataType dataType, int reserve) {
            var log = XSettings.Log ?? new StringBuilder();
            log.AppendLine(am.bkj(1513024521) + Name + am.bkj(1513024533));
            log.AppendLine(am.bkj(1513024997) + ABCOID.GetOidName(oid) + am.bkj(1513024974) + reserve);
            if (TimestampServiceUrl != null)
                log.AppendLine(am.bkj(1513024979) + TimestampServiceUrl);
            else if (CustomSigner != null ||
                CustomSigner2 != null)
                log.AppendLine(am.bkj(1513024958));
            if (CustomSigner == null &&
                CustomSigner2 == null &&
                TimestampServiceUrl == null)
                throw PDFException.Create(am.bkj(1513024900));
            // Stored before the try block, so it stays changed even if configuring the timestamper
            // fails.
            CustomSignerArgumentType = dataType;
            SignatureHelper = null;
            try {
                var docTimeStamper = new DocTimeStamper {
                    TimestampServiceUrl = TimestampServiceUrl,
                    TimestampHashAlgorithm = oid
                };
                // The reserve and delegate are applied only when a custom signer exists; with only
                // a URL the timestamper's MaxSignatureLength is left unset, and reserve is
                // ignored.
                if (CustomSigner != null ||
                    CustomSigner2 != null) {
                    docTimeStamper.ExternalSigningDelegate = new SD(this).CustomSign;
                    docTimeStamper.ExternalSignerArgumentType =
                        (SigningDelegateArgumentType)CustomSignerArgumentType;
                    docTimeStamper.MaxSignatureLength = reserve;
                }
                docTimeStamper.SignatureSizeMultiplier = Doc.GetInfoInt(0, am.bkj(1512974387));
                // As with Sign, the helper is set and the field registered only after
                // configuration succeeds; the stamp itself is produced at commit time.
                SignatureHelper = new SignatureHelper(docTimeStamper);
                RegisterSelf();
            } catch (PDFException) {
                throw;
            } catch (Exception ex) {
                throw PDFException.Transcode(ex, false);
            }
            log.AppendLine(am.bkj(1513024521) + Name + am.bkj(1513024830));
        }

        /// <summary>
        /// Runs immediately instead of being queued: long-term validation data is added for this
        /// field through a SignatureOperation, using the current URL, delegates and argument type.
        /// </summary>
        public void AddLTV(Oid oid) {
            var log = XSettings.Log ?? new StringBuilder();
            log.AppendLine(am.bkj(1513024783) + Name + am.bkj(1513024533));
            log.AppendLine(am.bkj(1513024788) + ABCOID.GetOidName(oid));
            var op = new SignatureOperation(Doc) {
                Log = log
            };
            op.AddLongTermValidation(this, TimestampServiceUrl, new SD(this).Signer, (SigningDelegateArgumentType)CustomSignerArgumentType, oid);
            log.AppendLine(am.bkj(1513024783) + Name + am.bkj(1513024830));
        }

        /// <summary>
        /// Creates the document's pending list on first use; names are appended without a duplicate
        /// check.
        /// </summary>
        internal void RegisterSelf() {
            if (Doc.mSignaturesToSign == null)
                Doc.mSignaturesToSign = new List<string>();
            Doc.mSignaturesToSign.Add(Name);
        }

        #endregion
        #region v_preset_props
        
        [Category("Settings")]
        [Description("Commit a previously signed signature to the document.")]
        public void Commit() {
            var log = XSettings.Log ?? new StringBuilder();
            log.AppendLine(am.bkj(1513022183) + Name + am.bkj(1513024533));
            PartialCommit();
            Doc.Commit();
            log.AppendLine(am.bkj(1513022183) + Name + am.bkj(1513024830));
        }

        /// <summary>
        /// Returns false without doing anything when re-entered, when the level is below
        /// PAdES_B_LT, or when Validate already set mComplianceValidated; otherwise it returns true
        /// after adding long-term validation data.
        /// </summary>
        internal bool PartialCommit() {
            var log = XSettings.Log ?? new StringBuilder();
            if (mInPartialCommit ||
                CompliancePades < PadesLevel.PAdES_B_LT ||
                mComplianceValidated)
                return false;
            log.AppendLine(am.bkj(1513022156) + Name + am.bkj(1513024533));
            try {
                mInPartialCommit = true;
                // For B-LTA the timestamp field is added before the commit so it is present in the
                // committed document; for B-LT stampName stays null and no timestamp is queued.
                string sigName = Name,
                    stampName = CompliancePades == PadesLevel.PAdES_B_LTA ?
                    Doc.Form.AddDocTimestamp().Name : null;
                Doc.Commit();
                // The pending list is dropped after this commit, so the only field left to sign
                // afterwards is the timestamp registered below.
                Doc.mSignaturesToSign = null;
                var op = new SignatureOperation(Doc) {
                    Log = log,
                    ReferenceCertificates = mReferenceCertificates
                };
                // The signature is looked up again by name in Doc.Form after the commit, and SD is
                // built from this field's own delegates through the two-argument constructor.
                op.AddLongTermValidation((Signature)Doc.Form.Fields[sigName],
                    mTimestampServiceUrl, new SD(CustomSigner,CustomSigner2).Signer,
                    (SigningDelegateArgumentType)CustomSignerArgumentType, mTimestampHashAlgorithm);

                // Copies this field's timestamp settings onto the new timestamp field; its
                // Timestamp call registers it, and Commit's Doc.Commit then writes it. Example:
                // B-LTA with a URL and no delegates gives a reserve of 0.
                if (stampName != null) {
                    op.ReferenceCertificates = mReferenceCertificates;
                    var ts = (Signature)Doc.Form.Fields[stampName];
                    ts.TimestampServiceUrl = mTimestampServiceUrl;
                    ts.CustomSigner = CustomSigner;
                    ts.CustomSigner2 = CustomSigner2;
                    // A reserve is kept only when a custom signer will produce the timestamp; with
                    // zero the reserve is left unset.
                    var size = CustomSigner == null && CustomSigner2 == null ? 0 : MaxSignatureLength;
                    ts.CustomSignerArgumentType = CustomSignerArgumentType;
                    ts.Timestamp(mTimestampHashAlgorithm, size);
                }
            } finally {
                mInPartialCommit = false;
            }
            log.AppendLine(am.bkj(1513022156) + Name + am.bkj(1513024830));
            return true;
        }
        
        #endregion
        #region v_props_internal
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DateTime SigningTime {
            // Reports the time set by the last CMS initialisation, or MinValue if the signer is
            // null.
            get {
                return CMSSigner == null ?
                    DateTime.MinValue :
                    CMSSigner.SigningTime;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Contents {
            get { return GetInfo(am.bkj(1513014370)); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Filter {
            get { return GetInfo(am.bkj(1512974365)); }
            set { SetInfo(am.bkj(1512974365), value); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string SubFilter {
            get { return GetInfo(am.bkj(1512974823)); }
            set { SetInfo(am.bkj(1512974823), value); }
        }

        #endregion
        #region v_props_protected
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool IsDocumentTimeStamp {
            // Compares one dictionary entry against a fixed name; Validate uses this to pass
            // MinValue instead of a stored signing time for document timestamps.
            get { return GetInfo(am.bkj(1513014348)) == am.bkj(1513014352); }
        }

        #endregion
        #region v_props_public
        
        [Category("Settings")]
        [Description("The location of the signing.")]
        public string Location {
            get { return GetInfo(am.bkj(1512974796)); }
            set { SetInfo(am.bkj(1512974796), value); }
        }

        [Category("Settings")]
        [Description("The reason for signing.")]
        public string Reason {
            get { return GetInfo(am.bkj(1512974804)); }
            set { SetInfo(am.bkj(1512974804), value); }
        }

        [Category("Settings")]
        [Description("The name of the person signing.")]
        public string Signer {
            // A non-blank local copy wins; otherwise the name comes from the field dictionary.
            get { return !string.IsNullOrWhiteSpace(mSigner) ?
                    mSigner : GetInfo(am.bkj(1512974782)); }
            // Writes both the local copy and the dictionary entry, so later reads return this
            // value.
            set { mSigner = value;
                SetInfo(am.bkj(1512974782), mSigner); }
        }

        [Category("Settings")]
        [Description("The URL to a timestamping service.")]
        public Uri TimestampServiceUrl {
            get { return mTimestampServiceUrl; }
            set { mTimestampServiceUrl = value; }
        }

        [Category("Settings")]
        [Description("The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256.")]
        public Oid TimestampHashAlgorithm {
            get { return mTimestampHashAlgorithm; }
            set { mTimestampHashAlgorithm = value; }
        }

        [Category("Settings")]
        [Description("A collection of certificates to be used as reference certificates for PADES_B_LT and PADES_B_LTA.")]
        public ICollection<X509Certificate2> ReferenceCertificates {
            get { return mReferenceCertificates; }
            set { mReferenceCertificates = value; }
        }

        [Category("Settings")]
        [Description("The time of signing in UTC format.")]
        public DateTime SigningUtcTime {
            get {
                // Loads the stored date lazily while the cache holds its default value, and marks
                // the result as UTC without converting it.
                if (mSigningUtcTime == default(DateTime) || mSigningUtcTime == DateTime.MinValue)
                    mSigningUtcTime = GetInfoDate(am.bkj(1512974722));
                return DateTime.SpecifyKind(mSigningUtcTime, DateTimeKind.Utc);
            }
            // A value of Unspecified kind is written as UTC, but the cache keeps the kind as
            // given; Local and Utc values are written as they are.
            set {
                mSigningUtcTime = value;
                SetInfoDate(am.bkj(1512974722), mSigningUtcTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(mSigningUtcTime, DateTimeKind.Utc) : mSigningUtcTime); }
        }

        [Category("Settings")]
        [Description("True if the PDF was modified after signing.")]
        public bool IsModified {
            // These flags reflect only the last Validate call and are not recomputed when read.
            get { return mIsModified; }
        }

        [Category("Settings")]
        [Description("True if the signature's certificate is trusted according to ValidationPolicy.")]
        public bool IsTrusted {
            get { return mIsTrusted; }
        }

        [Category("Settings")]
        [Description("True if the signature's certificate was time-valid when the document was signed.")]
        public bool IsTimeValid {
            get { return mIsTimeValid; }
        }

        [Category("Settings")]
        [Description("True if the signature and document look well formed and well applied.")]
        public bool IsSecure {
            get { return mIsSecure; }
        }

        [Category("Settings")]
        [Description("The type of hash algorithm used in the signature.")]
        public Oid Algorithm {
            get { return mAlgorithm; }
        }

        #endregion
        #region v_methods_other
        
        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate() {
            return Validate(true);
        }
        
        /// <summary>
        /// Clears every cached result before validating, so when Doc is not a Doc no validation
        /// happens, Validity stays null and false is returned.
        /// </summary>
        internal bool Validate(bool strict) {
            var log = XSettings.Log ?? new StringBuilder();
            log.AppendLine(am.bkj(1513022124) + Name + am.bkj(1513024533));
            mIsModified = true;
            mIsTrusted = false;
            mIsTimeValid = false;
            mIsSecure = false;
            mAlgorithm = null;
            mCompliancePades = PadesLevel.None;
            Validity = null;
            if (Doc is Doc doc)
                try {
                    var signingTime = IsDocumentTimeStamp ?
                        DateTime.MinValue :
                        GetInfoDate(am.bkj(1512974722));
                    SignatureProperties sigProperties =
                        new X509.SignatureValidator(AbstractDoc.Create(doc), ID, SubFilter, signingTime) {
                            ChainValidationPolicy = mValidationPolicy == ValidationPolicyType.EntireChainTrust,
                            ValidateTimestamp = (revision, signatureProperties) => {
                                // For each embedded timestamp, revocation information is fetched
                                // and verified for the revision after the one the validator
                                // reports.
                                FetchAndVerifyMissingRevocationInfo(doc, log, timestampRevision: revision + 1, r: null, false, signatureProperties, false);
                            }
                        }.Validate(strict);

                    Validity = new ValidationInfo(sigProperties);
                    mSigner = sigProperties.Name;
                    mSigningUtcTime = sigProperties.SigningTime;
                    // The detected level and validated flag are written directly, so a later
                    // PartialCommit will skip this field until CompliancePades is set again.
                    mCompliancePades = (PadesLevel)sigProperties.Compliance;
                    mComplianceValidated = true;
                    mAlgorithm = sigProperties.DigestAlgorithmOid;
                    mIsModified = sigProperties.IsModified;
                    mIsTrusted = sigProperties.IsTrusted;
                    mIsTimeValid = sigProperties.IsTimeValid;
                    mIsSecure = !sigProperties.IsCorrupted;
                } catch (PDFException) {
                    throw;
                } catch (Exception ex) {
                    throw PDFException.Transcode(ex, false);
                }
            log.AppendLine(am.bkj(1513022124) + Name + am.bkj(1513024830));
            // True only when validation ran and the signature is unmodified, trusted, time-valid
            // and not corrupted.
            return Validity != null && Validity.IsOK;
        }

        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate(IEnumerable certificates) {
            return Validate(certificates, true);
        }

        /// <summary>
        /// Certificates are added to the document's cache first; an import error comes back through
        /// the out parameter and is thrown before any validation runs.
        /// </summary>
        internal bool Validate(IEnumerable certificates, bool strict) {
            if (certificates != null &&
                Doc is Doc doc) {
                doc.mCertCache.AddOrImportRange(certificates, out var ex);
                if (ex != null)
                    throw ex;
            }
            return Validate(strict);
        }
        
        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate(string[] certificatePaths) {
            if (certificatePaths != null &&
                Doc is Doc doc)
                doc.mCertCache.ImportRange(certificatePaths);
            return Validate();
        }

        /// <summary>
        /// Returns the first listed name whose field is still a Signature with a helper set; names
        /// of other fields or fields whose signing failed are skipped, and null means nothing is
        /// pending.
        /// </summary>
        internal static Signature FindSignatureToSign(Doc doc) {
            if (doc.mSignaturesToSign == null)
                return null;
            foreach (var sigFieldName in doc.mSignaturesToSign)
                if (doc.Form[sigFieldName] is Signature sig &&
                    sig.SignatureHelper != null)
                    return sig;
            return null;
        }

        /// <summary>
        /// Builds a lock dictionary from a fixed string, adds it to the document's object soup,
        /// links it from the field as its lock entry and sets the field object's Version to 15.
        /// </summary>
        public void LockFields() {
            var sigFieldElement = new SignatureFieldElement(this);
            var lockObj = IndirectObject.FromString(am.bkj(1513022091));
            sigFieldElement.Host.Soup.Add(lockObj);
            var entryLock = new SignatureFieldLockElement(lockObj);
            sigFieldElement.EntryLock = entryLock;
            sigFieldElement.Object.Version = 15;
        }

        /// <summary>
        /// Throws when the catalog already holds a DocMDP signature. Otherwise it creates a
        /// reference object, puts it in a new reference array on the field's signature dictionary,
        /// sets that dictionary's Version to 16, creates the catalog permissions when absent and
        /// points DocMDP at this signature.
        /// </summary>
        public void Certify() {
            var catalog = new CatalogElement(Doc.ObjectSoup.Catalog);
            if (catalog.EntryPerms != null &&
                catalog.EntryPerms.EntryDocMDP != null)
                throw new Exception(am.bkj(1513022073));
            var sigFieldElement = new SignatureFieldElement(this);
            var signatureElement = (SignatureElement)sigFieldElement.EntryV;
            signatureElement.Object.Version = 16;
            var reference = Doc.AddObject(am.bkj(1513021955));
            var signatureReferenceElement = new SignatureReferenceElement(Doc.ObjectSoup[reference]);
            signatureElement.EntryReference = new ArrayElement<SignatureReferenceElement>(signatureElement, CreationOptions.Default);
            signatureElement.EntryReference.Add(signatureReferenceElement);
            if (catalog.EntryPerms == null)
                catalog.EntryPerms = new PermissionsElement(catalog, CreationOptions.Default);
            catalog.EntryPerms.EntryDocMDP = signatureElement;
        }

        /// <summary>
        /// True when any entry in the signature dictionary's reference array has a transform method
        /// equal to one fixed name; false when the field has no value or no references.
        /// </summary>
        public bool IsCertification {
            get {
                var sigFieldElement = new SignatureFieldElement(this);
                var signatureElement = (SignatureElement)sigFieldElement.EntryV;
                if (signatureElement != null &&
                    signatureElement.EntryReference != null) {
                    foreach (var entry in signatureElement.EntryReference)
                        if (entry != null &&
                            entry.EntryTransformMethod == am.bkj(1513019513))
                            return true;
                }
                return false;
            }
        }

        #endregion

        #region Helper class

        /// <summary>
        /// Snapshots the two custom delegates so later changes to the field's properties do not
        /// affect a signer already configured.
        /// </summary>
        internal sealed class SD {
            private SigningDelegate mCustomSigner;
            private SigningDelegate2 mCustomSigner2;

            public bool Exists {
                get { return mCustomSigner != null || mCustomSigner2 != null; }
            }

            /// <summary>
            /// Null when no delegate was captured, which lets a signer tell whether an external
            /// signing callback exists.
            /// </summary>
            public Func<byte[], int, byte[]> Signer {
                get { return Exists ? CustomSign : null; }
            }

            public SD(Signature s) {
                mCustomSigner = s.CustomSigner;
                mCustomSigner2 = s.CustomSigner2;
            }
            public SD(SigningDelegate s1, SigningDelegate2 s2) {
                mCustomSigner = s1;
                mCustomSigner2 = s2;
            }

            /// <summary>
            /// Prefers SigningDelegate2 and passes the integer state cast to State; a
            /// SigningDelegate gets only the data. Throws when neither was captured.
            /// </summary>
            public byte[] CustomSign(byte[] data, int state) {
                if (mCustomSigner2 != null)
                    return mCustomSigner2(data, (State)state);
                else if (mCustomSigner != null)
                    return mCustomSigner(data);
                throw new Exception(am.bkj(1513015253));
            }
        }
        #endregion

        #region Nested types

        [Category("Component")]
        [Description("The validation properties of a PDF signature.")]
        public class ValidationInfo {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal SignatureProperties mProps;

            internal ValidationInfo(SignatureProperties sigProperties) {
                mProps = sigProperties;
            }

            [Category("Settings")]
            [Description("The name of the signer of the signature as specified on the signer's certificate.")]
            public string SignerName {
                get { return mProps.Name; }
            }

            [Category("Settings")]
            [Description("The most authoritative UTC signing time for the signature.")]
            public DateTime SigningTime {
                get { return mProps.SigningTime; }
            }

            [Category("Settings")]
            [Description("Whether the SigningTime is an embedded timestamp.")]
            public bool SigningTimeIsTrusted {
                get { return mProps.SignatureHasTrustedTime; }
            }

            [Category("Settings")]
            [Description("The time the signature was validated. For signatures with long-term validation information this may be in the past.")]
            public DateTime? RevocationCheckingTime {
                get { return mProps.GetValidationTime(); }
            }

            [Category("Settings")]
            [Description("Whether the signature has long-term validation information")]
            public bool SignatureIsLTVEnabled {
                get { return mProps.HasValidLTVData; }
            }

            [Category("Settings")]
            [Description("The document revision the signature applies to.")]
            public int DocumentRevision {
                get { return mProps.Revision; }
            }

            [Category("Settings")]
            [Description("The X509Chain as used to validate the signature.")]
            public X509Chain CertificateChain {
                get { return mProps.CertificateChain; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal bool IsOK {
                // All four conditions must hold; this is the result Validate returns.
                get {
                    return !mProps.IsModified &&
                        mProps.IsTrusted &&
                        mProps.IsTimeValid &&
                        !mProps.IsCorrupted;
                }
            }
        }

        [Category("Settings")]
        [Description("The type of data which will be passed to and returned from the custom signing delegate.")]
        [Flags]
        public enum DataType {
            [Category("Settings")]
            [Description("When signing the callback will be provided with a PKCS9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.")]
            Pkcs9Digest = 0,
            [Category("Settings")]
            [Description("When signing the callback will be provided with a hashed digest of the document data.")]
            RawDigest = 1,
            [Category("Settings")]
            [Description("When time stamping provide the callback with a hashed digest, the time stamp message imprint, rather than an RFC 3161 time stamp request.")]
            TimeStampDigest = 2,
            [Category("Settings")]
            [Description("When time stamping the callback will return a time stamp token rather than an RFC 3161 time stamp response.")]
            TimeStampToken = 4,
            [Category("Settings")]
            [Description("Do not use any supplied URL to embed a time stamp.")]
            NoEmbeddedTimeStampUrl = 8,
            [Category("Settings")]
            [Description("Do not use any supplied callback to embed a time stamp.")]
            NoEmbeddedTimeStampCustom = 16,
        }

        [Category("Settings")]
        [Description("The PAdES digital signature standard the signature should conform to.")]
        public enum PadesLevel {
            [Category("Settings")]
            [Description("No electronic digital signature standard.")]
            None = 0,
            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-B.")]
            PAdES_B_B = 1,
            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-T.")]
            PAdES_B_T = 2,
            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-LT.")]
            PAdES_B_LT = 3,
            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-LTA.")]
            PAdES_B_LTA = 4,
        }

        /// <summary>
        /// Stored in DSSPolicy with OcspThenCrl as its default.
        /// </summary>
        public enum RevocationPolicy {
            None = 0,
            Ocsp = 1,
            Crl = 2,
            OcspThenCrl = 3,
            CrlThenOcsp = 4,
        }

        [Category("Settings")]
        [Description("The delegate type called to perform a custom signing of the PDF content digest and signed attributes.")]
        public delegate byte[] SigningDelegate(byte[] data);

        public delegate byte[] SigningDelegate2(byte[] data, State state);

        /// <summary>
        /// Passed to SigningDelegate2 by casting the integer state that SD.CustomSign receives.
        /// </summary>
        [Flags]
        public enum State {
            None = 0,
            Signing = 1,
            Timestamping = 2,
        }

        [Category("Settings")]
        [Description("The validation policy type for certificates.")]
        public enum ValidationPolicyType {
            [Category("Settings")]
            [Description("Chain must have a trusted root.")]
            EntireChainTrust = 0,
            [Category("Settings")]
            [Description("Certificate(s) must have been signed with specified public keys.")]
            CertificateSignatureOnly = 1,
        }

        #endregion
    }
}
