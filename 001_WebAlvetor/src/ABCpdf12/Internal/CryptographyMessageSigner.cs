/*
 * Builds CMS/PKCS#7 signature blobs over supplied bytes. It also provides a per-type default
 * comparer for cyclic values. Initialise must run first: it settles the digest and picks one of
 * three signing paths, which are a usable private key, a legacy signer, or an external delegate.
 * GetEncodedCms follows that choice. It hashes the data and gets signature bytes from the
 * certificate or the delegate. It wraps a bare signature in a hand-built SignedData structure,
 * optionally timestamps the result, and checks the size. NumBytesToAllocate must be called before
 * GetEncodedCms, because the size check compares against the cached SignLength, which stays zero
 * until then.
 */
using System;
using System.Security.Cryptography;

using WebAlvetor.Org.BouncyCastle.Utilities;
using WebAlvetor.Org.BouncyCastle.Ocsp;
using WebAlvetor.Org.BouncyCastle.X509;
using WebAlvetor.Org.BouncyCastle.Cms;

using WebAlvetor.Org.BouncyCastle.Asn1;
using WebAlvetor.Org.BouncyCastle.Asn1.Cms;
using WebAlvetor.Org.BouncyCastle.Asn1.X509;
using WebAlvetor.Org.BouncyCastle.Crypto;
using WebAlvetor.Org.BouncyCastle.Security;
using WebAlvetor.ABCpdf.Crypto;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.IO;
using System.Collections;

namespace WebAlvetor.ABCpdf12.Internal {
	using WebAlvetor.ABCpdf12.Internal.CMS;

	internal class CryptographicMessageSigner {

		public SigningCertificate SigningCert { get; private set; }
		public string SignerName { get; private set; }
		/// <summary>
		/// Stays at MinValue until Initialise stamps the current local time.
		/// </summary>
		public DateTime SigningTime { get; private set; } = DateTime.MinValue;
		public bool Silent { get; private set; }
		public bool UsingLegacySigner { get; private set; }
		public bool UsingExternalSigner { get; private set; }
		/// <summary>
		/// Must be assigned before Initialise, which checks it to allow signing without a
		/// certificate or without a private key. It is called with the bytes to sign and the
		/// constant 1, and is also reused as a custom timestamp source.
		/// </summary>
		public Func<byte[], int, byte[]> ExternalSigningDelegate;
		public SigningDelegateArgumentType ExternalSignerArgumentType;
		public Uri TimestampServiceUrl { get; set; }
		public Oid TimestampHashAlgorithm { get; set; }
		public SignatureCompliance Compliance { get; set; }
		/// <summary>
		/// Applied in tenths by NumBytesToAllocate, so 10 leaves the estimate unchanged and 0
		/// collapses it to the 2000-byte floor.
		/// </summary>
		public int SignatureSizeMultiplier { get; set; }
		/// <summary>
		/// When positive, replaces the computed allocation estimate entirely.
		/// </summary>
		public int MaxSignatureLength;
		public bool IsExternalSigner;
		/// <summary>
		/// Zero means "not yet computed"; NumBytesToAllocate fills it once and GetEncodedCms
		/// rejects any output longer than it.
		/// </summary>
		private int SignLength;
		private WebAlvetor.Org.BouncyCastle.X509.X509Certificate signerCert;
		private readonly Dictionary<string,object> DigestAlgorithms = new Dictionary<string,object>();
		private string digestString;
		private string digestOid;
		private string algoOid = WebAlvetor.ABCpdf12.SIG.sha256;

