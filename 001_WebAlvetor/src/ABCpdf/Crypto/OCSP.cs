using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.X509;
using System.Net;
using System.Text;
using System.Security;

namespace WebAlvetor.ABCpdf.Crypto
{
    // Our OCSPVerifier expands on the standard BouncyCastle version by taking a list of reference
    // certificates. If the OCSP response is not signed by the expected certificate, we try acquiring
    // the signing certificate from the reference list.
    // In addition, we don't presume anything if the OCSP response doesn't indicate revocation.
    internal class OCSPVerifier : RevocationChecker
    {
        /// <summary>	
        /// The OCSP response. You'll probably never need this, but it was 	
        /// made public just in case.	
        /// </summary>	
        public BasicOcspResp OcspResponse { get; private set; }

        /// <summary>	
        /// The raw OCSP response also may be used to save the OCSP response 		
        /// to a file.	
        /// </summary>	
        public byte[] OcspResponseBytes { get; private set; }

        /// <summary>	
	    /// The certificate that signed the OCSP response 	
	    /// </summary>	
        public X509Certificate OcspCertificate { get; private set; }

        /// <summary>	
        /// clear out response values	
        /// </summary>	
        private void _cleanLastResponse()
        {
            _reset();
            OcspResponse = null;
            OcspResponseBytes = null;
            OcspCertificate = null;
        }


        public OCSPVerifier(List<X509Certificate> refCerts, DateTime? captureTime) : base(refCerts, captureTime) { }

        /// <summary>	
        /// Call this method with the byte[] value of the OCSP Response 	
        /// returned by the OCSP query.	
        /// </summary>	
        /// <param name="data">The raw OCSP data</param>	
        /// <returns>The certificate serial number that the OCSP response covers</returns>	
        public BigInteger LoadOcsp(byte[] data)
        {
            // Earlier results are cleared first, so a failed load leaves no stale response,
            // signer, IsRevoked or RevocationReason behind.
            _cleanLastResponse();
            if (data == null)
            {
                throw new NullReferenceException("No OCSP data to load");
            }

            OcspResponseBytes = data;
            // Data under 32 bytes is rejected before parsing. The raw bytes stay in
            // OcspResponseBytes and also travel in the exception's Data.
            if (data.Length < 32)
            {
                Exception e = new Exception("Not enough data for OCSP response");
                e.Data["OcspResponse"] = data;
                throw e;
            }

            OcspResp ocspResponse = new OcspResp(data);
            OcspResponse = ocspResponse.GetResponseObject() as BasicOcspResp;
            if (OcspResponse == null)
            {
                throw new Exception("Could not extract BasicOcspResponse from OCSP Response data");
            }
            if (OcspResponse.Responses.Length == 0)
            {
                throw new Exception("No responses in OCSP response data");
            }
            // Every single response must name the same serial. Because an empty set was rejected
            // above, the returned value is never null.
            BigInteger certSerial = null;
            foreach (SingleResp response in OcspResponse.Responses)
            {
                if (certSerial == null)
                {
                    certSerial = response.GetCertID().SerialNumber;
                }
                else if (!certSerial.Equals(response.GetCertID().SerialNumber))
                {
                    throw new Exception("Multiple certificates in OCSP response data");
                }
            }
            return certSerial;
        }

