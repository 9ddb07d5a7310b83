/*
 * Wraps an X.509 certificate and an optional secure password to produce RSA signatures and CMS
 * data for PDF signing. The constructor requires an RSACng private key when one is present, builds
 * the certificate chain and records the encoded sizes of the chain and of the certificate.
 * SignData signs raw data through either a CryptoAPI or a CNG key. SignDataLegacy builds a
 * detached SignedCms and needs InitialiseLegacySigner to be called first. Static helpers load an
 * exportable certificate from a stream, build a chain for long-term validation, map signature
 * algorithm OIDs to digest OIDs and hash the certificate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf12.Internal.CMS {
	internal class SigningCertificate {
		private readonly X509Certificate2 _cert_;
		public readonly X509Chain CertificateChain;
		private SecureString _password_;
		private string _digestAlgOID;
		/// <summary>
		/// Sum of the DER sizes of every chain element, the signer's own certificate included.
		/// </summary>
		public readonly int CertChainRawDataLength;
		public readonly int RawDataLength;
		private CmsSigner _legacySigner;

		public SigningCertificate(X509Certificate2 certificate, SecureString password) {
			_cert_ = certificate;
			_password_ = password;

			// Reading PrivateKey can throw, so that error is rewrapped; a key that is not RSACng
			// is rejected.
			if (_cert_.HasPrivateKey) {
				bool correctKeyFormat = false;
				try {
					correctKeyFormat = _cert_.PrivateKey is RSACng;
				} catch (Exception ex) {
					throw PDFException.Create("Cannot load certificate's private key", ex);
				}

				if (!correctKeyFormat) {
					throw PDFException.Create("The certificate contains an invalid private key.");
				}
			}
			SetDefaultDigestAlgorithm(SHA256OID);

			CertificateChain = new X509Chain();
			// AllFlags makes Build ignore verification errors, so the chain is still built for
			// untrusted or expired certificates.
			CertificateChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;
			CertificateChain.Build(certificate);
			foreach (var chainElement in CertificateChain.ChainElements) {
				CertChainRawDataLength += chainElement.Certificate.RawData.Length;
			}

			RawDataLength = _cert_.RawData.Length;
		}

		public string DigestAlgorithmOid {
			get { return _digestAlgOID; }
		}

		private void SetDefaultDigestAlgorithm(string oid) {
			_digestAlgOID = oid;
		}

		/// <summary>
		/// Returns false when there is no key, and true when reading the key throws; a key that is
		/// not RSACng throws.
		/// </summary>
		public static bool HasExportableKeyOrIsHSM(X509Certificate2 cert) {
			if (!cert.HasPrivateKey)
				return false;
			try {
				if (cert.PrivateKey == null)
					return false;
			} catch {
				return true;
			}

			RSACng rsa = cert.GetRSAPrivateKey() as RSACng;
			if (rsa != null) {
				var policy = rsa.Key.ExportPolicy;
				if (((policy & CngExportPolicies.None) == 0)
					  || ((policy & CngExportPolicies.AllowExport) == CngExportPolicies.AllowExport)
					  || ((policy & CngExportPolicies.AllowPlaintextExport) == CngExportPolicies.AllowPlaintextExport))
					return true;
				return rsa.Key.UIPolicy.ProtectionLevel != CngUIProtectionLevels.None;
			}
			throw PDFException.Create("The certificate contains an invalid private key.");
		}

		/// <summary>Signs the data with the RSA private key using the given digest algorithm.</summary>
		/// <param name="data">    data to be signed.</param>
		/// <param name="digestOid"></param>
		/// <param name="metaHash">Preserve UI Semantics.</param>
		/// <returns>The RSA digital signature.</returns>
		public byte[] SignData(byte[] data, string digestOid, bool metaHash) {
			byte[] signatureValue;

			// The loaded key object is used unless both metaHash is set and a password exists.
			bool useLoadedKey = !metaHash || _password_ == null;
			// Signature algorithm OIDs are turned into their digest OIDs first, e.g. SHA-256 with
			// RSA becomes SHA-256.
			var hashAlgorithmOID = GetActualHashAlgorithm(digestOid);

			try {
				// CryptoAPI keys: an exportable key is copied through its XML form into a fresh
				// provider and signed there.
				if (_cert_.PrivateKey is RSACryptoServiceProvider rsa) {
					if (rsa.CspKeyContainerInfo.Exportable) {
						var providerRsa = new RSACryptoServiceProvider();
						providerRsa.FromXmlString(_cert_.PrivateKey.ToXmlString(true));
						signatureValue = providerRsa.SignData(data, hashAlgorithmOID);
					} else {
						// Non-exportable keys are only accepted on hardware devices, which is the
						// only case where GetCspParameters returns parameters.
						if (GetCspParameters(rsa, metaHash) == null) {
							throw new Exception("Unable to load the contents of this certificate's private key file.");
						}
						signatureValue = useLoadedKey ? rsa.SignData(data, hashAlgorithmOID) :
										new RSACryptoServiceProvider(GetCspParameters(rsa, metaHash)).SignData(data, hashAlgorithmOID);
					}
				} else if (_cert_.GetRSAPrivateKey() is RSACng pvtKey) {

					// If the protection level cannot be read, the key is treated as needing a PIN.
					var hasUI = true;
					try {
						hasUI = pvtKey.Key.UIPolicy.ProtectionLevel != CngUIProtectionLevels.None;
					} catch { }

					if (hasUI) {
						byte[] bytePassword = null;
						IntPtr unmanagedPasswordBstr = Marshal.SecureStringToBSTR(this._password_);
						try {
							// A BSTR stores its byte length in the four bytes before the pointer,
							// so this copies the UTF-16 password plus its 2-byte null terminator.
							bytePassword = new byte[Marshal.ReadInt32(unmanagedPasswordBstr, -4) + 2]; // number of bytes of the BSTR plus the terminating null character (2 bytes in unicode)
							for (int i = 0; i < bytePassword.Length; i++) { bytePassword[i] = Marshal.ReadByte(unmanagedPasswordBstr, i); }
							var p = new CngProperty("SmartCardPin", bytePassword, CngPropertyOptions.None);
							pvtKey.Key.SetProperty(p);
						} finally {
							// The password copy is zeroed and the BSTR zero-freed even when
							// setting the property fails; a null password makes SecureStringToBSTR
							// throw before this block.
							for (int i = 0; i < bytePassword.Length; i++) { bytePassword[i] = 0; }
							Marshal.ZeroFreeBSTR(unmanagedPasswordBstr);
						}
					}

					var hAlg = new Oid(hashAlgorithmOID);
					// The OID's friendly name, upper-cased, names the hash, e.g. "sha256" becomes
					// "SHA256"; the signature uses PKCS#1 v1.5 padding.
					var hAlgHdl = new HashAlgorithmName(hAlg.FriendlyName.ToUpper());
					signatureValue = pvtKey.SignData(data, hAlgHdl, RSASignaturePadding.Pkcs1);
				} else {
					throw new Exception("Not a valid RSA key. Unable to sign. Current key: " + _cert_.PrivateKey.SignatureAlgorithm);
				}
			} catch (Exception ex) {
				// Every failure in either key path reaches the caller as a PDFException.
				throw PDFException.Create("Cannot sign the data using the certificate's private key", ex);
			}

			return signatureValue;
		}

		public void InitialiseLegacySigner(DateTime signingTime, bool includeOption, Oid digestOid, X509IncludeOption? chainBuildOption) {
			this._legacySigner = new System.Security.Cryptography.Pkcs.CmsSigner(this._cert_);
			// When no option is given, the whole chain is included in the CMS.
			this._legacySigner.IncludeOption = chainBuildOption ?? X509IncludeOption.WholeChain;

			if (digestOid != null) {
				this._legacySigner.DigestAlgorithm = new Oid(GetActualHashAlgorithm(digestOid.Value));
			}

			// The signing time becomes a signed attribute, so it is covered by the signature.
			this._legacySigner.SignedAttributes.Add(new Pkcs9SigningTime(signingTime));
		}

		public byte[] SignDataLegacy(byte[] data, bool includeOption) {
			// Detached content: the data is hashed but not embedded in the encoded CMS.
			var cms = new SignedCms(new System.Security.Cryptography.Pkcs.ContentInfo(data), true);
			// The boolean is passed as ComputeSignature's silent flag, which controls whether
			// prompts may be shown.
			cms.ComputeSignature(_legacySigner, includeOption);

			return cms.Encode();
		}

		public static string GetActualHashAlgorithm(string hashAlgorithmOID) {
			// OIDs that are not listed are returned unchanged.
			if (hashAlgorithmOID == PKCS1ObjectIdentifier.SHAReplacement) {
				return SHAObjectIdentifier;
			} else if (hashAlgorithmOID == SHA1_RSAPKCS1ObjectIdentifier) {
				return PKCS1ObjectIdentifier.SHA1;
			} else if (hashAlgorithmOID == PKCS1ObjectIdentifier.SHA256WithRSAEncryption) {
				return PKCS1ObjectIdentifier.SHA256;
			} else if (hashAlgorithmOID == PKCS1ObjectIdentifier.SHA512WithRSAEncryption) {
				return PKCS1ObjectIdentifier.SHA512;
			}else {
				return hashAlgorithmOID;
			}
		}

		private CspParameters GetCspParameters(ICspAsymmetricAlgorithm cspKey, bool needsMetaHash) {
			CspParameters parms = null;
			if (cspKey.CspKeyContainerInfo.HardwareDevice) {
				// Only hardware keys get parameters; NoPrompt is used with metaHash, otherwise the
				// user-protected key flag.
				parms = new CspParameters(1, cspKey.CspKeyContainerInfo.ProviderName, cspKey.CspKeyContainerInfo.UniqueKeyContainerName) {
					KeyPassword = _password_,
					Flags = needsMetaHash ? CspProviderFlags.NoPrompt : CspProviderFlags.UseUserProtectedKey
				};
			}
			return parms;
		}

		public static X509Certificate2 GetExportableCertFromStream(Stream certStream, string password) {
			byte[] bData;
			X509Certificate2 certificate = null;

			SecureString ssPassword = new SecureString();
			foreach (char ch in password) {
				ssPassword.AppendChar(ch);
			}

			try {
				// A stream that cannot seek is copied in full; a MemoryStream at position 0 gives
				// its whole buffer; otherwise the remaining bytes from the current position are
				// read.
				if (!certStream.CanSeek) {
					var ms = new MemoryStream();
					certStream.CopyTo(ms);
					bData = ms.ToArray();
				} else {
					if (certStream.Position == 0 && (certStream is MemoryStream ms)) {
						bData = ms.ToArray();
					} else {
						if (certStream.Length - certStream.Position > int.MaxValue) {
							throw PDFException.Create("Certificate data too long for this operation");
						}

						bData = new byte[(int)(certStream.Length - certStream.Position)];
						certStream.Read(bData, 0, bData.Length);
					}
				}

				// The Exportable flag lets the private key be exported later, which the
				// exportable-key signing path relies on.
				certificate = new X509Certificate2(bData, ssPassword, X509KeyStorageFlags.Exportable);

			} catch (Exception ex) {
				throw PDFException.Create("Unable to read certificate from the provided stream", ex);
			}

			return certificate;
		}

		/// <summary>
		/// Builds a certificate chain for long-term validation without revocation checking.
		/// </summary>
		/// <param name="cert">The certificate that will be used for building a chain</param>
		/// <param name="customStore">A list of certificates that may be used for building the chain.</param>
		/// <param name="policyUniversalTime">The policy or verification date</param>
		/// <returns>The chain that was built for this</returns>
		public static X509Chain BuildChainForLTV(X509Certificate2 cert, List<byte[]> customStore, DateTime policyUniversalTime) {
			var chain = new X509Chain();
			chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
			chain.ChainPolicy.VerificationTime = policyUniversalTime;
			foreach (byte[] cs in customStore) {
				var cert2 = new X509Certificate2(cs);
				// The signer's own certificate is left out of the extra store.
				if (!cert.Equals(cert2)) {
					chain.ChainPolicy.ExtraStore.Add(cert2);
				}
			}
			// The chain is returned whatever Build reports, so callers must check its status
			// themselves.
			chain.Build(cert);
			return chain;
		}

		public byte[] GetCertHash(string algorithmType) {
			// The OID's friendly name, upper-cased, selects the hash (e.g. "sha256" becomes
			// "SHA256"), which is computed over the certificate's DER bytes.
			using (var hashAlg = IncrementalHash.CreateHash(new HashAlgorithmName(new Oid(algorithmType).FriendlyName.ToUpper()))) {
				hashAlg.AppendData(_cert_.RawData);
				return hashAlg.GetHashAndReset();
			}
		}
	}
}
