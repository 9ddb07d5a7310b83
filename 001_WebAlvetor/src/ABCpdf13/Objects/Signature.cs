using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using static WebAlvetor.ABCpdf14.Internal.X509;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A Signature form field.
	/// </summary>
	[Description("A digital Signature Field.")]
	[Category("Component")]
	public partial class Signature : Field, IEquatable<Signature>
	{
		/// <summary>
		/// This is copied to the signer only by the SecureString Sign overload.
		/// </summary>
		bool mIncludeDetailedBuildInfo = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SignatureHelper SignatureHelper;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();

		#region Signature Validation Status (publicly read-only)
		private bool mOk = true;
		private bool mTrusted = false;
		private bool mDateValid = false;
		private bool mNoCorruption = false;
		private Oid mDigestAlgorithm = null;

		/// <summary>
		/// Revocation and Certificate Revocation List (CRL) policy for Document Security Store (DSS)
		/// </summary>
		public RevocationPolicy DSSPolicy { get; set; } = RevocationPolicy.OcspThenCrl;


		/// <summary>
		/// Revocation and certificate Revocation List (CRL) policy for Validation Related Information (VRI)
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PartialChainPolicy VRIPolicy { get; set; }

		private Oid mTimestampHashAlgorithm = new Oid(SignatureKeys.SHA256);
		private Uri mTimestampServiceURL;
		private ValidationInfo mValidity;
		private SigningDelegate mCustomSigner;
		private SigningDelegate2 mCustomSigner2;
		private DataType mCustomSignerArgumentType = DataType.Pkcs9Digest;
		#endregion
		/// <summary>
		/// The maximum size of the signature in bytes.
		/// </summary>
		public int MaxSignatureLength { get; set; }

		#region Constructors

		internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		#endregion
		#region IEquatable
		/// <summary>
		/// Test whether the two Signatures are the same.
		/// </summary>
		/// <param name="other">Signature being compared to.</param>
		/// <returns>True if the signatures are same object, else returns false.</returns>
		[Description("Test whether the two Signatures are the same."), Category("Settings")]
		public bool Equals(Signature other)
		{
			return base.Equals(other);
		}
		#endregion
		#region Compliance and Verbosity
		private PadesLevel mCompliancePades = PadesLevel.None;
		private bool mComplianceIsCached;
		/// <summary>
		/// The compliance level of the signature.
		/// </summary>
		[Description("The compliance level of the signature.")]
		[Category("Settings")]
		public PadesLevel CompliancePades { get { return mCompliancePades; } set { mCompliancePades = value; mComplianceIsCached = false; } }

		/// <summary>
		/// Include extended build information in logs/exceptions.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IncludeDetailedBuildInfo { get => mIncludeDetailedBuildInfo; set => mIncludeDetailedBuildInfo = value; }
		#endregion
		#region Settings
		private ValidationPolicyType mValidationPolicy = ValidationPolicyType.EntireChainTrust;
		/// <summary>
		/// The validation policy for certificates.
		/// </summary>
		[Description("The validation policy for certificates."), Category("Settings")]
		public ValidationPolicyType ValidationPolicy { get { return mValidationPolicy; } set { mValidationPolicy = value; } }
		/// <summary>
		/// The validation properties of the signature returned by the last call to Validate().
		/// </summary>
		[Description("The validation properties of the signature returned by the last call to Validate().")]
		[Category("Settings")]
		public ValidationInfo Validity { get { return mValidity; } private set { mValidity = value; } }

		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		/// <returns></returns>
		[Description("Return binary X509 certificate(s) data.")]
		[Category("Operation")]
		public IEnumerable<byte[]> GetCertificates()
		{
			return GetCertificates(out _);
		}

		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		/// <param name="outCount">out param for the number of certificates found</param>
		/// <returns></returns>
		[Description("Return binary X509 certificate(s) data.")]
		[Category("Operation")]
		public IEnumerable<byte[]> GetCertificates(out int outCount)
		{
			Doc doc = Doc;
			// The cache passed here is the document's shared certificate cache.
			return X509.GetCertificates(AbstractDoc.Create(doc, doc.mCertCache), ID, SubFilter, out outCount);
		}
		#endregion
		#region Operation
		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		/// <param name="path">Path to a PKCS12 compatible .pfx or .p12 file containing the private key for signing.</param>
		/// <param name="password">Password to decrypt private key.</param>
		[Description("Sign a signature using a private key and password.")]
		[Category("Settings")]
		public void Sign(string path, string password)
		{
			if (!File.Exists(path))
				throw PDFException.Create(IfDebugEx("Sign.Certificate.FileName"));

			using (FileStream fs = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read))
				Sign(fs, password, null);
		}

		/// <summary>
		/// Sign a signature using a CustomSigner signing delegate.
		/// </summary>
		/// <param name="cert">Certificate to verify signature against.</param>
		/// <remarks>For use with a HSM</remarks>
		[Description("Sign a signature using a CustomSigner signing delegate.")]
		[Category("Settings")]
		public void Sign(Oid oid, DataType dataType, int sizeEstimate, X509Certificate2 cert)
		{
			// 32 bytes is the smallest reserve accepted for the delegate's output. The value then
			// becomes MaxSignatureLength.
			if (sizeEstimate < 32)
				throw PDFException.Create(IfDebugEx("Sign.CMSSigner.Size.Minimum") + 32.ToString());
			MaxSignatureLength = sizeEstimate;
			CustomSignerArgumentType = dataType;
			// The size and data type are stored before this check, so they stay changed even when
			// it throws.
			if (CustomSigner == null && CustomSigner2 == null)
				throw PDFException.Create(IfDebugEx("Sign.CMSSigner.Must.Be.Set"));
			Sign(cert, null, oid);
		}

		/// <summary>
		/// Sign a signature using a CustomSigner signing delegate.
		/// </summary>
		/// <remarks>For use with a HSM</remarks>
		[Description("Sign a signature using a CustomSigner signing delegate.")]
		[Category("Settings")]
		public void Sign(Oid oid, DataType dataType, int sizeEstimate)
		{
			Sign(oid, dataType, sizeEstimate, null);
		}


		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		/// <param name="data">A PKCS12 compatible .pfx or .p12 data containing the private key for signing.</param>
		/// <param name="password">Password to decrypt private key.</param>
		[Description("Sign a signature using a private key and password.")]
		[Category("Settings")]
		public void Sign(byte[] data, string password)
		{
			MemoryStream ms = new MemoryStream(data);
			try
			{
				Sign(ms, password, null);
			}
			finally
			{
				ms.Dispose();
			}
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		/// <param name="stream">Stream containing a PKCS12 compatible .pfx or .p12 data with the private key for signing.</param>
		/// <param name="password">Password to decrypt private key.</param>
		[Description("Sign a signature using a private key and password.")]
		[Category("Settings")]
		public void Sign(Stream stream, string password)
		{
			Sign(stream, password, null);
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		/// <param name="stream">Stream containing a PKCS12 compatible .pfx or .p12 data with the private key for signing.</param>
		/// <param name="password">Password to decrypt private key.</param>
		/// <param name="oid">The digest to be applied which will be explicitly encoded in the PDF signature.</param>
		[Description("Sign a signature using a private key and password.")]
		[Category("Settings")]
		public void Sign(Stream stream, string password, Oid oid)
		{
			var cert = SigningCertificate.GetExportableCertFromStream(stream, password);
			Sign(cert, true, oid, null);
		}


		/// <summary>
		/// Sign a signature using a private key.
		/// </summary>
		/// <param name="cert">Certificate to verify signature against.</param>
		/// <param name="silent">If the signature should be processed silently, with no user interface.</param>
		[Description("Sign a signature using a private key."), Category("Settings")]
		public void Sign(X509Certificate2 cert, bool silent)
		{
			// Any PAdES level sends the call to the SecureString overload with SHA256, and the
			// silent flag is dropped.
			if (CompliancePades > PadesLevel.None)
			{
				Sign(cert, null, new Oid(CryptoConfig.MapNameToOID(SignatureKeys.SHA256)));
				return;
			}
			Sign(cert, silent, null, null);
		}

		/// <summary>
		/// Sign a signature using a private key.
		/// </summary>
		/// <param name="cert">Certificate to verify signature against.</param>
		/// <param name="silent">If the signature should be processed silently, with no user interface.</param>
		[Description("Sign a signature using a private key."), Category("Settings")]
		public void Sign(X509Certificate2 cert, bool silent, Oid oid, X509IncludeOption? option)
		{
			// usedOid is only used on the PAdES path. The non-PAdES path passes the caller's oid,
			// which may be null, to Initialise.
			var usedOid = oid ?? new Oid(CryptoConfig.MapNameToOID(SignatureKeys.SHA256));
			if (CompliancePades > PadesLevel.None)
			{
				Sign(cert, null, usedOid);
				return;
			}
			// This is cleared first so a failed initialise leaves no stale helper for
			// FindSignatureToSign to pick up.
			SignatureHelper = null;

			try
			{
				// The multiplier is read from the document info. A value of 0 is what GetInfoInt
				// returns when the key is absent.
				CMSSigner.SignatureSizeMultiplier = this.Doc.GetInfoInt(0, InfoKeys.SignatureMultiplier);
				CMSSigner.TimestampServiceUrl = mTimestampServiceURL;
				CMSSigner.TimestampHashAlgorithm = mTimestampHashAlgorithm;
				CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
				CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
				CMSSigner.MaxSignatureLength = MaxSignatureLength;

				CMSSigner.Compliance = (WebAlvetor.ABCpdf.Crypto.SignatureCompliance)mCompliancePades;
				CMSSigner.IncludeDetailedBuildInfo = IncludeDetailedBuildInfo;
				// The signer name and time are only known after Initialise, so
				// SetSignerNameAndDate must come after it.
				CMSSigner.Initialise(cert, null, oid, silent, option);

				// in this case, these will be taken straight from the signer
				SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);

				SignatureHelper = new SignatureHelper(CMSSigner);
				// Registering adds the field name to the document's pending list, which the next
				// Doc.Commit consults. A repeated Sign call adds the name again.
				RegisterSelf();
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
		}


		/// <summary>
		/// Sign a signature using a private key - supports Hardware Security Modules
		/// </summary>
		/// <param name="cert">Certificate to verify signature against.</param>
		/// <param name="password">Hardwodre Security Module (HSM) Password/PIN</param>
		/// <param name="oid">The digest to be applied which will be explicitly encoded in the PDF signature.</param>
		[Description("Sign a signature using a private key - supports Hardware Security Modules"), Category("Settings")]
		public void Sign(X509Certificate2 cert, SecureString password, Oid oid)
		{
			SignatureHelper = null;
			try
			{
				CMSSigner.SignatureSizeMultiplier = this.Doc.GetInfoInt(0, InfoKeys.SignatureMultiplier);
				CMSSigner.TimestampServiceUrl = mTimestampServiceURL;
				CMSSigner.TimestampHashAlgorithm = mTimestampHashAlgorithm;
				CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
				CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
				CMSSigner.MaxSignatureLength = MaxSignatureLength;
				CMSSigner.Compliance = (WebAlvetor.ABCpdf.Crypto.SignatureCompliance)mCompliancePades;
				CMSSigner.IncludeDetailedBuildInfo = IncludeDetailedBuildInfo;

				// The silent flag is true exactly when a PIN is supplied, and the whole
				// certificate chain is always included.
				CMSSigner.Initialise(cert, password, oid, password != null, X509IncludeOption.WholeChain);

				// in this case, these will be taken straight from the signer
				SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
				SignatureHelper = new SignatureHelper(CMSSigner);
				RegisterSelf();
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// The delegate called to perform a custom signing of the PDF content digest and signed attributes.
		/// </summary>
		[Description("The delegate called to perform a custom signing of the PDF content digest and signed attributes."), Category("Settings")]
		[Obsolete("Use CustomSigner2")]
		public virtual SigningDelegate CustomSigner { get { return mCustomSigner; } set { mCustomSigner = value; } }



		/// <summary>
		/// The delegate called to perform a custom signing and timestamping of the PDF content digest and signed attributes.
		/// </summary>
		[Description("The delegate called to perform a custom signing and timestamping of the PDF content digest and signed attributes."), Category("Settings")]
		public virtual SigningDelegate2 CustomSigner2 { get { return mCustomSigner2; } set { mCustomSigner2 = value; } }

		/// <summary>
		/// The type of data to be passed to the signing delegate
		/// </summary>
		public virtual DataType CustomSignerArgumentType { get { return mCustomSignerArgumentType; } set { mCustomSignerArgumentType = value; } }

		/// <summary>
		/// The revision at which the signature was signed.
		/// </summary>
		[Description("The revision at which the signature was signed."), Category("Settings")]
		public virtual int SigningRevision
		{
			get
			{
				// The revision comes from the object that holds the ByteRange, which is the signed
				// value. Before signing there is no such object and the field's own revision is
				// used.
				IndirectObject ioSigV = ResolveObj(Atom.GetItem(Atom, AtomClasses.AtomByteRange));
				if (ioSigV == null)
					return Revision;
				else
					return ioSigV.Revision;
			}
		}

		internal void SetSignerNameAndDate(string pkSigner, DateTime time)
		{
			// Blank names and default times are ignored so they never overwrite values that are
			// already set.
			if (!string.IsNullOrWhiteSpace(pkSigner)) Signer = pkSigner;
			if (time != default) SigningUtcTime = time.ToUniversalTime();
		}

		/// <summary>
		/// Add a Document Timestamp to the Doc.
		/// </summary>
		public void Timestamp(Oid oid, int reserve)
		{
			Timestamp(oid, CustomSignerArgumentType, reserve);
		}

		/// <summary>
		/// Add a Document Timestamp to the Doc.
		/// </summary>
		public void Timestamp(Oid oid, DataType dataType, int reserve)
		{
			StringBuilder log = XSettings.Log ?? new StringBuilder();
			log.AppendLine($"{IfDebug("Timestamp.EnterWithField")} {Name}");
			log.AppendLine($"{IfDebug("Timestamp.Settings")} {ABCOID.GetOidName(oid)}, {reserve}");

			// The URL takes priority for the log message, but when both a URL and a signer are
			// set, both are handed to the stamper.
			if (TimestampServiceUrl != null)
			{
				log.AppendLine($"{IfDebug("Timestamp.Service")} {TimestampServiceUrl}");
			}
			else if (CustomSigner != null || CustomSigner2 != null)
			{
				log.AppendLine($"{IfDebug("Timestamp.Service.Local")}");
			}
			if (CustomSigner == null && CustomSigner2 == null && TimestampServiceUrl == null)
				throw PDFException.Create(IfDebugEx("Timestamp.Settings.Needed"));
			CustomSignerArgumentType = dataType;
			SignatureHelper = null;
			try
			{
				DocTimeStamper DocTimeStamper = new DocTimeStamper();
				DocTimeStamper.TimestampServiceUrl = TimestampServiceUrl;
				DocTimeStamper.TimestampHashAlgorithm = oid;
				if (CustomSigner != null || CustomSigner2 != null)
				{
					DocTimeStamper.ExternalSigningDelegate = new SD(this).CustomSign;
					DocTimeStamper.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
					// The reserve is only applied when a custom signer is used. For a URL-only
					// timestamp it is ignored.
					DocTimeStamper.MaxSignatureLength = reserve;
				}
				DocTimeStamper.SignatureSizeMultiplier = this.Doc.GetInfoInt(0, InfoKeys.SignatureMultiplier);
				// This local shadows the field. It is assigned to this.SignatureHelper only after
				// construction succeeds.
				var SignatureHelper = new SignatureHelper(DocTimeStamper);
				this.SignatureHelper = SignatureHelper;
				RegisterSelf();
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}

			log.AppendLine($"{IfDebug("Timestamp.ExitWithField")} {Name}");
		}

		/// <summary>
		/// Add Long-Term Validation (LTV) to an existing signature:
		/// </summary>
		public void AddLTV(Oid oid)
		{
			StringBuilder log = XSettings.Log ?? new StringBuilder();

			log.AppendLine($"{IfDebug("AddLTV.EnterWithField")} {Name}");
			log.AppendLine($"{IfDebug("TimeStamp.Settings")} {ABCOID.GetOidName(oid)}");

			var signatureOperation = new SignatureOperation(this.Doc)
			{
				Log = log
			};

			// The SD is built from this field's current signers. Its Signer is null when none are
			// set, leaving the timestamp to the URL.
			signatureOperation.AddLongTermValidation(this, mTimestampServiceURL, new SD(this).Signer, (SigningDelegateArgumentType)CustomSignerArgumentType, oid);

			log.AppendLine($"{IfDebug("TimeStamp.ExitWithField")} {Name}");
		}

		internal void RegisterSelf()
		{
			if (Doc.mSignaturesToSign == null) Doc.mSignaturesToSign = new List<string>();
			Doc.mSignaturesToSign.Add(Name);
		}

		/// <summary>
		/// Commit a previously signed signature to the document.
		/// </summary>
		[Description("Commit a previously signed signature to the document."), Category("Settings")]
		public void Commit()
		{
			StringBuilder log = XSettings.Log ?? new StringBuilder();

			log.AppendLine($"{IfDebug("Commit.EnterWithField")} {Name}");

			PartialCommit();
			// PartialCommit commits the document itself when it runs, so this second commit then
			// has no queued signatures left.
			Doc.Commit();

			log.AppendLine($"{IfDebug("Commit.ExitWithField")} {Name}");
		}

		internal bool PartialCommit()
		{
			StringBuilder log = XSettings.Log ?? new StringBuilder();

			// Only LT and LTA levels need the extra commit pass. mPAdESholder stops the nested
			// Doc.Commit from re-entering this method. mComplianceIsCached is set after Validate
			// read the level from an existing signature, so that signature is not signed again.
			if (mPAdESholder || mCompliancePades < PadesLevel.PAdES_B_LT || mComplianceIsCached) return false;

			log.AppendLine($"{IfDebug("PartialCommit.EnterWithField")} {Name}");
			try
			{
				// This flag is cleared in the finally block even when the pass throws, so a later
				// commit is not skipped.
				mPAdESholder = true;

				string signatureName = Name;
				// For LTA the document timestamp field is created before the commit, so it sits in
				// the same revision, and only its name is kept for later.
				string timestampName = CompliancePades == PadesLevel.PAdES_B_LTA ? Doc.Form.AddDocTimestamp().Name : null;
				SignatureOperation.AddDeveloperExtensions(Doc);
				
				// This commit writes the pending signature. The list is cleared after it so the
				// following LTV and timestamp steps start with no queued signatures.
				Doc.Commit();
				Doc.mSignaturesToSign = null;
				var signatureOperation = new SignatureOperation(Doc)
				{
					Log = log,
					ReferenceCertificates = ReferenceCertificates
				};
				// The field is looked up again by name after the commit, because this instance may
				// no longer reflect the committed document. The delegates are passed directly
				// since the SD built from the field would not see this instance's signers.
				signatureOperation.AddLongTermValidation((Signature)Doc.Form.Fields[signatureName], TimestampServiceUrl, new SD(CustomSigner, CustomSigner2).Signer, (SigningDelegateArgumentType)CustomSignerArgumentType, TimestampHashAlgorithm);
				if (timestampName != null)
				{
					signatureOperation.ReferenceCertificates = ReferenceCertificates;
					var ts = (Signature)Doc.Form.Fields[timestampName];
					ts.TimestampServiceUrl = TimestampServiceUrl;
					ts.CustomSigner = CustomSigner;
					ts.CustomSigner2 = CustomSigner2;
					// With no custom signer the reserve is 0, and the timestamp then depends on
					// TimestampServiceUrl. Timestamp throws if neither a URL nor a signer is set.
					int reserve = CustomSigner == null && CustomSigner2 == null ? 0 : MaxSignatureLength;
					ts.CustomSignerArgumentType = CustomSignerArgumentType;
					ts.Timestamp(TimestampHashAlgorithm, reserve);
				}
			}
			finally
			{
				this.mPAdESholder = false;
			}

			log.AppendLine($"{IfDebug("PartialCommit.ExitWithField")} {Name}");

			return true;
		}
		#endregion
		#region Info
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal DateTime SigningTime { get { return (CMSSigner == null) ? DateTime.MinValue : CMSSigner.SigningTime; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Contents { get { return GetInfo(InfoKeys.Contents); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Filter { get { return GetInfo(InfoKeys.Filter); } set { SetInfo(InfoKeys.Filter, value); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string SubFilter { get { return GetInfo(InfoKeys.SubFilter); } set { SetInfo(InfoKeys.SubFilter, value); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IsDocumentTimeStamp { get { return GetInfo(InfoKeys.Type) == DocType.DocTimeStamp; } }		

		private bool mPAdESholder = false;


		/// <summary>
		/// The location of the signing.
		/// </summary>
		[Description("The location of the signing."), Category("Settings")]
		public string Location { get { return GetInfo(InfoKeys.Location); } set { SetInfo(InfoKeys.Location, value); } }

		/// <summary>
		/// The reason for signing.
		/// </summary>
		[Description("The reason for signing."), Category("Settings")]
		public string Reason { get { return GetInfo(InfoKeys.Reason); } set { SetInfo(InfoKeys.Reason, value); } }

		private string mName;
		/// <summary>
		/// The name of the person signing.
		/// </summary>
		[Description("The name of the person signing."), Category("Settings")]
		public string Signer
		{
			get
			{
				if (!string.IsNullOrWhiteSpace(mName)) return mName;
				return GetInfo(InfoKeys.Name);
			}
			set
			{
				mName = value; SetInfo(InfoKeys.Name, mName);
			}
		}

		/// <summary>
		/// The URL to a timestamping service.
		/// </summary>
		[Description("The URL to a timestamping service."), Category("Settings")]
		public Uri TimestampServiceUrl
		{
			get
			{
				return mTimestampServiceURL;
			}
			set
			{
				mTimestampServiceURL = value;
			}
		}

		/// <summary>
		/// The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256.
		/// </summary>
		[Description("The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256."), Category("Settings")]
		public Oid TimestampHashAlgorithm { get { return mTimestampHashAlgorithm; } set { mTimestampHashAlgorithm = value; } }

		private ICollection<X509Certificate2> mReferenceCertificates;
		/// <summary>
		/// A collection of certificates to be used as reference certificates for PADES_B_LT and PADES_B_LTA
		/// </summary>
		[Description("A collection of certificates to be used as reference certificates for PADES_B_LT and PADES_B_LTA."), Category("Settings")]
		public ICollection<X509Certificate2> ReferenceCertificates { get { return mReferenceCertificates; } set { mReferenceCertificates = value; } }

		private DateTime mSigningUtcTime;
		/// <summary>
		/// The time of signing in UTC format.
		/// </summary>
		[Description("The time of signing in UTC format."), Category("Settings")]
		public DateTime SigningUtcTime
		{
			get
			{
				// The value is read lazily from the PDF info when nothing is cached, for example
				// on a loaded document.
				if (mSigningUtcTime == default || mSigningUtcTime == DateTime.MinValue)
					mSigningUtcTime = GetInfoDate(InfoKeys.SigningTimeUtc);
				return DateTime.SpecifyKind(mSigningUtcTime, DateTimeKind.Utc);
			}
			set
			{
				mSigningUtcTime = value;
				// Unspecified kinds are stored as UTC, while Local values are passed through
				// unchanged.
				SetInfoDate(InfoKeys.SigningTimeUtc, mSigningUtcTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(mSigningUtcTime, DateTimeKind.Utc) : mSigningUtcTime);
			}
		}

		/// <summary>
		/// True if the PDF was modified after signing.
		/// </summary>
		[Description("True if the PDF was modified after signing."), Category("Settings")]
		public bool IsModified { get { return mOk; } }

		/// <summary>
		/// True if the signature's certificate is trusted according to ValidationPolicy.
		/// </summary>
		[Description("True if the signature's certificate is trusted according to ValidationPolicy."), Category("Settings")]
		public bool IsTrusted { get { return mTrusted; } }

		/// <summary>
		/// True if the signature's certificate was time-valid when the document was signed.
		/// </summary>
		[Description("True if the signature's certificate was time-valid when the document was signed."), Category("Settings")]
		public bool IsTimeValid { get { return mDateValid; } }

		/// <summary>
		/// True if the signature and document look well formed and well applied.
		/// </summary>
		[Description("True if the signature and document look well formed and well applied."), Category("Settings")]
		public bool IsSecure { get { return mNoCorruption; } }

		/// <summary>
		/// The type of hash algorithm used in the signature.
		/// </summary>
		[Description("The type of hash algorithm used in the signature."), Category("Settings")]
		public Oid Algorithm { get { return mDigestAlgorithm; } }
		#endregion
		#region Validation
		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		/// <returns>True if the signature is valid, and the document has not be modified since signing.</returns>
		[Description("Check and validate the status of this signature."), Category("Settings")]
		public bool Validate()
		{
			return Validate(true, CertificateCache.NewNull());
		}		
		internal bool Validate(bool strict, CertificateCache certCache)
		{
			StringBuilder log = XSettings.Log ?? new StringBuilder();
			log.AppendLine($"{IfDebug("Validate.EnterWithField")} {Name}");
			Doc doc;
			// Every result is reset first so a throwing or doc-less validation never leaves
			// results from an earlier call.
			mOk = true;
			mTrusted = false;
			mDateValid = false;
			mNoCorruption = false;
			mDigestAlgorithm = null;
			// The compliance level is overwritten with the level found in the file, which then
			// marks it as cached for PartialCommit.
			mCompliancePades = PadesLevel.None;
			Validity = null;
			doc = Doc;
			if (doc != null)
			{
				try
				{
					// Document timestamps carry no signing time entry, so MinValue is passed
					// instead.
					DateTime signingTime = IsDocumentTimeStamp ? DateTime.MinValue : GetInfoDate(InfoKeys.SigningTimeUtc);
					SignatureProperties signature = new SignatureValidator(AbstractDoc.Create(doc, certCache.GetValueOrDefault(doc.mCertCache)), ID, SubFilter, signingTime)
					{
						ChainValidationPolicy = mValidationPolicy == ValidationPolicyType.EntireChainTrust,
						ValidateTimestamp = (revision, timestampSignature) => ValidateTimestampSignature(doc, log, revision, timestampSignature)
					}.Validate(strict);

					Validity = new ValidationInfo(signature);

					mName = signature.Name;
					mSigningUtcTime = signature.SigningTime;
					mCompliancePades = (PadesLevel)signature.Compliance;
					mComplianceIsCached = true;
					mDigestAlgorithm = signature.DigestAlgorithmOid;
					// IsModified mirrors signature.IsModified directly.
					mOk = signature.IsModified;
					mTrusted = signature.IsTrusted;
					mDateValid = signature.IsTimeValid;
					mNoCorruption = !signature.IsCorrupted;
				}
				catch (PDFException)
				{
					throw;
				}
				catch (Exception ex)
				{
					throw PDFException.Transcode(ex, false);
				}
			}

			log.AppendLine($"{IfDebug("Validate.ExitWithField")} {Name}");

			// Without a Doc, Validity stays null and the result is false.
			return (Validity != null && Validity.IsOK);
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		/// <param name="certificates">An X509Certificate list to verify this signature against.</param>
		/// <returns>True if the signature is valid, and the document has not be modified since signing.</returns>
		[Description("Check and validate the status of this signature."), Category("Settings")]
		public bool Validate(IEnumerable certificates)
		{
			return Validate(certificates, true);
		}

		internal bool Validate(IEnumerable certificates, bool strict)
		{
			// A null list skips the import but still validates against the document's existing
			// cache.
			Doc doc = certificates == null ? null : Doc;
			if (doc != null)
			{
				// The certificates are added to the document cache permanently, so they affect
				// later validations as well.
				doc.mCertCache.AddOrImportRange(certificates, out Exception exception);
				if (exception != null)
					throw exception;
			}
			return Validate(strict, CertificateCache.NewNull());
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		/// <returns>True if the signature is valid, and the document has not be modified since signing.</returns>
		[Description("Check and validate the status of this signature."), Category("Settings")]
		public bool Validate(string[] certificatePaths)
		{
			Doc doc = certificatePaths == null ? null : Doc;
			// The paths are imported into the document cache, which persists across calls.
			doc?.mCertCache.ImportRange(certificatePaths);
			return Validate();
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		/// <param name="certificates">An X509Certificate collection to verify this signature against.</param>
		/// <returns>True if the signature is valid, and the document has not be modified since signing.</returns>
		[Description("Check and validate the status of this signature."), Category("Settings")]
		public bool Validate(CertificateCollection certificates)
		{
			if (certificates == null)
				throw new ArgumentNullException(IfDebugEx("Validate.Certificates"));
			// The collection's cache is used for this call only and is not merged into the
			// document.
			return Validate(true, certificates.CertCache);
		}

		/// <summary>
		/// 查找待签名对象
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		internal static Signature FindSignatureToSign(Doc doc)
		{
			if (doc.mSignaturesToSign == null) return null;
			foreach (var name in doc.mSignaturesToSign)
			{
				if (doc.Form[name] is Signature s)
				{
					if (s.SignatureHelper != null) return s;
				}
			}
			return null;
		}

		/// <summary>
		/// A collection of X509Certificate2 objects.
		/// </summary>
		[Description("A collection of X509Certificate2 objects."), Category("Settings")]
		public sealed class CertificateCollection
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal readonly CertificateCache CertCache;

			/// <summary>
			/// Initializes a new instance of the CertificateCollection class.
			/// </summary>
			public CertificateCollection()
			{
				CertCache = new CertificateCache(false);
			}

			/// <summary>
			/// Initializes a new instance of the CertificateCollection class based on the specified CertificateCollection object.
			/// </summary>
			/// <param name="certs"></param>
			public CertificateCollection(CertificateCollection certs)
			{
				if (certs == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.ArgumentCollection"));
				var inCertCache = certs.CertCache;
				CertCache = new CertificateCache(in inCertCache);
			}

			/// <summary>
			/// Initializes a new instance of the CertificateCollection class based on the specified X509Certificate2 object.
			/// </summary>
			/// <param name="cert"></param>
			public CertificateCollection(X509Certificate2 cert)
			{
				if (cert == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.ArgumentCert"));
				CertCache = new CertificateCache(cert);
			}

			/// <summary>
			/// Initializes a new instance of the CertificateCollection class based on the specified array of X509Certificate2 objects.
			/// </summary>
			/// <param name="certs"></param>
			public CertificateCollection(X509Certificate2[] certs)
			{
				if (certs == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.ArgumentArray"));
				CertCache = new CertificateCache(false);
				CertCache.AddRange(certs, "X509Certificate2[] certs", out Exception exception);
				if (exception != null)
					throw exception;
			}

			/// <summary>
			/// Gets the number of X509Certificate2 objects.
			/// </summary>
			public int Count { get { return CertCache.CertificateCount; } }

			/// <summary>
			/// Gets a hash code for the collection.
			/// </summary>
			public override int GetHashCode()
			{
				return CertCache.mCertificates.GetHashCode();
			}

			/// <summary>
			/// Removes all X509Certificate2 objects from the collection.
			/// </summary>
			public void Clear()
			{
				CertCache.Clear();
			}

			/// <summary>
			/// Indicates whether the collection contains the given X509Certificate2 by reference.
			/// </summary>
			/// <param name="cert"></param>
			public bool Contains(X509Certificate2 cert)
			{
				if (cert == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.InCert"));
				return CertCache.Contains(cert);
			}

			/// <summary>
			/// Returns the index of a X509Certificate2.
			/// </summary>
			/// <param name="cert"></param>
			/// <returns></returns>
			public int IndexOf(X509Certificate2 cert)
			{
				if (cert == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.IndexOf"));
				return CertCache.IndexOf(cert);
			}

			/// <summary>
			/// Adds a given X509Certificate2 to the end of the collection.
			/// </summary>
			/// <param name="cert"></param>
			public bool Add(X509Certificate2 cert)
			{
				if (cert == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.AddCert"));
				return CertCache.Add(cert);
			}

			/// <summary>
			/// Insert a given X509Certificate2 in the collection at the given index.
			/// </summary>
			/// <param name="index"></param>
			/// <param name="cert"></param>
			public bool Insert(int index, X509Certificate2 cert)
			{
				if (index < 0 || index > CertCache.CertificateCount)
					throw new ArgumentOutOfRangeException(IfDebugEx("Signature.CertificateCollection.Index"));
				if (cert == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.Cert"));
				return CertCache.Insert(index, cert);
			}

			/// <summary>
			/// Copies the elements of the given X509Certificate2 to the end of the collection.
			/// </summary>
			/// <param name="certs"></param>
			public int AddRange(X509Certificate2[] certs)
			{
				if (certs == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.AddRange"));
				int result = CertCache.AddRange(certs, "X509Certificate2[] certs", out Exception exception);
				if (exception != null)
					throw exception;
				return result;
			}

			/// <summary>
			/// Copies the elements of the given CertificateCollection to the end of the collection.
			/// </summary>
			/// <param name="certs"></param>
			public int AddRange(CertificateCollection certs)
			{
				// Adding a collection to itself is a no-op that returns 0. This check comes before
				// the null check, so a null argument still throws.
				if (this == certs)
					return 0;
				if (certs == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.AddRangeCert"));
				var inCertCache = certs.CertCache;
				return CertCache.AddRange(in inCertCache, 0, certs.Count);
			}

			/// <summary>
			/// Copies the elements of the given CertificateCollection to the end of the collection. The index and count
			/// determine the range to utilize from the given collection.
			/// </summary>
			/// <param name="certs"></param>
			public int AddRange(CertificateCollection certs, int startIndex, int count)
			{
				if (certs == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.AddRangeCerts"));
				// The count is checked against int.MaxValue - startIndex before adding, so
				// startIndex + count cannot overflow. For example, startIndex 2 and count
				// int.MaxValue is rejected.
				if (startIndex < 0 || count < 0 || count > int.MaxValue - startIndex || startIndex + count > certs.Count)
					throw new ArgumentOutOfRangeException(startIndex < 0 || startIndex > certs.Count ? IfDebugEx("Signature.CertificateCollection.StartIndex") : IfDebugEx("Signature.CertificateCollection.Count"));
				// Self-ranges are rejected only after validation, so bad indexes still throw for
				// self.
				if (this == certs)
					return 0;
				var inCertCache = certs.CertCache;
				return CertCache.AddRange(in inCertCache, startIndex, count);
			}


			/// <summary>
			/// Insert the elements of the given CertificateCollection in the collection at the given index.
			/// </summary>
			/// <param name="index"></param>
			/// <param name="certs"></param>
			public int InsertRange(int index, X509Certificate2[] certs)
			{
				if (certs == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.InsertRange"));
				int result = CertCache.InsertRange(index, certs, "X509Certificate2[] certs", out Exception exception);
				if (exception != null)
					throw exception;
				return result;
			}

			/// <summary>
			/// Insert the elements of the given CertificateCollection in the collection at the given index. The index and count
			/// determine the range to utilize from the given collection.
			/// </summary>
			/// <param name="index"></param>
			/// <param name="certs"></param>
			/// <param name="startIndex"></param>
			/// <param name="count"></param>
			public int InsertRange(int index, CertificateCollection certs, int startIndex, int count)
			{
				if (index < 0 || index > CertCache.CertificateCount)
					throw new ArgumentOutOfRangeException(IfDebugEx("Signature.CertificateCollection.Index"));
				if (certs == null)
					throw new ArgumentNullException(IfDebugEx("Signature.CertificateCollection.InsertRangeCerts"));
				if (startIndex < 0 || count < 0 || count > int.MaxValue - startIndex || startIndex + count > certs.Count)
					throw new ArgumentOutOfRangeException(startIndex < 0 || startIndex > certs.Count ? IfDebugEx("Signature.CertificateCollection.StartIndex") : IfDebugEx("Signature.CertificateCollection.Count"));
				if (this == certs)
					return 0;
				var inCertCache = certs.CertCache;
				return CertCache.InsertRange(index, in inCertCache, startIndex, count);
			}

			/// <summary>
			/// Imports all X509Certificate2 certificates from a given file and adds them to the end of the collection.
			/// </summary>
			/// <param name="path"></param>
			public int Import(string path)
			{
				return CertCache.Import(path);
			}

			/// <summary>
			/// Imports all X509Certificate2 certificates from a given file and insert them in the collection at the given index.
			/// </summary>
			/// <param name="index"></param>
			/// <param name="path"></param>
			public int ImportAt(int index, string path)
			{
				if (index < 0 || index > CertCache.CertificateCount)
					throw new ArgumentOutOfRangeException(IfDebugEx("Signature.CertificateCollection.InsertIndex"));
				return CertCache.ImportAt(index, path);
			}

			/// <summary>
			/// Unwraps the X509Certificate2 objects from the given collection and copies them to the end of collection.
			/// </summary>
			/// <param name="certs"></param>
			public int AddOrImportRange(IEnumerable certs)
			{
				int result = CertCache.AddOrImportRange(certs, out Exception exception);
				if (exception != null)
					throw exception;
				return result;
			}

			/// <summary>
			/// Removes the X509Certificate2 at the given index from the collection.
			/// </summary>
			/// <param name="index"></param>
			public void RemoveAt(int index)
			{
				CertCache.RemoveAt(index);
			}
		}

		/// <summary>
		/// SD captures the delegates at construction, so later changes to CustomSigner or
		/// CustomSigner2 do not affect an SD already built.
		/// </summary>
		internal sealed class SD
		{
			private SigningDelegate SigningDelegate;
			private SigningDelegate2 SigningDelegate2;

			public SD(Signature s)
			{
				SigningDelegate  = s.CustomSigner;
				SigningDelegate2 = s.CustomSigner2;
			}

			public SD(SigningDelegate s1, SigningDelegate2 s2) { SigningDelegate = s1;  SigningDelegate2 = s2; }

			/// <summary>
			/// True when either delegate is set.
			/// </summary>
			public bool Exists { get { return SigningDelegate != null || SigningDelegate2 != null; } }

			public Func<byte[], int, byte[]> Signer
			{
				get
				{
					// Returning null rather than a delegate tells callers there is no custom
					// signer.
					if (!Exists)
						return null;
					return new Func<byte[], int, byte[]>(CustomSign);
				}
			}

			public byte[] CustomSign(byte[] data, int state)
			{
				// CustomSigner2 takes precedence when both are set. The int state is cast to the
				// State flags.
				if (SigningDelegate2 != null) return SigningDelegate2(data, (State)state);

				if (SigningDelegate != null) return SigningDelegate(data);

				throw new Exception(interior.debugStrings.Exception_InvalidOperation_SigningCertTypeUnhandled);
			}

		}
		/// <summary>
		/// Possible signature states. Bitwise indication of whether signing or timestamping will be performed or both.
		/// </summary>
		[Flags]
		public enum State
		{
			None = 0,
			Signing = 1,
			Timestamping = 2
		}


		/// <summary>
		/// The revocation policy for certificate revocation lists (CRLs) for long-term validation.
		/// </summary>
		public enum RevocationPolicy
		{
			None = 0,
			Ocsp = 1,
			Crl = 2,
			OcspThenCrl = 3,
			CrlThenOcsp = 4
		}

		/// <summary>
		/// Whether to use or fail on partial chains.
		/// </summary>
		internal enum PartialChainPolicy
		{
			/// <summary>
			/// Signatures signed via a partial cert chain throw an error
			/// </summary>
			Error = 0,
			/// <summary>
			/// Signatures signed via a partial cert chain are ignored as if they don't exist
			/// </summary>
			Skip = 1,
			/// <summary>
			/// Signatures signed via a partial cert chain are allowed
			/// </summary>
			Use = 2,
		}

		/// <summary>
		/// The delegate type called to perform a custom signing of the PDF content digest and signed attributes.
		/// </summary>
		[Description("The delegate type called to perform a custom signing of the PDF content digest and signed attributes."), Category("Settings")]
		[Obsolete("Use SigningDelegate2")]
		public delegate byte[] SigningDelegate(byte[] data);

		public delegate byte[] SigningDelegate2(byte[] data, State state);

		/// <summary>
		/// The type of data which will be passed to and returned from the custom signing delegate.
		/// </summary>
		[Description("The type of data which will be passed to and returned from the custom signing delegate."), Category("Settings"), Flags]
		public enum DataType
		{
			/// <summary>
			/// When signing the callback will be provided with a PKCS9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.
			/// </summary>
			[Description("When signing the callback will be provided with a PKCS9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated."), Category("Settings")]
			Pkcs9Digest = 0,
			/// <summary>
			/// When signing the callback will be provided with a hashed digest of the document data.
			/// </summary>
			[Description("When signing the callback will be provided with a hashed digest of the document data."), Category("Settings")]
			RawDigest = 1,
			/// <summary>
			/// When time stamping provide the callback with a hashed digest, the time stamp message imprint, rather than an RFC 3161 time stamp request.
			/// </summary>
			[Description("When time stamping provide the callback with a hashed digest, the time stamp message imprint, rather than an RFC 3161 time stamp request."), Category("Settings")]
			TimeStampDigest = 2,
			/// <summary>
			/// When time stamping the callback will return a time stamp token rather than an RFC 3161 time stamp response.
			/// </summary>
			[Description("When time stamping the callback will return a time stamp token rather than an RFC 3161 time stamp response."), Category("Settings")]
			TimeStampToken = 4,
			/// <summary>
			/// Do not use any supplied URL to embed a time stamp.
			/// </summary>
			[Description("Do not use any supplied URL to embed a time stamp."), Category("Settings")]
			NoEmbeddedTimeStampUrl = 8,
			/// <summary>
			/// Do not use any supplied callback to embed a time stamp.
			/// </summary>
			[Description("Do not use any supplied callback to embed a time stamp."), Category("Settings")]
			NoEmbeddedTimeStampCustom = 16,
		}

		/// <summary>
		/// The type of document changes which should be permitted by Certification signature.
		/// </summary>
		[Description("The type of document changes which should be permitted by Certification signature."), Category("Settings")]
		public enum PermittedChanges
		{
			/// <summary>
			/// No changes allowed.
			/// </summary>
			None = 1,
			/// <summary>
			/// Permitted changes are filling in forms, instantiating page templates, and signing; other changes invalidate the certification signature.
			/// </summary>
			FormFilling = 2,
			/// <summary>
			/// Permitted changes are filling in forms, instantiating page templates, creating, deleting, and modifying annotations and signing; other changes invalidate the certification signature.
			/// </summary>
			Annotations = 3,
		}

		/// <summary>
		/// The PAdES digital signature standard the signature should conform to.
		/// </summary>
		[Description("The PAdES digital signature standard the signature should conform to."), Category("Settings")]
		public enum PadesLevel
		{
			/// <summary>
			/// No electronic digital signature standard.
			/// </summary>
			[Description("No electronic digital signature standard."), Category("Settings")]
			None = 0,
			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-B.
			/// </summary>
			[Description("Conforming to ETSI PAdES baseline level B-B."), Category("Settings")]
			PAdES_B_B = 1,
			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-T.
			/// </summary>
			[Description("Conforming to ETSI PAdES baseline level B-T."), Category("Settings")]
			PAdES_B_T = 2,
			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-LT.
			/// </summary>
			[Description("Conforming to ETSI PAdES baseline level B-LT."), Category("Settings")]
			PAdES_B_LT = 3,
			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-LTA.
			/// </summary>
			[Description("Conforming to ETSI PAdES baseline level B-LTA."), Category("Settings")]
			PAdES_B_LTA = 4
		}

		/// <summary>
		/// The validation policy type for certificates.
		/// </summary>
		[Description("The validation policy type for certificates."), Category("Settings")]
		public enum ValidationPolicyType
		{
			/// <summary>
			/// Chain must have a trusted root.
			/// </summary>
			[Description("Chain must have a trusted root."), Category("Settings")]
			EntireChainTrust = 0,
			/// <summary>
			/// Certificate(s) must have been signed with specified public keys.
			/// </summary>
			[Description("Certificate(s) must have been signed with specified public keys."), Category("Settings")]
			CertificateSignatureOnly = 1
		}
		#endregion
		#region ValidationInfo class

		/// <summary>
		/// The validation properties of a PDF signature.
		/// </summary>
		[Description("The validation properties of a PDF signature."), Category("Component")]
		public class ValidationInfo
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal SignatureProperties mProps;

			internal ValidationInfo(SignatureProperties sigProperties)
			{
				mProps = sigProperties;
			}

			/// <summary>
			/// The name of the signer of the signature as specified on the signer's certificate.
			/// </summary>
			[Description("The name of the signer of the signature as specified on the signer's certificate."), Category("Settings")]
			public string SignerName { get { return mProps.Name; } }

			/// <summary>
			/// The most authoritative UTC signing time for the signature.
			/// </summary>
			[Description("The most authoritative UTC signing time for the signature."), Category("Settings")]
			public DateTime SigningTime { get { return mProps.SigningTime; } }

			/// <summary>
			/// Whether the SigningTime is an embedded timestamp.
			/// </summary>
			[Description("Whether the SigningTime is an embedded timestamp."), Category("Settings")]
			public bool SigningTimeIsTrusted { get { return mProps.SignatureHasTrustedTime; } }

			/// <summary>
			/// The time the signature was validated. For signatures with long-term validation information this may be in the past.
			/// </summary>
			[Description("The time the signature was validated. For signatures with long-term validation information this may be in the past."), Category("Settings")]
			public DateTime? RevocationCheckingTime { get { return mProps.GetValidationTime(); } }

			/// <summary>
			/// Whether the signature has long-term validation information
			/// </summary>
			[Description("Whether the signature has long-term validation information"), Category("Settings")]
			public bool SignatureIsLTVEnabled { get { return mProps.HasValidLTVData; } }

			/// <summary>
			/// The document revision the signature applies to.
			/// </summary>
			[Description("The document revision the signature applies to."), Category("Settings")]
			public int DocumentRevision { get { return mProps.Revision; } }

			/// <summary>
			/// The X509 certificate used to sign the PKCS#7 signature.
			/// </summary>
			[Description("The X509 certificate used to sign the PKCS#7 signature."), Category("Settings")]
			public X509Certificate2 SigningCertificate { get { return mProps.SigningCertificate; } }

			/// <summary>
			/// The X509Chain as used to validate the signature.
			/// </summary>
			[Description("The X509Chain as used to validate the signature."), Category("Settings")]
			public X509Chain CertificateChain { get { return mProps.CertificateChain; } }

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal bool IsOK
			{
				get
				{
					// All four conditions must hold. A modified, untrusted, time-invalid or
					// corrupted signature fails validation.
					return !mProps.IsModified && mProps.IsTrusted && mProps.IsTimeValid && !mProps.IsCorrupted;
				}
			}
		}
		#endregion

		#region Certification

		/// <summary>
		/// Lock the acrobat signature fields to prevent further changes.
		/// </summary>
		public void LockFields()
		{
			SignatureFieldElement sig = new SignatureFieldElement(this);
			// A placeholder null object is added to the soup first so the lock element has an
			// indirect object to occupy.
			IndirectObject io = IndirectObject.FromString("null");
			sig.Host.Soup.Add(io);
			SignatureFieldLockElement siglock = new SignatureFieldLockElement(io);
			sig.EntryLock = siglock;
			// Setting the version to 15 marks the object as needing PDF 1.5 features.
			sig.Object.Version = 15;
		}

		/// <summary>
		/// Certifies the PDF document.
		/// </summary>
		public void Certify()
		{
			Certify(PermittedChanges.FormFilling);
		}

		/// <summary>
		/// Certifies the PDF document.
		/// </summary>
		/// <param name="changes">The permitted changes.</param>
		public void Certify(PermittedChanges changes)
		{
			CatalogElement catalog = new CatalogElement(Doc.ObjectSoup.Catalog);
			// A document can carry only one DocMDP certification, so a second Certify throws.
			if (catalog.EntryPerms != null)
			{
				if (catalog.EntryPerms.EntryDocMDP != null)
					throw new Exception(IfDebug("Signature.Certify.AlreadyCertificated"));
			}
			SignatureFieldElement f = new SignatureFieldElement(this);
			SignatureElement s = (SignatureElement)f.EntryV;
			int objnum;
			if (s == null)
			{
				// The signature value is created on demand when the field has not been signed yet.
				objnum = Doc.AddObject(DefaultSignatureDelegate);
				s = new SignatureElement(Doc.ObjectSoup[objnum]);
				f.EntryV = s;
			}
			s.Object.Version = 16;
			// The P value is the enum number, so 1, 2 or 3 selects the permitted changes. The
			// "9021 0" object number in the text is replaced by AddObject's returned number, which
			// is what gets used.
			objnum = Doc.AddObject($"9021 0 obj <</TransformMethod/DocMDP/Type/SigRef/TransformParams<</Type/TransformParams/V/1.2/P {(int)changes}>>>>endobj");
			SignatureReferenceElement r = new SignatureReferenceElement(Doc.ObjectSoup[objnum]);
			// This replaces any existing Reference array instead of appending to it.
			s.EntryReference = new ArrayElement<SignatureReferenceElement>(s);
			s.EntryReference.Add(r);
			if (catalog.EntryPerms == null)
			{
				catalog.EntryPerms = new PermissionsElement(catalog);
			}
			catalog.EntryPerms.EntryDocMDP = s;
			// An empty DSS is created so later LTV data has a place to be stored.
			if (catalog.EntryDSS == null)
			{
				catalog.EntryDSS = new DocumentSecurityStoreElement(catalog, CreationOptions.Indirect);
				catalog.EntryDSS.EntryType = "DSS";
			}
		}

		/// <summary>
		/// Gets whether the document is Certified
		/// </summary>
		public bool IsCertification
		{
			get
			{
				SignatureFieldElement f = new SignatureFieldElement(this);
				SignatureElement s = (SignatureElement)f.EntryV;
				if (s != null)
				{
					if (s.EntryReference != null)
					{
						foreach (SignatureReferenceElement r in s.EntryReference)
						{
							if (r != null)
							{
								// Only a DocMDP reference counts as certification. FieldMDP and
								// other references are ignored.
								if (r.EntryTransformMethod == "DocMDP")
								{
									return true;
								}
							}
						}
					}
				}
				return false;
			}
		}
		#endregion
	}
}
