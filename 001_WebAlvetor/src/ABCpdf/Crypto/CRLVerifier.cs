using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Pkix;
using WebAlvetor.ABCpdf14.Internal.CMS;
using HashSet = System.Collections.Generic.HashSet<Org.BouncyCastle.Pkix.TrustAnchor>;

// ***************************************************************************
// ***************************************************************************
[System.AttributeUsage(System.AttributeTargets.All)]
internal class TypeLibVar : System.Attribute {

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int _DO_NOT_USE;

	#region TypeLibVar (constructors)
	public TypeLibVar(int value) {
		_DO_NOT_USE = value;
	}
	#endregion TypeLibVar (constructors)

	public virtual int Flags { get { return _DO_NOT_USE; } }
}

// ***************************************************************************
// ***************************************************************************
namespace WebAlvetor.ABCpdf.Crypto
{
	internal class CRLVerifier : RevocationChecker
	{
		#region  CRLVerifier (public constructor)
		public CRLVerifier(List<X509Certificate> refCerts, DateTime? captureTime) : base(refCerts, captureTime){ }
		#endregion CRLVerifier (public constructor)

		#region CRLVerifier (public methods)
		/// <summary>
		/// Returns false when the CRL cannot be trusted or does not cover the time checked; returns
		/// true when it was usable, with IsRevoked, RevocationDate and RevocationReason holding the
		/// outcome. A missing or unreadable CRL throws instead.
		/// </summary>
		public bool Verify(X509Certificate cert, X509Certificate signer, byte[] crlBytes, DateTime atTime, bool inPast)
		{
			_reset();

			X509CrlParser crlParser = new X509CrlParser();
			try
			{
				X509Crl crl;
				crl = crlParser.ReadCrl(crlBytes);
				if (crl == null)
				{
					//we didn't find a CRL
					//check for textual output:
					if (crlBytes.Length < 200)
					{
						//look for bytes outside range, will assume it's binary if found
						bool isText = true;
						for (int i = 0; i < crlBytes.Length; i++)
						{
							if (crlBytes[i] < 9 || crlBytes[i] > 126)
							{
								isText = false;
								break;
							}
						}
						if (isText)
						{
							string text = Encoding.ASCII.GetString(crlBytes);
							throw new System.Exception("CRL Request resulted in textual response: " + text);
						}
					}
					throw new System.Exception("Unknown error, no CRL received");
				}
				//the CRL must be signed by the issuer or one of the reference certificates
				if (!verifyCRLSignature(crl, signer))
				{
					Log.AppendLine("CRL signature could not be verified");
					return false;
				}
				// All dates are compared in UTC so local offsets on the signing time or CRL fields
				// cannot shift the result.
				atTime = atTime.ToUniversalTime();
				DateTime thisUpdate = crl.ThisUpdate.ToUniversalTime();
				DateTime? nextUpdate = crl.NextUpdate == null ? (DateTime?)null : crl.NextUpdate.Value.ToUniversalTime();
				DateTime notAfter = cert.NotAfter.ToUniversalTime();

				Log.AppendLine("Signing Time  " + (inPast ? "(past)" : "(current)") + ": " + atTime);
				Log.AppendLine("CRLThisUpdate : " + thisUpdate + ", CRLNextUpdate: " + (nextUpdate != null ? nextUpdate.ToString() : "None"));
				Log.AppendLine("Not After     : " + notAfter);
				Log.AppendLine("CaptureTime   : " + (_captureTime != null ? _captureTime.ToString() : "None"));

				//could CRL ever have been produced in the CRL period defined?
				if (inPast)
				{
					// A past signing time can only be judged with a known capture time, and only
					// if that capture falls on or before the certificate's NotAfter.
					if (_captureTime == null)
					{
						//we must have a capture time to be able to use this CRL
						Log.AppendLine("CRL cannot be used because the CaptureTime is unknown");
						return false;
					}
					else if (_captureTime > notAfter)
					{
						Log.AppendLine("CRL production time out of range");
						return false;
					}
				}
				else
				{
					//will have to be after the signing date and before notAfter
					if (atTime > notAfter)
					{
						Log.AppendLine("CRL production time out of range");
						return false;
					}
					else if (atTime < thisUpdate)
					{
						Log.AppendLine("Signing time is prior to the CRL update, the signature could be valid but we can't easily say, signing time: " + atTime + " CRLThisUpdate : " + thisUpdate);
						return false;
					}
				}
				//check the next update time
				if(nextUpdate != null && (atTime > (DateTime)nextUpdate))
				{
					Log.AppendLine("Signing time is after the next CRL update, the signature could be valid but we can't easily say, signing time: " + atTime + " CRLNextUpdate: " + nextUpdate);
					return false;
				}

				//is the certificate in the CRL?
				if (crl.IsRevoked(cert))
				{
					Org.BouncyCastle.X509.X509CrlEntry entrry = crl.GetRevokedCertificate(cert.SerialNumber);
					RevocationDate = entrry.RevocationDate.ToUniversalTime();
					Asn1OctetString rCodeEtc = entrry.GetExtensionValue(Org.BouncyCastle.Asn1.X509.X509Extensions.ReasonCode);
					if (rCodeEtc != null)
					{
						DerEnumerated rCode = (DerEnumerated)Org.BouncyCastle.X509.Extension.X509ExtensionUtilities.FromExtensionValue(rCodeEtc);
						RevocationReason = getRevocationReason(rCode.Value.IntValue);
					}
					else
					{
						RevocationReason = "No Reason Given, assuming relevant";
					}
					// Revoked only when the signing time is strictly after the revocation date; a
					// signature made at or before that moment still counts as good.
					IsRevoked = atTime > RevocationDate;
				}
			}
			catch
			{
				throw;
			}
			return true;
		}
		#endregion CRLVerifier (public methods)