		/// <summary>
		/// The checks run in a fixed order: a missing certificate, then a missing private key, then
		/// key usability, then compliance. The first path that applies returns, so later checks
		/// never see earlier cases.
		/// </summary>
		public void Initialise(X509Certificate2 cert, System.Security.SecureString secureString, Oid opt_digest_algo, bool silent_failure, X509IncludeOption? chainOptions) {
			if (cert != null) {
				SigningCert = new SigningCertificate(cert, secureString);
				SignerName = X509CertificateInfo.GetSignerName(cert);
				digestOid = SigningCert.DigestAlgorithmOid;
				// A parsed copy of the certificate supplies the issuer, the serial number and the
				// timestamp URI used later.
				signerCert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());
			}
			// Without an explicit digest the SHA-256 constant is passed. It matches none of the
			// names in SetAlgoOidFromDigestString, so it passes through unchanged as the OID.
			SetAlgoOidFromDigestString(opt_digest_algo != null ? opt_digest_algo.Value : WebAlvetor.ABCpdf12.SIG.sha256);
			// The dictionary acts as a set of digest OIDs. Its keys become the digestAlgorithms
			// field in MakeExternalPKCS1, and a repeated Initialise with the same digest adds no
			// duplicate.
			DigestAlgorithms[algoOid] = null;
			SigningTime = DateTime.Now;
			// With no certificate, only an external delegate lets setup continue. In that case
			// GetEncodedCms can only succeed if the delegate wants the hashed digest and returns a
			// full PKCS#7, because any other branch needs SigningCert.
			if (SigningCert == null) {
				if (ExternalSigningDelegate != null) {
					IsExternalSigner = true;
					return;
				}
				throw new Exception("Could not find a matching X509Certificate");
			}
			// A certificate without a usable private key is tolerated only when a delegate will
			// produce the signature.
			if (!cert.HasPrivateKey || cert.PrivateKey == null) {
				if (ExternalSigningDelegate == null) {
					throw PDFException.Create("The signing certificate has no private key.");
				}
			}
			if (SigningCertificate.HasExportableKeyOrIsHSM(cert) || ExternalSigningDelegate != null) {
				// Failures are reported silently only when a password was supplied.
				Silent = secureString != null;
				// PAdES B-T, B-LT and B-LTA need a timestamp. If none was configured, the
				// certificate's own TSA URI is tried, and the call fails if the certificate has
				// none.
				if (ExternalSigningDelegate == null &&
					TimestampServiceUrl == null && TimestampIsRequired()) { 
						TimestampServiceUrl = GetSigningCertTSAUri();
						if (TimestampServiceUrl == null) {
							throw PDFException.Create("No timestamp service is available for the requested signature compliance.");
						}
				}
				return;
			}
			// A key that cannot be exported or used from a hardware module falls back to the
			// legacy signer, and only under plain ISO 32000 compliance.
			if (Compliance == SignatureCompliance.ISO_PDF_32000_2008) {
				// we're in the realm of the legacy signers
				Silent = silent_failure;
				SigningCert.InitialiseLegacySigner(SigningTime, Silent, new Oid(algoOid), chainOptions);
				UsingLegacySigner = true;
				return;
			}
		   throw PDFException.Create("The private key of the signing certificate cannot be used for the requested signature compliance.");
		}

		/// <summary>
		/// digestString keeps the caller's original value, which SignData later receives. algoOid
		/// gets the mapped OID, or the input itself when it is not a known name.
		/// </summary>
		private void SetAlgoOidFromDigestString(string id) {
			digestString = id;
			if (digestString == WebAlvetor.ABCpdf12.SIG.sha)  {
				algoOid = WebAlvetor.ABCpdf12.SIG.sha1;
			} else if (digestString == WebAlvetor.ABCpdf12.SIG.sha256Name) {
				algoOid = WebAlvetor.ABCpdf12.SIG.sha256;
			} else if (digestString == WebAlvetor.ABCpdf12.SIG.sha384Name) {
				algoOid = WebAlvetor.ABCpdf12.SIG.sha384;
			} else if (digestString == WebAlvetor.ABCpdf12.SIG.sha512Name) {
				algoOid = WebAlvetor.ABCpdf12.SIG.sha512;
			} else {
 				algoOid = digestString;
			}
		}

		/// <summary>
		/// Unlike ComputeHash this also accepts MD5. Unknown OIDs throw, and the caller owns and
		/// must dispose the returned instance.
		/// </summary>
		public static HashAlgorithm GetHashAlgorithm(Oid oid) {
			HashAlgorithm result = null;
			switch (oid.Value) {

				case WebAlvetor.ABCpdf12.SIG.md5:
					result = System.Security.Cryptography.MD5.Create();
					break;

				case WebAlvetor.ABCpdf12.SIG.sha1:
					result = System.Security.Cryptography.SHA1.Create();
					break;

				case WebAlvetor.ABCpdf12.SIG.sha256:
					result = System.Security.Cryptography.SHA256.Create();
					break;

				case WebAlvetor.ABCpdf12.SIG.sha384:
					result = System.Security.Cryptography.SHA384.Create();
					break;

				case WebAlvetor.ABCpdf12.SIG.sha512:
					result = System.Security.Cryptography.SHA512.Create();
					break;
			}
			if (result == null) {
				throw new Exception("Unsupported Digest Algorithm " + oid.Value);
			}
			return result;
		}

