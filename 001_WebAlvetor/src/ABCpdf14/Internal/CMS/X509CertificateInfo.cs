/*
 * Wraps a Bouncy Castle certificate, converted from a .NET X509Certificate2 when needed, and on
 * construction reads its key usage bits, Authority Information Access URLs and CRL distribution
 * point URLs into fields. Signature checks verify the certificate against a candidate issuer's
 * public key and turn the thrown exception into false. Static helpers work on certificates
 * directly: reading a URI from the ADOBE_AATL_TSA extension, self-signed and issuer tests, and
 * reading the common name from a .NET subject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Security;
using System.Security.Cryptography.X509Certificates;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace WebAlvetor.ABCpdf14.Internal.CMS {
	internal class X509CertificateInfo {
		public const string ADOBE_AATL_TSA = "1.2.840.113583.1.1.9.1";

		private X509Certificate mCurrentCert;

		public X509CertificateInfo(X509Certificate2 dotNetCert) 
			: this(ConvertDotNetCertToBC(dotNetCert)) { }
		/// <summary>
		/// The three URL lists must exist before LoadLocInfo and LoadCrlDistPointInfo run, because
		/// both only append to them. A certificate lacking either extension leaves the matching
		/// lists empty.
		/// </summary>
		public X509CertificateInfo(X509Certificate cert) {
			Certificate = cert;

			// GetKeyUsage returns null when the certificate has no key usage extension.
			KeyUsages = Certificate.GetKeyUsage();

			OCSPUrls = new List<string>();
			CAIsserCertUrls = new List<string>();
			CRLDistributionPointUrls = new List<string>();
			this.LoadLocInfo();
			LoadCrlDistPointInfo();
		}

		public X509Certificate Certificate { get { return mCurrentCert; } private set { mCurrentCert = value; } }

		public static X509Certificate ConvertDotNetCertToBC(X509Certificate2 dotNetCert) {

			try {
				var parser = new X509CertificateParser();

				return parser.ReadCertificate(dotNetCert.GetRawCertData());
			}
			catch (Exception e) {
				throw new Exception("Error converting .NET certificate into Bouncy Castle format: " + e.Message + ".");
			}
		}
		/// <summary>
		/// Returns null when the extension is absent or any decode step throws. The extension
		/// octets may wrap a second octet string, which is unwrapped. Element 1 of the resulting
		/// sequence must be a tagged object. Its implicit octet content is read as UTF-8 and parsed
		/// as a Uri.
		/// </summary>
		public static Uri GetTSAUri(X509Certificate cert) {
			var value = cert.GetExtensionValue(new DerObjectIdentifier("1.2.840.113583.1.1.9.1"));
			if (value == null)
				return null;

			try {
				var obj = Asn1Object.FromByteArray(value.GetOctets());
				if (obj is DerOctetString derOctet)
					obj = Asn1Object.FromByteArray(derOctet.GetOctets());

				var asnObj = Asn1Sequence.GetInstance(obj)[1].ToAsn1Object();
				var urlStr = GetStringFromASN1Object(asnObj);
				return new Uri(urlStr);
			}
			catch {
				return null;
			}
		}

		/// <summary>
		/// Unlike the static overloads, this only checks that the signature verifies with the
		/// certificate's own key. It does not compare subject and issuer names.
		/// </summary>
		public bool IsSelfSigned() {
			return IssuedBy(Certificate);
		}
		public bool IssuedBy(X509Certificate issuer) {
			try {
				Certificate.Verify(issuer.GetPublicKey());
				return true;
			}
			catch {
			}
			return false;
		}

		public static bool IsSelfSigned(X509Certificate2 certificate) {
			if (certificate == null)
				throw new NullReferenceException("Certificate provided is null");

			if (certificate.RawData == null)
				throw new Exception("Can't access certificate raw data");

			var bcCert = new X509Certificate(certificate.RawData);
			return IsSelfSigned(bcCert);
		}
		/// <summary>
		/// Names are compared first, so a certificate whose issuer differs from its subject fails
		/// without a signature check. Only signature and key exceptions map to false; any other
		/// exception from Verify reaches the caller.
		/// </summary>
		public static bool IsSelfSigned(X509Certificate certificate) {
			if (certificate == null)
				throw new NullReferenceException("Certificate provided is null");

			if (certificate.SubjectDN == null)
				throw new Exception("Subject value of certificate missing");

			if (!certificate.SubjectDN.Equivalent(certificate.IssuerDN))
				return false;

			try {
				certificate.Verify(certificate.GetPublicKey());
				return true;
			}
			catch (SignatureException) {
				return false;
			}
			catch (InvalidKeyException) {
				return false;
			}
		}
		public static bool IsIssuer(X509Certificate cert, X509Certificate issuer) {
			try {
				cert.Verify(issuer.GetPublicKey());
				return true;
			}
			catch {
			}
			return false;
		}

		public List<string> OCSPUrls;
		public List<string> CAIsserCertUrls;
		public List<string> CRLDistributionPointUrls;

		/// <summary>
		/// Sorts Authority Information Access entries by access method. CA issuer locations go to
		/// CAIsserCertUrls and OCSP locations go to OCSPUrls; entries with any other method are
		/// skipped.
		/// </summary>
		private void LoadLocInfo() {
			var value = Certificate.GetExtensionValue(X509Extensions.AuthorityInfoAccess);
			if (value == null)
				return;

			var oct = new Asn1InputStream(value.GetOctetStream());
			var asn = AuthorityInformationAccess.GetInstance(oct.ReadObject());
			var accessDescription = asn.GetAccessDescriptions();

			foreach (var access in accessDescription) {
				if (access.AccessMethod.Id == AccessDescription.IdADCAIssuers.Id)
					CAIsserCertUrls.Add(access.AccessLocation.Name.ToString());
				else if (access.AccessMethod.Id == AccessDescription.IdADOcsp.Id)
					OCSPUrls.Add(access.AccessLocation.Name.ToString());
			}
		}
		/// <summary>
		/// Every general name of every distribution point is appended in order, so a point listing
		/// two URIs adds two entries.
		/// </summary>
		private void LoadCrlDistPointInfo() {
			var extVal = Certificate.GetExtensionValue(X509Extensions.CrlDistributionPoints);
			if (extVal == null)
				return;

			var oct = new Asn1InputStream(extVal.GetOctetStream());
			var asn = CrlDistPoint.GetInstance(oct.ReadObject());
			var distPoints = asn.GetDistributionPoints();

			foreach (var distPoint in distPoints) {
				foreach (var generalName in ((GeneralNames)(distPoint.DistributionPointName.Name)).GetNames())
					CRLDistributionPointUrls.Add(generalName.Name.ToString());
			}
		}

		bool[] KeyUsages;
		public bool IsRootCA() {
			return IsSelfSigned() && IsCA();
		}
		public bool IsCA() {
			// Index 5 of the key usage bits is keyCertSign. A null or shorter array means the bit
			// is not set.
			return KeyUsages != null && KeyUsages.Length >= 6 && KeyUsages[5] == true;
		}
		/// <summary>
		/// Returns null when the download throws or yields no bytes.
		/// </summary>
		public byte[] GetOnlineCRLData(string url) {
			try {
				using (var wc = new WebClient()) {
					byte[] crlResult = wc.DownloadData(url);
					if (crlResult != null && crlResult.Length > 0)
						return crlResult;
				}
			}
			catch {
				// ignore
			}
			return null;
		}

		private static string GetStringFromASN1Object(Asn1Object asn1object) {
			var dobj = (Asn1TaggedObject)asn1object;
			return Encoding.UTF8.GetString(Asn1OctetString.GetInstance(dobj, false).GetOctets());
		}

		/// <summary>
		/// Parses the raw DER subject and returns the first CN value. It returns an empty string
		/// when there is no CN or its value is not a string.
		/// </summary>
		public static string GetSignerName(X509Certificate2 dotNetCert) {
			using (var m = new MemoryStream(dotNetCert.SubjectName.RawData)) {
				var asnInputStream = new Asn1InputStream(m);
				var x509Name = X509Name.GetInstance(asnInputStream.ReadObject());
				var cnIndex = x509Name.GetOidList().IndexOf(X509Name.CN);
				return cnIndex < 0 ? string.Empty : x509Name.GetValueList()[cnIndex] as string ?? string.Empty;
			}
		}
	}
}
