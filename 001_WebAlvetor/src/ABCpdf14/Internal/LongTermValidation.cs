using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Internal.CMS;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;
using X509CertificateParser = Org.BouncyCastle.X509.X509CertificateParser;

namespace WebAlvetor.ABCpdf14.Internal {

	/// <summary>
	/// Provides a means to perform long-term validation (LTV) of a CMS.
	/// After validation the DocumentSecurityStore (DSS) updates can be used by 
	/// Doc.Sign() to revalidate a signed PDF.
	/// </summary>
	internal class LongTermValidation {

		#region Private Fields
		/// <summary>
		/// The DSS being inspected
		/// </summary>
		private DocumentSecurityStore docDSS = new DocumentSecurityStore();
		/// <summary>
		/// X509Certificate2 equivalent of InspectResult.SigningCertificate
		/// </summary>
		private X509Certificate2 cmsSigningCertificate = null;
		
		/// <summary>
		/// X509Certificate2 of the Timestamp Token
		/// </summary>
		private X509Certificate2 cmsTimestampCertificate = null;
		/// <summary>
		/// OCSP/CRL Policy to follow during validation
		/// </summary>
		private RevocationPolicy revocation = RevocationPolicy.OcspThenCrl;
		/// <summary>
		/// Partial chain policy
		/// </summary>
		private PartialChainPolicy chains = PartialChainPolicy.Error;
		/// <summary>
		/// Option to include the timestamp token when building the VRI entry
		/// </summary>
		private bool includeVRITimestamp = false;
		/// <summary>
		/// SHA1 hash of the signature CMS that was parsed
		/// </summary>
		private string signatureHash = null;

		// for internal use
		private SignatureProperties sigInfo = null;
		private DateTime signingTime = DateTime.MinValue;
		private X509Certificate bouncySigningCertificate = null;
		private List<X509Certificate> bouncyCertificatesChain = null;
		private List<X509Certificate> bouncyCertificatesStore = null;
		private TimeStampCryptography tsc = null;
		private byte[] signatureCMS = null;
		private X509Certificate2Collection extraStore=null;
		private SignedCms validationCms;
		#endregion