        // this is modeled after BouncyCastleCertificateValidator.Validate
        public bool VerifyOcsp(X509Certificate cert, DateTime referenceTime, bool inPast)
        {
            var referenceTimeUTC = referenceTime.ToUniversalTime();
            var thisUpdate = OcspResponse.ProducedAt.ToUniversalTime();
            var notAfter = cert.NotAfter.ToUniversalTime();
            var notBefore = cert.NotBefore.ToUniversalTime();
            Log.AppendLine($"{(inPast ? "KPV2" : "Original")} Reference Time: {referenceTimeUTC}");
            Log.AppendLine($"OCSP ProducedAt Time: {thisUpdate}");
            Log.AppendLine($"Certificate Validity: {notBefore} - {notAfter}");
            Log.AppendLine($"Explicit Capture Time: {_captureTime?.ToString() ?? "NONE"}");
            // Without an explicit capture time, ProducedAt stands in for it, so the capture-time
            // checks below then compare ProducedAt with the certificate's expiry.
            var captureTime = _captureTime != null ? _captureTime.Value.ToUniversalTime() : thisUpdate;
            Log.AppendLine($"Operative Reference Time: {captureTime}");
            var allOK = true;
            // These window checks only clear allOK and never throw. A REVOKED or UNKNOWN status
            // returned from the loop overrides them. NotBefore is only logged.
            if (inPast)
            {
                // follow validation algorithm from per-890-1-Draft-To-Awg-Dec Draft 2023 07 05 Version 0.1.5.
                if (captureTime > notAfter)
                {
                    Log.AppendLine("Capture Time after Certificate NotAfter");
                    allOK = false;
                }
                if (thisUpdate < referenceTimeUTC)
                {
                    Log.AppendLine("ProducedAt before Reference Time");
                    allOK = false;
                }
            }
            else
            {
                if (referenceTimeUTC > notAfter)
                {
                    Log.AppendLine("Reference Time after Certificate NotAfter");
                    allOK = false;
                }
                if (captureTime > notAfter)
                {
                    Log.AppendLine("Reference Time after Certificate NotAfter");
                    allOK = false;
                }
            }
            Log.AppendLine($"Validating {OcspResponse.Responses.Length + 1} certificates in OCSP chain.");
            for (int i = 0; i < OcspResponse.Responses.Length; i++)
            {
                Log.AppendLine($"--------------- Cert # {i + 1}");
                // For certificates created for testing the PKI for the EIDAS guard, we want to make sure
                // that we have SerialNumber matching between the original and the new certificates.
                SingleResp singleResp = OcspResponse.Responses[i];

                // LoadOcsp already requires every single response to share one serial, so this
                // check compares that serial with the certificate being validated.
                if (!cert.SerialNumber.Equals(singleResp.GetCertID().SerialNumber))
                {
                    throw new Exception("X509Certificate does not match SerialNumber of the SingleResponse.");
                }

                // The signer depends only on the response, so every pass finds the same
                // certificate. After the loop, OcspCertificate holds the signer.
                OcspCertificate = GetOcspSigningCertificate(OcspResponse);

                if (OcspCertificate == null)
                {
                    throw new Exception($"The OCSP has not been signed by the certificate {cert.SerialNumber} and signature cannot be verified.");
                }

                try
                {
                    // The responder certificate is checked at the reference time, not at
                    // ProducedAt or the capture time.
                    OcspCertificate.CheckValidity(referenceTimeUTC);
                }
                catch (Exception e)
                {
                    throw new Exception("Responder certificate invalid", e);
                }

                // ABCpdf adds checks for ThisUpdate and NextUpdate datetimes relative to the reference time,
                // to catch errant OCSP server responses.

                var thisUpdateDebug = false;
                // ThisUpdate and NextUpdate mismatches are only logged and do not change the
                // return value.
                var thisUpdate2 = singleResp.ThisUpdate.ToUniversalTime();
                if (referenceTimeUTC.AddMinutes(0) < thisUpdate2)
                {
                    Log.AppendLine($"ERROR: OCSP ThisUpdate in the future. Report Time: {referenceTimeUTC}, This Update Time: {thisUpdate2}");
                    thisUpdateDebug = true;
                }
                var nextUpdate = singleResp.NextUpdate != null ? singleResp.NextUpdate.Value.ToUniversalTime() : (DateTime?)null;
                if (nextUpdate != null && referenceTimeUTC.AddMinutes(0) > nextUpdate)
                {
                    Log.AppendLine($"ERROR: OCSP NextUpdate in the past. Report Time: {referenceTimeUTC}, Next Update Time: {nextUpdate}");
                    thisUpdateDebug = true;
                }
                if (thisUpdateDebug)
                {
                    Log.AppendLine($"ERROR: Index {i}");
                }

                // Now check for revocation
                RevokedStatus revokedStatus = singleResp.GetCertStatus() as RevokedStatus;
                // The first REVOKED or UNKNOWN response ends the loop without looking at allOK.
                // REVOKED returns true, as a passing GOOD result does, so callers must read
                // IsRevoked to tell the two apart.
                if (revokedStatus != null)
                {
                    Log.AppendLine($"Status was REVOKED");
                    RevocationDate = revokedStatus.RevocationTime;
                    // Reason codes outside the table map to "unknown". A response with no reason
                    // gets the fixed text instead.
                    RevocationReason = revokedStatus.HasRevocationReason ? getRevocationReason(revokedStatus.RevocationReason) : "Error retrieving reason";
                    IsRevoked = true;
                    return true;
                }
                if (singleResp.GetCertStatus() is UnknownStatus)
                {
                    Log.AppendLine($"Status was UNKNOWN");
                    return false;
                }
            }
            Log.AppendLine($"Status was GOOD");
            return allOK;
        }