		#region CRLVerifier (private methods)
		/// <summary>
		/// The signer's key is tried first, then each reference certificate; a key that fails to
		/// verify is skipped, and false means no key matched.
		/// </summary>
		private bool verifyCRLSignature(Org.BouncyCastle.X509.X509Crl crl, Org.BouncyCastle.X509.X509Certificate signer)
		{
			//attempt to use reference certificate
			if (signer != null)
			{
				try
				{
					crl.Verify(signer.GetPublicKey());
					return true;
				}
				catch	{}
			}
			//attempt to use revocation checker set certificates 
			//this is required if signing certificate is self signed.
			if (_referenceCertificates != null)
			{
				foreach (X509Certificate rc in _referenceCertificates)
				{
					try
					{
						crl.Verify(rc.GetPublicKey());
						return true;
					}
					catch{}
				}
			}
			return false;
		}
		#endregion CRLVerifier (private methods)
	}
}

// ***************************************************************************
// ***************************************************************************
namespace WebAlvetor.ABCpdf.Crypto
{
	#region LTVChainBuilder
	internal class LTVChainBuilder
	{
		private X509Certificate _signingCert;
		private X509Certificate _trustAnchor;
		private List<X509Certificate> _certStore;
		private List<X509Certificate> _intermediateCertsFound;
		private List<X509Certificate> _interCerts;
		private List<X509Certificate> _chain;
		private DateTime _validationTime;
		private PkixCertPathBuilderResult _builderResult;

		/// <summary>
		/// certStore is consumed by Build, since issuers found are removed from it.
		/// </summary>
		public LTVChainBuilder(X509Certificate signingCert, List<X509Certificate> certStore, DateTime validationTime)
		{
			_signingCert = signingCert;
			_certStore = certStore;
			_validationTime = validationTime;
		}
		/// <summary>
		/// Returns false if any step throws; a chain that reaches no root is not an error and still
		/// returns true, leaving only the found certificates for GetChain.
		/// </summary>
		public bool Build()
		{
			System.Exception exc = null;
			try
			{
				buildChain();
				//if we have a root then we can perform the PKIX build
				if (_trustAnchor != null)
				{
					var trustAnchors = new HashSet();
					//returned a chain with a root:
					trustAnchors.Add(new TrustAnchor(_trustAnchor, null));

					var targets = new X509CertStoreSelector();
					targets.Certificate = _signingCert;
					//add the signing certificate to the certs
					_interCerts.Add(targets.Certificate);
					var baseParams = new PkixBuilderParameters(trustAnchors, targets);
					// Revocation is checked separately, so the builder only tests the path and
					// validity dates at _validationTime.
					baseParams.IsRevocationEnabled = false;
					baseParams.Date = _validationTime;

					// Make a set of all the certs (incl. CA/Intermediate) that will be used to find ourselves.
					baseParams.AddStoreCert(Org.BouncyCastle.Utilities.Collections.CollectionUtilities.CreateStore(_interCerts));

					var builder = new PkixCertPathBuilder();
					_builderResult = builder.Build(baseParams);
				}
			}
			catch (System.Exception e)
			{
				exc = e;
			}

			return exc == null;
		}

		/// <summary>
		/// The result is cached on first call, so it must be called after Build. With no root or no
		/// builder result the list is the signing certificate followed by the intermediates found,
		/// and the signing certificate appears twice when a root was found but the PKIX build
		/// threw.
		/// </summary>
		public List<X509Certificate> GetChain()
		{
			//If we couldn't build a valid chain just use the signing certificate an the certs we found
			if (_chain == null)
			{
				if (_trustAnchor == null || _builderResult == null)
				{
					_chain = new List<X509Certificate>();
					_chain.Add(_signingCert);
					_chain.AddRange(_interCerts);
				}
				else
				{
					_chain = new List<X509Certificate>();
					_chain.AddRange(_builderResult.CertPath.Certificates.Cast<X509Certificate>());
					// The PKIX certificate path leaves out the trust anchor, so it is appended to
					// end the chain at the root.
					_chain.Add(_builderResult.TrustAnchor.TrustedCert);
				}
			}
			return _chain;
		}

		private void buildChain()
		{
			_interCerts = new List<X509Certificate>();
			// The list is aliased, not copied: certificateIssuer removes each issuer it finds, so
			// the caller's certStore shrinks and each certificate can be used at most once, which
			// also stops a loop on cross-signed issuers.
			_intermediateCertsFound = _certStore;

			X509Certificate x = _signingCert;
			while (x != null)
			{
				//Find the certificate for this certificates issuer
				x = certificateIssuer(x, ref _intermediateCertsFound);
				if (x != null)
				{
					X509CertificateInfo ici = new X509CertificateInfo(x);
					//The root is self-signed so it ends the chain
					if (ici.IsRootCA())
					{
						_trustAnchor = x;
						break;
					}
					// Intermediates are kept in order from the signing certificate's issuer
					// upward; the root is held separately as the trust anchor.
					_interCerts.Add(x);
				}
			}
		}
		private X509Certificate certificateIssuer(X509Certificate cert, ref List<X509Certificate> certStore)
		{
			for (int i = 0; i < certStore.Count; i++)
			{
				if (X509CertificateInfo.IsIssuer(cert, certStore[i]))
				{
					var ret = certStore[i];
					certStore.RemoveAt(i);
					return ret;
				}
			}
			return null;
		}
	}
	#endregion LTVChainBuilder
}