		/// <summary>
		/// Hashes with the digest chosen at Initialise. MD5 is rejected here, and the hash object
		/// is disposed even when hashing throws.
		/// </summary>
		public byte[] ComputeHash(byte[] data) {
			byte[] sec_digest = null;
			HashAlgorithm hashAlg = null;
			try {
				switch (algoOid) {

					case WebAlvetor.ABCpdf12.SIG.sha1:
						hashAlg = System.Security.Cryptography.SHA1.Create();
						break;

					case WebAlvetor.ABCpdf12.SIG.sha256:
						hashAlg = System.Security.Cryptography.SHA256.Create();
						break;


					case WebAlvetor.ABCpdf12.SIG.sha384:
						hashAlg = System.Security.Cryptography.SHA384.Create();
						break;

					case WebAlvetor.ABCpdf12.SIG.sha512:
						hashAlg = System.Security.Cryptography.SHA512.Create();
						break;
				}
				if (hashAlg == null) {
					throw PDFException.Create("Unsupported digest algorithm " + algoOid);
				}
				sec_digest = hashAlg.ComputeHash(data);
			} finally {
				if (hashAlg != null) {
					hashAlg.Dispose();
				}
			}
			if (sec_digest == null) {
				throw PDFException.Create("Failed to compute the digest.");
			}
			return sec_digest;
		}

		/// <summary>
		/// Encodes the signed attributes with a SET tag. CMS signs them in that form, even though
		/// they are stored under an implicit [0] tag inside SignerInfo.
		/// </summary>
		public byte[] GetPKCS9Digest(byte[] sec_digest) {
		   var memStream = new MemoryStream();
			var aOut = new Asn1OutputStream(memStream);
			aOut.WriteObject(new DerSet(getAttributeSet(sec_digest)));
			aOut.Close();
			var result = memStream.ToArray();
			memStream.Close();
			return result;
		}

		public byte[] GetEncodedCms(byte[] data) {
			// The legacy path produces the finished CMS itself, so it skips external wrapping,
			// timestamping and the length check.
			if (UsingLegacySigner) {
				return SigningCert.SignDataLegacy(data, Silent);
			}
			var hash = ComputeHash(data);
			byte[] external_format_cms;
			byte[] cms;
			Uri ts_url;
			Func<byte[], int, byte[]> signing_delegate;
			string failure_type;
			bool is_pkcs7 = false;
			if (ExternalSigningDelegate == null) {
				if (SigningCert == null) {
					throw PDFException.Create("No signing certificate is available.");
				}
				external_format_cms = SigningCert.SignData(GetPKCS9Digest(hash), digestString, Silent);
			} else if ((ExternalSignerArgumentType & SigningDelegateArgumentType.CallbackWantsHashedDigest) == SigningDelegateArgumentType.CallbackWantsHashedDigest) {
				external_format_cms = SignDataExternally(hash, out is_pkcs7);
			} else {
				if (SigningCert == null) {
					throw PDFException.Create("No signing certificate is available for external signing.");
				}
				external_format_cms = SignDataExternally(GetPKCS9Digest(hash), out is_pkcs7);
			}
			// A delegate may return either a complete SignedData, used as is, or a raw signature
			// that still needs its CMS envelope.
			if (is_pkcs7) {
				cms = external_format_cms;
			} else {
				if (SigningCert == null) {
					throw new Exception("SigningCert missing");
				}
				cms = MakeExternalPKCS1(external_format_cms, hash);
			}
			// Each flag suppresses one timestamp source. With both sources suppressed, or neither
			// available, the CMS is returned untimestamped.
			ts_url = (ExternalSignerArgumentType & SigningDelegateArgumentType.NoEmbeddedTimeStampUrl) == SigningDelegateArgumentType.NoEmbeddedTimeStampUrl ? null : TimestampServiceUrl;
			signing_delegate = (ExternalSignerArgumentType & SigningDelegateArgumentType.NoEmbeddedTimeStampCustom) == SigningDelegateArgumentType.NoEmbeddedTimeStampCustom ? null : ExternalSigningDelegate;
			if (ts_url != null || signing_delegate != null) {
				cms = TimeStampExternalPKCS7(cms, ts_url, signing_delegate);
			}
			// If NumBytesToAllocate was never called, SignLength is 0 and every non-empty result
			// fails here.
			if (cms.Length > SignLength) {
				failure_type = "internal error";
				if (IsExternalSigner) {
					failure_type = "externally set length";
				}
				throw new Exception($"Length of generated CMS {cms.Length} exceeds allocated length: {failure_type}");
			}
			return cms;
		} // GetEncodedCms