        /// <summary>		
        /// Checks the revocation status of an X509Certificate via OCSP		
        /// </summary>		
        /// <param name="signingCert">The X509Certificate issued by the issuingCert  that you wish to check</param>		
        /// <param name="issuingCert">The CA certificate that issued the signingCert</param>		
        /// <param name="ocspUrl">The url of the OCSP responder</param>      		
        public void Verify(X509Certificate signingCert, X509Certificate issuingCert, string ocspUrl)
        {
            _cleanLastResponse();
            if (signingCert == null)
            {
                throw new NullReferenceException("No signing certificate for OCSP");
            }
            if (ocspUrl == null)
            {
                throw new NullReferenceException("No url for OCSP");
            }
            HttpWebResponse webResponse = null;
            byte[] ocspData = null;
            try
            {
                // Create OCSP Request
                byte[] ocspRequestData = CreateOCSPRequestData(signingCert, issuingCert);

                ocspData = null;
                // GET is tried first. Any failure, including the length limit in DoRequest, falls
                // back to POST with the same request bytes, so both attempts carry the same nonce.
                try
                {
                    // Use the http client
                    webResponse = DoRequest(ocspUrl, ocspRequestData, "GET");
                }
                catch
                {
                    webResponse = DoRequest(ocspUrl, ocspRequestData, "POST");
                }
                // Get Response Stream
                using (Stream responseStream = webResponse.GetResponseStream())
                {
                    // Parse Response stream
                    ocspData = ParseResponseStream(responseStream);
                }

                if (ocspData == null)
                {
                    throw new ArgumentNullException("OCSPClientBouncyCastle//Verify: No Responses received");
                }
                if (ocspData.Length == 0)
                {
                    throw new Exception("No OCSP Response Data");
                }

                // Add the issuing certificate to our list of reference certificates, given that we have already validated that
                // is the parent of our signing certificate
                if (_referenceCertificates == null)
                {
                    _referenceCertificates = new List<X509Certificate>();
                }
                // Added after the request is built but before the response is loaded, so
                // GetOcspSigningCertificate can accept a response signed directly by the issuing
                // CA. This is the same list object passed to the constructor, so each call adds
                // one entry to the caller's list.
                _referenceCertificates.Add(issuingCert);


                // Load the Response. The Serial number of the certificate identified in the response
                // should match the signing cert, otherwise something bad might have happened. 
                BigInteger certSerial = LoadOcsp(ocspData);
                if (!signingCert.SerialNumber.Equals(certSerial))
                {
                    throw new Exception("OCSPClientBouncyCastle//Verify: the certificate serial number in the OCSP response does not match the certificate serial number.");
                }

                // Verify Response and determine if its revoked or not
                VerifyOcsp(signingCert, DateTime.UtcNow, false);
            }
            catch (Exception ex)
            {

                // No web response means the request itself failed. Otherwise the status is
                // reported if it is not OK, and in the remaining case parsing or validation
                // failed, so the raw bytes (null if none were read) are attached.
                if (webResponse == null)
                {
                    throw new Exception("Unable to validate OCSP Response at " + ocspUrl, ex);
                }
                if (webResponse.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception($"Unable to validate {ocspUrl} for {signingCert.SerialNumber}: Webrequest Status: {webResponse.StatusCode}", ex);
                }
                throw new Exception($"Unable to validate {ocspUrl} for {signingCert.SerialNumber}", ex)
                {
                    Data = { ["OcspResponse"] = ocspData }
                };
            }
            finally
            {
                // The response is closed on every path, including after its stream has already
                // been disposed.
                if (webResponse != null)
                {
                    webResponse.Close();
                }
            }
        }

        /// <summary>		
        /// Original source from BouncyCastle with a few modifications.	
        /// Creates an OCSPRequest		
        /// </summary>		
        /// <param name="cert">The X509Certificate issued by the issuingCert that you wish to check</param>		
        /// <param name="issuingCert">The CA certificate that issued the signingCert</param>		
        /// <returns>A byte[] with OCSPRequestData</returns>		
        protected byte[] CreateOCSPRequestData(X509Certificate cert, X509Certificate issuingCert)
        {
            OcspReqGenerator ocspRequestGenerator = new OcspReqGenerator();
            ocspRequestGenerator.AddRequest(new CertificateID("1.3.14.3.2.26", issuingCert, cert.SerialNumber));

            // The GUID's 16 bytes are wrapped in an octet string, and that encoding is wrapped
            // again as the extension value. The extension is marked non-critical, and each call
            // produces a new nonce.
            var extensions = new Dictionary<DerObjectIdentifier, X509Extension>
            {
                [OcspObjectIdentifiers.PkixOcspNonce] = new X509Extension(false,
                 new DerOctetString(new DerOctetString(Guid.NewGuid().ToByteArray()).GetEncoded()))
            };
            X509Extensions xtensions = new X509Extensions(extensions);
            ocspRequestGenerator.SetRequestExtensions(xtensions); return ocspRequestGenerator.Generate().GetEncoded();
        }

