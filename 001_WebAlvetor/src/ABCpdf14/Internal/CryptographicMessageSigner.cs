/*
 * Builds a detached CMS SignedData blob that signs a byte array, using an X.509 certificate or an
 * external signing callback, and can add a timestamp. Initialise must run first. It records the
 * certificate, derives the hash OID from the algorithm OID and chooses in-process signing,
 * delegate signing or the legacy signer. NumBytesToAllocate then fixes the reserved size.
 * GetEncodedCms hashes the content, signs either the encoded signed attributes or the bare hash,
 * and wraps a raw signature into SignedData. It then timestamps the result and checks that it fits
 * the reserved size. The hash OID, parsed certificate and digest-algorithm set are state that
 * Initialise sets and every later call reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Internal.CMS;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.X509;

namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>Encapsulates a digital signature based on a certificate and provides facilities 
	/// for applying the signature to a PDF.</summary>
	internal class CryptographicMessageSigner {
		/// <summary>
		/// Null when Initialise got no certificate. Signing then works only if the delegate is in
		/// hashed-digest mode and returns a complete PKCS#7 blob, because every other path in
		/// GetEncodedCms throws on a null certificate.
		/// </summary>
		private SigningCertificate signingCert;
		private string signerName;

		public SigningCertificate SigningCert {
			get { return signingCert; }
		}
		private void SetSigningCert(SigningCertificate a) {
			signingCert = a;
		}

		public string SignerName {
			get { return signerName; }
		}
		private void SetSignerName(string a) {
			signerName = a;
		}

		/// <summary>
		/// Set to local time in Initialise before the legacy signer is set up, which receives this
		/// value.
		/// </summary>
		private DateTime signingTime = DateTime.MinValue;
		public DateTime SigningTime {
			get { return signingTime; }
		}
		private void SetSigningTime(DateTime a) {
			signingTime = a;
		}

		private Uri timestampServiceUrl;
		public Uri TimestampServiceUrl {
			get { return timestampServiceUrl; }
			set { timestampServiceUrl = value; }
		}

		private Oid timestampHashAlgorithm;
		public Oid TimestampHashAlgorithm {
			get { return timestampHashAlgorithm; }
			set { timestampHashAlgorithm = value; }
		}

		private SignatureCompliance compliance;
		public SignatureCompliance Compliance {
			get { return compliance; }
			set { compliance = value; }
		}

		private bool includeDetailedBuildInfo = true;
		public bool IncludeDetailedBuildInfo {
			get { return includeDetailedBuildInfo; }
			set { includeDetailedBuildInfo = value; }
		}

		/// <summary>
		/// Must be assigned before Initialise, which reads it to decide whether a certificate
		/// without a usable private key is acceptable. SignDataViaDelegate calls it with 1 as the
		/// second argument.
		/// </summary>
		public Func<byte[], int, byte[]> ExternalSigningDelegate;
		/// <summary>
		/// Bit flags tested with masks; RsaPss, CallbackWantsHashedDigest, NoEmbeddedTimeStampUrl
		/// and NoEmbeddedTimeStampCustom change the signing and timestamp paths.
		/// </summary>
		public SigningDelegateArgumentType ExternalSignerArgumentType;
		public bool IsExternalSigner;

		/// <summary>
		/// Applied in tenths by NumBytesToAllocate: 10 keeps the estimate, 15 adds half and 0 falls
		/// back to the 2000-byte floor.
		/// </summary>
		private int signatureSizeMultiplier;
		public int SignatureSizeMultiplier {
			get { return signatureSizeMultiplier; }
			set { signatureSizeMultiplier = value; }
		}
		/// <summary>
		/// Zero until NumBytesToAllocate runs, and kept once set. GetEncodedCms compares its result
		/// against it, so skipping NumBytesToAllocate makes any non-empty signature fail the size
		/// check.
		/// </summary>
		private int bytesToAllocate;
		public int MaxSignatureLength;
		private bool silentMode;
		/// <summary>returns if silent mode is enabled or not</summary>
		public bool Silent {
			get { return silentMode; }
		}
		private void SetSilent(bool a) {
			silentMode = a;
		}

		private bool usingLegacySigner;
		/// <summary>True if signing falls back to the legacy signer because the private key cannot be exported.
		/// </summary>
		public bool UsingLegacySigner {
			get { return usingLegacySigner; }
		}
		private void SetUsingLegacySigner(bool a) {
			usingLegacySigner = a;
		}

		private bool usingExternalSigner;
		/// <summary>True if the private key isn't accessible to ABCpdf.NET and it must call to an external
		/// signer to sign.</summary>
		public bool UsingExternalSigner {
			get { return usingExternalSigner; }
		}
		private void SetUsingExternalSigner(bool a) {
			usingExternalSigner = a;
		}

		/// <summary>Loads a certificate and password into the signer and prepares it to be used.</summary>
		public void Initialise(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, SecureString passwd, Oid oid, bool silent, X509IncludeOption? option) {
			if (cert != null) {
				// The third argument tells SigningCertificate whether an external delegate exists,
				// so the delegate must already be set here.
				SetSigningCert(new SigningCertificate(cert, passwd, (ExternalSigningDelegate != null)));
				SetSignerName(X509CertificateInfo.GetSignerName(cert));
				digestAlgorithmOid = SigningCert.DigestAlgorithmOid;
				ellipticCurveOid = SigningCert.EllipticCurveTypeOid;
				// The BouncyCastle copy supplies the issuer and serial number for the SignerInfo
				// and the timestamp URI lookup.
				Object objCert = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cert.GetRawCertData());
				signerCertificate = (Org.BouncyCastle.X509.X509Certificate) objCert;
			}

			// Without an explicit algorithm OID a default is used; the hash OID it maps to is then
			// recorded as a digest algorithm key for the CMS digestAlgorithms set.
			this.SetSigningAlgorithm((oid != null) ? oid.Value : am.bkj(1512858834));
			// Only the keys matter; a repeated OID collapses into one entry of the CMS
			// digestAlgorithms set.
			digestAlgorithms[hashAlgorithmOid] = null;

			SetSigningTime(DateTime.Now);

			// Without a certificate the external signing delegate has to do all the signing.
			if (SigningCert == null) {
				if (ExternalSigningDelegate != null) {
					// Returning here skips the private-key, timestamp-URL and legacy checks, which
					// all need a certificate.
					IsExternalSigner = true;
					return;
				}
				else {
          throw new Exception(am.bkj(1512871656));
        }
			}
			else {
				if ((!cert.HasPrivateKey || X509.GetPrivateKey(cert) == null) && (ExternalSigningDelegate == null)) {
					throw PDFException.Create(am.bkj(1512871586));
				}
				else if (SigningCertificate.HasExportableKeyOrIsHSM(cert) || ExternalSigningDelegate != null) {
					// On this path the silent argument is ignored; silence follows from whether a
					// password was supplied.
					this.SetSilent(passwd != null);

					// If the compliance level requires a timestamp and no URL was given, take it from the certificate
					if (ExternalSigningDelegate == null && TimestampServiceUrl == null && TimestampIsRequired()) {
						TimestampServiceUrl = GetSigningCertTSAUri();
						if (TimestampServiceUrl == null) {
							throw PDFException.Create(am.bkj(1512871581));
						}
					}
				}
				else {
					// Only the zero compliance value may use the legacy signer; any other level
					// with a non-exportable key and no delegate throws.
					if (Compliance == 0) {
						// Keys that cannot be exported fall back to the legacy signer.
						this.SetSilent(silent);
						// Relies on SetSigningAlgorithm and SetSigningTime having run above, since
						// both values are handed to the legacy signer.
						SigningCert.InitialiseLegacySigner(SigningTime, Silent, new Oid(hashAlgorithmOid), option);
						this.SetUsingLegacySigner(true);
					}
					else {
						throw PDFException.Create(am.bkj(1512871460));
					}
				}
			}
		}

		/// <summary>
		/// Used as a set of hash OIDs; BuildEncodedCMS writes every key, and the null values are
		/// never read.
		/// </summary>
		private Dictionary<string, object> digestAlgorithms = new Dictionary<string, object>();
		private Org.BouncyCastle.X509.X509Certificate signerCertificate;
		private string algorithmOid;
		/// <summary>
		/// Taken from the certificate and written by BuildEncodedCMS as the SignerInfo signature
		/// algorithm.
		/// </summary>
		private string digestAlgorithmOid;
		private string ellipticCurveOid;
		/// <summary>
		/// Same OID that ComputeHash treats as SHA-256, so it is the hash when Initialise never
		/// changes it.
		/// </summary>
		private string hashAlgorithmOid = am.bkj(1512858834);
		/// <summary>
		/// Four known algorithm OIDs map to the OIDs ComputeHash treats as SHA-1, SHA-256, SHA-384
		/// and SHA-512. Any other OID is taken as the hash OID itself, and ComputeHash throws later
		/// if it is not one of those four.
		/// </summary>
		private void SetSigningAlgorithm(string a) {
			algorithmOid = a;
      // set algorithm identifiers
      if (algorithmOid == am.bkj(1512969839)) {
        hashAlgorithmOid = am.bkj(1512968200);
			}
			else if (algorithmOid == am.bkj(1512969569)) {
        hashAlgorithmOid = am.bkj(1512858834);
      }
      else if (algorithmOid == am.bkj(1512969549)) {
        hashAlgorithmOid = am.bkj(1512858815);
      }
			else if (algorithmOid == am.bkj(1512969513)) {
        hashAlgorithmOid = am.bkj(1512858776);
      }
      else {
				hashAlgorithmOid = algorithmOid;
			}
		}

		/// <summary>
		/// Unlike ComputeHash this also accepts MD5. The caller owns and must dispose the returned
		/// instance, and an unknown OID throws with the OID in the message.
		/// </summary>
		public static HashAlgorithm GetHashAlgorithm(Oid oid) {
			HashAlgorithm hashAlg = null;
      string value = oid.Value;
      if (value == am.bkj(1512871837))
        hashAlg = MD5.Create();
      else if (value == am.bkj(1512968200))
        hashAlg = SHA1.Create();
      else if (value == am.bkj(1512858834))
        hashAlg = SHA256.Create();
      else if (value == am.bkj(1512858815))
        hashAlg = SHA384.Create();
      else if (value == am.bkj(1512858776))
        hashAlg = SHA512.Create();

      if (hashAlg == null)
        throw new Exception(am.bkj(1512871802) + oid.Value);

      return hashAlg;
    }

    /// <summary>Gets the size of the hashing algorithm </summary>
    public static int GetHashSize(string oid) {
      if (oid == am.bkj(1512871837))
        return 128;
      if (oid == am.bkj(1512968200))
        return 160;
      if (oid == am.bkj(1512858834))
        return 256;
      if (oid == am.bkj(1512858815))
        return 384;
      if (oid == am.bkj(1512858776))
        return 512;

      throw new Exception(am.bkj(1512871802) + oid);
    }

    /// <summary>Calculates a hash for a byte array</summary>
    public byte[] ComputeHash(byte[] content) {
      byte[] hashValue = null;
      HashAlgorithm hashAlg = null;
      try {
				// MD5 is not accepted here, so an MD5 hash OID ends in the exception below.
				if (hashAlgorithmOid == am.bkj(1512968200))
					hashAlg = SHA1.Create();
				else if (hashAlgorithmOid == am.bkj(1512858834))
					hashAlg = SHA256.Create();
				else if (hashAlgorithmOid == am.bkj(1512858815))
					hashAlg = SHA384.Create();
				else if (hashAlgorithmOid == am.bkj(1512858776))
					hashAlg = SHA512.Create();

				if (hashAlg != null) {
					hashValue = hashAlg.ComputeHash(content);
				}
				else {
					throw PDFException.Create(am.bkj(1512871769) + hashAlgorithmOid);
				}
			}
			finally {
				// Disposes the hash object even when ComputeHash throws.
				if (hashAlg != null) { hashAlg.Dispose(); }
			}
			if (hashValue == null) {
        throw PDFException.Create(am.bkj(1512871736));
      }
      return hashValue;
    }

    /// <summary>Encodes the authenticated attributes for a hash as a DER set, which is the data that gets signed</summary>
    /// <remarks>
    ///   The content is:
    /// <code>
    ///      CMSAttributes ::= SET SIZE (1..MAX) OF Attribute
    ///      Attribute ::= SEQUENCE {
    ///        type AttributeType,
    ///        values SET SIZE(1..MAX) OF AttributeValue }
    /// </code>
    /// </remarks>
    public byte[] GetPKCS9Digest(byte[] authHash)
    {
      // The result is the encoded attribute set itself, not a hash of it, and is what SignData or
      // the delegate receives. It is written as a plain SET, while BuildEncodedCMS embeds the same
      // attributes under an implicit [0] tag. Both must come from the same GetAuthenticAttributes
      // call data for the signature to verify.
      var pAttrset = new MemoryStream();
      var pAttrsetOut = Asn1OutputStream.Create(pAttrset);
      pAttrsetOut.WriteObject(new DerSet(GetAuthenticAttributes(authHash)));
      pAttrsetOut.Close();

      byte[] contentDigest = pAttrset.ToArray();
      pAttrset.Close();
      return contentDigest;
    }

    /// <summary>Gets an encoded CMS structure from a byte array of content</summary>
    public byte[] GetEncodedCms(byte[] content)
    {
      if (UsingLegacySigner) {
        // The legacy path returns its own output directly, so it gets no timestamp and no size
        // check below.
        return SigningCert.SignDataLegacy(content, Silent);
      } 

      // This content hash becomes the message-digest attribute, or in hashed-digest mode the
      // delegate's whole input.
      var hash = ComputeHash(content);
      byte[] encodedData;
      byte[] encodedSignature;
      Uri tsUrl;
      Func<byte[], int, byte[]> tsDelegate;
      string logstr;
			bool isPkcs7 = false;

			if (ExternalSigningDelegate == null) {
        if (SigningCert == null) { throw PDFException.Create(am.bkj(1512871709)); }
        bool rsassaPssSigningPadding =
        (ExternalSignerArgumentType & SigningDelegateArgumentType.RsaPss) == SigningDelegateArgumentType.RsaPss;
        // The PSS flag must match the one BuildEncodedCMS reads, so the signature and its declared
        // algorithm agree.
        encodedSignature = SigningCert.SignData(GetPKCS9Digest(hash), this.hashAlgorithmOid, Silent, rsassaPssSigningPadding);
      }
			else {
        if ((ExternalSignerArgumentType & SigningDelegateArgumentType.CallbackWantsHashedDigest) == SigningDelegateArgumentType.CallbackWantsHashedDigest) {
          // In hashed-digest mode the delegate sees no signed attributes and must return a
          // complete structure to be used without a certificate.
          encodedSignature = SignDataViaDelegate(hash, out isPkcs7);
        }
        else {
          if (SigningCert == null) { throw PDFException.Create(am.bkj(1512871112)); }
          encodedSignature = SignDataViaDelegate(GetPKCS9Digest(hash), out isPkcs7);
        }
      }

			if (isPkcs7) {
        // A delegate that already returns SignedData is used as is; BuildEncodedCMS would
        // otherwise wrap it a second time.
        encodedData = encodedSignature;
      }
			else {
        if (SigningCert == null) {
          throw new Exception(am.bkj(1512871020));
        }
        encodedData = BuildEncodedCMS(encodedSignature, hash);
      }

      // Add a timestamp from the service URL or the external delegate
      if (TimestampServiceUrl != null && (ExternalSignerArgumentType & SigningDelegateArgumentType.NoEmbeddedTimeStampUrl) == SigningDelegateArgumentType.NoEmbeddedTimeStampUrl) {
        tsUrl = null;
      }
      else {
        tsUrl = TimestampServiceUrl;
      }

      // A delegate serves as the timestamp source unless NoEmbeddedTimeStampCustom is set.
      if (ExternalSigningDelegate != null && (ExternalSignerArgumentType & SigningDelegateArgumentType.NoEmbeddedTimeStampCustom) == SigningDelegateArgumentType.NoEmbeddedTimeStampCustom) {
        tsDelegate = null;
      }
      else { 
        tsDelegate = ExternalSigningDelegate;
      }

      if (tsUrl != null || tsDelegate != null) {
        // When both a URL and a delegate remain, TimestampCmsSignature uses the URL.
        encodedData = TimestampCmsSignature(encodedData, tsUrl, tsDelegate);
      }

      // For example, with 5000 bytes reserved a 5200-byte result throws, and the message names
      // which kind of signer produced it.
      if (encodedData.Length > bytesToAllocate) {
        logstr = am.bkj(1512870931);
        if (IsExternalSigner)
          logstr = am.bkj(1512871373);

        throw new Exception(am.bkj(1512871271) + encodedData.Length + am.bkj(1512871230) + logstr);
      }

      return encodedData;
    }
    private byte[] BuildEncodedCMS(byte[] encodedSignature, byte[] hash) {
			#region prepare encoding
			// Recomputed from the same flag GetEncodedCms used when signing, so the declared
			// algorithm matches the signature.
			bool rsassaPssSigningPadding = (ExternalSignerArgumentType & SigningDelegateArgumentType.RsaPss) == SigningDelegateArgumentType.RsaPss;

			var hashAlgoritms = new Asn1EncodableVector();

      foreach (string hashIdentifier in digestAlgorithms.Keys)
      {
        // Each digest algorithm is written with an explicit NULL parameter.
        var hashAlgorithm = new AlgorithmIdentifier(new DerObjectIdentifier(hashIdentifier), DerNull.Instance);
        hashAlgoritms.Add(hashAlgorithm);
      }

      DerSet digestAlg = new DerSet(hashAlgoritms);
      var v1 = new Asn1EncodableVector();
      // The encapsulated content info carries only a content type and no content, which makes the
      // signature detached.
      v1.Add(new DerObjectIdentifier(am.bkj(1512969689)));
      DerSequence encCont = new DerSequence(v1);

      Asn1EncodableVector v2 = new Asn1EncodableVector();
			// Every chain element's DER is parsed back into ASN.1 so the whole chain goes into the
			// certificates field.
			foreach (var c in SigningCert.CertificateChain.ChainElements) {
        var aIS = new Asn1InputStream(new MemoryStream(c.Certificate.RawData));
        v2.Add(aIS.ReadObject());
      }
      DerSet certificates = new DerSet(v2);

      var v = new Asn1EncodableVector();
      // SignerInfo version 1 goes with the issuer-and-serial-number signer identifier added next.
      v.Add(new DerInteger(1));
      Asn1EncodableVector datasv = v;
      {
        // Add Issuer and Serial number
        datasv.Add(new IssuerAndSerialNumber(X509Name.GetInstance(GetASN1(signerCertificate.GetTbsCertificate())), new DerInteger(signerCertificate.SerialNumber)));

				// Add signing certificate digest algorithm
				datasv.Add(new AlgorithmIdentifier(new DerObjectIdentifier(hashAlgorithmOid), DerNull.Instance));

				Asn1EncodableVector AuthenticatedAttributes = GetAuthenticAttributes(hash);
				{
					// The attributes must encode to the same bytes GetPKCS9Digest produced for
					// signing; any change to GetAuthenticAttributes affects both places.
					datasv.Add(new DerTaggedObject(false, 0, new DerSet(AuthenticatedAttributes)));
					if (rsassaPssSigningPadding) {
						// RSASSA-PSS signature algorithm with its parameters
						var rsaAlgorithmIdentifier = new AlgorithmIdentifier(new DerObjectIdentifier(hashAlgorithmOid), DerNull.Instance);
						var rsassaPss = new AlgorithmIdentifier(new DerObjectIdentifier(am.bkj(1512871182)), rsaAlgorithmIdentifier);
						// For example, with the SHA-256 OID this is 256 / 8 = 32. The sequence
						// holds the hash identifier, a second identifier wrapping that same hash
						// identifier, this length and 1.
						var hashLengthBytes = new DerInteger(GetHashSize(hashAlgorithmOid) / 8);
						var one = new DerInteger(1);
						Asn1EncodableVector rsaPssSigningParams = new();
						rsaPssSigningParams.Add(rsaAlgorithmIdentifier);
						rsaPssSigningParams.Add(rsassaPss);
						rsaPssSigningParams.Add(hashLengthBytes);
						rsaPssSigningParams.Add(one);
						datasv.Add(new AlgorithmIdentifier(new DerObjectIdentifier(am.bkj(1512871189)), new DerSequence(rsaPssSigningParams)));
					} else if (digestAlgorithmOid == am.bkj(1512859197)) {
						// Elliptic curve keys carry the curve OID as the algorithm parameter.
						if (ellipticCurveOid == null) {
							// An elliptic-curve signature algorithm cannot be written without its
							// curve parameter, so a certificate lacking one fails here.
							throw new Exception(am.bkj(1512868593));
						}

						datasv.Add(new AlgorithmIdentifier(new DerObjectIdentifier(digestAlgorithmOid), new DerObjectIdentifier(ellipticCurveOid)));
					}
					else {
						datasv.Add(new AlgorithmIdentifier(new DerObjectIdentifier(digestAlgorithmOid), DerNull.Instance));
					}

					// Holds the raw signature bytes from SignData or the delegate.
					datasv.Add(new DerOctetString(encodedSignature));
				}

				#endregion

				#region assemble ASN1
        // Build the signer information structure
        var signerInfo = new DerSequence(datasv);

        // Add signer information structure to signer infos attributes to Asn1EncodableVector
        Asn1EncodableVector signerInfos = new Asn1EncodableVector();
        // SignedData version 1, followed by the digest set, the content info and the certificates
        // under an implicit [0] tag.
        signerInfos.Add(new DerInteger(1));
        signerInfos.Add(digestAlg);
        signerInfos.Add(encCont);
        signerInfos.Add(new DerTaggedObject(false, 0, certificates));
        // Add signer infos attributes to Asn1EncodableVector
        signerInfos.Add(new DerSet(signerInfo));

        // Add signed content attributes to Asn1EncodableVector
        Asn1EncodableVector signedData = new Asn1EncodableVector();
        signedData.Add(new DerObjectIdentifier(am.bkj(1512868480)));
        // Add signer infos attributes to Asn1EncodableVector
        signedData.Add(new DerTaggedObject(0, new DerSequence(signerInfos)));

				// Write out cms signed data
				MemoryStream encodedStream = new MemoryStream();
				var aOut = Asn1OutputStream.Create(encodedStream);
				aOut.WriteObject(new DerSequence(signedData));
				aOut.Close();
				return encodedStream.ToArray();
			}
			#endregion
		}

		private byte[] SignDataViaDelegate(byte[] hash, out bool isPKCS7) {
			byte[] signature;

			try {
				// Wraps any delegate failure in an exception whose inner exception is the
				// original.
				signature = ExternalSigningDelegate(hash, 1);
			} catch (Exception e) {
				throw new Exception(am.bkj(1512868463), e);
			}

			// A null or empty result is rejected here so callers always get signature bytes.
			if (signature == null || signature.Length == 0) {
				throw PDFException.Create(am.bkj(1512868443));
			}

			// Reports whether the delegate already built full SignedData, which decides whether
			// GetEncodedCms wraps the bytes.
			isPKCS7 = IsPKCS7(signature);
			return signature;
		}
		private Asn1EncodableVector GetAuthenticAttributes(byte[] hash) {
			if (SigningCert == null) {
				throw new NullReferenceException(am.bkj(1512868364));
			}

			// Content type attribute
			var contentType = new Asn1EncodableVector();
			contentType.Add(new DerObjectIdentifier(am.bkj(1512969290)));
      // The content type value is the same OID written in the SignedData's encapsulated content
      // info and checked by IsPKCS7.
      contentType.Add(new DerSet(new DerObjectIdentifier(am.bkj(1512969689))));

      // Message digest attribute
      var messageDigest = new Asn1EncodableVector();
			messageDigest.Add(new DerObjectIdentifier(am.bkj(1512969239)));
			messageDigest.Add(new DerSet(new DerOctetString(hash)));

			// Signing certificate attribute, with a different identifier for SHA-1
			var signingCertificate = new Asn1EncodableVector();
			// The attribute identifier depends on whether the hash OID is the one ComputeHash
			// treats as SHA-1.
			signingCertificate.Add(new DerObjectIdentifier(hashAlgorithmOid == am.bkj(1512968200) ? am.bkj(1512969297) : am.bkj(1512969270)));
			var essCertIDv2 = new Asn1EncodableVector();
			// SHA-256 is the default hash of an ESSCertIDv2, so only other hashes name their algorithm.
			var certHash = new DerOctetString(SigningCert.GetCertHash(this.hashAlgorithmOid));
			// Besides SHA-256, the SHA-1 OID also leaves out the algorithm identifier and writes
			// only the certificate hash.
			essCertIDv2.Add(new DerSequence(hashAlgorithmOid == am.bkj(1512968200) || hashAlgorithmOid == am.bkj(1512858834) ? new DerSequence(certHash) : new DerSequence(new AlgorithmIdentifier(new DerObjectIdentifier(hashAlgorithmOid)), certHash)));
			signingCertificate.Add(new DerSet(new DerSequence(essCertIDv2)));

			var v = new Asn1EncodableVector();
			v.Add(new DerSequence(contentType));
			v.Add(new DerSequence(messageDigest));
			v.Add(new DerSequence(signingCertificate));
			return v;
		}
		internal bool IsPKCS7(byte[] data) {
			try {
				System.Security.Cryptography.Pkcs.ContentInfo contentInf = new System.Security.Cryptography.Pkcs.ContentInfo(data);
				System.Security.Cryptography.Pkcs.SignedCms s = new System.Security.Cryptography.Pkcs.SignedCms(contentInf, true);
				// Decoding as detached means any well-formed SignedData passes whatever content
				// the caller signed.
				s.Decode(data);

				// Returns true only when the inner content type equals the OID this class writes.
				// Any decode failure is swallowed and gives false.
				if(s.ContentInfo.ContentType != null && s.ContentInfo.ContentType.Value == am.bkj(1512969689))
					return true;
			}
			catch {}
			return false;
		}

		private static Asn1Object GetASN1(byte[] bytes) {
			try {
				Asn1InputStream input = new Asn1InputStream(new MemoryStream(bytes));
				// A TBSCertificate's optional version is an explicit [0] tag, so the issuer sits
				// at index 3 when it is present and at index 2 when it is absent.
				Asn1Sequence seq = (Asn1Sequence)input.ReadObject();
				bool hasVersion = seq[0] is DerTaggedObject;// The issuer follows the optional explicit version tag
				return seq[hasVersion ? 3 : 2].ToAsn1Object();
			}
			catch {
				// Any parse or cast failure becomes an ArgumentException, and the original
				// exception is discarded.
				throw new ArgumentException(am.bkj(1512868370));
			}
		}
		internal Uri GetSigningCertTSAUri() {
			// The URI comes from the certificate parsed in Initialise; Initialise throws when a
			// required timestamp finds none here.
			return X509CertificateInfo.GetTSAUri(signerCertificate);
		}
		internal bool TimestampIsRequired() {
			// Only these three compliance levels require a timestamp; every other value lets
			// Initialise skip the URL lookup.
			return (
				Compliance == SignatureCompliance.PAdES_B_T
				|| Compliance == SignatureCompliance.PAdES_B_LT
				|| Compliance == SignatureCompliance.PAdES_B_LTA
			 );
		}
		internal int NumBytesToAllocate() {
      // The first computed value is cached, so later changes to MaxSignatureLength, the multiplier
      // or the URL have no effect.
      if (bytesToAllocate == 0) {
        if (MaxSignatureLength > 0) {
          // if we know the max signature length then reserve the exact size
          bytesToAllocate = MaxSignatureLength;
        }
        else {
          // otherwise estimate from the sizes of the certificate chain and the certificate
          bytesToAllocate = SigningCert.CertChainRawDataLength;
          // For example, a 3000-byte chain and a 1000-byte certificate in the non-legacy case give
          // 3000 + 2 × 1000 = 5000.
          bytesToAllocate += (UsingLegacySigner ? 1 : 2) * SigningCert.RawDataLength;
          // With a multiplier of 10 this gives max(2000, 5000 × 10 / 10) = 5000.
          bytesToAllocate = Math.Max(2000, bytesToAllocate * SignatureSizeMultiplier / 10);

          // If we're also allocating space for a timestamp then allow another allowance
          if (TimestampServiceUrl != null) {
            // With a timestamp URL the 5000 becomes 2048 + 10000 = 12048.
            bytesToAllocate = 2048 + bytesToAllocate * 2;
          }
        }
      }
      return bytesToAllocate;
    }

    private byte[] TimestampCmsSignature(byte[] cmsSignature, Uri url, Func<byte[], int, byte[]> signCallback) {
      if (TimestampHashAlgorithm == null) {
        // The default OID is stored on the property, so later calls and callers see it too.
        TimestampHashAlgorithm = new Oid(am.bkj(1512858834));
      }

				TimeStampCryptography tsa;
				try {
					// A URL takes precedence, and the callback is used only when no URL is given.
					if (url != null) {
						tsa = new TimeStampCryptography(url, TimestampHashAlgorithm);
					} else if (signCallback != null) {
						tsa = new TimeStampCryptography(signCallback, ExternalSignerArgumentType, TimestampHashAlgorithm);
					} else {
						throw new Exception(am.bkj(1512868809));
					}

					return tsa.TimeStampCmsSignature(cmsSignature);
				} catch (Exception e) {
					if (url != null) {
						// The URL is included in the message so a failing timestamp service can be
						// identified, and the original exception is kept as the inner one.
						throw new Exception(am.bkj(1512868769) + url + am.bkj(1512971238), e);
					} else {
						throw new Exception(am.bkj(1512868733), e);
					}
				}
			}
		}
	}
