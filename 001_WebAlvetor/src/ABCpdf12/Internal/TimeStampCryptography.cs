using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using WebAlvetor.Org.BouncyCastle.Asn1;
using WebAlvetor.Org.BouncyCastle.Asn1.Cms;
using WebAlvetor.Org.BouncyCastle.Asn1.Pkcs;
using WebAlvetor.Org.BouncyCastle.Cms;
using WebAlvetor.Org.BouncyCastle.Math;
using WebAlvetor.Org.BouncyCastle.Tsp;
using WebAlvetor.Org.BouncyCastle.X509;
using WebAlvetor.Org.BouncyCastle.X509.Store;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using Attribute = WebAlvetor.Org.BouncyCastle.Asn1.Cms.Attribute;

namespace WebAlvetor.ABCpdf12.Internal {
	// Class that supports retrieving a time stamp from a TSA server and then store it somewhere (for example in a cms signature)
	internal sealed partial class TimeStampCryptography {
		private Uri m_url; //URL for the Time stamp server
		private Func<byte[], int, byte[]> m_delegate; //Function callback if user provides their own timestamp retrieval method
		/// <summary>
		/// Flags tested bitwise in GetTimeStampToken; with the URL constructor it stays at its
		/// default value.
		/// </summary>
		private SigningDelegateArgumentType m_type; //Will the callback get a digest or a timestamp digest?

		public Oid HashAlgorithm;
		private TimeStampCryptography() { }

		public TimeStampCryptography(Uri url, Oid algo) {
			m_url = url;
			HashAlgorithm = algo;
		}

		public TimeStampCryptography(Func<byte[], int, byte[]> callback,
			SigningDelegateArgumentType delType,
			Oid algo) {
			m_delegate = callback;
			m_type = delType;
			HashAlgorithm = algo;
		}

		/// <summary>
		/// One token is fetched for the first signer's signature and the same token is attached to
		/// every signer; each signer's existing unsigned attributes are replaced, not added to.
		/// </summary>
		public byte[] TimeStampCmsSignature(byte[] cms) {
			//Retrieve the signature from the embedded cms object and retrieve a time stamp for it.
			//This time stamp is then embedded into the CMS object as an unsigned attribute
			//Need to manually iterate through each signee to set its unsigned attribute for the expanded cms to be valid for longterm validation

			string hashAlgoOid = HashAlgorithm.Value;
			CmsSignedData signedData = new CmsSignedData(cms);
			SignerInformationStore signerStore = signedData.GetSignerInfos();
			SignerInformation[] updated = new SignerInformation[signerStore.Count];
			System.Security.Cryptography.HashAlgorithm hIged = null;
			byte[] tsSigData = null;
			try {
				int ix = 0;
				foreach (SignerInformation oSigner in signerStore.GetSigners()) {
					// Only the first signer's signature is hashed; later signers reuse tsSigData.
					if (tsSigData == null) {
						//All signatures will have the same timestamp
						//Retrieve the cms signature containing just the encoded data
						byte[] signature = oSigner.GetSignature();

						//Retrieve the new timestamp digest and timestamp
						if (hIged == null)
							hIged = CryptographicMessageSigner.GetHashAlgorithm(new Oid(hashAlgoOid));
						byte[] digest = hIged.ComputeHash(signature);
						TimeStampToken t = GetTimeStampToken(digest, hashAlgoOid);

						//retrieve the encoded timestamp that will be placed inside the unsigned attribute
						tsSigData = t.GetEncoded();
					}

					Asn1InputStream tstInput = new Asn1InputStream(tsSigData);
					// The token is wrapped as the single value of the attribute's set.
					DerSet tstASN1 = new DerSet(tstInput.ReadObject()); //this is the format expected by BC for the unsigned timestamp attribute
					Attribute attr = new Attribute(PkcsObjectIdentifiers.IdAASignatureTimeStampToken, //SigObjectIds.id_smime_aa_timeStampToken
						tstASN1);

					//Set the Attribute attribute/property of the signee
					Asn1EncodableVector attrVector = new Asn1EncodableVector();
					attrVector.Add(attr);
					SignerInformation tsp = SignerInformation.ReplaceUnsignedAttributes(oSigner, new AttributeTable(attrVector));
					updated[ix] = tsp;
					ix++;
				}
			} finally {
				if (hIged != null)
					hIged.Dispose();
			}
			SignerInformationStore updSignerStore = new SignerInformationStore(updated);
			CmsSignedData cms2 = CmsSignedData.ReplaceSigners(signedData, updSignerStore);
			return cms2.GetEncoded();
		}

		public byte[] TimeStampDigest(byte[] digest) {
			var token = GetTimeStampToken(digest, HashAlgorithm.Value);
			return token.GetEncoded();
		}

		public List<X509Certificate> GetTSACertificates() {
			//	gets certificates and such - may be helpful for debugging issues
			var random = new Random();
			// A random 32-byte digest is enough here, since only the certificates returned with
			// the token are wanted.
			byte[] digestValue = new byte[32];
			random.NextBytes(digestValue);

			TimeStampToken timeToken;
			using (var digest = SHA256.Create()) {
				timeToken = GetTimeStampToken(digest.ComputeHash(digestValue), TspAlgorithms.Sha256);
			}

			var store = timeToken.GetCertificates(CertificateStreamName);
			List<X509Certificate> result = new List<X509Certificate>();
			foreach (X509Certificate cert in store.GetMatches(null)) {
				result.Add(cert);
			}
			return result;
		}

