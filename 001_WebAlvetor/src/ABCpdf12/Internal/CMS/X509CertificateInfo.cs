/*
 * Wraps a Bouncy Castle certificate and pulls out the data needed for signing and revocation
 * checks: OCSP responder, CA issuer and CRL distribution point addresses, key usage bits, a
 * time-stamp server address and the subject's common name. The constructor parses the Authority
 * Information Access and CRL Distribution Points extensions once and stores the results in the
 * public lists, so they are ready as soon as the object exists. The issuer and self-signature
 * tests verify a certificate's signature with a candidate public key and treat a thrown exception
 * as a "no". Static helpers convert .NET certificates to the Bouncy Castle form and read values
 * straight from a certificate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.Org.BouncyCastle.Asn1;
using WebAlvetor.Org.BouncyCastle.Asn1.X509;
using WebAlvetor.Org.BouncyCastle.Security;
using WebAlvetor.Org.BouncyCastle.X509;

namespace WebAlvetor.ABCpdf12.Internal.CMS
{
    internal class X509CertificateInfo
    {
        /// <summary>
        /// OID of the certificate extension that GetTSAUri reads to find a time-stamp server
        /// address.
        /// </summary>
        public const string ADOBE_AATL_TSA = "1.2.840.113583.1.1.9.1";

        X509Certificate _bcCert;
        public List<string> OCSPUrls;
        public List<string> CAIsserCertUrls;
        /// <summary>
        /// Key usage bits as returned by GetKeyUsage, in X.509 bit order, where index 5 is
        /// keyCertSign.
        /// </summary>
        private bool[] KeyUsages;
        public List<string> CRLDistributionPointUrls;

        public X509Certificate Certificate
        {
            get { return _bcCert; }
        }

        public X509CertificateInfo(X509Certificate2 cert) : this (ConvertDotNetCertToBC(cert))
        {

        }

        /// <summary>
        /// The three lists are created before IterateAIAs and CountCRLDistributionPoints run,
        /// because both append to them. An exception thrown while parsing either extension leaves
        /// this constructor.
        /// </summary>
        public X509CertificateInfo(X509Certificate cert)
        {
            _bcCert = cert;
            KeyUsages = Certificate.GetKeyUsage(); // used to check cert usage
            OCSPUrls = new List<string>();
            CAIsserCertUrls = new List<string>();
            CRLDistributionPointUrls = new List<string>();

            IterateAIAs();
            CountCRLDistributionPoints();
        }

        /// <summary>
        /// Re-parses the certificate's DER bytes with Bouncy Castle. Any failure is rethrown as a
        /// plain Exception whose text carries the original message.
        /// </summary>
        public static X509Certificate ConvertDotNetCertToBC(X509Certificate2 dotnetCert)
        {
            try
            {
                return new X509CertificateParser().ReadCertificate(dotnetCert.GetRawCertData());
            }
            catch (Exception e)
            {
                throw new Exception("Could not parse .NET cert into Bouncy Castle Cert format : " + e.Message);
            }
        }

        /// <summary>
        /// Returns null when the extension is absent or its content does not parse. The extension
        /// value may be wrapped in one extra octet string, which is unwrapped first. The element at
        /// index 1 of the resulting sequence must be an implicitly tagged octet string, whose bytes
        /// are read as UTF-8 and turned into a Uri.
        /// </summary>
        public static Uri GetTSAUri(X509Certificate cert)
        {
            Asn1OctetString timeStampUriOctet = cert.GetExtensionValue(new DerObjectIdentifier(ADOBE_AATL_TSA));

            if (timeStampUriOctet == null)
            {
                return null;
            }
            try
            {
                Asn1Object asn1UriString = Asn1Object.FromByteArray(timeStampUriOctet.GetOctets());
                if (asn1UriString is DerOctetString)
                {
                    asn1UriString = Asn1Object.FromByteArray(((DerOctetString)asn1UriString).GetOctets());
                }
                return new Uri(GetStringFromGeneralName(Asn1Sequence.GetInstance(asn1UriString)[1].ToAsn1Object()));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Only checks that the certificate's signature verifies with its own public key. Unlike
        /// the static IsSelfSigned, it does not compare the subject and issuer names.
        /// </summary>
        public bool IsSelfSigned()
        {
            return IssuedBy(this.Certificate);
        }

        /// <summary>
        /// True when this certificate's signature verifies with the issuer's public key. Any
        /// exception from Verify, whatever its cause, yields false.
        /// </summary>
        public bool IssuedBy(X509Certificate issuer)
        {
            try
            {
                Certificate.Verify(issuer.GetPublicKey());
                return true;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Rebuilds the certificate from its raw DER bytes and hands it to the overload that takes
        /// an X509Certificate.
        /// </summary>
        public static bool IsSelfSigned(X509Certificate2 cert)
        {

            if (cert == null)
                throw new NullReferenceException("Cert is null - cannot check if self signed or not.");
            if (cert.RawData == null)
                throw new Exception("RawData is null - cannot check if self signed or not.");

            return IsSelfSigned(new X509Certificate(cert.RawData));
        }

        /// <summary>
        /// Requires both an equivalent subject and issuer name and a signature that verifies with
        /// the certificate's own key. Only SignatureException and InvalidKeyException become false;
        /// any other exception from Verify reaches the caller.
        /// </summary>
        public static bool IsSelfSigned(X509Certificate cert)
        {
            if (cert == null)
                throw new NullReferenceException("Cert is null - cannot check if self signed or not.");
            if (cert.SubjectDN == null)
                throw new Exception("Subject is null - cannot check if self signed or not.");

            // DN are different.
            if (!cert.SubjectDN.Equivalent(cert.IssuerDN))
                return false;

            try
            {
                cert.Verify(cert.GetPublicKey());
                return true;
            }
            catch (SignatureException)
            {
                return false;
            }
            catch (InvalidKeyException)
            {
                return false;
            }
        }

        /// <summary>
        /// Works for any pair of certificates: true when the subject's signature verifies with the
        /// issuer's public key, and false on any exception.
        /// </summary>
        public static bool IsIssuer(X509Certificate issuer, X509Certificate subject)
        {
            try
            {
                subject.Verify(issuer.GetPublicKey());
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Authority Information Access provides the method and urls of the Certificate Authority (for revocation, etc)
        /// </summary>
        private void IterateAIAs()
        {
            // The extension value is DER inside an octet string, so its contents are decoded again
            // before being read as Authority Information Access. A certificate without the
            // extension leaves both lists empty.
            Asn1OctetString asn1Octets = Certificate.GetExtensionValue(X509Extensions.AuthorityInfoAccess);

            if (asn1Octets == null)
                return;

            Asn1InputStream asn1Stream = new Asn1InputStream(asn1Octets.GetOctetStream());
            AuthorityInformationAccess authInfoAccess = AuthorityInformationAccess.GetInstance(asn1Stream.ReadObject());

            foreach (AccessDescription accessDescription in authInfoAccess.GetAccessDescriptions())
            {
                // Entries with any other access method are skipped. Each location is stored as the
                // ToString of its GeneralName value.
                if (accessDescription.AccessMethod.Id == AccessDescription.IdADCAIssuers.Id)
                {
                    CAIsserCertUrls.Add(accessDescription.AccessLocation.Name.ToString());
                }
                else if (accessDescription.AccessMethod.Id == AccessDescription.IdADOcsp.Id)
                {
                    OCSPUrls.Add(accessDescription.AccessLocation.Name.ToString());
                }
            }
        }

        /// <summary>
        /// Appends every name of every distribution point to CRLDistributionPointUrls. It expects
        /// each point to carry its name as a full GeneralNames list, and returns early, adding
        /// nothing, when the extension is absent.
        /// </summary>
        private void CountCRLDistributionPoints()
        {
            Asn1OctetString asn1Octets = Certificate.GetExtensionValue(X509Extensions.CrlDistributionPoints);
            if (asn1Octets == null)
                return;

            Asn1InputStream asn1Stream = new Asn1InputStream(asn1Octets.GetOctetStream());
            CrlDistPoint crlDistPoint = CrlDistPoint.GetInstance(asn1Stream.ReadObject());
            foreach (DistributionPoint distPoint in crlDistPoint.GetDistributionPoints())
            {
                DistributionPointName dpn = distPoint.DistributionPointName;
                GeneralNames names = (GeneralNames)dpn.Name;
                foreach (GeneralName generalName in names.GetNames())
                {
                    CRLDistributionPointUrls.Add(generalName.Name.ToString());
                }
            }
        }

        /// <summary>
        /// A root CA here is a certificate whose signature verifies with its own key and whose key
        /// usage allows certificate signing.
        /// </summary>
        public bool IsRootCA()
        {
            return this.IsSelfSigned() && this.IsCA();
        }

        public bool IsCA()
        {
            // When the certificate has no key usage extension the array is null, and the
            // certificate is never treated as a CA.
            return this.KeyUsages != null && this.KeyUsages.Length >= 6 && this.KeyUsages[5] == true;
        }

        /// <summary>
        /// Downloads the CRL from crlUrl. Any error while downloading is swallowed, and both an
        /// error and an empty response give null.
        /// </summary>
        public byte[] GetOnlineCRLData(string crlUrl)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    byte[] crlBytes = client.DownloadData(crlUrl);
                    if (crlBytes != null && crlBytes.Length > 0)
                    {
                        return crlBytes;
                    }
                }
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// Expects an implicitly tagged octet string and reads its bytes as UTF-8.
        /// </summary>
        static string GetStringFromGeneralName(Asn1Object asn1Object)
        {
            Asn1TaggedObject taggedObject = (Asn1TaggedObject)asn1Object;

            return System.Text.Encoding.UTF8.GetString(Asn1OctetString.GetInstance(taggedObject, false).GetOctets());
        }

        /// <summary>
        /// Parses the subject name's DER bytes and returns the value of the first CN attribute. It
        /// returns an empty string when there is no CN or its value is not a string.
        /// </summary>
        public static string GetSignerName(X509Certificate2 x509)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(x509.SubjectName.RawData))
            {
                Asn1InputStream asn1 = new Asn1InputStream(ms);
                X509Name name = new X509Name((Asn1Sequence)asn1.ReadObject());

                int index = name.GetOids().IndexOf(X509Name.CN);

                if (index >= 0)
                {
                    string signer = name.GetValues()[index] as string;

                    return signer != null ? signer : string.Empty;
                }

                return string.Empty;
            }

        }
    }
}