        HttpWebResponse DoRequest(string baseUrl, byte[] ocspRequestData, string method)
        {
            HttpWebResponse webResponse = null;
            var url = baseUrl;
            if (method == "GET")
            {
                // GET puts the base64 of the DER request into the path, and a base64 length of 255
                // or more is refused so the caller falls back to POST. For example, 189 request
                // bytes encode to 252 characters and pass, while 190 bytes encode to 256 and are
                // refused.
                if (Convert.ToBase64String(ocspRequestData).Length >= 255)
                {
                    throw new Exception("URI Too Long for GET");
                }
                url = url + "/" + Convert.ToBase64String(ocspRequestData);
            }

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
#pragma warning disable SYSLIB0014 // Type or member is obsolete
            webRequest.Method = method;
#pragma warning restore SYSLIB0014 // Type or member is obsolete
            if (method == "POST")
            {
                // Build the Http web request
                webRequest.ContentType = "application/ocsp-request";
                webRequest.ContentLength = ocspRequestData.Length;
                // Add OCSPRequest data to the requst stream
                Stream requestStream = webRequest.GetRequestStream();
                requestStream.Write(ocspRequestData, 0, ocspRequestData.Length);
                requestStream.Close();
            }

            // Get the response
            webResponse = (HttpWebResponse)webRequest.GetResponse();
            if (webResponse == null)
            {
                throw new Exception("No response");
            }
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception($"Status: {webResponse.StatusCode}");
            }

            return webResponse;
        }


        byte[] ParseResponseStream(Stream stream)
        {
            byte[] ocspData = null;
            using (MemoryStream ms = new MemoryStream())
            {
                // Get the responsestream as bytes
                int b = 0;
                do
                {
                    byte[] buffer = new byte[1024];
                    b = stream.Read(buffer, 0, 1024);
                    ms.Write(buffer, 0, b);
                }
                while (stream.CanRead && b > 0);
                ocspData = ms.ToArray();
            }
            return ocspData;
        }

        // Copied from BC, modified to allow use of reference certificates.
        private X509Certificate GetOcspSigningCertificate(BasicOcspResp ocspResp)
        {
            var referenceCerts = _referenceCertificates?.ToArray();

            // Certificates embedded in the response are tried before the reference list, so an
            // embedded signer wins even when a reference certificate would also verify. A null
            // group is skipped. Returns null when no candidate verifies the signature.
            foreach (var certGroup in new X509Certificate[][] { ocspResp.GetCerts(), referenceCerts })
            {

                if (certGroup != null)
                {
                    foreach (var cert in certGroup)
                    {
                        try
                        {
                            // Verify can throw for a key or signature it cannot handle; the catch
                            // treats that as a non-match, so the search moves on to the next
                            // candidate.
                            if (ocspResp.Verify(cert.GetPublicKey()))
                            {
                                return cert;
                            }
                        }
                        catch
                        {
                            // keep looking.
                        }
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Holds state shared by revocation checkers: the reference certificates, an optional capture
    /// time in UTC, and the outcome of the last check. Outcomes persist until _reset runs.
    /// </summary>
    internal class RevocationChecker
    {
        protected List<X509Certificate> _referenceCertificates;
        protected DateTime? _captureTime;
        public bool IsRevoked { get; protected set; } = false;
        public DateTime RevocationDate { get; protected set; }
        public string RevocationReason { get; protected set; }

        private StringBuilder _log = new StringBuilder();
        // Diagnostics
        public StringBuilder Log { get { return _log; } set { _log = value; } }

        protected RevocationChecker(List<X509Certificate> refCerts, DateTime? captureTime)
        {
            _referenceCertificates = refCerts;
            // The capture time is normalised to UTC once here, so later comparisons with UTC
            // values line up.
            _captureTime = captureTime?.ToUniversalTime();
        }
        protected void _reset()
        {
            IsRevoked = false;
            RevocationReason = String.Empty;
        }
        private static readonly string[] _reasonStrings = {
      "Unspecified",
      "KeyCompromise",
      "CACompromise",
      "AffiliationChanged",
      "Superseded",
      "CessationOfOperation",
      "CertificateHold",
      "unknown",
      "RemoveFromCRL",
      "PrivilegeWithdrawn",
      "AACompromise",
   };
        protected string getRevocationReason(int r)
        {
            // r is the numeric revocation reason code. The table covers codes 0 to 10, and
            // anything else returns "unknown".
            if (r < 0 || r >= _reasonStrings.Length)
            {
                return "unknown";
            }
            return _reasonStrings[r];
        }
    }
}
