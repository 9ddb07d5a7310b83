using System;

using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Linq;
using StringBuilder = System.Text.StringBuilder;
using System.IO;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.X509;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf.Crypto;
using System.Security.Cryptography.X509Certificates;


namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// Signature specific version of AcroForm <see cref="XRef.Field">Field</see>.
	/// </summary>
	[CategoryAttribute("Component")]
	[DescriptionAttribute("A digital Signature Field.")]
	public partial class Signature : Field, IEquatable<Signature>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SignatureHelper SignatureHelper;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool bSignatureModified = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool bSignatureIsTrusted;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool bSignatureIsTimeValid;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool bSignatureSecure;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Oid sigAlgorithm;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CryptographicMessageSigner CMSSigner = new();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Uri tsUrl;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Oid tsHashAlgorithm = new(M.bkj(1513018282));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ValidationPolicyType policy = ValidationPolicyType.EntireChainTrust;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PadesLevel complianceLevel;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool complianceVerified;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<X509Certificate2> referenceCertificates;
		internal SigningDelegate mExternalSigner;
		internal DataType mExternalSignerArgumentType;
		internal int mMaxSignatureBytes;
		// Delays signature/DSS commitment
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mSigningProcess = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string signerName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime signingTime;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ValidationInfo info = null;
		// Signature revocation policy
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		RevocationPolicy policyDSS = RevocationPolicy.OcspThenCrl;

		/// <summary>
		/// Create a signature from an <see cref="Internal.NIndirectObject">NIndirectObject</see> and <see cref="ObjectSoup">ObjectSoup</see>.
		/// </summary>
		/// <param name="inIndirectObject">The defining object.</param>
		/// <param name="objects">The containing <see cref="ObjectSoup">ObjectSoup</see>.</param>
		internal Signature( NIndirectObject inIndirectObject, ObjectSoup objects ) : base( inIndirectObject, objects )
		{
		}
		/// <summary>
		/// The policy to use when adding DSS objects.
		/// </summary>
		internal RevocationPolicy DSSPolicy { get { return policyDSS; } set { policyDSS = value; } }
		/// <summary>
		/// Test whether the two Signatures are the same.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two Signatures are the same.")]
		public bool Equals( Signature other )
		{
			// Equality is inherited from Field, so two Signature wrappers of the same field
			// compare as equal.
			return base.Equals( other );
		}
		/// <summary>
		/// The compliance level of the signature.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The compliance level of the signature.")]
		public PadesLevel CompliancePades { get { return complianceLevel; } set { complianceLevel = value; complianceVerified = false; } }
        /// <summary>
        /// The validation policy for certificates.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("The validation policy for certificates.")]
        public ValidationPolicyType ValidationPolicy { get { return policy; } set { policy = value; } }
        /// <summary>
        /// The validation information for the signature.
        /// </summary>
        internal ValidationInfo Validity { get { return info; } }
		/// <summary>
		/// Set the validation information for the signature.
		/// </summary>
		private void SetValidity( ValidationInfo value ) { info = value; }
		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		[CategoryAttribute( "Operation" ), DescriptionAttribute( "Return binary X509 certificate(s) data." )]
		public IEnumerable<byte[]> GetCertificates() { int count; return GetCertificates( out count ); }
		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		[CategoryAttribute( "Operation" ), DescriptionAttribute( "Return binary X509 certificate(s) data." )]
		public IEnumerable<byte[]> GetCertificates( out int outCount )
		{
			// The document is wrapped in a fresh abstraction on each call; outCount reports the
			// number of certificates found.
			return X509.GetCertificates( AbstractDoc.Create( Doc ), ID, SubFilter, out outCount );
		}
		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key and password.")]
		public void Sign(string path, string password)
		{
			if (!File.Exists(path))
				throw PDFException.Create(M.bkj(1512974416));
			using FileStream stream = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read);
			Sign(stream, password);
		}
		/// <summary>
		/// Sign a signature using a CustomSigner signing delegate.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a CustomSigner signing delegate.")]
		public void Sign(Oid oid, DataType dataType, int sizeEstimate)
		{
			// A reserve below 32 bytes is rejected. The size given is the maximum length reserved
			// for the signature produced by the delegate.
			if (sizeEstimate < 32) throw PDFException.Create(M.bkj(1513015219) + 32);
			mMaxSignatureBytes = sizeEstimate;
			mExternalSignerArgumentType = dataType;
			// The size and data type are stored before this check, so they remain set even if it
			// throws.
			if (CustomSigner == null) throw PDFException.Create(M.bkj(1513015137));
			// A null certificate and password route signing through the CustomSigner delegate.
			// With a null password, Initialise gets silent set to false.
			Sign((X509Certificate2)null, (System.Security.SecureString)null, oid);
		}
		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key and password.")]
		public void Sign( byte[] data, string password )
		{
			using var stream = new MemoryStream( data );
			Sign( stream, password );
		}
		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key and password.")]
		public void Sign( Stream stream, string password )
		{
			Sign( stream, password, null );
		}
		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key and password.")]
		public void Sign( Stream stream, string password, Oid oid )
		{
			// The certificate is loaded as exportable so that its private key can be used for CMS
			// signing.
			X509Certificate2 x509 = CMS.SigningCertificate.GetExportableCertFromStream(stream, password);
			Sign( x509, true, oid, null );
		}
		/// <summary>
		/// Sign a signature using a private key.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key.")]
		public void Sign(X509Certificate2 cert, bool silent)
		{
			// When a PAdES level is set, signing goes through the SecureString overload, which
			// always embeds the whole chain; the silent flag is not passed on.
			if (CompliancePades == PadesLevel.None)
				Sign(cert, silent, null, null);
			else
				Sign(cert, null, new Oid(CryptoConfig.MapNameToOID(M.bkj(1513018282))));
		}
		/// <summary>
		/// Sign a signature using a private key.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key.")]
		public void Sign(X509Certificate2 cert, bool silent, Oid oid, X509IncludeOption? option)
		{
			var appOID = oid ?? new Oid(CryptoConfig.MapNameToOID(M.bkj(1513018282)));
			// A PAdES level overrides the caller's silent flag and include option.
			if (CompliancePades != PadesLevel.None)
			{
				Sign(cert, null, appOID);
				return;
			}
			// The helper is cleared first, so a failed Initialise leaves no stale helper for
			// FindSignatureToSign to pick up.
			SignatureHelper = null;
			try
			{
				CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, M.bkj(1512974387));
				CMSSigner.TimestampServiceUrl = tsUrl;
				CMSSigner.TimestampHashAlgorithm = tsHashAlgorithm;
				SD customSigningDelegate = new(this);
				CMSSigner.ExternalSigningDelegate = customSigningDelegate.Signer;
				CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)mExternalSignerArgumentType;
				CMSSigner.MaxSignatureLength = mMaxSignatureBytes;
				CMSSigner.Compliance = (ABCpdf.Crypto.SignatureCompliance)complianceLevel;
				// The caller's oid is passed here, possibly null, not appOID; appOID is used only
				// on the PAdES path.
				CMSSigner.Initialise(cert, null, oid, silent, option);
				SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
				SignatureHelper = new SignatureHelper(CMSSigner);
				RegisterSelf();
			}
			catch (PDFException) { throw; }
			catch (Exception inputException) { throw PDFException.Transcode(inputException, false); }
		}
		/// <summary>
		/// Sign a signature using a private key - supports Hardware Security Modules
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key - supports Hardware Security Modules")]
		public void Sign(X509Certificate2 cert, System.Security.SecureString password, Oid oid)
		{
			// The helper is cleared first, so a failure leaves this signature without a helper and
			// it is not signed by a later commit.
			SignatureHelper = null;
			try
			{
				CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, M.bkj(1512974387));
				CMSSigner.TimestampServiceUrl = tsUrl;
				CMSSigner.TimestampHashAlgorithm = tsHashAlgorithm;
				SD customSigningDelegate = new SD(this);
				CMSSigner.ExternalSigningDelegate = customSigningDelegate.Signer;
				CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)mExternalSignerArgumentType;
				CMSSigner.MaxSignatureLength = mMaxSignatureBytes;
				CMSSigner.Compliance = (ABCpdf.Crypto.SignatureCompliance)complianceLevel;
				// Prompting is silent only when a password is supplied.
				CMSSigner.Initialise(cert, password, oid, password != null, X509IncludeOption.WholeChain);
				SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
				SignatureHelper = new SignatureHelper(CMSSigner);
				RegisterSelf();
			}
			catch (PDFException) { throw; }
			catch (Exception inputException) { throw PDFException.Transcode(inputException, false); }
		}
		/// <summary>
		/// The delegate called to perform a custom signing of the PDF content digest and signed attributes.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "The delegate called to perform a custom signing of the PDF content digest and signed attributes." )]
		public virtual SigningDelegate CustomSigner {
			get {
				return mExternalSigner;
			}
			set {
				mExternalSigner = value;
			}
		}
		/// <summary>
		/// The revision at which the signature was signed.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "The revision at which the signature was signed." )]
		public virtual int SigningRevision {
			get {
				// If the referenced object cannot be resolved, the field's own revision is used.
				var A = (IndirectObject)ResolveObj( Atoms.Atom.GetItem( Atom, M.bkj( 1512991402 ) ) );
				return A != null ? A.Revision : Revision;
			}
		}
		/// <summary>
		/// Set the signer name and the signing time where they are available.
		/// </summary>
		internal void SetSignerNameAndDate( string pkSigner, DateTime time )
		{
			// Blank names and default times are ignored, so existing dictionary values are not
			// overwritten with empties.
			if (!string.IsNullOrWhiteSpace(pkSigner)) Signer = pkSigner;
			if (time != default(DateTime)) SigningUtcTime = time;
		}
		/// <summary>
		/// Create a document timestamp on the AcroForm.
		/// </summary>
		internal void Timestamp( Oid oid, int reserve )
		{
			// Exactly one timestamp source is allowed: either a custom signer or a timestamp
			// service URL, never both and never neither.
			if (CustomSigner != null && tsUrl != null)
				throw PDFException.Create(M.bkj(1513015083));
			if (CustomSigner == null && tsUrl == null)
				throw PDFException.Create(M.bkj(1513014477));
			// Clear cache.
			SignatureHelper = null;
			try
			{
				DocTimeStamper timeStamper = new()
				{
					TimestampServiceUrl = tsUrl,
					TimestampHashAlgorithm = oid
				};
				if (CustomSigner != null)
				{
					SD customSigningDelegate = new(this);
					timeStamper.ExternalSigningDelegate = customSigningDelegate.Signer;
					// The reserve only matters for a custom signer, because the service response
					// size is not known in advance.
					timeStamper.MaxSignatureLength = reserve;
				}
				timeStamper.SignatureSizeMultiplier = Doc.GetInfoInt(0, M.bkj(1512974387));
				var helper = new SignatureHelper(timeStamper);
				SignatureHelper = helper;
				RegisterSelf();
			}
			catch (PDFException) { throw; }
			catch (Exception inputException) { throw PDFException.Transcode(inputException, false); }
		}
		internal void AddLTV( Oid oid )
		{
			var op = new SignatureOperation(Doc);
			op.AddLongTermValidation(this, tsUrl, oid);
		}
		/// <summary>
		/// Register self.
		/// </summary>
		internal void RegisterSelf()
		{
			if (Doc.mSignaturesToSign == null) Doc.mSignaturesToSign = new List<String>();
			// Names are added without checking for duplicates. Signing the same field twice adds
			// it twice, and FindSignatureToSign returns the first match that has a helper.
			Doc.mSignaturesToSign.Add(Name);
		}
		/// <summary>
		/// Commit a previously signed signature to the document.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "Commit a previously signed signature to the document." )]
		public void Commit()
		{
			PartialCommit();
			// The full commit runs even when PartialCommit returns false, so pending signatures
			// and DSS still get written.
			Doc.Commit(); // Force DSS and downstream signatures ahead.
		}
		/// <summary>
		/// Commit a previously signed signature to the document optionally with follow-on DSS and downstream signatures.
		/// </summary>
		internal bool PartialCommit()
		{
			// Return if already committing, below long-term validation level or already verified.
			if (mSigningProcess || complianceLevel < PadesLevel.PAdES_B_LT || complianceVerified)
				return false;
			// Commit to self and add any timestamped signatures.
			try
			{
				// Set before any commit so that re-entrant calls to PartialCommit during
				// Doc.Commit or AddLongTermValidation return false at once; the finally block
				// always clears it, even when a step throws.
				mSigningProcess = true;
				string valName = Name;
				// Support adding document timestamp on ETSI.RFC3161
				var docTimeStampName = (complianceLevel == PadesLevel.PAdES_B_LTA) ? Doc.Form.AddDocTimestamp().Name : null;
				// The doc timestamp field must be added before this commit so it is part of the
				// committed revision; the LTV data and the timestamp are then applied to the new
				// revision afterwards.
				Doc.Commit();
				// The existing AcroForm will be new object.
				Doc.mSignaturesToSign = null;
				// Reference certificates.
				SignatureOperation op = new SignatureOperation(Doc);
				op.ReferenceCertificates = referenceCertificates;
				// The field is looked up again by its saved name because, after the commit, the
				// form holds new objects and "this" may no longer be the instance stored in the
				// document.
				op.AddLongTermValidation((Signature)Doc.Form.Fields[valName], tsUrl, tsHashAlgorithm);
				if (docTimeStampName != null)
				{
					op.ReferenceCertificates = referenceCertificates;
					// The document timestamp is signed last, so it covers the signature and the
					// long-term validation data added just before it.
					Signature signature = (Signature)Doc.Form.Fields[docTimeStampName];
					signature.TimestampServiceUrl = tsUrl;
					// A reserve of zero is passed. Timestamp only uses the reserve when a
					// CustomSigner is set, and Timestamp throws if both a CustomSigner and a URL
					// are set.
					signature.Timestamp(tsHashAlgorithm, 0);
				}
			}
			finally
			{
				mSigningProcess = false;
			}
			return true;
		}
		/// <summary>
		/// The signing time in UTC format.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal DateTime SigningTime {
			get {
				// This is MinValue only if CMSSigner has been set to null. It is reported from the
				// signer, not from the dictionary.
				if (CMSSigner == null) return DateTime.MinValue;
				return CMSSigner.SigningTime;
			}
		}
		/// <summary>
		/// Contents of the Dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Contents {
			get { return GetInfo(M.bkj(1513014370)); }
		}
		/// <summary>
		/// Filter of the Dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Filter {
			get { return GetInfo(M.bkj(1512974365)); }
			set { SetInfo(M.bkj(1512974365), value); }
		}
		/// <summary>
		/// SubFilter of the Dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string SubFilter {
			get { return GetInfo(M.bkj(1512974823)); }
			set { SetInfo(M.bkj(1512974823), value); }
		}
		/// <summary>
		/// Document time-stamp properties.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IsDocumentTimeStamp { get { return GetInfo(M.bkj(1513014348)) == M.bkj(1513014352); } }
		/// <summary>
		/// The location of the signing.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "The location of the signing." )]
		public string Location {
			get { return GetInfo(M.bkj(1512974796)); }
			set { SetInfo(M.bkj(1512974796), value); }
		}
		/// <summary>
		/// The reason for signing.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "The reason for signing." )]
		public string Reason {
			get { return GetInfo(M.bkj(1512974804)); }
			set { SetInfo(M.bkj(1512974804), value); }
		}
		/// <summary>
		/// The name of the person signing.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "The name of the person signing." )]
		public string Signer {
			get {
				// A name taken from the certificate or from validation takes precedence over the
				// value stored in the dictionary.
				if (!string.IsNullOrWhiteSpace(signerName)) return signerName;
				return GetInfo(M.bkj(1512974782));
			}
			set { signerName = value; SetInfo(M.bkj(1512974782), signerName); }
		}
		/// <summary>
		/// The URL to a timestamping service.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The URL to a timestamping service.")]
		public Uri TimestampServiceUrl { get { return tsUrl; } set { tsUrl = value; } }
		/// <summary>
		/// The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256.")]
		public Oid TimestampHashAlgorithm { get { return tsHashAlgorithm; } set { tsHashAlgorithm = value; } }
		/// <summary>
		/// The reference certificates used when adding long-term validation information.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The URL to a timestamping service.")]
		public ICollection<X509Certificate2> ReferenceCertificates { get { return referenceCertificates; } set { referenceCertificates = value; } }
		/// <summary>
		/// The time of signing in UTC format.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "The time of signing in UTC format." )]
		public DateTime SigningUtcTime { 
			get { 
				// The value is read lazily from the dictionary and cached. It is then always
				// reported as UTC, whatever its stored kind.
				if (signingTime == default(DateTime) || signingTime == DateTime.MinValue) signingTime = GetInfoDate(M.bkj(1512974722)); 
				return DateTime.SpecifyKind(signingTime, DateTimeKind.Utc); 
			} 
			set { 
				signingTime = value; 
				// An unspecified kind is treated as UTC. Local times are written as they are.
				SetInfoDate(M.bkj(1512974722), signingTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(signingTime, DateTimeKind.Utc) : signingTime);
			}
		}
		/// <summary>
		/// True if the PDF was modified after signing.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "True if the PDF was modified after signing." )]
		public bool IsModified { get { return bSignatureModified; } }
		/// <summary>
		/// True if the signature's certificate is trusted according to ValidationPolicy.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "True if the signature's certificate is trusted according to ValidationPolicy." )]
		public bool IsTrusted { get { return bSignatureIsTrusted; } }
		/// <summary>
		/// True if the signature's certificate was time-valid when the document was signed.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "True if the signature's certificate was time-valid when the document was signed." )]
		public bool IsTimeValid { get { return bSignatureIsTimeValid; } }
		/// <summary>
		/// True if the signature and document look well formed and well applied.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "True if the signature and document look well formed and well applied." )]
		public bool IsSecure { get { return bSignatureSecure; } }
		/// <summary>
		/// The type of hash algorithm used in the signature.
		/// </summary>
		[CategoryAttribute( "Settings" ), DescriptionAttribute( "The type of hash algorithm used in the signature." )]
		public Oid Algorithm { get { return sigAlgorithm; } }
		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Check and validate the status of this signature.")]
		public bool Validate()
		{
			var A = this;
			// The results are reset to a failing state before validating, so if Doc is null or
			// validation throws, the signature reads as modified and untrusted, and Validity stays
			// null.
			A.bSignatureModified = true;
			A.bSignatureIsTrusted = false;
			A.bSignatureIsTimeValid = false;
			A.bSignatureSecure = true;
			A.sigAlgorithm = null;
			A.complianceLevel = PadesLevel.None;
			// Marking the level as verified stops PartialCommit from re-committing a signature
			// that was read back from an existing document.
			A.complianceVerified = true;
			A.SetValidity(null);

			Doc sigDoc = Doc;
			if (sigDoc != null)
				try
				{
					// Document timestamps carry no signing time of their own here, so MinValue is
					// passed and the validator finds the time itself.
					DateTime signingTime = IsDocumentTimeStamp ? DateTime.MinValue : GetInfoDate(M.bkj(1512974722));
					var validator = new SignatureValidator(AbstractDoc.Create(sigDoc), ID, SubFilter, signingTime)
					{
						ChainValidationPolicy = policy == ValidationPolicyType.EntireChainTrust,
						ValidateTimestamp = (lastByte, props) =>
						{
							// lastByte is the index of the last signed byte. If it is not the
							// final byte of the source, bytes were appended after signing, for
							// example DSS or later revisions, and only that unsigned tail is
							// handed to the processor. Example: a source of 1000 bytes with
							// lastByte 799 processes bytes 800 to 999.
							if (lastByte + 1 != sigDoc.SourceContentForDoc.Length) 
							{
								UnsignedDataProcessor processor = new( sigDoc.SourceContentForDoc.Length, sigDoc.Tree.Encrypt );
								processor.documentContentHandler = signatureContentHandler;
								processor.Process( sigDoc.SourceContentForDoc, lastByte + 1 );
							}
						}
					}.Validate(true);
					SetValidity(new ValidationInfo(validator));
					signerName = validator.Name;
					this.signingTime = validator.SigningTime;
					complianceLevel = (PadesLevel)validator.Compliance;
					sigAlgorithm = validator.DigestAlgorithmOid;
					bSignatureModified = validator.IsModified;
					bSignatureIsTrusted = validator.IsTrusted;
					bSignatureIsTimeValid = validator.IsTimeValid;
					bSignatureSecure = !validator.IsCorrupted;
				}
				catch (PDFException) { throw; }
				catch (Exception inputException) { throw PDFException.Transcode(inputException, false); }
			// This is true only when validation ran and the signature is unmodified, trusted,
			// time-valid and not corrupted.
			return Validity != null && Validity.IsOK;
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Check and validate the status of this signature.")]
		public bool Validate(IEnumerable certificates)
		{
			// A null certificates argument skips the cache import but still validates against the
			// certificates that are already cached.
			Doc doc = certificates == null ? null : Doc;
			if (doc != null) {
				Exception certCacheImportError;
				doc.mCertCache.AddOrImportRange(certificates, out certCacheImportError);
				// The import error is rethrown as it is, not transcoded, and validation does not
				// run.
				if (certCacheImportError != null) throw certCacheImportError;
			}
			return Validate();
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Check and validate the status of this signature.")]
		public bool Validate(string[] certificatePaths)
		{
			// Null paths skip the import; any error from ImportRange propagates before validation.
			Doc doc = certificatePaths == null ? null : Doc;
			if (doc != null) doc.mCertCache.ImportRange(certificatePaths);
			return Validate();
		}

		// Helpers

		/// <summary>
		/// Find first signature with a helper.
		/// </summary>
		internal static Signature FindSignatureToSign( Doc doc )
		{
			// Returns null when nothing has been registered for signing since the last commit
			// cleared the list.
			if (doc.mSignaturesToSign == null) return null;
			foreach (var name in doc.mSignaturesToSign)
			{
				var sig = doc.Form[name] as Signature;
				// Fields that were registered but have no helper, because their signing failed or
				// was cleared, are skipped.
				if (sig != null && sig.SignatureHelper != null) return sig;
			}
			return null;
		}

		/// <summary>
		/// The delegate type called to perform a custom signing of the PDF content digest and signed attributes.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The delegate type called to perform a custom signing of the PDF content digest and signed attributes.")]
		public delegate byte[] SigningDelegate( byte[] data );

		/// <summary>
		/// The type of data which will be passed to the custom signing delegate.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The type of data which will be passed to the custom signing delegate.")]
		public enum DataType {
			/// <summary>
			/// A Pkcs9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("A Pkcs9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.")]
			Pkcs9Digest = 0,
			/// <summary>
			/// A hashed digest of the document data.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("A hashed digest of the document data.")]
			RawDigest
		}
		/// <summary>
		/// The validation policy type for certificates.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The validation policy type for certificates.")]
		public enum ValidationPolicyType {
			/// <summary>
			/// Chain must have a trusted root.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Chain must have a trusted root.")]
			EntireChainTrust = 0,
			/// <summary>
			/// Certificate(s) must have been signed with specified public keys.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Certificate(s) must have been signed with specified public keys.")]
			CertificateSignatureOnly = 1
		}
		/// <summary>
		/// The PAdES digital signature standard the signature should conform to.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The PAdES digital signature standard the signature should conform to.")]
		public enum PadesLevel : int
		{
			/// <summary>
			/// No electronic digital signature standard.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("No electronic digital signature standard.")]
			None = 0,
			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-B.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Conforming to ETSI PAdES baseline level B-B.")]
			PAdES_B_B = 1,
			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-T.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Conforming to ETSI PAdES baseline level B-T.")]
			PAdES_B_T = 2,
			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-LT.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Conforming to ETSI PAdES baseline level B-LT.")]
			PAdES_B_LT = 3,
			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-LTA.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Conforming to ETSI PAdES baseline level B-LTA.")]
			PAdES_B_LTA = 4
		}

		internal enum RevocationPolicy {
			Ocsp = 1,
			Crl = 2,
			OcspThenCrl = 3,
			CrlThenOcsp = 4
		}

		internal sealed class SD {
			private SigningDelegate d;
			/// <summary>
			/// The delegate is captured when the object is constructed, so later changes to
			/// CustomSigner do not affect a signer that is already configured.
			/// </summary>
			public SD( Signature s ) { d = s.CustomSigner; }
			public bool Exists { get { return d != null; } }
			public Func<byte[], int, byte[]> Signer { get { return Exists ? CustomSign : null; } }
			/// <summary>
			/// The state argument is ignored. A null delegate throws, although Signer returns null
			/// in that case, so this path is not normally reached.
			/// </summary>
			public byte[] CustomSign( byte[] data, int state ) { if (d != null) return d( data ); throw new Exception( M.bkj( 1513015253 ) ); }
		}

		/// <summary>
		/// The validation properties of a PDF signature.
		/// </summary>
		[CategoryAttribute( "Component" ), DescriptionAttribute( "The validation properties of a PDF signature." )]
		internal class ValidationInfo {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal SignatureProperties mProps;

			/// <summary>
			/// Initializes a new instance of the ValidationInfo class.
			/// </summary>
			internal ValidationInfo( SignatureProperties sigProperties ) { mProps = sigProperties; }
			
			/// <summary>
			/// The name of the signer of the signature as specified on the signer's certificate.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("The name of the signer of the signature as specified on the signer's certificate.")]
			public string SignerName { get { return mProps.Name; } }
			/// <summary>
			/// The most authoritative UTC signing time for the signature.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("The most authoritative UTC signing time for the signature.")]
			public DateTime SigningTime { get { return mProps.SigningTime; } }
			/// <summary>
			/// Whether the SigningTime is an embedded timestamp.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Whether the SigningTime is an embedded timestamp.")]
			public bool SigningTimeIsTrusted { get { return mProps.SignatureHasTrustedTime; } }
			/// <summary>
			/// The time the signature was validated. For signatures with long-term validation information this may be in the past.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("The time the signature was validated. For signatures with long-term validation information this may be in the past.")]
			public DateTime? RevocationCheckingTime { get { return mProps.GetValidationTime(); } }
			/// <summary>
			/// Whether the signature has long-term validation information
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("Whether the signature has long-term validation information")]
			public bool SignatureIsLTVEnabled { get { return mProps.HasValidLTVData; } }
			/// <summary>
			/// The document revision the signature applies to.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("The document revision the signature applies to.")]
			public int DocumentRevision { get { return mProps.Revision; } }
			/// <summary>
			/// The X509Chain as used to validate the signature.
			/// </summary>
			[CategoryAttribute("Settings"), DescriptionAttribute("The X509Chain as used to validate the signature.")]
			public X509Chain CertificateChain { get { return mProps.CertificateChain; } }
			/// <summary>
			/// True if the PDF was not modified after signing, and the signature and signer certificate were valid when signed.
			/// </summary>	
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal bool IsOK { get { return !mProps.IsModified && mProps.IsTrusted && mProps.IsTimeValid && !mProps.IsCorrupted; } }
		}
	}
}