		/// <summary>
		/// With CallbackWantsTimeStampDigest the raw digest is sent and request stays null, so no
		/// RFC 3161 request, nonce or certificate request is built.
		/// </summary>
		private TimeStampToken GetTimeStampToken(byte[] toBeTimeStamped, string oid) {
			// Based on info from http://www.bouncycastle.org/wiki/display/JA1/TSP+%28Time-Stamping+Protocol%29
			//	and How to get TimeStampToken from TimeStampResponse?
			//A random 64 bit prime is used for the nonce
			TimeStampRequest request = null;
			byte[] dataToSend = null;
			if (0 != (m_type & SigningDelegateArgumentType.CallbackWantsTimeStampDigest)) {
				dataToSend = toBeTimeStamped;
			} else {
				//generate request for new time stamp from the server
				TimeStampRequestGenerator reqGen = new TimeStampRequestGenerator();
				//	generate a nonce string							
				BigInteger nonce = BigInteger.ProbablePrime(64, new Random()); // generate the nonce.
				// Asks the server to return its signing certificate, which GetTSACertificates and
				// ValidateTimestamp then read from the token.
				reqGen.SetCertReq(true);
				TimeStampRequest req = reqGen.Generate(oid, toBeTimeStamped, nonce);
				request = req;
				dataToSend = req.GetEncoded();
			}

			// get the timestamp fromthe tsa/tsp server    
			byte[] timestampFromTsa = null;

			//Handle retrieving the time stamp from server
			if (m_url != null) {
				WebRequest w = CreateWebRequest(m_url);

				w.Method = "POST";
				w.ContentType = "application/timestamp-query";
				w.ContentLength = dataToSend.Length;

				if (w is HttpWebRequest) {
					((HttpWebRequest)w).UserAgent = "ABCpdf";
				}

				using (var outStream = w.GetRequestStream()) {
					outStream.Write(dataToSend, 0, dataToSend.Length);
				}

				//Receive a time stamp from the server
				using (WebResponse response = w.GetResponse()) {
					using (Stream responseStream = response.GetResponseStream()) {
						using (var memStream = new MemoryStream()) {
							if (responseStream != null)
								responseStream.CopyTo(memStream);
							timestampFromTsa = memStream.ToArray();
						}
					}
				}
			} else if (m_delegate != null) {
				// When both a URL and a callback are set, the URL wins and the callback is never
				// called.
				timestampFromTsa = m_delegate(dataToSend, 2);
			}

			// An empty body from either source is treated as failure.
			if (timestampFromTsa == null || timestampFromTsa.Length == 0)
				throw new Exception("Not a valid timestamp response");

			TimeStampToken tsToken = null;
			if (0 != (m_type & SigningDelegateArgumentType.CallbackProvidesTimeStampToken)) {
				tsToken = new TimeStampToken(new CmsSignedData(timestampFromTsa));
			} else {
				//Parse the response package for the custom/new time stamp
				TimeStampResponse tsRes = new TimeStampResponse(timestampFromTsa);
				// Checks the response against the request, including the nonce; with the
				// digest-only callback the request passed is null.
				tsRes.Validate(request);
				tsToken = tsRes.TimeStampToken;
			}

			return tsToken;
		}

		//Copied from GetWebRequest
		private static WebRequest CreateWebRequest(Uri url) {
			WebRequest result;
			// UserInfo must be "user:password"; it is stripped from the URL and sent as
			// credentials with preemptive authentication.
			string userNamePassword = url.UserInfo;
			if (String.IsNullOrEmpty(userNamePassword)) {
				result = WebRequest.Create(url);
			} else {
				int colonIndex = userNamePassword.IndexOf(':');
				if (colonIndex < 0) {
					throw PDFException.Create("malformed URL user name and password");
				}
				string absUrl = url.AbsoluteUri;
				int authIndex = absUrl.IndexOf(userNamePassword);
				// The extra 1 also removes the '@' that follows the user info.
				result = WebRequest.Create(absUrl.Remove(authIndex, userNamePassword.Length + 1));
				result.Credentials = new NetworkCredential(userNamePassword.Substring(0, colonIndex), userNamePassword.Substring(colonIndex + 1));
				result.PreAuthenticate = true;
			}
			return result;
		}

		//Validation of time stamp integrity only. It is the responsibility of the caller to ensure that the content of the cms is correctly verified.
		public static DateTime ValidateTimestampData(SignedCms cms) {
			return ValidateTimestamp(new CmsSignedData(new Asn1InputStream(cms.Encode())));
		}

		public static DateTime ValidateTimestampData(byte[] signedData) {
			return ValidateTimestamp(new CmsSignedData(signedData));
		}

		/// <summary>
		/// Returns DateTime.MinValue on any failure rather than throwing; success needs a
		/// certificate whose serial matches the token's signer and that validates it.
		/// </summary>
		private static DateTime ValidateTimestamp(CmsSignedData signedData) {
			var result = DateTime.MinValue;
			try {
				var tst = new TimeStampToken(signedData);
				ICollection certs = ((X509CollectionStore)tst.GetCertificates(CertificateStreamName)).GetMatches(null);
				bool validCert = false;
				foreach (X509Certificate c in certs) {
					if (c.SerialNumber.Equals(tst.SignerID.SerialNumber)) {
						try {
							tst.Validate(c);
							validCert = true;
							break;
						} catch {
							//if error encountered during perhaps a incorrect cert then try the next one
						}
					}
				}
				if (validCert) {
					// The generation time is marked UTC so callers do not treat it as local time.
					result = DateTime.SpecifyKind(tst.TimeStampInfo.GenTime, DateTimeKind.Utc);
					return result;
				}
			} catch {
			}
			return result;
		}
	}   // End Class
}