		/// <summary>
		/// Builds ContentInfo(signedData) holding SignedData version 1. It carries the digest set,
		/// an encapsulated content info with only a content type (the content is detached), the
		/// certificate chain under implicit [0], and one SignerInfo.
		/// </summary>
		private byte[] MakeExternalPKCS1(byte[] bytes, byte[] hash) {
			var hashes = new Asn1EncodableVector();
			var v3 = new Asn1EncodableVector();
			// Each digest recorded by Initialise becomes one AlgorithmIdentifier with NULL
			// parameters.
			foreach (string oid in DigestAlgorithms.Keys) {
				var algo = new AlgorithmIdentifier(new DerObjectIdentifier(oid), DerNull.Instance);
				hashes.Add(algo);
			}
			var digestAlgorithms = new DerSet(hashes);
			v3.Add(new DerObjectIdentifier(SIG.signedData));
			var doi = new DerSequence(v3);
			var certificates = new List<Asn1Object>();
			// Each chain certificate's DER is re-read as an ASN.1 object so it can be embedded
			// unchanged.
			foreach (var cert in SigningCert.CertificateChain.ChainElements) {
				var aIn = new Asn1InputStream(new MemoryStream(cert.Certificate.RawData));
				certificates.Add(aIn.ReadObject());
			}
			var certificatesV = new DerSet(certificates.ToArray());
			var version = new Asn1EncodableVector();
			version.Add(new DerInteger(1));

			// SignerInfo reuses the vector that already holds integer 1 as its version. The digest
			// OID follows the chosen hash, while the signature algorithm OID comes from the
			// certificate.
			var v = version;
			{
				var issuerAndSerialNumber = new IssuerAndSerialNumber(new X509Name((Asn1Sequence)GetIssuer(signerCert.GetTbsCertificate())), new DerInteger(signerCert.SerialNumber));
				v.Add(issuerAndSerialNumber);
				v.Add(new AlgorithmIdentifier(new DerObjectIdentifier(algoOid), DerNull.Instance)); 
				// The attribute set is rebuilt from the same hash as in GetPKCS9Digest. It
				// contains no time-varying value, so both encodings match byte for byte, and that
				// match is what the signature verifies against.
				var attributes = getAttributeSet(hash);
				v.Add(new DerTaggedObject(false, 0, new DerSet(attributes))); 
				v.Add(new AlgorithmIdentifier(new DerObjectIdentifier(digestOid), DerNull.Instance));
				v.Add(new DerOctetString(bytes));
				var signerInfos = new DerSequence(v);

				var signed = new Asn1EncodableVector();
				signed.Add(new DerInteger(1));
				signed.Add(digestAlgorithms);
				signed.Add(doi);
				signed.Add(new DerTaggedObject(false, 0, certificatesV));
				signed.Add(new DerSet(signerInfos));
				var body = new Asn1EncodableVector();
				body.Add(new DerObjectIdentifier(SIG.pkcs7signedData));
				body.Add(new DerTaggedObject(0, new DerSequence(signed)));

				var memStream = new MemoryStream();
				var aOut = new Asn1OutputStream(memStream);
				aOut.WriteObject(new DerSequence(body));
				aOut.Close();
				return memStream.ToArray();
			}
		} // MakeExternalPKCS1

		private byte[] SignDataExternally(byte[] hash, out bool is_pkcs7) {
			byte[] bytes;
			try {
				// Any exception from the delegate is rewrapped with the original as its inner
				// exception. A null or empty result is rejected.
				bytes = ExternalSigningDelegate(hash, 1);
			} catch (Exception ex) {
				throw new Exception("Invalid external cryptography delegate - threw an exception", ex);
			}
			if (bytes == null || bytes.Length == 0) {
				throw PDFException.Create("Invalid external cryptography delegate - no bytes returned");
			}
			is_pkcs7 = IsPKCS7(bytes);
			return bytes;
		} // SignDataExternally

