/*
 * Represents a PDF signature form field that can be signed with a certificate, signed through a
 * caller-supplied delegate, turned into a document timestamp, certified, or validated. The Sign
 * and Timestamp overloads copy this field's settings into a signer object, wrap it in a
 * SignatureHelper and add the field name to the document's pending list; FindSignatureToSign later
 * returns the first pending field that still holds a helper. Commit first runs PartialCommit,
 * which for PAdES B-LT and B-LTA commits the document, adds long-term validation data and, for
 * B-LTA, prepares a document timestamp field, then commits again. Validate runs a
 * SignatureValidator and caches its results in the flag fields and Validity. Nested types provide
 * a certificate collection, a validation result view, option enums and SD, which adapts either
 * custom delegate type to one callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using WebAlvetor.ABCpdf;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.X509;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Objects
{
	[Guid("A08A32BC-38A0-4732-B94E-526EAA0C0EF1")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IField))]
	[ProgId("ABCpdf14.XSignature")]
	[Category("Component"), Description("A digital Signature Field.")]
	public partial class Signature : Field, IField, IEquatable<Signature>
	{
		/// <summary>
		/// Each Sign and Timestamp path sets this to null first and assigns it only after the
		/// signer is fully configured. If configuration fails, it stays null and
		/// FindSignatureToSign skips this field.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SignatureHelper SignatureHelper;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();

		/// <summary>
		/// Starts as true, so a signature that has not been validated reports itself as modified.
		/// Validate also resets it to true before checking.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIsModified = true;

		/// <summary>
		/// This flag and the next three are written only by Validate. Each is reset to false before
		/// validation starts.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIsTrusted;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIsTimeValid;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIsSecure;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Oid mAlgorithm;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Uri mTimestampServiceUrl;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Oid mTimestampHashAlgorithm = new Oid(am.bkj(1513018282));

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signature.ValidationPolicyType mValidationPolicy;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signature.PadesLevel mCompliancePades;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signature.RevocationPolicy mDSSPolicy = Signature.RevocationPolicy.OcspThenCrl;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signature.PartialChainPolicy mVRIPolicy;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mComplianceIsValidated;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<X509Certificate2> mReferenceCertificates;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIsCommitting;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mSigner;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.DateTime mSigningUtcTime;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mMaxSignatureLength;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signature.ValidationInfo mValidity;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signature.SigningDelegate mCustomSigner;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signature.SigningDelegate2 mCustomSigner2;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signature.DataType mCustomSignerArgumentType;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIncludeDetailedBuildInfo = true;

		/// <summary>
		/// Wraps an existing indirect object from the document's object soup. Fields start at their
		/// declared defaults.
		/// </summary>
		internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int IField.ValidationPolicy
		{
			get
			{
				return (int)ValidationPolicy;
			}
			set
			{
				ValidationPolicy = (ValidationPolicyType)value;
			}
		}

		/// <summary>
		/// Returns the certificates as a COM object array of the reported length.
		/// </summary>
		object IField.GetCertificates()
		{
			int outCount;
			return Utilities.ToObjectArray(GetCertificates(out outCount), outCount);
		}

		/// <summary>
		/// A byte array is treated as certificate data. Any other value must convert to a string,
		/// which is used as a file path; otherwise a PDFException is thrown.
		/// </summary>
		void IField.Sign(object pathOrData, string password)
		{
			if (pathOrData is byte[] byteArr)
			{
				Sign(byteArr, password);
			}
			else
			{
				var str = Utilities.ComToString(pathOrData, null);
				if (str != null)
				{
					Sign(str, password);
				}
				else
				{
					throw PDFException.Create(am.bkj(1513043219));
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string IField.TimestampServiceUrl
		{
			get
			{
				return mTimestampServiceUrl != null ? mTimestampServiceUrl.ToString() : null;
			}
			set
			{
				mTimestampServiceUrl = string.IsNullOrEmpty(value) ? null : new System.Uri(value);
			}
		}

		/// <summary>
		/// If the argument is missing or null, doc stays null and nothing is imported. Otherwise
		/// the argument must be an array: byte arrays are imported as data and other elements as
		/// strings, and any element that fails to convert throws. The imports stay in the
		/// document's certificate cache after this call.
		/// </summary>
		bool IField.Validate(object certificates)
		{
			var doc = ((certificates == Type.Missing) || (certificates == null)) ? null : Doc;
			if (doc != null)
			{
				if (certificates is Array arr)
				{
					foreach (var item in arr)
					{
						if (item is byte[] byteArr)
						{
							doc.mCertCache.Import(byteArr);
						}
						else
						{
							var str = Utilities.ComToString(item, null);
							if (str != null)
							{
								doc.mCertCache.Import(str);
							}
							else
							{
								throw PDFException.Create(am.bkj(1513043219));
							}
						}
					}
				}
				else
				{
					throw PDFException.Create(am.bkj(1513043219));
				}
			}
			return Validate();
		}

		public RevocationPolicy DSSPolicy
		{
			get
			{
				return mDSSPolicy;
			}
			set
			{
				mDSSPolicy = value;
			}
		}

		/// <summary>
		/// Stored here only. No code in this class reads it.
		/// </summary>
		public Signature.PartialChainPolicy VRIPolicy
		{
			get
			{
				return mVRIPolicy;
			}
			set
			{
				mVRIPolicy = value;
			}
		}

		public int MaxSignatureLength
		{
			get
			{
				return mMaxSignatureLength;
			}
			set
			{
				mMaxSignatureLength = value;
			}
		}

		[Category("Settings"), Description("Test whether the two Signatures are the same.")]
		public bool Equals(Signature other)
		{
			return base.Equals(other);
		}

		[Category("Settings"), Description("The compliance level of the signature.")]
		public Signature.PadesLevel CompliancePades
		{
			get
			{
				return mCompliancePades;
			}
			// Changing the level clears the validated flag, so PartialCommit acts on the new
			// level.
			set
			{
				mCompliancePades = value;
				mComplianceIsValidated = false;
			}
		}

		[Category("Settings"), Description("Whether detailed information on the OS and crypto environment is included in the signature.")]
		public bool IncludeDetailedBuildInfo
		{
			get
			{
				return mIncludeDetailedBuildInfo;
			}
			set
			{
				mIncludeDetailedBuildInfo = value;
			}
		}

		[Category("Settings"), Description("The validation policy for certificates.")]
		public ValidationPolicyType ValidationPolicy
		{
			get
			{
				return mValidationPolicy;
			}
			set
			{
				mValidationPolicy = value;
			}
		}

		[Category("Settings"), Description("The validation properties of the signature returned by the last call to Validate().")]
		public Signature.ValidationInfo Validity
		{
			get
			{
				return mValidity;
			}
			private set
			{
				mValidity = value;
			}
		}

		[Category("Operation"), Description("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates()
		{
			int outCount;
			return GetCertificates(out outCount);
		}

		[Category("Operation"), Description("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates(out int outCount)
		{
			var doc = Doc;
			return X509.GetCertificates(AbstractDoc.Create(doc, doc.mCertCache), ID, SubFilter, out outCount);
		}

		[Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(string path, string password)
		{
			if (!System.IO.File.Exists(path))
			{
				throw PDFException.Create(am.bkj(1512974416));
			}
			using (var fs = path.CreateFileStream(FileMode.Open, FileAccess.Read))
			{
				Sign(fs, password, null);
			}
		}

		[Category("Settings"), Description("Sign a signature using a CustomSigner signing delegate.")]
		public void Sign(Oid oid, DataType dataType, int sizeEstimate, X509Certificate2 templateCert)
		{
			if (sizeEstimate < 32)
			{
				throw PDFException.Create(am.bkj(1513015219) + 32.ToString());
			}
			MaxSignatureLength = sizeEstimate;
			CustomSignerArgumentType = dataType;
			if ((this.CustomSigner == null) && (this.CustomSigner2 == null))
			{
				throw PDFException.Create(am.bkj(1513024582));
			}
			this.Sign(templateCert, null, oid);
		}

		[Category("Settings"), Description("Sign a signature using a CustomSigner signing delegate.")]
		public void Sign(Oid oid, DataType dataType, int sizeEstimate)
		{
			Sign(oid, dataType, sizeEstimate, null);
		}

		[Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(byte[] data, string password)
		{
			using (var ms = new MemoryStream(data))
			{
				Sign(ms, password, null);
			}
		}

		[Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(Stream stream, string password)
		{
			Sign(stream, password, null);
		}

		[Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(Stream stream, string password, Oid oid)
		{
			// Loads an exportable certificate from the stream using the password, then signs
			// silently with the default include option.
			var cert = Internal.CMS.SigningCertificate.GetExportableCertFromStream(stream, password);
			Sign(cert, true, oid, null);
		}

		[Category("Settings"), Description("Sign a signature using a private key.")]
		public void Sign(X509Certificate2 cert, bool silent)
		{
			if (CompliancePades > PadesLevel.None)
			{
				Sign(cert, null, new Oid(CryptoConfig.MapNameToOID(am.bkj(1513018282))));
			}
			else
			{
				Sign(cert, silent, null, null);
			}
		}

		[Category("Settings"), Description("Sign a signature using a private key.")]
		public void Sign(X509Certificate2 cert, bool silent, Oid oid, X509IncludeOption? option)
		{
			// The fallback OID is used only on the PAdES branch. CMSSigner.Initialise below
			// receives oid exactly as passed.
			var sigOid = oid ?? new Oid(CryptoConfig.MapNameToOID(am.bkj(1513018282)));

			if (CompliancePades > PadesLevel.None)
			{
				Sign(cert, null, sigOid);
				return;
			}

			// Cleared before configuration, so a failure leaves no helper for FindSignatureToSign
			// to find.
			SignatureHelper = null;
			try
			{
				// Copies this field's settings into the shared signer. The signature size
				// multiplier comes from a document integer setting.
				CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, am.bkj(1512974387));
				CMSSigner.TimestampServiceUrl = mTimestampServiceUrl;
				CMSSigner.TimestampHashAlgorithm = mTimestampHashAlgorithm;
				// SD reads CustomSigner and CustomSigner2 now. Its Signer is null when neither is
				// set, and later changes to those properties do not reach this signer.
				CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
				CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
				CMSSigner.MaxSignatureLength = MaxSignatureLength;
				CMSSigner.Compliance = (SignatureCompliance)mCompliancePades;
				CMSSigner.IncludeDetailedBuildInfo = IncludeDetailedBuildInfo;
				CMSSigner.Initialise(cert, null, oid, silent, option);
				// Copies the signer's name and time back into the field. Blank names and default
				// times are ignored.
				SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
				SignatureHelper = new SignatureHelper(CMSSigner);
				// Adds the field name to the pending list, so this signature is signed when the
				// document is next committed.
				RegisterSelf();
			}
			catch (PDFException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				throw PDFException.Transcode(ex);
			}
		}

		[Category("Settings"), Description("Sign a signature using a private key - supports Hardware Security Modules")]
		public void Sign(X509Certificate2 cert, System.Security.SecureString password, Oid oid)
		{
			SignatureHelper = null;
			try
			{
				CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, am.bkj(1512974387));
				CMSSigner.TimestampServiceUrl = mTimestampServiceUrl;
				CMSSigner.TimestampHashAlgorithm = mTimestampHashAlgorithm;
				CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
				CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
				CMSSigner.MaxSignatureLength = MaxSignatureLength;
				CMSSigner.Compliance = (SignatureCompliance)mCompliancePades;
				CMSSigner.IncludeDetailedBuildInfo = IncludeDetailedBuildInfo;
				// A non-null password switches to silent mode, and the whole certificate chain is
				// requested.
				CMSSigner.Initialise(cert, password, oid, password != null, X509IncludeOption.WholeChain);
				SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
				SignatureHelper = new SignatureHelper(CMSSigner);
				RegisterSelf();
			}
			catch (PDFException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				throw PDFException.Transcode(ex);
			}
		}

		[Category("Settings"), Description("The delegate called to perform a custom signing of the PDF content digest and signed attributes."), Obsolete("Use CustomSigner2", false)]
		public virtual Signature.SigningDelegate CustomSigner
		{
			get
			{
				return mCustomSigner;
			}
			set
			{
				mCustomSigner = value;
			}
		}

		[Category("Settings"), Description("The delegate called to perform a custom signing and timestamping of the PDF content digest and signed attributes.")]
		public virtual Signature.SigningDelegate2 CustomSigner2
		{
			get
			{
				return mCustomSigner2;
			}
			set
			{
				mCustomSigner2 = value;
			}
		}

		public virtual Signature.DataType CustomSignerArgumentType
		{
			get
			{
				return mCustomSignerArgumentType;
			}
			set
			{
				mCustomSignerArgumentType = value;
			}
		}

		[Category("Settings"), Description("The revision at which the signature was signed.")]
		public virtual int SigningRevision
		{
			get
			{
				// If the field's atom has the looked-up entry and it resolves, that object's
				// revision is returned. Otherwise the field's own revision is returned.
				var atom = ResolveObj(Atom.GetItem(Atom, am.bkj(1512991402)));
				return atom != null ? atom.Revision : Revision;
			}
		}

		internal void SetSignerNameAndDate(string pkSigner, System.DateTime time)
		{
			if (!string.IsNullOrWhiteSpace(pkSigner))
			{
				Signer = pkSigner;
			}
			if (time != default(System.DateTime))
			{
				SigningUtcTime = time.ToUniversalTime();
			}
		}

		public void Timestamp(Oid oid, int reserve)
		{
			Timestamp(oid, CustomSignerArgumentType, reserve);
		}

		/// <summary>
		/// Either a timestamp URL or a custom delegate must be set, or this throws before any state
		/// changes except logging. With a delegate, the reserve becomes the signer's maximum
		/// length. With only a URL, no reserve is set. If both are present, both are passed to
		/// DocTimeStamper.
		/// </summary>
		public void Timestamp(Oid oid, DataType dataType, int reserve)
		{
			// When no log is configured, entries go to a local builder that is discarded, so the
			// logging lines need no null checks.
			var log = XSettings.Log ?? new System.Text.StringBuilder();
			log.AppendLine(am.bkj(1513024521) + Name + am.bkj(1513024533));
			log.AppendLine(am.bkj(1513024997) + ABCOID.GetOidName(oid) + am.bkj(1513024974) + reserve);
			if (TimestampServiceUrl != null)
			{
				log.AppendLine(am.bkj(1513024979) + TimestampServiceUrl);
			}
			else if ((CustomSigner != null) || (CustomSigner2 != null))
			{
				log.AppendLine(am.bkj(1513024958));
			}

			if ((CustomSigner == null) && (CustomSigner2 == null) && (TimestampServiceUrl == null))
			{
				throw PDFException.Create(am.bkj(1513024900));
			}

			// Stored before the try block, so the argument type stays changed even if setup fails.
			CustomSignerArgumentType = dataType;

			SignatureHelper = null;
			try
			{
				var signer = new DocTimeStamper
				{
					TimestampServiceUrl = TimestampServiceUrl,
					TimestampHashAlgorithm = oid
				};
				if ((CustomSigner != null) || (CustomSigner2 != null))
				{
					signer.ExternalSigningDelegate = new SD(this).CustomSign;
					signer.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
					signer.MaxSignatureLength = reserve;
				}
				signer.SignatureSizeMultiplier = Doc.GetInfoInt(0, am.bkj(1512974387));
				SignatureHelper = new SignatureHelper(signer);
				RegisterSelf();
			}
			catch (PDFException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				throw PDFException.Transcode(ex);
			}
			log.AppendLine(am.bkj(1513024521) + Name + am.bkj(1513024830));
		}

		public void AddLTV(Oid oid)
		{
			var log = XSettings.Log ?? new System.Text.StringBuilder();
			log.AppendLine(am.bkj(1513024783) + Name + am.bkj(1513024533));
			log.AppendLine(am.bkj(1513024788) + ABCOID.GetOidName(oid));
			new SignatureOperation(Doc) { Log = log }.AddLongTermValidation(this, TimestampServiceUrl, (new SD(this)).Signer, (SigningDelegateArgumentType)CustomSignerArgumentType, oid);
			log.AppendLine(am.bkj(1513024783) + Name + am.bkj(1513024830));
		}

		internal void RegisterSelf()
		{
			if (Doc.mSignaturesToSign == null)
			{
				Doc.mSignaturesToSign = new List<string>();
			}
			Doc.mSignaturesToSign.Add(Name);
		}

		[Category("Settings"), Description("Commit a previously signed signature to the document.")]
		public void Commit()
		{
			var log = XSettings.Log ?? new System.Text.StringBuilder();
			log.AppendLine(am.bkj(1513022183) + Name + am.bkj(1513024533));
			PartialCommit();
			Doc.Commit();
			log.AppendLine(am.bkj(1513022183) + Name + am.bkj(1513024830));
		}

		/// <summary>
		/// The word the validation log gives a validity result.
		/// </summary>
		internal static string NotOKString(bool isOK)
		{
			return isOK ? "OK" : "not OK";
		}

		internal bool PartialCommit()
		{
			var log = XSettings.Log ?? new System.Text.StringBuilder();

			// Casting the level to int and comparing with 3 skips None, B-B and B-T.
			if (mIsCommitting || ((int)CompliancePades < 3) || mComplianceIsValidated)
			{
				return false;
			}

			log.AppendLine(am.bkj(1513022156) + Name + am.bkj(1513024533));

			try
			{
				mIsCommitting = true;

				// After the commit, the signature field is fetched again from the form by this
				// name rather than used through this object.
				string name = Name;
				// The timestamp field is added before the commit below and found again by name
				// afterwards.
				string timestampName = CompliancePades == Signature.PadesLevel.PAdES_B_LTA ? Doc.Form.AddDocTimestamp().Name : null;

				SignatureOperation.AddDeveloperExtensions(Doc);

				Doc.Commit();
				// The pending signatures were signed by the commit above. Clearing the list keeps
				// FindSignatureToSign from returning them again.
				Doc.mSignaturesToSign = null;

				var op = new SignatureOperation(Doc)
				{
					Log = log,
					ReferenceCertificates = mReferenceCertificates
				};
				// SD is built directly from this field's two delegates. Its Signer is null if
				// neither is set.
				op.AddLongTermValidation((Signature)Doc.Form.Fields[name], mTimestampServiceUrl, (new SD(this.CustomSigner, this.CustomSigner2)).Signer, (SigningDelegateArgumentType)CustomSignerArgumentType, mTimestampHashAlgorithm);

				if (timestampName != null)
				{
					op.ReferenceCertificates = mReferenceCertificates;
					Signature tss = (Signature)Doc.Form.Fields[timestampName];
					tss.TimestampServiceUrl = mTimestampServiceUrl;
					tss.CustomSigner = CustomSigner;
					tss.CustomSigner2 = CustomSigner2;
					// Space is reserved only when a custom signer will supply the token; zero
					// leaves the size to the timestamp service path.
					int reserve = CustomSigner != null || CustomSigner2 != null ? MaxSignatureLength : 0;
					tss.CustomSignerArgumentType = CustomSignerArgumentType;
					// Timestamp registers the timestamp field as pending, so the Doc.Commit that
					// follows in Commit signs it.
					tss.Timestamp(mTimestampHashAlgorithm, reserve);
				}
			}
			finally
			{
				mIsCommitting = false;
			}

			log.AppendLine(am.bkj(1513022156) + Name + am.bkj(1513024830));

			return true;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal System.DateTime SigningTime
		{
			get
			{
				// Reports the shared signer's time. It is DateTime.MinValue only if the signer is
				// null.
				return CMSSigner != null ? CMSSigner.SigningTime : System.DateTime.MinValue;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Contents
		{
			get
			{
				return GetInfo(am.bkj(1513014370));
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Filter
		{
			get
			{
				return GetInfo(am.bkj(1512974365));
			}
			set
			{
				SetInfo(am.bkj(1512974365), value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string SubFilter
		{
			get
			{
				return GetInfo(am.bkj(1512974823));
			}
			set
			{
				SetInfo(am.bkj(1512974823), value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IsDocumentTimeStamp
		{
			get
			{
				// Compares a stored entry with a fixed value. Validate uses this to decide whether
				// to ignore the stored signing time.
				return GetInfo(am.bkj(1513014348)) == am.bkj(1513014352);
			}
		}

		[Category("Settings"), Description("The location of the signing.")]
		public string Location
		{
			get
			{
				return GetInfo(am.bkj(1512974796));
			}
			set
			{
				SetInfo(am.bkj(1512974796), value);
			}
		}

		[Category("Settings"), Description("The reason for signing.")]
		public string Reason
		{
			get
			{
				return GetInfo(am.bkj(1512974804));
			}
			set
			{
				SetInfo(am.bkj(1512974804), value);
			}
		}

		[Category("Settings"), Description("The name of the person signing.")]
		public string Signer
		{
			get
			{
				if (!string.IsNullOrWhiteSpace(mSigner))
				{
					return mSigner;
				}
				return GetInfo(am.bkj(1512974782));
			}
			set
			{
				mSigner = value;
				SetInfo(am.bkj(1512974782), mSigner);
			}
		}

		[Category("Settings"), Description("The URL to a timestamping service.")]
		public System.Uri TimestampServiceUrl
		{
			get
			{
				return mTimestampServiceUrl;
			}
			set
			{
				mTimestampServiceUrl = value;
			}
		}

		[Category("Settings"), Description("The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256.")]
		public Oid TimestampHashAlgorithm
		{
			get
			{
				return mTimestampHashAlgorithm;
			}
			set
			{
				mTimestampHashAlgorithm = value;
			}
		}

		[Category("Settings"), Description("A collection of certificates to be used as reference certificates for PADES_B_LT and PADES_B_LTA.")]
		public ICollection<X509Certificate2> ReferenceCertificates
		{
			get
			{
				return mReferenceCertificates;
			}
			set
			{
				mReferenceCertificates = value;
			}
		}

		[Category("Settings"), Description("The time of signing in UTC format.")]
		public System.DateTime SigningUtcTime
		{
			get
			{
				if ((mSigningUtcTime == default(System.DateTime)) || (mSigningUtcTime == System.DateTime.MinValue))
				{
					mSigningUtcTime = GetInfoDate(am.bkj(1512974722));
				}
				return System.DateTime.SpecifyKind(mSigningUtcTime, DateTimeKind.Utc);
			}
			set
			{
				mSigningUtcTime = value;
				SetInfoDate(am.bkj(1512974722), (mSigningUtcTime.Kind == DateTimeKind.Unspecified) ? System.DateTime.SpecifyKind(mSigningUtcTime, DateTimeKind.Utc) : mSigningUtcTime);
			}
		}

		[Category("Settings"), Description("True if the PDF was modified after signing.")]
		public bool IsModified
		{
			get
			{
				return mIsModified;
			}
		}

		[Category("Settings"), Description("True if the signature's certificate is trusted according to ValidationPolicy.")]
		public bool IsTrusted
		{
			get
			{
				return mIsTrusted;
			}
		}

		[Category("Settings"), Description("True if the signature's certificate was time-valid when the document was signed.")]
		public bool IsTimeValid
		{
			get
			{
				return mIsTimeValid;
			}
		}

		[Category("Settings"), Description("True if the signature and document look well formed and well applied.")]
		public bool IsSecure
		{
			get
			{
				return mIsSecure;
			}
		}

		[Category("Settings"), Description("The type of hash algorithm used in the signature.")]
		public Oid Algorithm
		{
			get
			{
				return mAlgorithm;
			}
		}

		[Category("Settings"), Description("Check and validate the status of this signature.")]
		public bool Validate()
		{
			return Validate(true, CertificateCache.NewNull());
		}

		/// <summary>
		/// All result state is reset first. So if the document is null or validation throws, the
		/// flags stay cleared and Validity stays null. The reset sets the level to None but leaves
		/// mComplianceIsValidated unchanged until validation succeeds. Returns true only if
		/// Validity.IsOK holds.
		/// </summary>
		internal bool Validate(bool strict, CertificateCache certCache)
		{
			var log = XSettings.Log ?? new System.Text.StringBuilder();
			log.AppendLine(am.bkj(1513022124) + Name + am.bkj(1513024533));

			mIsModified = true;
			mIsTrusted = false;
			mIsTimeValid = false;
			mIsSecure = false;
			mAlgorithm = null;
			mCompliancePades = Signature.PadesLevel.None;
			Validity = null;
			var doc = Doc;
			if (doc != null)
			{
				try
				{
					// Document timestamps pass the default time, so the validator does not use a
					// stored signing time for them.
					var signingTime = IsDocumentTimeStamp ? default(System.DateTime) : GetInfoDate(am.bkj(1512974722));

					// Called for each embedded timestamp. It logs when the timestamp's revision is
					// before or after this field's revision, when it fails IsOK, or when it has no
					// properties. It does not change the result.
					void onValidateTimestamp(int count, SignatureProperties sp)
					{
						log.AppendLine($"{am.bkj(1513022124)}{Name}{am.bkj(1513019494)}{count}{am.bkj(1513022109)}");
						if (sp != null)
						{
							var val = new Signature.ValidationInfo(sp);
							if (val.DocumentRevision < Revision)
							{
								log.AppendLine($"{am.bkj(1513022124)}{Name}{am.bkj(1513019494)}{count}{am.bkj(1513022100)}{Revision}{am.bkj(1513019503)}");
							}
							else if (val.DocumentRevision > Revision)
							{
								log.AppendLine($"{am.bkj(1513022124)}{Name}{am.bkj(1513019494)}{count}{am.bkj(1513022099)}{Revision}{am.bkj(1513019503)}");
							}
							else if (!val.IsOK)
							{
								log.AppendLine($"{am.bkj(1513022124)}{Name}{am.bkj(1513019494)}{count}{am.bkj(1513022124)}{am.bkj(1513026204)}{Signature.NotOKString(val.IsOK)}");
							}
						}
						else
						{
							log.AppendLine($"{am.bkj(1513022124)}{Name}{am.bkj(1513019494)}{count}{am.bkj(1513022097)}");
						}
					}

					// GetValueOrDefault falls back to the document's cache when the given cache is
					// the null cache. Full chain trust is requested only for EntireChainTrust.
					SignatureProperties sigProps = new Internal.X509.SignatureValidator(AbstractDoc.Create(doc, certCache.GetValueOrDefault(doc.mCertCache)), ID, SubFilter, signingTime)
					{
						ChainValidationPolicy = (this.mValidationPolicy == Signature.ValidationPolicyType.EntireChainTrust),
						ValidateTimestamp = onValidateTimestamp
					}.Validate(strict);
					Validity = new Signature.ValidationInfo(sigProps);
					mSigner = sigProps.Name;
					mSigningUtcTime = sigProps.SigningTime;
					mCompliancePades = (Signature.PadesLevel)sigProps.Compliance;
					// Marks the level as read from the signature, so PartialCommit will not add
					// long-term validation data again for it.
					mComplianceIsValidated = true;

					mAlgorithm = sigProps.DigestAlgorithmOid;

					mIsModified = sigProps.IsModified;
					mIsTrusted = sigProps.IsTrusted;
					mIsTimeValid = sigProps.IsTimeValid;
					// IsSecure is the inverse of the validator's corruption flag.
					mIsSecure = !sigProps.IsCorrupted;
				}
				catch (PDFException)
				{
					throw;
				}
				catch (System.Exception ex)
				{
					throw PDFException.Transcode(ex);
				}
			}

			log.AppendLine(am.bkj(1513022124) + Name + am.bkj(1513024830));
			return Validity != null && Validity.IsOK;
		}

		[Category("Settings"), Description("Check and validate the status of this signature.")]
		public bool Validate(IEnumerable certificates)
		{
			return Validate(certificates, true);
		}

		internal bool Validate(IEnumerable certificates, bool strict)
		{
			var doc = (certificates != null) ? Doc : null;
			if (doc != null)
			{
				doc.mCertCache.AddOrImportRange(certificates, out Exception ex);
				if (ex != null)
				{
					throw ex;
				}
			}
			return this.Validate(strict, CertificateCache.NewNull());
		}

		[Category("Settings"), Description("Check and validate the status of this signature.")]
		public bool Validate(String[] certificatePaths)
		{
			var doc = (certificatePaths != null) ? Doc : null;
			if (doc != null)
			{
				doc.mCertCache.ImportRange(certificatePaths);
			}
			return this.Validate();
		}

		[Category("Settings"), Description("Check and validate the status of this signature.")]
		public bool Validate(Signature.CertificateCollection certificates)
		{
			if (certificates == null)
			{
				throw new ArgumentNullException(am.bkj(1512673488));
			}

			return Validate(true, certificates.CertCache);
		}

		internal static Signature FindSignatureToSign(Doc doc)
		{
			if (doc.mSignaturesToSign != null)
			{
				foreach (var name in doc.mSignaturesToSign)
				{
					Objects.Field field = doc.Form[name];
					var sig = field as Signature;
					if ((sig != null) && (sig.SignatureHelper != null))
					{
						return sig;
					}
				}
			}
			return null;
		}

		public void LockFields()
		{
			var parent = new SignatureFieldElement(this);
			var me = IndirectObject.FromString(am.bkj(1513022091));
			parent.Host.Soup.Add(me);
			var locker = new SignatureFieldLockElement(me);
			parent.EntryLock = locker;
			parent.Object.Version = 15;
		}

		public void Certify()
		{
			Certify(Signature.PermittedChanges.FormFilling);
		}

		public void Certify(Signature.PermittedChanges changes)
		{
			var catalog = new CatalogElement(Doc.ObjectSoup.Catalog);
			{
				if (catalog.EntryPerms != null && catalog.EntryPerms.EntryDocMDP != null)
				{
					throw new System.Exception(am.bkj(1513022073));
				}
			}
			var parent = new SignatureFieldElement(this);

			var childField = parent.EntryV;
			SignatureElement sig = (SignatureElement)childField;
			if (sig == null)
			{
				var id = Doc.AddObject(am.bkj(1513037261));
				sig = new SignatureElement(Doc.ObjectSoup[id]);
				parent.EntryV = sig;
			}
			sig.Object.Version = 16;
			// For example, FormFilling embeds 2 and Annotations embeds 3 in the new object's text.
			var refId = Doc.AddObject($"{am.bkj(1513032656)}{((int)changes)}{am.bkj(1513032573)}");
			var r = new SignatureReferenceElement(Doc.ObjectSoup[refId]);
			sig.EntryReference = new ArrayElement<SignatureReferenceElement>(sig);
			sig.EntryReference.Add(r);
			if (catalog.EntryPerms == null)
			{
				catalog.EntryPerms = new PermissionsElement(catalog);
			}
			catalog.EntryPerms.EntryDocMDP = sig;

			if (catalog.EntryDSS == null)
			{
				catalog.EntryDSS = new DocumentSecurityStoreElement(catalog, CreationOptions.Indirect);
				catalog.EntryDSS.EntryType = am.bkj(1512990760);
			}
		}

		public bool IsCertification
		{
			get
			{
				var parent = new SignatureFieldElement(this);
				var childField = parent.EntryV;
				SignatureElement sig = (SignatureElement)childField;
				if (sig != null && sig.EntryReference != null)
				{
					foreach (var item in sig.EntryReference)
					{
						if (item != null && item.EntryTransformMethod == am.bkj(1513019513))
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		[Category("Settings"), Description("A collection of X509Certificate2 objects.")]
		public sealed class CertificateCollection
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal readonly CertificateCache CertCache;

			public CertificateCollection()
			{
				CertCache = new CertificateCache(false);
			}

			public CertificateCollection(CertificateCollection certs)
			{
				if (certs == null)
				{
					throw new ArgumentNullException(am.bkj(1512674175));
				}
				// Builds a new cache from the other collection's cache, rather than sharing that
				// cache object.
				CertCache = new CertificateCache(certs.CertCache);
			}

			public CertificateCollection(X509Certificate2 cert)
			{
				if (cert == null)
				{
					throw new ArgumentNullException(am.bkj(1512674122));
				}
				CertCache = new CertificateCache(cert);
			}

			public CertificateCollection(X509Certificate2[] certs)
			{
				if (certs == null)
				{
					throw new ArgumentNullException(am.bkj(1512674113));
				}
				CertCache = new CertificateCache(false);
				CertCache.AddRange(certs, am.bkj(1513032296), out Exception ex);
				if (ex != null)
				{
					throw ex;
				}
			}

			public int Count
			{
				get
				{
					return CertCache.CertificateCount;
				}
			}

			public override int GetHashCode()
			{
				return CertCache.mCertificates.GetHashCode();
			}

			public void Clear()
			{
				CertCache.Clear();
			}

			public bool Contains(X509Certificate2 cert)
			{
				if (cert == null)
				{
					throw new ArgumentNullException(am.bkj(1512674140));
				}
				return CertCache.Contains(cert);
			}

			public int IndexOf(X509Certificate2 cert)
			{
				if (cert == null)
				{
					throw new ArgumentNullException(am.bkj(1512674091));
				}
				return CertCache.IndexOf(cert);
			}

			public bool Add(X509Certificate2 cert)
			{
				if (cert == null)
				{
					throw new ArgumentNullException(am.bkj(1512674086));
				}
				return CertCache.Add(cert);
			}

			public bool Insert(int index, X509Certificate2 cert)
			{
				if (index < 0 || index > CertCache.CertificateCount)
				{
					throw new ArgumentOutOfRangeException(am.bkj(1512674109));
				}
				if (cert == null)
				{
					throw new ArgumentNullException(am.bkj(1512674056));
				}
				return CertCache.Insert(index, cert);
			}

			public int AddRange(X509Certificate2[] certs)
			{
				if (certs == null)
				{
					throw new ArgumentNullException(am.bkj(1512674055));
				}
				int result = CertCache.AddRange(certs, am.bkj(1513032296), out Exception ex);
				if (ex != null)
				{
					throw ex;
				}
				return result;
			}

			public int AddRange(CertificateCollection certs)
			{
				// Adding a collection to itself returns 0 before the null check and adds nothing.
				if (object.ReferenceEquals(certs, this))
				{
					return 0;
				}
				if (certs == null)
				{
					throw new ArgumentNullException(am.bkj(1512674066));
				}
				return CertCache.AddRange(certs.CertCache, 0, certs.Count);
			}

			public int AddRange(CertificateCollection certs, int startIndex, int count)
			{
				if (certs == null)
				{
					throw new ArgumentNullException(am.bkj(1512673513));
				}
				// Testing count against int.MaxValue minus startIndex rejects overflow before
				// startIndex plus count is computed; for example, startIndex 10 with count
				// int.MaxValue throws. The exception names startIndex when that value is negative
				// or past Count, and names count otherwise.
				if (startIndex < 0 ||
					count < 0 ||
					(count > int.MaxValue - startIndex) ||
					((startIndex + count) > certs.Count))
				{
					throw new ArgumentOutOfRangeException(((startIndex < 0) || (startIndex > certs.Count)) ? am.bkj(1513032205) : am.bkj(1513032241));
				}
				// Here the self check runs only after the range checks, so bad arguments throw
				// even when the source is this collection.
				if (object.ReferenceEquals(certs, this))
				{
					return 0;
				}
				return CertCache.AddRange(certs.CertCache, startIndex, count);
			}

			public int InsertRange(int index, X509Certificate2[] certs)
			{
				if (certs == null)
				{
					throw new ArgumentNullException(am.bkj(1512673508));
				}
				int result = CertCache.InsertRange(index, certs, am.bkj(1513032296), out Exception ex);
				if (ex != null)
				{
					throw ex;
				}
				return result;
			}

			public int InsertRange(int index, CertificateCollection certs, int startIndex, int count)
			{
				if ((index < 0) || (index > CertCache.CertificateCount))
				{
					throw new ArgumentOutOfRangeException(am.bkj(1512673523));
				}
				if (certs == null)
				{
					throw new ArgumentNullException(am.bkj(1512673486));
				}
				if (startIndex < 0 ||
					count < 0 ||
					(count > int.MaxValue - startIndex) ||
					((startIndex + count) > certs.Count))
				{
					throw new ArgumentOutOfRangeException(((startIndex < 0) || (startIndex > certs.Count)) ? am.bkj(1513032205) : am.bkj(1513032241));
				}
				if (object.ReferenceEquals(certs, this))
				{
					return 0;
				}
				return CertCache.InsertRange(index, certs.CertCache, startIndex, count);
			}

			public int Import(string path)
			{
				return CertCache.Import(path);
			}

			/// <summary>
			/// Same index range as Insert: 0 up to and including the current count.
			/// </summary>
			public int ImportAt(int index, string path)
			{
				if (index < 0 || index > CertCache.CertificateCount)
				{
					throw new ArgumentOutOfRangeException(am.bkj(1512673477));
				}
				return CertCache.ImportAt(index, path);
			}

			public int AddOrImportRange(System.Collections.IEnumerable certs)
			{
				int result = CertCache.AddOrImportRange(certs, out Exception error);
				if (error != null)
				{
					throw error;
				}
				return result;
			}

			public void RemoveAt(int index)
			{
				CertCache.RemoveAt(index);
			}
		}

		[Category("Component"), Description("The validation properties of a PDF signature.")]
		public class ValidationInfo
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal WebAlvetor.ABCpdf.Crypto.SignatureProperties mProps;

			internal ValidationInfo(WebAlvetor.ABCpdf.Crypto.SignatureProperties sigProperties)
			{
				mProps = sigProperties;
			}

			[Category("Settings"), Description("The name of the signer of the signature as specified on the signer's certificate.")]
			public string SignerName
			{
				get
				{
					return mProps.Name;
				}
			}

			[Category("Settings"), Description("The most authoritative UTC signing time for the signature.")]
			public System.DateTime SigningTime
			{
				get
				{
					return mProps.SigningTime;
				}
			}

			[Category("Settings"), Description("Whether the SigningTime is an embedded timestamp.")]
			public bool SigningTimeIsTrusted
			{
				get
				{
					return mProps.SignatureHasTrustedTime;
				}
			}

			[Category("Settings"), Description("The time the signature was validated. For signatures with long-term validation information this may be in the past.")]
			public System.DateTime? RevocationCheckingTime
			{
				get
				{
					return mProps.GetValidationTime();
				}
			}

			[Category("Settings"), Description("Whether the signature has long-term validation information")]
			public bool SignatureIsLTVEnabled
			{
				get
				{
					return mProps.HasValidLTVData;
				}
			}

			[Category("Settings"), Description("The document revision the signature applies to.")]
			public int DocumentRevision
			{
				get
				{
					return mProps.Revision;
				}
			}

			[Category("Settings"), Description("The X509 certificate used to sign the PKCS#7 signature.")]
			public X509Certificate2 SigningCertificate
			{
				get
				{
					return mProps.SigningCertificate;
				}
			}

			[Category("Settings"), Description("The X509Chain as used to validate the signature.")]
			public X509Chain CertificateChain
			{
				get
				{
					return mProps.CertificateChain;
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal bool IsOK
			{
				get
				{
					return !mProps.IsModified && mProps.IsTrusted && mProps.IsTimeValid && !mProps.IsCorrupted;
				}
			}

		}

		[Category("Settings"), Description("The PAdES digital signature standard the signature should conform to.")]
		public enum PadesLevel
		{
			[Category("Settings"), Description("No electronic digital signature standard.")]
			None = 0,

			[Category("Settings"), Description("Conforming to ETSI PAdES baseline level B-B.")]
			PAdES_B_B = 1,

			[Category("Settings"), Description("Conforming to ETSI PAdES baseline level B-T.")]
			PAdES_B_T = 2,

			[Category("Settings"), Description("Conforming to ETSI PAdES baseline level B-LT.")]
			PAdES_B_LT = 3,

			[Category("Settings"), Description("Conforming to ETSI PAdES baseline level B-LTA.")]
			PAdES_B_LTA = 4
		}

		public enum PartialChainPolicy
		{
			Error = 0,
			Skip = 1,
			Use = 2
		}

		[Category("Settings"), Description("The type of data which will be passed to and returned from the custom signing delegate."), Flags]
		public enum DataType
		{
			[Category("Settings"), Description("When signing the callback will be provided with a PKCS9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.")]
			Pkcs9Digest = 0x00,

			[Category("Settings"), Description("When signing the callback will be provided with a hashed digest of the document data.")]
			RawDigest = 0x01,

			[Category("Settings"), Description("When time stamping provide the callback with a hashed digest, the time stamp message imprint, rather than an RFC 3161 time stamp request.")]
			TimeStampDigest = 0x02,

			[Category("Settings"), Description("When time stamping the callback will return a time stamp token rather than an RFC 3161 time stamp response.")]
			TimeStampToken = 0x04,

			[Category("Settings"), Description("Do not use any supplied URL to embed a time stamp.")]
			NoEmbeddedTimeStampUrl = 0x08,

			[Category("Settings"), Description("Do not use any supplied callback to embed a time stamp.")]
			NoEmbeddedTimeStampCustom = 0x10
		}

		[Category("Settings"), Description("The delegate type called to perform a custom signing of the PDF content digest and signed attributes."), Obsolete("Use SigningDelegate2", false)]
		public delegate byte[] SigningDelegate(byte[] data);

		/// <summary>
		/// Passed to SigningDelegate2 as bit flags describing the current operation.
		/// </summary>
		[Flags]
		public enum State
		{
			None = 0x00,
			Signing = 0x01,
			Timestamping = 0x02
		}

		/// <summary>
		/// The state argument lets one callback tell signing requests apart from timestamp
		/// requests.
		/// </summary>
		public delegate byte[] SigningDelegate2(byte[] data, State state);

		[Category("Settings"), Description("The validation policy type for certificates.")]
		public enum ValidationPolicyType
		{
			[Category("Settings"), Description("Chain must have a trusted root.")]
			EntireChainTrust = 0,
			[Category("Settings"), Description("Certificate(s) must have been signed with specified public keys.")]
			CertificateSignatureOnly = 1,
		}

		[Category("Settings"), Description("The type of document changes which should be permitted by Certification signature.")]
		public enum PermittedChanges
		{
			None = 1,       // No changes to the document shall be permitted; any change to the document shall invalidate the signature
			FormFilling = 2,// Permitted changes shall be filling in forms, instantiating page templates, and signing; other changes shall invalidate the signature.
			Annotations = 3 // Permitted changes shall be the same as for 2, as well as annotation creation, deletion, and modification; other changes shall invalidate the signature.
		}

		public enum RevocationPolicy
		{
			None = 0,
			Ocsp = 1,
			Crl = 2,
			OcspThenCrl = 3,
			CrlThenOcsp = 4
		}

		/// <summary>
		/// Copies the delegates when it is constructed, so later changes on the field do not affect
		/// it.
		/// </summary>
		internal sealed class SD
		{
			private SigningDelegate mSignerV1;
			private SigningDelegate2 mSignerV2;

			public SD(Signature s)
			{
				mSignerV1 = s.CustomSigner;
				mSignerV2 = s.CustomSigner2;
			}

			public SD(SigningDelegate s1, SigningDelegate2 s2)
			{
				mSignerV1 = s1;
				mSignerV2 = s2;
			}

			public bool Exists
			{
				get
				{
					return mSignerV1 != null || mSignerV2 != null;
				}
			}

			/// <summary>
			/// Null when no delegate is set, which callers take to mean no external signer.
			/// </summary>
			public Func<byte[], int, byte[]> Signer
			{
				get
				{
					return Exists ? CustomSign : (Func<byte[], int, byte[]>)null;
				}
			}

			/// <summary>
			/// The int state is cast to State. SigningDelegate2 wins when both delegates are set,
			/// and with neither set this throws.
			/// </summary>
			public byte[] CustomSign(byte[] data, int state)
			{
				if (mSignerV2 != null)
				{
					return mSignerV2(data, (State)state);
				}
				else if (mSignerV1 != null)
				{
					return mSignerV1(data);
				}
				else
				{
					throw new Exception(am.bkj(1513015253));
				}
			}
		}
	}
}