		#region Constructor
		public LongTermValidation(DateTime signingTime) {
			this.signingTime = signingTime;
		}
		/// <summary>
		/// Null leaves extraStore null. An X509Certificate2Collection is used as the same instance.
		/// Any other enumerable may hold only certificates or strings, and any other element type
		/// throws.
		/// </summary>
		public LongTermValidation(IEnumerable refCerts) { 
			if(refCerts != null) { 
				X509Certificate2Collection col=refCerts as X509Certificate2Collection;
				if(col != null) {
					extraStore = col;
					return;
				}
				if(refCerts != null) { 
					extraStore=new X509Certificate2Collection();
					foreach(object o in refCerts) { 
						X509Certificate2 c=o as X509Certificate2;
						if(c != null) {
							extraStore.Add(c);
							continue;
						}
						string s=o as string;
						if(s != null) { 
							// String entries are turned into certificates by
							// X509.MakeX509Certificate2.
							extraStore.Add(X509.MakeX509Certificate2(s));
							continue;
						}
						throw new Exception(am.bkj(1512787419));
					}
					return;
				}
				throw new Exception(am.bkj(1512787377));
			}
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// DocumentSecurityStore object.
		/// </summary>
		public DocumentSecurityStore DSS {
			get { return docDSS; }
			private set { docDSS = value; }
		}
		/// <summary>
		/// The X509Certificate2 of the document's signing certificate (from the signed CMS)
		/// </summary>
		public X509Certificate2 CMSSigningCertificate {
			get { return cmsSigningCertificate; }
			private set { cmsSigningCertificate = value; }
		}
		/// <summary>
		/// if LTV is built, this holds the security token timestamp certificate.
		/// </summary>
		public X509Certificate2 CMSTimestampCertificate {
			get { return cmsTimestampCertificate; }
			private set { cmsTimestampCertificate = value; }
		}
		/// <summary>
		/// The revocation policy regarding OCSP and CRL
		/// </summary>
		public RevocationPolicy Revocation {
			get { return revocation; }
			set { revocation = value; }
		}
		/// <summary>
		/// Partial chain policy used to build certificate chains.
		/// </summary>
		public PartialChainPolicy Chains {
			get { return chains; }
			set { chains = value; }
		}
		/// <summary>
		/// Include the timestamp token in the VRI/VRIM entry (PAdES).
		/// </summary>
		public bool IncludeVRITimestamp {
			get { return includeVRITimestamp; }
			set { includeVRITimestamp = value; }
		}
		/// <summary>
		/// <para>SHA1 hash of the signature content CMS.</para>
		/// <para>This string is used to tag the OCSP and CRL values collected during validation.
		/// If you need this for a particular signature, create a new LongTermValidation object and ProcessCMS() that signature.</para>
		/// </summary>
		public string SignatureHash {
			get { return signatureHash; }
			private set { signatureHash = value; }
		}

		private StringBuilder logMessage = new StringBuilder();
		public StringBuilder Log {
			get { return logMessage; }
			set { logMessage = value; }
		}
		#endregion

		#region Public Methods 			
		/// <summary>
		/// Compute the SHA1 hash of the provided bytes as a hex string
		/// </summary>
		/// <param name="bytesToHash">Bytes to hash</param>
		/// <returns>hash as string</returns>
		public static string ComputeSHA1Hash(byte[] bytesToHash) {
			Byte[] hashBytes;
			using (System.Security.Cryptography.SHA1 hasher = System.Security.Cryptography.SHA1.Create()) {
				hashBytes = hasher.ComputeHash(bytesToHash);
			}

			// The capacity allows two characters per byte.
			StringBuilder sb = new StringBuilder(hashBytes.Length * 2);
			foreach (byte b in hashBytes) {
				sb.AppendFormat(am.bkj(1512787307), b);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Parse the CMS document and prepare the class for validation.
		/// </summary>
		/// <param name="signatureCMS">raw CMS content to be parsed.</param>
		/// <param name="tsc">Timestamp Cryptography</param>
		public void ProcessCMS(byte[] signatureCMS, TimeStampCryptography tsc) {

			// The raw bytes and the timestamp client are kept for AddVRITimestamp, which runs
			// later from ProcessCertificate.
			this.signatureCMS = signatureCMS;
			this.tsc = tsc;

			// The hash tags every certificate, OCSP, CRL and timestamp entry added to the DSS
			// during this run. A SHA1 hex string is 40 characters.
			SignatureHash = ComputeSHA1Hash(this.signatureCMS);

			validationCms = new SignedCms();
			validationCms.Decode(this.signatureCMS);
			CMSSigningCertificate = ExtractCMSSignerCertificate(validationCms);
			// A CMS with no SignerInfos gives a null signer, so it is rejected before any
			// validation starts.
			if (CMSSigningCertificate == null) {
				throw new Exception(am.bkj(1512787300));
			}
			// This is null when the signer has no unsigned timestamp attribute;
			// ExtractCMSSignerCertificate accepts a null CMS and returns null.
			CMSTimestampCertificate = ExtractCMSSignerCertificate(ExtractCMSTimestampCMS(validationCms));
		}

		/// <summary>
		/// Build LTV information for certificates in the embedded certificate chain.
		/// </summary>
		/// <param name="signingTime">BinaryTime signature time from DocTimeStamp</param>
		public void BuildVRI(DateTime signingTime)
		{
			// The same set is shared by the signer and timestamp chains, so an intermediate or
			// root they have in common is stored and revocation-checked only once.
			HashSet<X509Certificate2> found = new HashSet<X509Certificate2>();
			this.signingTime = signingTime;
			BuildVRI(CMSSigningCertificate, am.bkj(1512787233), found);
			if (CMSTimestampCertificate != null) {
				// The timestamp chain is built only when ProcessCMS found a timestamp token.
				BuildVRI(CMSTimestampCertificate, am.bkj(1512787251), found);
			}
		}
		/// <summary>
		/// Build LTV information for certificate in the embedded certificate chain.
		/// </summary>
		/// <param name="cert">X509Certificate2</param>
		/// <param name="type">Certificate type being processed (for debugging only)</param>
		/// <param name="found">Collection of certificates already validated (to prevent revalidation)</param>
		/// <exception cref="Exception"></exception>
		public void BuildVRI(X509Certificate2 cert, string type, HashSet<X509Certificate2> found)
		{
			try
			{
				if (cert == null)
				{
					throw PDFException.Create( am.bkj(1512787206)+ type + am.bkj(1512787229) );
				}

				DateTime notAfter;
				DateTime notBefore;
				bool readNotAfter = false;
				try
				{
					notAfter = cert.NotAfter;
					readNotAfter = true;
					notBefore = cert.NotBefore;
				}
				catch (System.Security.Cryptography.CryptographicException inner)
				{
					throw PDFException.Create(am.bkj(1512787206)+ type + (readNotAfter ? am.bkj(1512784630) : am.bkj(1512784574)), inner);
				}

				// A certificate that has already expired is rejected even if it was valid at
				// signing time.
				if (notAfter.ToUniversalTime() < DateTime.UtcNow)
				{
					throw PDFException.Create(am.bkj(1512787206)+ type + am.bkj(1512784481));
				}

				// signingTime is compared with UTC bounds as given, so callers must pass a UTC
				// value.
				if (this.signingTime < notBefore.ToUniversalTime())
				{
					throw PDFException.Create(am.bkj(1512787206)+ type + am.bkj(1512784449));
				}
				if (this.signingTime > notAfter.ToUniversalTime())
				{
					throw PDFException.Create(am.bkj(1512787206)+ type + am.bkj(1512784386));
				}

				ProcessCertificate(cert, found);
			}
			catch (Exception ex)
			{
				// Every failure above, including the PDFExceptions, is wrapped once more so
				// callers see a single outer error with the cause inside.
				throw PDFException.Create((am.bkj(1512784885)), ex);
			}

		}

		private void ProcessCertificate(X509Certificate2 cert, HashSet<X509Certificate2> found) {
			// A self-signed leaf has no issuer to ask for revocation data, so it is refused
			// outright.
			if (X509CertificateInfo.IsSelfSigned(cert)) { 
				throw new Exception(am.bkj(1512784849));
			}

#region Build the certificate chain
			X509Chain chain = new X509Chain();

			// Reference certificates from the constructor let the chain reach intermediates that
			// are not in the system stores.
			if(extraStore!=null) { 
				foreach(X509Certificate2 c in extraStore) { 
					chain.ChainPolicy.ExtraStore.Add(c);
				}
			}

			chain.Build(cert);
			X509ChainElementCollection elements = chain.ChainElements;

			if (elements == null) {
				throw new NullReferenceException(am.bkj(1512784773));
			}

			if (elements.Count == 0) {
				throw new Exception(am.bkj(1512784754));
			}

			byte[] rawData = cert.GetRawCertData();
			if (rawData == null) {
				throw new Exception(am.bkj(1512858994));
			}
			// When the certificate names a timestamp authority, that authority's certificates are
			// stored too.
			Uri ocsp = X509CertificateInfo.GetTSAUri(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(rawData));
			if (ocsp != null) {
				TimeStampCryptography tsc=new TimeStampCryptography(ocsp,null);
				foreach (var item in tsc.GetTSACertificates()) {
					this.DSS.AddCertificate(this.SignatureHash, item.GetEncoded());
				}
			}

			// Build the BouncyCastle X509Certificate2 chain
			List<X509Certificate> certList = new List<X509Certificate>();
			for (int i = 0; i < elements.Count; i++) {
				if (elements[i] == null) {
					throw new Exception(am.bkj(1512784725));
				}
				X509Certificate2 cert2 = elements[i].Certificate;
				if (cert2 == null) {
					throw new Exception(am.bkj(1512784653));
				}
				byte[] rawCertData = cert2.GetRawCertData();
				if (rawCertData == null) {
					throw new Exception(am.bkj(1512784121));
				}
				X509Certificate bc2 = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(rawCertData);
				if (bc2 == null) {
					throw new Exception(am.bkj(1512784045));
				}
				certList.Add(bc2);
			}

			// The last element is the anchor. If it is not self-signed, the chain is partial.
			// Verify throws with the leaf bytes attached, Skip returns before anything from this
			// chain is stored, and any other policy carries on with the partial chain.
			X509CertificateInfo ci = new X509CertificateInfo(certList[certList.Count - 1]);
			if (!ci.IsSelfSigned()) {
				if (Chains == PartialChainPolicy.Error) {
					throw new Exception(am.bkj(1512784024)) {
						Data = { { am.bkj(1512783939), rawData } }
					};
				} else if (Chains == PartialChainPolicy.Skip) {
					return;
				}
			}

			// Process the chain by visiting each element and processing the revocation information
			for (int i = 0; i < certList.Count; i++) {
				X509Certificate2 x509Cert2 = chain.ChainElements[i].Certificate;
				// Certificates already handled for this signature are skipped, along with their
				// revocation lookup.
				if (!found.Contains(x509Cert2)) {
					found.Add(x509Cert2);
					X509Certificate certo = certList[i];
					DSS.AddCertificate(this.SignatureHash, certo.GetEncoded());

					// The anchor has no issuer above it in the list, so no revocation data is
					// fetched for it. It is still stored.
					if (i == certList.Count - 1) {
						continue; // this is the last certificate in the certificate chain. no revocation information needed
					}
					// The issuer is always the next element, so a chain with n certificates gets
					// n-1 revocation lookups.
					X509Certificate certIssuer = certList[i + 1];
					X509CertificateInfo certInfo = new X509CertificateInfo(certo);

					try {
						bool found2 = false;
						List<Exception> exceptions = new List<Exception>();
						// None counts as success without contacting any server. The two combined
						// policies try the second source only when the first returned no usable
						// data.
						switch (this.Revocation) {
							case RevocationPolicy.None: {
									found2 = true;
									break;
								}
							case RevocationPolicy.Ocsp: {
									found2 = TryOCSP(certo, certIssuer, certInfo, exceptions);
									break;
								}
							case RevocationPolicy.Crl: {
									found2 = TryCRL(certo, certIssuer, certInfo, exceptions);
									break;
								}
							case RevocationPolicy.OcspThenCrl: {
									found2 = TryOCSP(certo, certIssuer, certInfo, exceptions);
									if (!found2)
										found2 = TryCRL(certo, certIssuer, certInfo, exceptions);
									break;
								}
							case RevocationPolicy.CrlThenOcsp: {
									found2 = TryCRL(certo, certIssuer, certInfo, exceptions);
									if (!found2)
										found2 = TryOCSP(certo, certIssuer, certInfo, exceptions);
									break;
								}
						}
						if (!found2) {
							// Each failed URL or source has added its reason, so the aggregate
							// lists every attempt.
							throw new AggregateException(exceptions);
						}
					} catch (Exception e) {
						// The position is one-based, for example the second certificate of a
						// three-certificate chain reads as 2 and 3.
						string detailMsg = $"{(i + 1)}{am.bkj(1512783953)}{certList.Count}";
						throw new Exception(am.bkj(1512783916) + detailMsg + am.bkj(1512971238), e);
					}
				}
			}

			// This runs only after the whole chain has been processed. A Skip return above
			// bypasses it.
			if (IncludeVRITimestamp) { // Last bit of the method: add the TS to the store if we want it.
				AddVRITimestamp(this.SignatureHash, this.signatureCMS);
			}
#endregion
		}

		/// <summary>
		/// Collect OCSP Response with the specified reason for given Certificate. If the OCSP indicates the certificate has been revoked, throw exception.
		/// </summary>
		/// <param name="certo">X509Certificate</param>
		/// <param name="certIssuer">X509Certificate of the issuer</param>
		/// <param name="certInfo">X509CertificateInfo</param>
		/// <exception cref="Exception">When the OCSP response indicates that the certificate is revoked</exception>
		/// <returns>True if successful</returns>
		private bool TryOCSP(X509Certificate certo, X509Certificate certIssuer, X509CertificateInfo certInfo, List<Exception> exceptions) {
			// Each failure is recorded in exceptions and reported as false rather than thrown, so
			// a combined policy can fall back to CRL.
			if (certIssuer == null)
			{
				exceptions.Add(new Exception(am.bkj(1512783892)));
				return false;
			}
			if (certInfo.OCSPUrls == null || certInfo.OCSPUrls.Count == 0)
			{
				exceptions.Add(new Exception(am.bkj(1512784323)));
				return false;
			}

			string revocationReason = null;
			byte[] ocspResponse=null;
			bool sawResponseForChain = false;
			byte[] ocspCert =null;
			Log.AppendLine($"{am.bkj(1512784291)}{certInfo.OCSPUrls.Count}{am.bkj(1512784257)}");
			foreach (var uriString in certInfo.OCSPUrls)
			{
				string uriToDisplay = string.IsNullOrWhiteSpace(uriString) ? am.bkj(1512971240) : uriString;
				Log.AppendLine($"{am.bkj(1512784274)}{uriToDisplay}{am.bkj(1513023388)}");
				if (string.IsNullOrWhiteSpace(uriString))
				{
					exceptions.Add(new Exception(am.bkj(1512784231)));
					continue;
				}
				
				// The verifier is created fresh for each URL, so no response state carries over
				// from an earlier URL.
				OCSPVerifier ocspVerifier = new OCSPVerifier(null, DateTime.Now);
				try
				{
					ocspVerifier.Verify(certo, certIssuer, uriString);
					ocspResponse = ocspVerifier.OcspResponseBytes;
					int responseLength = ocspResponse != null ? ocspResponse.Length : 0;
					Log.AppendLine($"{am.bkj(1512784219)}{responseLength}{am.bkj(1512784214)}");

					// A revoked answer stops the search at once. The throw after the loop turns it
					// into a hard failure that no fallback can override.
					if (ocspVerifier.IsRevoked)
					{
						revocationReason = ocspVerifier.RevocationReason;
						Log.AppendLine($"{am.bkj(1512784184)}{revocationReason}{am.bkj(1513023388)}");
						break;
					}
				}
				catch (Exception e)
				{
					// A URL that fails only adds its reason and moves on to the next URL.
					exceptions.Add(new Exception(am.bkj(1512784147) + uriString + am.bkj(1512971238), e));
					continue;
				}
				try
				{ 
					if (ocspVerifier.OcspCertificate != null)
					{					
						ocspCert = ocspVerifier.OcspCertificate.GetEncoded();
					}
				}
				catch (Exception e)
				{
					exceptions.Add(new Exception(am.bkj(1512785609) + uriString + am.bkj(1512971238), e));
					continue;
				}
				// The first URL that gives a non-revoked response wins, and the remaining URLs are
				// not contacted.
				sawResponseForChain = true;
				break;
			
			}

			if (revocationReason != null) {	
				throw new Exception(am.bkj(1512785575) + revocationReason + am.bkj(1512876055));
			}

			if (sawResponseForChain)
			{
				// Only the response from the successful URL is stored, together with its responder
				// certificate when there is one.
				DSS.AddOCSP(this.SignatureHash, ocspResponse);
				if (ocspCert != null)
				{
					DSS.AddCertificate(this.SignatureHash, ocspCert);
				}
			}
			return sawResponseForChain;
		}
		/// <summary>
		/// Collect CRL Data for given certificate.
		/// </summary>
		/// <param name="certo">X509Certificate</param>
		/// <param name="certIssuer">X509Certificate of the issuer</param>
		/// <param name="certInfo">X509CertificateInfo</param>
		/// <exception cref="Exception"></exception>
		/// <returns>True if successful</returns>
		private bool TryCRL(X509Certificate certo, X509Certificate certIssuer, X509CertificateInfo certInfo, List<Exception> exceptions)
		{
			if (certIssuer == null) {
				exceptions.Add(new Exception(am.bkj(1512785509)));
				return false;
			}
			if (certInfo.CRLDistributionPointUrls == null || certInfo.CRLDistributionPointUrls.Count == 0)
			{
				exceptions.Add(new Exception(am.bkj(1512785491)));
				return false;
			}

			// An empty reason means not revoked. Only a non-blank reason triggers the throw below.
			string revocationReason = string.Empty;
			byte[] crlResponse = null;
			bool found = false;
			Log.AppendLine($"{am.bkj(1512785458)}{certInfo.CRLDistributionPointUrls.Count}{am.bkj(1512784257)}");
			foreach (var uriString in certInfo.CRLDistributionPointUrls)
			{
				try
				{
					string uriToDisplay = string.IsNullOrWhiteSpace(uriString) ? am.bkj(1512971240) : uriString;
					Log.AppendLine($"{am.bkj(1512784274)}{uriToDisplay}{am.bkj(1513023388)}");
					if (string.IsNullOrWhiteSpace(uriString))
					{
						exceptions.Add(new Exception(am.bkj(1512785427)));
						continue;
					}

					crlResponse = certInfo.GetOnlineCRLData(uriString);
					int crlLength = crlResponse != null ? crlResponse.Length : 0;
					Log.AppendLine($"{am.bkj(1512784219)}{crlLength}{am.bkj(1512784214)}");
					if (crlResponse == null)
					{
						exceptions.Add(new Exception(am.bkj(1512785910) + uriString + am.bkj(1512971238)));
						continue;
					}

					CRLVerifier verifier = new CRLVerifier(new List<X509Certificate>() { certIssuer }, DateTime.Now);
					// A CRL that fails verification is logged and the next distribution point is
					// tried. No exception is recorded for it.
					if (!verifier.Verify(certo, certIssuer, crlResponse, this.signingTime, true))
					{
						Log.AppendLine(am.bkj(1512785877));
						continue;
					}

					Log.AppendLine(am.bkj(1512785844));
					if (!string.IsNullOrWhiteSpace(verifier.RevocationReason))
					{
						revocationReason = verifier.RevocationReason;
						Log.AppendLine($"{am.bkj(1512785816)}{revocationReason}{am.bkj(1513023388)}");
					}
					found = true;
					break;


				}
				catch (Exception e)
				{
					// An error from one distribution point is recorded and the loop continues with
					// the next one.
					exceptions.Add(new Exception(am.bkj(1512785778), e));
				}

			}
			if (!string.IsNullOrWhiteSpace(revocationReason))
			{
				throw new Exception(am.bkj(1512785744) + revocationReason + am.bkj(1512876055));
			}
			if (found)
			{
				// crlResponse still holds the data from the iteration that broke out of the loop,
				// which is the one that verified.
				DSS.AddCRL(this.SignatureHash, crlResponse);
			}
			return found;
		}

		// retrieving ocsp is handled by OCSPVerifier::Verify
		// retrieving crl is handled by CRLVerifier::Verify

		/// <summary>
		/// Create and save the VRI signature timestamp value (optional)
		/// </summary>
		/// <param name="signatureHash">the VRI entry for this signature</param>
		/// <param name="signatureCMS">the raw signature bytes</param>
		/// <exception cref="Exception"></exception>
		private void AddVRITimestamp(string signatureHash, byte[] signatureCMS)
		{
			// IncludeVRITimestamp needs the timestamp client passed to ProcessCMS.
			if (this.tsc == null)
			{
				throw new Exception(am.bkj(1512785681));
			}
			System.Security.Cryptography.HashAlgorithm hashAlg = null;
			try
			{
				byte[] signatureBytes = ExtractCMSTimestampToken(signatureCMS);
				// With no single-signer signature value, a TU marker is written instead of a
				// token.
				if (signatureBytes != null)
				{
					this.Log.AppendLine(am.bkj(1512785071));

					// Need to convert the OID to actual signature algorithm
					hashAlg = CryptographicMessageSigner.GetHashAlgorithm(tsc.HashAlgorithm);
					byte[] hashBytes_tst = hashAlg.ComputeHash(signatureBytes);
					
					//Request the TST on the hash value												
					byte[] timeStampToken = tsc.TimeStampDigest(hashBytes_tst);						

					DSS.AddTS(signatureHash, timeStampToken);
				}
				else
				{
					this.Log.AppendLine(am.bkj(1512785029));
					DSS.SetTU(signatureHash);
				}
			}
			catch (Exception e)
			{
				// Only the message is kept here. The original exception is not attached as the
				// inner exception.
				throw new Exception(am.bkj(1512785009) + e.Message);
			}
			finally
			{
				if (hashAlg != null) hashAlg.Dispose();
			}
		}

		/// <summary>
		/// Given a CMS encoded PKCS#7 message, extract the unsigned embedded
		/// timestamp from it.
		/// </summary>
		/// <param name="signatureCMS"></param>
		/// <returns></returns>
		private byte[] ExtractCMSTimestampToken(byte[] signatureCMS)
		{
			this.Log.AppendLine(am.bkj(1512784951));

			byte[] timestampToken = null;
			
			try
			{
				Org.BouncyCastle.Cms.CmsSignedData cms = new Org.BouncyCastle.Cms.CmsSignedData(signatureCMS);
				var wssSis = cms.GetSignerInfos();
				// the signer information collection
				
				if (wssSis.Count != 1) {
					Log.AppendLine($"{am.bkj(1512785397)}{wssSis.Count}{am.bkj(1512785319)}");
					return null;
				}

				// The count was checked to be exactly one just above, so this loop runs once.
				foreach (Org.BouncyCastle.Cms.SignerInformation signer in wssSis.GetSigners())
				{
					timestampToken = signer.GetSignature();
				}

				string sigLength=timestampToken==null ? am.bkj(1512785311) : $"{timestampToken.Length}" + am.bkj(1512785256);
				this.Log.AppendLine(am. bkj(1512785253) + sigLength + am.bkj(1512971238));
			}
			catch (Exception e)
			{
				// A parse failure is logged and yields null, which makes the caller fall back to
				// SetTU.
				this.Log.AppendLine(am.bkj(1512785219) + e.Message);
			}
			return timestampToken;
		}

		/// <summary>
		/// Verify this is a valid long term signature.
		/// </summary>
		/// <param name="captureTime">DateTime document capture as recorded by the document timestamp dictionary (null if not available)</param>
		/// <param name="sigBytes">certificates</param>
		/// <param name="certList">certificate list sent to be signed, escaped from digital signature dictionary</param>
		/// <param name="ocsp">OSCP data list, escaped from the DSS</param>
		/// <param name="crl">CRL data list, escaped from the DSS</param>
		/// <param name="sigInfo">signature properties</param>
		/// <returns></returns>
		public bool ValidateLTV(DateTime? captureTime, byte[] sigBytes, List<byte[]> certList, List<byte[]> ocsp, List<byte[]> crl, WebAlvetor.ABCpdf.Crypto.SignatureProperties sigInfo) {
			this.Log.AppendLine(am.bkj(1512785174));

			this.sigInfo = sigInfo;

			// With no stored revocation data of either kind, LTV cannot be shown.
			if (ocsp.Count == 0 && crl.Count == 0) {
				this.Log.AppendLine(am.bkj(1512798960));
				return false;
			}

			//finish building the chain
			X509CertificateParser parser = new X509CertificateParser();

			this.bouncyCertificatesStore = new List<X509Certificate>();
			this.bouncySigningCertificate = parser.ReadCertificate(this.sigInfo.SigningCertificate.RawData);

			foreach (byte[] cert in certList)
			{
				//ignore first cert
				if (cert == this.bouncySigningCertificate.GetEncoded()) continue;
				else this.bouncyCertificatesStore.Add(parser.ReadCertificate(cert));
			}

			LTVChainBuilder chainBuilder = new LTVChainBuilder(this.bouncySigningCertificate, this.bouncyCertificatesStore, this.sigInfo.SigningTime);
			bool valid = chainBuilder.Build();
			this.bouncyCertificatesChain = chainBuilder.GetChain();
			// The chain is published on sigInfo even when building fails, so callers can inspect
			// what was found.
			this.sigInfo.LTVCertificatesChain = GetLTVCertificatesChain();
			if(!valid)
			{
				this.Log.AppendLine(am.bkj(1512798894));
				return false;
			}

			this.Log.AppendLine(am.bkj(1512798849) + this.bouncyCertificatesChain.Count + am.bkj(1512798871));

			//Notes: be careful with this, since it updates our list ocsp (removing items)
			//if that is used by DSS after this method was called, it will ALSO be updated

			for (int chainCounter = 1; chainCounter < this.bouncyCertificatesChain.Count; chainCounter++)
			{
				this.Log.AppendLine(am.bkj(1512798846) + chainCounter + am.bkj(1512971238));
				bool verified = false;
				#region oscp 
				if (!verified) {
					// captureTime may be null when the document has no timestamp dictionary.
					var ocspVerifier = new OCSPVerifier(this.bouncyCertificatesChain, captureTime);
					ocspVerifier.Log = this.Log;
					this.Log.AppendLine(am.bkj(1512971308) + ocsp.Count + am.bkj(1512798811));
					bool found = false;
					// The loop runs backwards because RemoveAt(k) would shift the entries not yet
					// visited if it ran forwards. This list is the caller's own list, so the
					// caller sees the removals.
					for (int k = ocsp.Count - 1; k >= 0; k--)
					{
						Org.BouncyCastle.Math.BigInteger responseSerial = ocspVerifier.LoadOcsp(ocsp[k]);
						// Responses are matched to the certificate by serial number only.
						if (!responseSerial.Equals(this.bouncyCertificatesChain[chainCounter - 1].SerialNumber)) continue;
						found = true;
						this.Log.AppendLine(am.bkj(1512798766) + (k + 1) + am.bkj(1512971238));
						// The response is first checked strictly at signing time. If that fails,
						// it is checked leniently at the current time.
						verified = ocspVerifier.VerifyOcsp(this.bouncyCertificatesChain[chainCounter - 1], sigInfo.SigningTime, true);
						if (!verified)
						{
							this.Log.AppendLine(am.bkj(1512798734));
							verified = ocspVerifier.VerifyOcsp(this.bouncyCertificatesChain[chainCounter - 1], DateTime.UtcNow, false);
						}
						// A revoked status ends the whole validation, whatever the verified result
						// was.
						if (ocspVerifier.IsRevoked)
						{
							this.Log.AppendLine(am.bkj(1512799198));
							return false;
						}

						// A response is consumed once its serial matches, whether or not it
						// verified, so it cannot be matched again for a later chain element.
						ocsp.RemoveAt(k);

						if (verified)
						{
							this.Log.AppendLine(am.bkj(1512799115) + (k + 1) + am.bkj(1512799111));
							break;
						}
						else
						{
							this.Log.AppendLine(am.bkj(1512799115) + (k + 1) + am.bkj(1512799102));
						}
					}
					if (!found)
					{
						this.Log.AppendLine(am.bkj(1512799015));
					}
				}
				#endregion

				#region CRL
				// CRLs are tried only when no OCSP response verified this element. Unlike OCSP
				// responses, they are not removed after use.
				if (!verified)
				{
					this.Log.AppendLine(am.bkj(1512971308) + crl.Count + am.bkj(1512799004));
					CRLVerifier crlVerifier = new CRLVerifier(this.bouncyCertificatesChain, captureTime);
					crlVerifier.Log = this.Log;
					for (int k = 0; k < crl.Count; k++)
					{
						this.Log.AppendLine(am.bkj(1512798434) + (k + 1) + am.bkj(1512971238));
						// The issuer is passed explicitly because one CRL may cover several
						// certificates.
						verified = crlVerifier.Verify(this.bouncyCertificatesChain[chainCounter - 1], this.bouncyCertificatesChain[chainCounter], crl[k], sigInfo.SigningTime, true);
						if (!verified)
						{
							this.Log.AppendLine(am.bkj(1512798411));
							verified = crlVerifier.Verify(this.bouncyCertificatesChain[chainCounter - 1], this.bouncyCertificatesChain[chainCounter], crl[k], DateTime.UtcNow, false);
						}
						if (crlVerifier.IsRevoked)
						{
							this.Log.AppendLine(am.bkj(1512798362));
							return false;
						}
						if (verified)
						{
							this.Log.AppendLine(am.bkj(1512798326) + (k + 1) + am.bkj(1512799111));
							break;
						}
						else
						{
							this.Log.AppendLine(am.bkj(1512798326) + (k + 1) + am.bkj(1512799102));
						}
					}
				}
				#endregion

				// Every element except the anchor must be covered by either OCSP or CRL, otherwise
				// validation fails.
				if (!verified)
				{
					this.Log.AppendLine(am.bkj(1512798285));
					return false;
				}
			}
			this.Log.AppendLine(am.bkj(1512798690));
			return true;
		}
		#endregion

		#region Private Methods 			
		/// <summary>
		/// Convert the raw byte[] being returned by the Bouncy Castle classes into
		/// a List of X509Certificate2 objects for use in Document.Sign()
		/// </summary>
		/// <returns></returns>
		private List<X509Certificate2> GetLTVCertificatesChain()
		{
			List<X509Certificate2> certsChain = new List<X509Certificate2>();
			foreach (X509Certificate bcCert in this.bouncyCertificatesChain)
			{
				// The round trip through the encoded bytes gives platform certificates for use in
				// Doc.Sign().
				certsChain.Add(X509.MakeX509Certificate2(bcCert.GetEncoded()));
			}
			return certsChain;
		}

		/// <summary>
		/// Extract the signer certificate from the CMS signed data structure.
		/// </summary>
		/// <param name="cms">CMS signed data</param>
		/// <returns>X509Certificate2 of signer</returns>
		private X509Certificate2 ExtractCMSSignerCertificate(SignedCms cms)
		{
			X509Certificate2 signer = null;
			// Only the first signer is considered. A CMS with no signers, or a null CMS, gives
			// null.
			if (cms != null && cms.SignerInfos.Count > 0)
			{
				signer = cms.SignerInfos[0].Certificate;
			}
			return signer;
		}

		/// <summary>
		/// ExtractCMSTimestampCMS - Extract the OID unsigned attribue embedded timestamp from the signer infos
		/// </summary>
		/// <param name="cms"></param>
		/// <returns></returns>
		private static SignedCms ExtractCMSTimestampCMS(SignedCms cms)
		{
			foreach (SignerInfo signerInfo in cms.SignerInfos)
			{
				foreach (CryptographicAttributeObject attrib in signerInfo.UnsignedAttributes)
				{
					if (attrib.Oid.Value == am.bkj(1512969636))
					{
						AsnEncodedData value = attrib.Values[0];
						SignedCms timeStampCms = new SignedCms();
						timeStampCms.Decode(value.RawData);
						// Only the first value of the first matching attribute is decoded.
						return timeStampCms; // The first signer info with an unsigned attribute with the timestamp OID is the only one done here
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Extract the timestamp data as a date
		/// </summary>
		/// <returns></returns>
		private DateTime ExtractCMSTimestampDate() {
			SignedCms tsCMS = ExtractCMSTimestampCMS(validationCms);
			if (tsCMS == null) {
				// MinValue stands for no timestamp, so callers must test for it before use.
				return DateTime.MinValue;
			}
			return TimeStampCryptography.ValidateTimestampData(tsCMS);
		}
		#endregion
	}
}