		/// <summary>
		/// Produces three attributes: content type, message digest of the content hash, and a
		/// signing-certificate entry holding the certificate's hash. For SHA-1 and SHA-256 that
		/// entry holds the hash alone. For other digests it also names the algorithm.
		/// </summary>
		private Asn1EncodableVector getAttributeSet(byte[] hash) {
			if (SigningCert == null) {
				throw new NullReferenceException("SigningCert is null");
			}
			var v1 = new Asn1EncodableVector();
			var v2 = new Asn1EncodableVector();
			var v3 = new Asn1EncodableVector();
			v1.Add(new DerObjectIdentifier(SIG.attr_pkcs9_contentType));
			v1.Add(new DerSet(new DerObjectIdentifier(SIG.signedData)));
			v2.Add(new DerObjectIdentifier(SIG.attr_pkcs9_messageDigest));
			v2.Add(new DerSet(new DerOctetString(hash)));
			v3.Add(new DerObjectIdentifier(algoOid == WebAlvetor.ABCpdf12.SIG.sha1 ? SIG.algo_sha1 : SIG.algo_sha256));
			var s1 = new Asn1EncodableVector();
			var certHash = new DerOctetString(SigningCert.GetCertHash(algoOid));
			s1.Add(new DerSequence(algoOid == WebAlvetor.ABCpdf12.SIG.sha1 || algoOid == WebAlvetor.ABCpdf12.SIG.sha256 ? new DerSequence(certHash) : new DerSequence(new AlgorithmIdentifier(new DerObjectIdentifier(algoOid)), certHash)));
			v3.Add(new DerSet(new DerSequence(s1)));
			var v4 = new Asn1EncodableVector();
			v4.Add(new DerSequence(v1));
			v4.Add(new DerSequence(v2));
			v4.Add(new DerSequence(v3));
			return v4;
		} // getAttributeSet

		internal bool TimestampIsRequired() {
			return Compliance == SignatureCompliance.PAdES_B_T || Compliance == SignatureCompliance.PAdES_B_LT || Compliance == SignatureCompliance.PAdES_B_LTA;
		}

		/// <summary>
		/// Takes the issuer from a TBSCertificate. When the optional [0] version field is present,
		/// the issuer sits at index 3. Without it, only serial and signature precede it, so the
		/// index is 2. Any parse or cast failure becomes an ArgumentException.
		/// </summary>
		private static Asn1Object GetIssuer(byte[] data) {
			try {
				var aIn = new Asn1InputStream(new MemoryStream(data));
				var cseq = (Asn1Sequence)aIn.ReadObject();
				var sseq = cseq[(cseq[0] is DerTaggedObject) ? 3 : 2].ToAsn1Object();
				return sseq;
			} catch {
				throw new ArgumentException("Invalid X.509 data.");
			}
		}

		internal Uri GetSigningCertTSAUri() {
			return X509CertificateInfo.GetTSAUri(signerCert);
		}

		/// <summary>
		/// Decodes as detached SignedCms and checks the content type. Any decode error yields
		/// false, so raw signature bytes fall through to being wrapped.
		/// </summary>
		internal bool IsPKCS7(byte[] input) {
			try {
				var cms = new System.Security.Cryptography.Pkcs.SignedCms(new System.Security.Cryptography.Pkcs.ContentInfo(input), detached: true);
				cms.Decode(input);
				if (cms.ContentInfo.ContentType?.Value == SIG.signedData) {
					return true;
				}
			} catch {
			}
			return false;
		}

		/// <summary>
		/// Example: chain of 3000 bytes, certificate of 1000, not legacy, multiplier 10. That gives
		/// 3000+2*1000 = 5000, which stays 5000 after the tenths scaling. With a timestamp URL it
		/// becomes 2048+10000 = 12048. SigningCert must exist unless MaxSignatureLength is
		/// positive.
		/// </summary>
		internal int NumBytesToAllocate() {
			if (SignLength == 0) {
				if (MaxSignatureLength > 0) {
					SignLength = MaxSignatureLength;
				} else { 
					SignLength = SigningCert.CertChainRawDataLength;
					SignLength += (UsingLegacySigner ? 1 : 2) * SigningCert.RawDataLength;
					SignLength = Math.Max(2000, SignLength * SignatureSizeMultiplier / 10);
					// Only a timestamp URL enlarges the estimate. Timestamps from the delegate do
					// not.
					if (TimestampServiceUrl != null) {
						SignLength = 2048 + SignLength * 2;
					}
				}
			}
			return SignLength;
		}  // NumBytesToAllocate

