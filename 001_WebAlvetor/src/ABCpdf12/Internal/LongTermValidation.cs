/*
 * Builds and checks long-term validation data for a CMS signature. ProcessCMS decodes the
 * signature bytes and keys all later output under a lowercase hex SHA-1 of them. It also extracts
 * the signer certificate and, when a timestamp token is attached as an unsigned attribute, that
 * token's signer; BuildVRI reads these fields, so ProcessCMS must run first. BuildVRI checks each
 * certificate's dates, builds its chain, and embeds certificates plus OCSP responses or CRLs into
 * the DocumentSecurityStore according to the revocation policy, optionally adding a timestamp over
 * the CMS. ValidateLTV works the other way: it takes already embedded certificates, OCSPs and
 * CRLs, rebuilds the chain, checks each non-root link against them and writes every step to Log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using WebAlvetor.ABCpdf;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf.Encryption;
using WebAlvetor.ABCpdf12.Internal.CMS;
using WebAlvetor.Org.BouncyCastle.Asn1.Ocsp;
using WebAlvetor.Org.BouncyCastle.Asn1.X509;
using WebAlvetor.Org.BouncyCastle.X509;
using X509Certificate = WebAlvetor.Org.BouncyCastle.X509.X509Certificate;


namespace WebAlvetor.ABCpdf12.Internal
{
    internal class LongTermValidation
    {
		/// <summary>
		/// Receives every embedded certificate, OCSP response, CRL and timestamp, each keyed by
		/// _sigHash.
		/// </summary>
		private DocumentSecurityStore _dss = new DocumentSecurityStore();
		private X509Certificate2 _cmsSigningCertificate;
		private X509Certificate2 _cmsTimestampCertificate;
		private SignatureProperties _signatureProperties;
		private X509Certificate _signingCertificate;
		private List<X509Certificate> _chainOfTrustCertificates;
		private List<X509Certificate> _chain;
		/// <summary>
		/// Default policy asks OCSP first and falls back to CRL only when no OCSP URL yields a
		/// usable response.
		/// </summary>
		private RevocationPolicy _revocationPolicy = RevocationPolicy.OcspThenCrl;
		private bool _includeVRITimestamp;
		private StringBuilder _log = new StringBuilder();
		/// <summary>
		/// Lowercase hex SHA-1 of the whole CMS, set by ProcessCMS; it is the key for every DSS
		/// entry written by this class.
		/// </summary>
		private string _sigHash;
		private byte[] _cms;
		private TimeStampCryptography _timeStampAuthority;
		/// <summary>
		/// Compared as given against the UTC forms of certificate dates in BuildVRI and handed to
		/// CRL verification during embedding.
		/// </summary>
		private DateTime _validationTime;
		/// <summary>
		/// When set, these certificates are added to the chain's ExtraStore so intermediates
		/// outside the machine stores can be found.
		/// </summary>
		private X509Certificate2Collection _trustedCertificates;
		/// <summary>
		/// Kept after ProcessCMS so the timestamp token can be found again later without
		/// re-decoding the bytes.
		/// </summary>
		private System.Security.Cryptography.Pkcs.SignedCms _signedCms;

        /// <summary>
        /// Sets only the validation time; no trusted certificates are supplied, so chain building
        /// relies on the system stores alone.
        /// </summary>
        public LongTermValidation(DateTime validationTime)
        {
			_validationTime = validationTime;
		}

		/// <summary>
		/// A null argument leaves the trusted set empty. An X509Certificate2Collection is kept as
		/// the same reference. Any other sequence is read item by item: X509Certificate2 items are
		/// added directly, strings are loaded as certificate files, and any other item type throws.
		/// </summary>
		public LongTermValidation(System.Collections.IEnumerable trustedCertificates)
		{
            if (trustedCertificates != null)
			{
                if (trustedCertificates is X509Certificate2Collection x509StoreCertificates)
                {
					_trustedCertificates = x509StoreCertificates;
					return;
                }
				if (trustedCertificates != null)
				{
					_trustedCertificates = new X509Certificate2Collection();
					foreach (var item in trustedCertificates)
					{
                        if (item is X509Certificate2 X509cert2)
                        {
                            _trustedCertificates.Add(X509cert2);
                        }
						else if (item is string strX509fileaName)
                        {
                            _trustedCertificates.Add(new X509Certificate2(strX509fileaName));
                        }
                        else
                        {
                            throw new Exception("ProcessCMS() requires a X509CertificateCollection as parameter 'certs'");
                        }
                        
					}
				}
				else
				{
                    throw new Exception("ProcessCMS() requires a X509CertificateCollection as parameter 'certs'");
                }
			}
		}

		/// <summary>
		/// Filled by BuildVRI; callers read it afterwards to write the DSS into the document.
		/// </summary>
		public DocumentSecurityStore DSS => _dss;

        private void SetDSS(DocumentSecurityStore value)
        {
            _dss = value;
        }

		public X509Certificate2 CMSSigningCertificate => _cmsSigningCertificate;

        private void SetCMSSigningCertificate(X509Certificate2 value)
        {
            _cmsSigningCertificate = value;
        }

		public X509Certificate2 CMSTimestampCertificate => _cmsTimestampCertificate;

        private void SetCMSTimestampCertificate(X509Certificate2 value)
        {
            _cmsTimestampCertificate = value;
        }

		public RevocationPolicy Revocation
		{
			get { return _revocationPolicy; }
			set { _revocationPolicy = value; }
		}

		public bool IncludeVRITimestamp
		{
			get { return _includeVRITimestamp; }
			set { _includeVRITimestamp = value; }
		}

		public string SignatureHash => _sigHash;

        private void SetSignatureHash(string value)
        {
            _sigHash = value;
        }

		/// <summary>
		/// Shared sink for progress messages; ValidateLTV also hands it to the OCSP and CRL
		/// verifiers, so replacing it redirects their output too.
		/// </summary>
		public StringBuilder Log
		{
			get { return _log; }
			set { _log = value; }
		}

		/// <summary>
		/// Hashes the input, then writes each byte as two lowercase hex digits. A 20-byte SHA-1
		/// digest therefore gives a 40-character string, and a byte 0x0A becomes "0a".
		/// </summary>
		public static string ComputeSHA1Hash(byte[] inputData)
		{
			byte[] hashBytes;
			using (var sha1 = System.Security.Cryptography.SHA1.Create())
			{
				hashBytes = sha1.ComputeHash(inputData);
			}
            {
                var sb = new StringBuilder(hashBytes.Length * 2);
                foreach (var b in hashBytes)
                {
                    sb.AppendFormat("{0:x2}", b);
                }
                return sb.ToString();
            }
        }

		/// <summary>
		/// Stores the CMS and the authority used later for the optional VRI timestamp, then decodes
		/// the CMS. Decoding failures propagate from SignedCms.Decode. A missing signer certificate
		/// throws. A missing timestamp leaves CMSTimestampCertificate null, because
		/// GetSigningCertificate returns null for a null CMS.
		/// </summary>
		public void ProcessCMS(byte[] cms, TimeStampCryptography timeStampAuthority)
		{
			_cms = cms;
			_timeStampAuthority = timeStampAuthority;

			// compute hash of CMS
			SetSignatureHash(ComputeSHA1Hash(_cms));

			// get certificates for validation
			_signedCms = new System.Security.Cryptography.Pkcs.SignedCms();
			_signedCms.Decode(_cms);
			SetCMSSigningCertificate(GetSigningCertificate(_signedCms));
			if (CMSSigningCertificate == null)
			{
				throw new Exception("Unable to find signing certificate in CMS.");
			}

			SetCMSTimestampCertificate(GetSigningCertificate(GetTimestampCms(_signedCms)));
		}

		/// <summary>
		/// One HashSet is shared by both passes so that certificates common to the signing and
		/// timestamp chains, such as a shared intermediate or root, are embedded and checked only
		/// once.
		/// </summary>
		public void BuildVRI(DateTime validationTime)
		{
			var validatedCertificates = new HashSet<X509Certificate2>();
			_validationTime = validationTime;
			BuildVRI(CMSSigningCertificate, "signing", validatedCertificates);

			if (CMSTimestampCertificate != null)
			{
				BuildVRI(CMSTimestampCertificate, "timestamp", validatedCertificates);
			}
		}

		/// <summary>
		/// Runs three date checks before any embedding. NotAfter must still be in the future. The
		/// validation time must not be before NotBefore. The validation time must not be after
		/// NotAfter. Any failure, including those raised deeper in AddVRIForCert, is rethrown as
		/// one PDFException whose inner exception carries the detail.
		/// </summary>
		public void BuildVRI(X509Certificate2 cert, string certificateName, HashSet<X509Certificate2> validatedCertificates)
		{
			// validity check
			try
			{
                if ( cert == null)
                {
                    throw PDFException.Create("Unable to validate the " + certificateName + " certificate for SigningTime exception. There are no valid certificate available.");

                }
                // Access Value of Certificate Date will cause exception when certificate is not valid
                int Test = 0;
                DateTime certificateDate, certificateDate2;
				try
				{
					certificateDate = cert.NotAfter;
                    Test = 1;
                    certificateDate2 = cert.NotBefore;
				}
				catch (System.Security.Cryptography.CryptographicException certException)
				{
					throw PDFException.Create(
					Test == 0 ? "Unable to validate the " + certificateName + " certificate for SigningTime exception. the certificate Not after is not valid." :
					                    "Unable to validate the " + certificateName + " certificate for SigningTime exception. the certificate Not before is not valid.", certException);
				}

				// This check uses the current time, not the validation time, so a certificate that
				// expired after signing still fails here.
				if ( certificateDate.ToUniversalTime() < DateTime.UtcNow )
				{
					throw PDFException.Create("Unable to validate the " + certificateName + " certificate for SigningTime exception. the certificate has expired.");
				}

				if ( _validationTime < certificateDate2.ToUniversalTime() )
				{
					throw PDFException.Create("Unable to validate the " + certificateName + " certificate for SigningTime exception. the certificate is not valid yet on the SigningTime.");
				}

				if ( _validationTime > certificateDate.ToUniversalTime() )
				{
					throw PDFException.Create("Unable to validate the " + certificateName + " certificate for SigningTime exception. the certificate has expired on the SigningTime.");
				}


            	AddVRIForCert(cert, validatedCertificates);
			}
			catch (Exception ex)
			{
				throw PDFException.Create("Unable to VRI for LTV signature. See Inner Exception for details.", ex);
			}

			
		}

        /// <summary>
        /// Builds the certificate's chain and walks it leaf first; X509Chain orders elements from
        /// the end certificate up toward the root. For each element not already handled by an
        /// earlier pass, it embeds the certificate and then obtains revocation data under the
        /// chosen policy. A self-signed starting certificate is rejected outright.
        /// </summary>
        private void AddVRIForCert(X509Certificate2 certificate, HashSet<X509Certificate2> validatedCertificates)
        {
			// Do not validate self-signed certificates (e.g. root certificates).
			// Although a self-signed certificate can verify its issued certificates, it can't be itself revoked,
			// because the only way a self-signed certificate can be obtained is via an out-of-band process.
			if (X509CertificateInfo.IsSelfSigned(certificate))
			{
				throw new Exception("Building a VRI for LTV with a self-signed certificate is not allowed.");
			}

			// Ensure that trust chain elements are also validated.
			var chain = new X509Chain();
			// Trusted certificates only widen where the builder may look for issuers; the Build
			// result itself is not consulted afterwards.
			if (_trustedCertificates != null)
			{
				foreach (var tCert in _trustedCertificates)
				{
					chain.ChainPolicy.ExtraStore.Add(tCert);
				}
			}

			chain.Build(certificate);

			// Get the TSA certificates first to ensure that any other required certs are also included
			var rawData = certificate.GetRawCertData();
            if (rawData == null)
            {
                throw new Exception("Unexpected, the RawData should not be null.");
            }
            var cer = (new X509CertificateParser()).ReadCertificate(rawData);
			// If the certificate names a TSA, that authority's certificates are fetched and
			// embedded before the chain, so the DSS also holds what is needed to validate the
			// timestamp service.
			var tsaUri = X509CertificateInfo.GetTSAUri(cer);
			if (tsaUri != null)
			{
				var tsaAuthority = new TimeStampCryptography(tsaUri, null);
				var tsaCertificates = tsaAuthority.GetTSACertificates();
				foreach (var tsaCertificate in tsaCertificates)
				{
					DSS.AddCertificate(_sigHash, tsaCertificate.GetEncoded());
				}
			}

			// Get X509 certificates then convert to BC certificates.
			var bcCerts = new List<X509Certificate>();
			// alreadyValidated[i] is true when element i was added to validatedCertificates by an
			// earlier call. HashSet.Add returns false for a duplicate, and that value is negated
			// here.
			var alreadyValidated = new List<bool>();
			if (chain.ChainElements == null)
			{
                throw new System.NullReferenceException("Chain.ChainElements == NULL");
            }
            for (int i = 0; i < chain.ChainElements.Count; i++)
			{
				if (chain.ChainElements[i] == null)
				{
					throw new Exception("bcCerts not initialized.");
				}
				var chainCertificate = chain.ChainElements[i].Certificate;
				if (chainCertificate == null)
				{
					throw new Exception("X509 Certificate not initialized.");
				}

				// note whether we have already validated this certificate; it stays in the list as an issuer
				alreadyValidated.Add(!validatedCertificates.Add(chainCertificate));

				var rawData2 = chainCertificate.GetRawCertData();
                if (rawData2 == null)
                {
					throw new Exception("RawData is null.");
				}
                var bcCert = (new X509CertificateParser()).ReadCertificate(rawData2);
                if (rawData2 == null)
                {
                    throw new Exception("RawData is null.");
                }
                bcCerts.Add(bcCert);
			}

			// Embed each certificate and check its revocation status.
			for (int i = 0; i < bcCerts.Count; i++)
			{
				var bcCert = bcCerts[i];
				// Skipped elements are neither re-embedded nor re-checked. For example, in a
				// second pass over TSA leaf, intermediate and root, where the last two came from
				// the signing pass, only the TSA leaf is processed, with the intermediate as its
				// issuer.
				if (alreadyValidated[i])
				{
					continue;
				}
				DSS.AddCertificate(_sigHash, bcCert.GetEncoded());

				var x509Info = new X509CertificateInfo(bcCert);
				// The next chain element is the issuer because of the leaf-to-root order; the last
				// element has no issuer here.
				var issuingCertificate = (i < bcCerts.Count - 1) ? bcCerts[i + 1] : null;     // if available.

				// Do not process self-signed (root) certificates.
				if (issuingCertificate == null && x509Info.IsSelfSigned())
				{
					continue;
				}
                try {
                        
                    bool certificateIsValid = false;
                    List<Exception> certificateExceptions = new List<Exception>();

                    // OCSP and CRL helpers return false on failure and record why in
                    // certificateExceptions. For the two combined policies, the second method runs
                    // only if the first returned false. A revocation makes a helper throw instead
                    // of returning, so no fallback follows.
                    switch (Revocation)
                    {
                        case RevocationPolicy.None:
                            // Ignore revocation info.
                            certificateIsValid = true;
                            break;
                        case RevocationPolicy.Ocsp:
                            // Only try OCSP.
                            certificateIsValid = AddVRIForOCSP(bcCert, issuingCertificate, x509Info, certificateExceptions);
                            break;
                        case RevocationPolicy.Crl:
                            // Only try CRL.
                            certificateIsValid = AddVRIForCRL(bcCert, issuingCertificate, x509Info, certificateExceptions);
                            break;
                        case RevocationPolicy.OcspThenCrl:
                            // Try OCSP, next CRL.
                            certificateIsValid = AddVRIForOCSP(bcCert, issuingCertificate, x509Info, certificateExceptions);
                            if (!certificateIsValid)
                            {
                                certificateIsValid = AddVRIForCRL(bcCert, issuingCertificate, x509Info, certificateExceptions);
                            }
                            break;
                        case RevocationPolicy.CrlThenOcsp:
                            // Try CRL, next OCSP.
                            certificateIsValid = AddVRIForCRL(bcCert, issuingCertificate, x509Info, certificateExceptions);
                            if (!certificateIsValid)
                            {
                                certificateIsValid = AddVRIForOCSP(bcCert, issuingCertificate, x509Info, certificateExceptions);
                            }
                            break;
                    }

                    if (!certificateIsValid)
                    {
                        // Collects every failure reason from both attempts, for example "No OCSP
                        // available." followed by a CRL retrieval error.
                        throw new AggregateException(certificateExceptions);
                    }
                }
                catch (Exception ex)
                {
                    // One-based position in the chain, for example "2 of 3" for the intermediate
                    // in a three-certificate chain.
                    string position =$"{i+1} of {bcCerts.Count}"; 
                    throw new Exception($"Failed to embed LTV content for {position} certificate in chain - see inner exception for details.", ex);
                    
                }
			}

            // This runs at the end of every call, so when a timestamp certificate exists BuildVRI
            // reaches this point once per certificate it processes.
            if (IncludeVRITimestamp)
            {
                AddSignatureTimestamp(_sigHash, _cms);
            }
		}

        /// <summary>
        /// OCSP needs the issuer to form the request, so a missing issuer fails at once. URLs are
        /// tried in order until one returns a response and its responder certificate can be
        /// encoded. Per-URL failures are recorded and the loop moves on. Only after success are the
        /// response and responder certificate written to the DSS.
        /// </summary>
        private bool AddVRIForOCSP(X509Certificate standardCertificate, X509Certificate issuingCertificate, X509CertificateInfo x509Info, List<Exception> exceptions)
        {
			if (issuingCertificate == null)
			{
				exceptions.Add(new Exception("Issuing certificate not found - unable to properly validate chain."));
				return false;
			}

			if (x509Info.OCSPUrls == null || x509Info.OCSPUrls.Count == 0)
			{
				exceptions.Add(new Exception("No OCSP available."));
				return false;
			}

			bool isValid = false;
			string revocationReason = null;
			byte[] ocspData = null;
			byte[] ocspCertData = null;
			Log.AppendLine($"Checking {x509Info.OCSPUrls.Count} OCSP entries for certificate");
            string ocspUrl;
            foreach (string url in x509Info.OCSPUrls)
			{
				ocspUrl = string.IsNullOrWhiteSpace(url) ? "Blank OCSP URL" : url;
				Log.AppendLine($"OCSP URL = {ocspUrl}");
                if (string.IsNullOrWhiteSpace(url))
				{
					exceptions.Add(new Exception("Invalid OCSP URL"));
					continue;
				}

				// The verifier receives no chain and the current local time; the issuer is passed
				// directly to Verify.
				OCSPVerifier ocspVerifier = new OCSPVerifier(null, DateTime.Now);
				try
				{
					// Verify the certificate chain and use OCSP to determine if revoked.
					ocspVerifier.Verify(standardCertificate, issuingCertificate, url);
					
					// Save OCSP response

					ocspData = ocspVerifier.OcspResponseBytes;
					
					var ocspDataLength = ocspData != null ? ocspData.Length : 0;
					Log.AppendLine($"OCSP Loaded with length: {ocspDataLength}");


					// Any certificate that was revoked means that the entire chain is invalid, so exit now.
					if (ocspVerifier.IsRevoked)
					{
						revocationReason = ocspVerifier.RevocationReason;
						Log.AppendLine($"OCSP Revoked: {revocationReason}");
                        // Unable to validate certificate - at least one certificate has been revoked.
                        break;
					}
				}
				catch (Exception ex)
				{
					exceptions.Add(new Exception("Failed to validate chain using OCSP URL '" + url + "' - see inner exception for details.", ex));
					continue;
				}


				try
				{
					// The usual practice is for the OCSP certificate to be embedded in the certificate DSS - but 
					// not if the same cert object has been embedded with an enclosing CA cert.
					if (ocspVerifier.OcspCertificate != null)
					{
						ocspCertData = ocspVerifier.OcspCertificate.GetEncoded();
					}
				}
				catch (Exception ex)
				{
					exceptions.Add(new Exception("Failed to embed LTV content using OCSP URL '" + url + "' - see inner exception for details.", ex));
					continue;
				}

				// Reached only when verification and responder encoding both succeeded for this
				// URL, so ocspData belongs to this response.
				isValid = true;

				// Certificate validated using OCSP, and OCSP response embedded, so move on to the next certificate.
				break;
			}

			if (revocationReason != null)
			{
				throw new Exception("Failed to validate chain using OCSP due to a certificate in the chain revoked for reason \'" + revocationReason + "\'\r\nCheck log for more details.");
			}

			if (isValid)
			{
				DSS.AddOCSP(_sigHash, ocspData);

				if (ocspCertData != null)
				{
					DSS.AddCertificate(_sigHash, ocspCertData);
				}
			}

			return isValid;
        }

        /// <summary>
        /// Tries each CRL distribution point in order. It fetches the CRL, verifies it against the
        /// issuer at _validationTime, and stops at the first CRL that verifies. Fetch errors and
        /// blank URLs are recorded. A verification failure only logs and moves to the next URL. The
        /// verified CRL is embedded only when the certificate is not revoked.
        /// </summary>
        private bool AddVRIForCRL(X509Certificate standardCertificate, X509Certificate issuingCertificate, X509CertificateInfo x509Info, List<Exception> exceptions)
        {
			if (x509Info.CRLDistributionPointUrls == null || x509Info.CRLDistributionPointUrls.Count == 0)
			{
				exceptions.Add(new Exception("No CRL available."));
				return false;
			}

			bool isValid = false;
			byte[] cachedCrlData = null;
			// An empty string means not revoked; any non-blank text is treated as the revocation
			// reason.
			string revocationReason = String.Empty; // Having a value indicator the CRL was flagged as revoked.

			Log.AppendLine($"Checking {x509Info.CRLDistributionPointUrls.Count} CRL entries for certificate");
            string crlUrl;
			foreach (string url in x509Info.CRLDistributionPointUrls)
			{
				try
				{
					crlUrl = string.IsNullOrWhiteSpace(url) ? "Blank CRL URL" : url;
					Log.AppendLine($"CRL URL = {crlUrl}");
                    if (string.IsNullOrWhiteSpace(url))
					{
						exceptions.Add(new Exception("Invalid CRL URL"));
						continue;
					}

					// A null result counts as a failed download for this URL, not as an empty CRL.
					cachedCrlData = x509Info.GetOnlineCRLData(url);
					var crlDataLength = cachedCrlData != null ? cachedCrlData.Length : 0;
					Log.AppendLine($"CRL Retrieved {crlDataLength}");
                    if (cachedCrlData == null)
					{
						exceptions.Add(new Exception("Failed to retrieve CRL from URL '" + url + "'"));
						continue;
					}

					var verifier = new CRLVerifier(new List<X509Certificate>{issuingCertificate}, DateTime.Now);
					if (!verifier.Verify(standardCertificate, issuingCertificate, cachedCrlData, _validationTime, true))
					{
						Log.AppendLine("CRL Verification failed");
						continue;
					}

					Log.AppendLine("CRL Verified successfully");


					// Inform the caller of this revoked certificate, but don't exit the processing,
					// as we want to acquire all appropriate CRLs for the certificate chain.
					if (!String.IsNullOrWhiteSpace(verifier.RevocationReason))
					{
						revocationReason = verifier.RevocationReason;
						Log.AppendLine($"CRL Revoked: {revocationReason}");
                    }

					// The loop breaks right after this, so cachedCrlData still holds the CRL that
					// verified when it is embedded below.
					isValid = true;

					// Certificate validated using CRL, so move on to the next certificate.
					break;
				}
				catch (Exception ex)
				{
					exceptions.Add(new Exception("Failed to validate chain using CRL - see inner exception for details.", ex));
				}
			}

			// The revocation exception is raised here to ensure that all CRLs are processed first, as a CRL
			// may appear later in the list that is processed successfully.
			if (!String.IsNullOrWhiteSpace(revocationReason))
			{
				throw new Exception("Failed to validate chain using CRL due to a certificate in the chain revoked for reason \'" + revocationReason + "\'\r\nCheck log for more details.");
			}

			if (isValid)
			{
				DSS.AddCRL(_sigHash, cachedCrlData);
			}

			return isValid;
		}

		/// <summary>
		/// Needs the authority passed to ProcessCMS. It hashes the full CMS bytes with that
		/// authority's configured hash algorithm, asks it to timestamp the digest, and stores the
		/// token in the DSS under the signature key. Failures are rethrown with only the original
		/// message text.
		/// </summary>
		private void AddSignatureTimestamp(string sigHash, byte[] signatureValue)
		{
			if (_timeStampAuthority == null)
			{
				throw new Exception("Unable to valid signature timestamp is the TSA is NULL");
			}

			// hash the signature value
            System.Security.Cryptography.HashAlgorithm hasher = null;
            try
			{
				hasher = CryptographicMessageSigner.GetHashAlgorithm(_timeStampAuthority.HashAlgorithm);

				// hash the signature value
				byte[] sigHash2 = hasher.ComputeHash(signatureValue);

				// embed it as a time stamp
				DSS.AddTS(sigHash, _timeStampAuthority.TimeStampDigest(sigHash2));
			}
			catch (Exception ex)
			{
				throw new Exception("Error Add TSA hash to Document TimeStamp " + ex.Message);
			}
			finally
            {
                hasher?.Dispose();
            }
		}

		/// <summary>
		/// Checks existing LTV data rather than fetching new data. At least one OCSP or CRL must be
		/// present. Matching OCSP entries are removed from the caller's ocsps list as they are
		/// used, so that list changes. The rebuilt chain is exported into signatureProperties even
		/// when chain building fails.
		/// </summary>
		public bool ValidateLTV(DateTime? validationTime, byte[] sigCertificate, List<byte[]> certificates, List<byte[]> ocsps, List<byte[]> crls, SignatureProperties signatureProperties)
		{
			Log.AppendLine("Starting LTV validation");
			_signatureProperties = signatureProperties;

			if (ocsps.Count == 0 && crls.Count == 0)
			{
				Log.AppendLine("No OCSPs or CRLs found in LTV data");
				return false;
			}

			X509CertificateParser parser = new X509CertificateParser();
			_chainOfTrustCertificates = new List<X509Certificate>();

			_signingCertificate = parser.ReadCertificate(_signatureProperties.SigningCertificate.RawData);
			// Every supplied certificate except the signing certificate itself becomes a candidate
			// for the chain-of-trust pool.
			foreach (byte[] cert in certificates)
			{
				if (cert == null || !cert.SequenceEqual(_signingCertificate.GetEncoded()))
					_chainOfTrustCertificates.Add(parser.ReadCertificate(cert));
			}

			LTVChainBuilder builder = new LTVChainBuilder(_signingCertificate, _chainOfTrustCertificates,signatureProperties.SigningTime);
			bool isChainBuilt = builder.Build();
			_chain = builder.GetChain();
			_signatureProperties.LTVCertificatesChain = ExportChainTo509Certificates();

			if (!isChainBuilt)
			{
				Log.AppendLine("Failed to build certificate chain");
				return false;
			}

			Log.AppendLine($"Certificate chain valid with count field: {_chain.Count}");
			// Index i names the issuer and i-1 the certificate being checked, so the last
			// certificate, the root, is never checked itself. With three certificates, index 0 is
			// checked against issuer 1, then index 1 against issuer 2.
			for (int i = 1; i < _chain.Count; i++)
			{
				Log.AppendLine($"Checking validity at index {i}");
				bool certificateValidated = false;

				// check validity for OCSP
				if (!certificateValidated)
				{
					OCSPVerifier ocspVerifier = new OCSPVerifier(_chain, validationTime);
					ocspVerifier.Log = Log;
					Log.AppendLine($"Parsing {ocsps.Count} OCSPs");
					bool ocspFound = false;
					// Walking backwards keeps RemoveAt(j) from shifting entries that have not been
					// visited yet. LoadOcsp's result is compared with the subject's serial number
					// to pick responses for this certificate.
					for (int j = ocsps.Count - 1; j >= 0; j--)
					{
						if (ocspVerifier.LoadOcsp(ocsps[j]).Equals(_chain[i - 1].SerialNumber))
						{
							ocspFound = true;
							Log.AppendLine($"OCSP found at index: {j + 1}");


							// Verification first uses the signing time, then retries at the
							// current UTC time with the boolean flag cleared; a revocation returns
							// false at once whichever attempt produced it.
							certificateValidated = ocspVerifier.VerifyOcsp(_chain[i - 1], _signatureProperties.SigningTime, true);
							if (!certificateValidated)
							{
								Log.AppendLine($"OCSP verification with SigningTime failed - reattempt to validate with current time");
								certificateValidated = ocspVerifier.VerifyOcsp(_chain[i - 1], DateTime.UtcNow, false);
							}
							if (ocspVerifier.IsRevoked)
							{
								Log.AppendLine($"Revoked certificate, check failed for OCSP");
								return false;
							}
							// A matching response is removed whether or not it verified, so it is
							// never offered to a later certificate.
							ocsps.RemoveAt(j);
							if (certificateValidated)
							{
								Log.AppendLine($"Successfully verified OCSP at index {j + 1}");
								break;
							}
							Log.AppendLine($"Failed to verify certificate at index {j + 1}");
						}
					}
					if (!ocspFound)
					{
						Log.AppendLine("No OCSP in the Response corresponds to the certificate with SerialNumber.");
					}


				}

				// check validity for CRL
				if (!certificateValidated)
				{
					Log.AppendLine($"Parsing {crls.Count} CRLs");
					// CRLs are only read, never removed, so one CRL can vouch for several
					// certificates issued by the same CA.
					var verifier = new CRLVerifier(_chain, validationTime);
					verifier.Log = Log;
					for (int j = 0; j < crls.Count; j++)
					{
						Log.AppendLine($"Checking validity with CRL at index {j + 1}");
						certificateValidated = verifier.Verify(_chain[i - 1], _chain[i], crls[j], _signatureProperties.SigningTime, true);
						if (!certificateValidated)
						{
							Log.AppendLine($"CRL verification with SigningTime failed - reattempt to validate with current time");
							certificateValidated = verifier.Verify(_chain[i - 1], _chain[i], crls[j], DateTime.UtcNow, false);
						}
						if (verifier.IsRevoked)
						{
							Log.AppendLine($"Revoked certificate, check failed for CRL");
							return false;
						}
						if (certificateValidated)
						{
							Log.AppendLine($"Successfully verified CRL at index {j + 1}");
							break;
						}
						Log.AppendLine($"Failed to verify certificate at index {j + 1}");
					}

				}

				if (!certificateValidated)
				{
					Log.AppendLine("Failed to verify certificate at index {i-1}");
					return false;
				}
			}
			Log.AppendLine("Successfully validated chain of trust");
			return true;
		}

		/// <summary>
		/// Re-encodes each chain certificate into an X509Certificate2, keeping the chain order from
		/// the builder.
		/// </summary>
		private List<X509Certificate2> ExportChainTo509Certificates()
		{
			List<X509Certificate2> chain509 = new List<X509Certificate2>();
			foreach (X509Certificate cert in _chain)
			{
				chain509.Add(new System.Security.Cryptography.X509Certificates.X509Certificate2(cert.GetEncoded()));
			}
			return chain509;
		}


		private X509Certificate2 GetSigningCertificate(System.Security.Cryptography.Pkcs.SignedCms SignedCms)
		{
			// Only the first signer is used; a null CMS or one with no signers gives null.
			if (SignedCms != null && SignedCms.SignerInfos.Count > 0)
			{
				return SignedCms.SignerInfos[0].Certificate;
			}
			return null;
		}

		/// <summary>
		/// Retrieves the TimeStamp authority SignedCms object.
		/// </summary>
		/// <param name="siCms">The top-level SignedCms object containing the SignerInfo.</param>
		/// <returns>The TimeStamp authority SignedCms object, or null if not found.</returns>
        private static System.Security.Cryptography.Pkcs.SignedCms GetTimestampCms(System.Security.Cryptography.Pkcs.SignedCms siCms)
		{
			// Loop through each SignerInfo in siCms to identify the timestamp cms
			var signerInfoEnum = siCms.SignerInfos.GetEnumerator();
			while (signerInfoEnum.MoveNext())
			{
				var attributeInfo = signerInfoEnum.Current.UnsignedAttributes.GetEnumerator();
				while (attributeInfo.MoveNext())
				{
					var attrInfo = attributeInfo.Current;

					// If an object identifier of a certificate attribute equals the timestamp unsigned attribute, 
					// then create a new SignedCms object and decode the timestamp SignerInfo blob.
					if (attrInfo.Oid.Value == TimeStampCryptography.TIMESTAMP_UNSIGNED_ATTRIBUTE)
					{
						// Only the first value of the first matching attribute is decoded; other
						// signers and later values are ignored.
						var tsAttrInfo = attrInfo.Values[0];
						var timestampCms = new System.Security.Cryptography.Pkcs.SignedCms();
						timestampCms.Decode(tsAttrInfo.RawData);

						return timestampCms;
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Gives DateTime.MinValue when the CMS carries no timestamp token, otherwise the time
		/// obtained from TimeStampCryptography.ValidateTimestampData.
		/// </summary>
		private DateTime GetLatestSignatureTimestamp()
		{
            var timestampCms = GetTimestampCms(_signedCms);
            if (timestampCms == null)
            {
				return DateTime.MinValue;
			}

			return TimeStampCryptography.ValidateTimestampData(timestampCms);
		}
    }
}
