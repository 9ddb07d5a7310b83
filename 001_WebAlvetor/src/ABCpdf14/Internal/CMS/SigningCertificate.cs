/*
 * Wraps an X.509 certificate for producing signatures. The constructor accepts only RSA or ECDsa
 * keys, judged from the private key when there is one and from the public key's algorithm OID
 * otherwise, stores an algorithm OID for that key type (plus the curve OID for ECDsa), builds the
 * certificate's chain and totals the DER sizes. SignData signs with the private key directly,
 * while on the CMS path InitialiseLegacySigner must run before SignDataLegacy because it creates
 * the CmsSigner that call uses. Static helpers load an exportable certificate from a stream, build
 * a chain for a signing time, report on key exportability and read an EC curve OID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
namespace WebAlvetor.ABCpdf14.Internal.CMS
{
    internal sealed class SigningCertificate
    {
        private readonly X509Certificate2 cert;
        public readonly X509Chain CertificateChain;
        /// <summary>
        /// Used only to fill KeyPassword in GetCSPParametersForKey.
        /// </summary>
        private SecureString pw;
        /// <summary>
        /// Sum of the DER sizes of every chain element, the certificate itself included;
        /// RawDataLength counts the certificate alone.
        /// </summary>
        public readonly int CertChainRawDataLength;
        public readonly int RawDataLength;
        string m_digestAlgoOid;
        string m_ellipticCurveTypeOid;
        private CmsSigner m_cmsSigner;


        public SigningCertificate(X509Certificate2 cert, SecureString passwd, bool externalSigner)
        {
            this.cert = cert;
            pw = passwd;
            bool rsa = false, dsa = false;

            // With a private key, its runtime type decides RSA or ECDsa; any failure getting it is
            // rethrown through PDFException.Create with the original exception.
            if (this.cert.HasPrivateKey)
            {
                // Get our private key
                string alg = am.bkj(1512971240);
                try
                {
                    var key = X509.GetPrivateKey(cert);
                    rsa = key is RSA;
                    dsa = key is ECDsa;
                    // A null key leaves both flags false and ends in the unsupported-algorithm
                    // exception below.
                    if (key != null)
                    {
                        alg = key.GetType().Name;
                    }
                }
                catch (Exception ex)
                {
                    throw PDFException.Create(am.bkj(1512859360), ex);
                }

                if (!rsa && !dsa)
                    throw PDFException.Create(am.bkj(1512859246) + alg + am.bkj(1513023388));
            }
            else
            {
                // Without a private key, only the public key's algorithm OID is compared.
                var alg = cert.PublicKey.Oid.Value;
                rsa = alg == am.bkj(1512859222);
                dsa = alg == am.bkj(1512859197);
                if (!rsa && !dsa)
                    throw PDFException.Create(am.bkj(1512859141) + alg + am.bkj(1513023388));
            }

            // A certificate that is not RSA at this point is ECDsa, which also needs its curve
            // OID; GetCurveOidFromCertificate throws when that cannot be read.
            if (rsa)
            {
                SetDigestAlgorithmOid(am.bkj(1512859222));
            }
            else
            {
                SetDigestAlgorithmOid(am.bkj(1512859197));
                SetCurveOid(GetCurveOidFromCertificate(cert, externalSigner));
            }

            CertificateChain = new X509Chain();

            // AllFlags makes Build ignore every verification error, so the chain is built as far
            // as it can go, and Build's return value is not checked.
            CertificateChain.ChainPolicy.VerificationFlags =
                X509VerificationFlags.AllFlags;
            CertificateChain.Build(cert);

            // E.g. a 1200-byte certificate, 1000-byte intermediate and 900-byte root give
            // CertChainRawDataLength 3100 and RawDataLength 1200.
            foreach (var chainElement in CertificateChain.ChainElements)
            {
                CertChainRawDataLength += chainElement.Certificate.RawData.Length;
            }

            RawDataLength = this.cert.RawData.Length;
        }

        /// <summary>
        /// Signs the data with the certificate's private key, hashing it with the given digest;
        /// RSA keys use PSS padding when rsaPss is set, PKCS#1 otherwise.
        /// </summary>
        public byte[] SignData(byte[] data, string digestOid, bool silent, bool rsaPss)
        {
            // FromOid throws CryptographicException for an OID it does not recognise.
            HashAlgorithmName hash = HashAlgorithmName.FromOid(digestOid);
            AsymmetricAlgorithm key = X509.GetPrivateKey(cert);
            RSA rsaKey = key as RSA;
            if (rsaKey != null)
                return rsaKey.SignData(data, hash, rsaPss ? RSASignaturePadding.Pss : RSASignaturePadding.Pkcs1);
            ECDsa ecKey = key as ECDsa;
            // ECDsa signatures come back as a DER SEQUENCE of r and s, not as their fixed-width
            // concatenation.
            if (ecKey != null)
                return ecKey.SignData(data, hash, DSASignatureFormat.Rfc3279DerSequence);
            throw PDFException.Create("The certificate has no private key to sign with.");
        }

        public string DigestAlgorithmOid
        {
            get { return m_digestAlgoOid; }
        }

        private void SetDigestAlgorithmOid(string oid)
        {
            m_digestAlgoOid = oid;
        }

        public string EllipticCurveTypeOid
        {
            get { return m_ellipticCurveTypeOid; }
        }

        private void SetCurveOid(string oid)
        {
            m_ellipticCurveTypeOid = oid;
        }

        /// <summary>
        /// Answers false with no private key or a null key and true when fetching the key throws;
        /// an RSA key that is RSACng is judged by its export policy and then its UI protection
        /// level. An ECDsa private key gives false, and any other key, including an RSA key that is
        /// not RSACng, reaches the exception at the end.
        /// </summary>
        public static bool HasExportableKeyOrIsHSM(X509Certificate2 cert)
        {
            if (!cert.HasPrivateKey)
            {
                return false;
            }

            try
            {
                if (X509.GetPrivateKey(cert) == null)
                    return false;
            }
            catch
            {
                return true; // Be optimistic
            }

            RSACng rsa = cert.GetRSAPrivateKey() as RSACng;
            if (rsa != null)
            {
                CngExportPolicies cep = rsa.Key.ExportPolicy;
                if ((cep & CngExportPolicies.None) == 0 ||
                    (cep & CngExportPolicies.AllowExport) == CngExportPolicies.AllowExport ||
                    (cep & CngExportPolicies.AllowPlaintextExport) == CngExportPolicies.AllowPlaintextExport)
                    return true;

                return rsa.Key.UIPolicy.ProtectionLevel != 0;
            }
            if (cert.GetECDsaPrivateKey() != null)
            {
                return false;
            }
            throw PDFException.Create(am.bkj(1512859596));
        }

        /// <summary>
        /// Creates the CmsSigner that SignDataLegacy uses, replacing any earlier one. A null option
        /// includes the whole chain, a null oid leaves the CmsSigner's own digest default, and
        /// signingTime is added as a signed attribute.
        /// </summary>
        public void InitialiseLegacySigner(DateTime signingTime, bool silent, Oid oid, X509IncludeOption? option)
        {
            m_cmsSigner = new CmsSigner(cert);
            m_cmsSigner.IncludeOption = option.HasValue ? option.Value : X509IncludeOption.WholeChain;
            if (oid != null)
                m_cmsSigner.DigestAlgorithm = new Oid(GetActualHashAlgorithm(oid.Value));

            m_cmsSigner.SignedAttributes.Add(new Pkcs9SigningTime(signingTime));
        }

        public byte[] SignDataLegacy(byte[] data, bool silent)
        {
            // Detached content means the encoded SignedCms holds the signature and signer data but
            // not data itself; with silent set, ComputeSignature fails instead of prompting when
            // the key needs user interaction.
            SignedCms signedCms = new SignedCms(new ContentInfo(data), true);
            signedCms.ComputeSignature(m_cmsSigner, silent);
            return signedCms.Encode();
        }

        /// <summary>
        /// Maps four specific OID strings to replacement OIDs and returns any other input
        /// unchanged, null included.
        /// </summary>
        public static string GetActualHashAlgorithm(string digestAlgorithm)
        {
            if (digestAlgorithm == am.bkj(1512969839))
            {
                return am.bkj(1512968200);
            }

            if (digestAlgorithm == am.bkj(1512969569))
            {
                return am.bkj(1512858834);
            }

            if (digestAlgorithm == am.bkj(1512969549))
            {
                return am.bkj(1512858815);
            }

            if (digestAlgorithm == am.bkj(1512969513))
            {
                return am.bkj(1512858776);
            }

            return digestAlgorithm;
        }
        /// <summary>
        /// Returns null unless the key container is on a hardware device; otherwise it names the
        /// same provider and container with the stored password, using NoPrompt when
        /// allowHyperLinkedCSP is set and UseUserProtectedKey when it is not.
        /// </summary>
        CspParameters GetCSPParametersForKey(ICspAsymmetricAlgorithm key, bool allowHyperLinkedCSP)
        {
            CspParameters cspParameters = null;
            if (key.CspKeyContainerInfo.HardwareDevice)
            {
                cspParameters = new CspParameters(1, // Only 1/AT_KEYEXCHANGE supported. 
                    key.CspKeyContainerInfo.ProviderName,
                    key.CspKeyContainerInfo.UniqueKeyContainerName)
                {
                    KeyPassword = pw,

                    Flags = allowHyperLinkedCSP ? CspProviderFlags.NoPrompt : CspProviderFlags.UseUserProtectedKey
                };
            }

            return cspParameters;
        }

        public static X509Certificate2 GetExportableCertFromStream(Stream inStream, string inPassword)
        {
            byte[] certBytes;
            try
            {
                // A stream that cannot seek is copied whole; a MemoryStream at position 0 is taken
                // through ToArray, which returns all of its contents; any other seekable stream is
                // read from its current position to the end.
                if (!inStream.CanSeek)
                {
                    var ms = new System.IO.MemoryStream();
                    inStream.CopyTo(ms);
                    certBytes = ms.ToArray();
                }
                else
                {
                    if (inStream.Position == 0 && inStream is System.IO.MemoryStream)
                        certBytes = (inStream as System.IO.MemoryStream).ToArray();
                    else
                    {
                        // The byte array is indexed by int, so more than Int32.MaxValue remaining
                        // bytes are refused; that exception is itself caught below and wrapped
                        // again.
                        if ((inStream.Length - inStream.Position) > Int32.MaxValue)
                            throw PDFException.Create(am.bkj(1512858725));
                        certBytes = new byte[inStream.Length - inStream.Position];
                        int bytes = inStream.Read(certBytes, 0, certBytes.Length);
                        int sp;
                        for (sp = bytes; sp < certBytes.Length && bytes > 0; sp += bytes)
                        {
                            bytes = inStream.Read(certBytes, sp, certBytes.Length - sp);
                        }
                    }
                }
                // Exportable lets the loaded private key be exported later.
                var exportableCert = X509.MakeX509Certificate2(certBytes, inPassword, X509KeyStorageFlags.Exportable);
                return exportableCert;
            }
            catch (Exception ex)
            {
                // Every failure in the block is rethrown through PDFException.Create with the
                // cause attached.
                throw PDFException.Create(am.bkj(1512858688), ex);
            }
        }

        public static X509Chain BuildChainForLTV(X509Certificate2 signingCert, List<byte[]> certList, DateTime signingTime)
        {
            var chain = new X509Chain();
            // Revocation is not checked, and validity is judged at signingTime instead of now.
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.VerificationTime = signingTime;
            foreach (var certData in certList)
            {
                var cert = X509.MakeX509Certificate2(certData);
                // Supplied certificates other than the signing one go into ExtraStore as
                // candidates for the chain; Build's result is not checked, so the chain is
                // returned however far it got.
                if (!signingCert.Equals(cert))
                    chain.ChainPolicy.ExtraStore.Add(cert);
            }

            chain.Build(signingCert);
            return chain;
        }

        public byte[] GetCertHash(string algo)
        {
            // Hashes the certificate's DER encoding; FromOid throws for an OID it does not
            // recognise.
            using (IncrementalHash hashAlg = IncrementalHash.CreateHash(HashAlgorithmName.FromOid(algo)))
            {
                hashAlg.AppendData(cert.RawData);
                return hashAlg.GetHashAndReset();
            }
        }

        public static string GetCurveOidFromCertificate(X509Certificate2 cert, bool externalSigner)
        {
            using (ECDsa ecdsa = cert.GetECDsaPublicKey())
            {
                if (ecdsa == null)
                {
                    throw new InvalidOperationException(am.bkj(1512858687));
                }

                var ecParams = ecdsa.ExportParameters(false);
                // Oid is null for a curve given by explicit parameters instead of by name, which
                // leads to the exception below; ExportParameters(false) reads only public data, so
                // no private key is needed.
                var curveOid = ecParams.Curve.Oid?.Value;
                if (string.IsNullOrEmpty(curveOid))
                {
                    throw new InvalidOperationException(am.bkj(1512859111));
                }

                return curveOid;
            }
        }
    }
}