		/// <summary>
		/// Writing the SHA-256 default back to the property means later calls reuse it. A URL takes
		/// precedence over the custom method, and failures are rewrapped naming the source.
		/// </summary>
		private byte[] TimeStampExternalPKCS7(byte[] bytes, Uri requestUri, Func<byte[], int, byte[]> customMethod) {
			if (TimestampHashAlgorithm == null) {
				TimestampHashAlgorithm = new Oid(WebAlvetor.ABCpdf12.SIG.sha256);
			}
			byte[] timestamp;
			try {
				TimeStampCryptography tsc;
				if (requestUri != null) {
					tsc = new TimeStampCryptography(requestUri, TimestampHashAlgorithm);
				} else {
					if (customMethod != null) {
						tsc = new TimeStampCryptography(customMethod, ExternalSignerArgumentType, TimestampHashAlgorithm);
					} else {
						throw new Exception("Either TimestampServiceUrl or the ExternalSigningDelegate with SigningDelegateArgumentType.CallbackWantsCustomTimestamp must be set to complete timestamping an external signature");
					}
				}
				timestamp = tsc.TimeStampCmsSignature(bytes);
			} catch (Exception ex) {
				if (requestUri != null) {
					throw new Exception($"Failed to timestamp external signature with timestamp from {requestUri}.", ex);
				}
				throw new Exception("Failed to timestamp external signature with timestamp from enternal source", ex);
			}
			return timestamp;
		} // TimeStampExternalPKCS7
	}

	/// <summary>
	/// The default instance is built once per closed T by the static initializer. An unsupported T
	/// throws NotSupportedException there, which surfaces as a type initialization error on first
	/// use of the class.
	/// </summary>
	internal abstract class CyclicComparer<T> : ICyclicComparer<T>, IComparer<T> where T : struct, IConvertible {
		public abstract int Compare(T p0, T p1);
		public abstract int CompareAdjacent(T p0, T p1);
		public abstract int Subtract(T p0, T p1);
		public abstract T Add(T p0, int p1);

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static CyclicComparer<T> s_default = CyclicComparer<T>.CreateDefault();

		private static CyclicComparer<T> CreateDefault() {
			// Enums report their underlying type's code, so they fail the exact-type test and get
			// the generic comparer for that width. The exact primitives get dedicated comparers.
			switch (Type.GetTypeCode(typeof(T))) {
				case TypeCode.Char:
					if (typeof(T) == typeof(char)) {
						return (CyclicComparer<T>)(object)new CharCyclicComparer();
					}
					return new SmallCyclicComparer<T>();
				case TypeCode.SByte:
					if (typeof(T) == typeof(sbyte)) {
						return (CyclicComparer<T>)(object)new SByteCyclicComparer();
					}
					return new SmallCyclicComparer<T>();
				case TypeCode.Byte:
					if (typeof(T) == typeof(byte)) {
						return (CyclicComparer<T>)(object)new ByteCyclicComparer();
					}
					return new SmallCyclicComparer<T>();
				case TypeCode.Int16:
					if (typeof(T) == typeof(short)) {
						return (CyclicComparer<T>)(object)new Int16CyclicComparer();
					}
					return new SmallCyclicComparer<T>();
				case TypeCode.UInt16:
					if (typeof(T) == typeof(ushort)) {
						return (CyclicComparer<T>)(object)new UInt16CyclicComparer();
					}
					return new SmallCyclicComparer<T>();
				case TypeCode.Int32:
					if (typeof(T) == typeof(int)) {
						return (CyclicComparer<T>)(object)new Int32CyclicComparer();
					}
					return new Int32CyclicComparer<T>();
				case TypeCode.UInt32:
					if (typeof(T) == typeof(uint)) {
						return (CyclicComparer<T>)(object)new UInt32CyclicComparer();
					}
					return new UInt32CyclicComparer<T>();
				case TypeCode.Int64:
					if (typeof(T) == typeof(long)) {
						return (CyclicComparer<T>)(object)new Int64CyclicComparer();
					}
					return new Int64CyclicComparer<T>();
				case TypeCode.UInt64:
					if (typeof(T) == typeof(ulong)) {
						return (CyclicComparer<T>)(object)new UInt64CyclicComparer();
					}
					return new UInt64CyclicComparer<T>();
				default:
					throw new NotSupportedException("Unexpected type passed for cyclic comparison: " + typeof(T).ToString() + ".");
			}
		}

		public static CyclicComparer<T> Default {
			get {
				return CyclicComparer<T>.s_default;
			}
		}
	}
}
