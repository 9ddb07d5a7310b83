using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using TimeStampCryptography = WebAlvetor.ABCpdf14.Internal.TimeStampCryptography;

namespace WebAlvetor.ABCpdf.Crypto
{
    /// <summary>
    /// Wrapper for the signed pkcs#7 supporting CMS.NET
    /// </summary>
    internal class SignedCMSValidator
    {
        /// <summary>
        /// An exception to mean that no trust anchor was found.
        /// </summary>
        [Serializable]
        public sealed class NoTrustAnchorsException : Exception
        {
            /// <summary>
            /// Uses the same message as the check at the top of the signer loop in Analyse.
            /// </summary>
            public NoTrustAnchorsException() : base(am.bkj(1512970078))
            {
            }
        }
        /// <summary>
        /// The CMS being verifed.
        /// </summary>
        SignedCms mCms;
        /// <summary>
        /// The properties of the signature being verified.
        /// </summary>
        SignatureProperties mProperties;
        /// <summary>
        /// Wrapper constructor.
        /// </summary>
        /// <param name="sigProperties"></param>
        public SignedCMSValidator(SignatureProperties sigProperties)
        {
            mProperties = sigProperties;
        }
        /// <summary>
        /// Analyse
        /// Call this method to invoke the verification on object
        /// </summary>
        public void Analyse(SignedCms cms)
        {
            // Must be assigned before CheckIntegrity, which reads mCms.
            mCms = cms;
            // Leaves IsModified true unless both the hash and the signature verify. Unrecognised
            // cryptographic failures do not stop the analysis.
            CheckIntegrity();

            // For a timestamp-token content type, the token's time replaces the claimed signing
            // time. Combined with the ETSI.RFC3161 SubFilter, this makes the signature a document
            // timestamp.
            if (mCms.ContentInfo.ContentType.Value.ToString() == am.bkj(1512969994)) {
                mProperties.SigningTime = TimeStampCryptography.ValidateTimestampData(cms);
                mProperties.IsContentTypeTSTInfo = true;
            }

            // Must be set before the loop, because the trust and time checks read CMSCertificates.
            mProperties.CMSCertificates = cms.Certificates;

            try {
                foreach (SignerInfo signer in mCms.SignerInfos) {
                    // Order matters. The signer info supplies the digest algorithm and the
                    // certificate, and the unsigned attributes may replace SigningTime before the
                    // chain is built at that time.
                    ParseSignerInfo(signer);
                    ParseSignedAttributes(signer.SignedAttributes);
                    ParseUnsignedAttributes(signer.UnsignedAttributes);

                    // Every signer writes to the same properties, so with several signers the
                    // values of the last one remain.
                    if (signer.Certificate != null) {
                        mProperties.SigningCertificate = signer.Certificate;
                        // Reset before validating, so that a throw leaves the signature untrusted.
                        mProperties.IsTrusted = false;

                        // Without whole-chain validation, trust can only come from user-supplied
                        // certificates. Embedded certificates with no user certificates is
                        // therefore an error.
                        if (!mProperties.ValidateEntireChain && mProperties.CertificatesFromUser.CertificateCount == 0 && cms.Certificates.Count > 0) { 
                            throw new Exception(am.bkj(1512970078));
                        }

                        if (mProperties.ValidateEntireChain) {
                            mProperties.IsTrusted = ValidateCertificateChain(signer.Certificate, mProperties.CMSCertificates, true);
                        } else {
                            mProperties.IsTrusted = ValidateAgainstUserCertificates();
                            mProperties.IsTimeValid = AreCertificatesTimeValid();
                        }
                    }
                }
            } catch (Exception e) {
                // Every failure in the loop, including the missing trust anchor, reaches the
                // caller wrapped in this exception, with the cause as the inner exception.
                throw new Exception(am.bkj(1512969450), e);
            }
        }
        /// <summary>
        /// Validates the certificates of the signature against the certificates
        /// the user has told are trusted.
        /// </summary>
        bool ValidateAgainstUserCertificates()
        {
            if (mProperties.CertificatesFromUser.CertificateCount == 0 && mProperties.CMSCertificates.Count != 0) {
                throw new NoTrustAnchorsException();
            }

            // User certificates and embedded certificates together form the extra store for chain
            // building.
            X509Certificate2Collection store = new X509Certificate2Collection(mProperties.CertificatesFromUser.mCertificates);
            store.AddRange(mProperties.CMSCertificates);
            foreach (X509Certificate2 cert in mProperties.CMSCertificates) {
                // Only the embedded certificate equal to the signing certificate is validated. If
                // the signer is not among the embedded certificates, the result is false. System
                // trust is not accepted here.
                if (cert.Equals(mProperties.SigningCertificate) && ValidateCertificateChain(cert, store, false)) {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Check if the signing times are inside the time periods
        /// for the certificates that can be found locally.
        /// </summary>
        bool AreCertificatesTimeValid()
        {
            // Every embedded certificate, not only the signer's, must cover SigningTime. An empty
            // collection gives true.
            foreach (X509Certificate2 cert in mProperties.CMSCertificates) {
                if (!IsWithinValidityPeriod(cert, mProperties.SigningTime)) {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Wrapper for time period validation.
        /// </summary>
        bool IsWithinValidityPeriod(X509Certificate2 signCert, System.DateTime signingTime)
        {
            // Compared in UTC so that local and UTC DateTime values line up.
            var signingTimeUtc = signingTime.ToUniversalTime();
            var notBeforeUtc = signCert.NotBefore.ToUniversalTime();
            var notAfterUtc = signCert.NotAfter.ToUniversalTime();

            // Both ends are inclusive: a signing time exactly equal to NotAfter still counts as
            // valid.
            return signingTimeUtc.CompareTo(notBeforeUtc) >= 0 && !(signingTimeUtc.CompareTo(notAfterUtc) > 0);
        }
        void CheckIntegrity()
        {
            try {
                // Set first, so any exception from the checks leaves the document reported as
                // modified.
                mProperties.IsModified = true;
                mCms.CheckHash();
                // Passing true verifies the signature value only. The certificate chain is
                // validated separately.
                mCms.CheckSignature(true);
                mProperties.IsModified = false;
            } catch (CryptographicException e) {
                _ = e.GetType().ToString();
                // Only the recognised failures become an exception. Any other cryptographic
                // failure is swallowed, and IsModified stays true.
                if (IsKnownCryptographicFailure(e.Message)) {
                    throw new Exception(am.bkj(1512969463), e);
                }
            } catch (Exception) {
                throw;
            }
        }
        #region Message digest attribute
        /// <summary>
        /// Reads the digest algorithm, signing certificate and signer name from the signer info.
        /// </summary>
        /// <param name="signerInfo">The signer info.</param>
        protected void ParseSignerInfo(SignerInfo signerInfo)
        {
            // A signer without a digest algorithm cannot be graded, because the ESS signing
            // certificate check needs it.
            if (signerInfo.DigestAlgorithm == null) {
                throw new Exception(am.bkj(1512969353));
            }

            mProperties.DigestAlgorithmOid = signerInfo.DigestAlgorithm;
            // May be null. Name is only replaced when a certificate is present.
            mProperties.SigningCertificate = signerInfo.Certificate;

            if (signerInfo.Certificate != null) {
                mProperties.Name = X509CertificateInfo.GetSignerName(signerInfo.Certificate);
            }
        }
        #endregion
        /// <summary>
        /// For a AdES signature Pkcs9References is expected.
        /// </summary>
        protected void ParseSignedAttributes(CryptographicAttributeObjectCollection signedAttrs)
        {
            // A null collection means no signed attributes, and the flags keep their current
            // values.
            if (signedAttrs == null) {
                return;
            }

            foreach (CryptographicAttributeObject signedAttr in signedAttrs) {
                string oid = signedAttr.Oid.Value;
                if (oid == am.bkj(1512969290)) {
                    // Each flag below is only ever set, never cleared, so across several signers
                    // they accumulate.
                    foreach (Pkcs9ContentType contentType in signedAttr.Values) {
                        if (contentType.ContentType.Value == am.bkj(1512969689)) {
                            mProperties.ContentIsPKCS7Data = true;
                        }
                    }
                } else if (oid == am.bkj(1512969297)) {
                    mProperties.HasESSSigningCert = true;
                } else if (oid == am.bkj(1512969270)) {
                    mProperties.HasESSSigningCertv2 = true;
                } else if (oid == am.bkj(1512969239)) {
                    mProperties.HasSignedMessageDigest = true;
                } else if (oid == am.bkj(1512969714)) {
                    mProperties.HasPkcs9SigningTime = true;
                }
            }
        }
        /// <summary>
        /// For a CadES-T signature, the timestamp is expected.
        /// </summary>
        protected void ParseUnsignedAttributes(CryptographicAttributeObjectCollection unsignedAttrs)
        {
            if (unsignedAttrs == null) {
                return;
            }

            foreach (CryptographicAttributeObject unsignedAttr in unsignedAttrs) {
                if (unsignedAttr.Oid.Value == am.bkj(1512969636)) {
                    // Only the first value of the timestamp attribute is read.
                    if (unsignedAttr.Values.Count > 0) {
                        mProperties.SigningTime = TimeStampCryptography.ValidateTimestampData(unsignedAttr.Values[0].RawData);
                    }
                    mProperties.IsTimestamped = mProperties.SigningTime != System.DateTime.MinValue;
                }
            }
        }
        #region Certificate validator
        /// <summary>
        /// Builds the certificate chain for the certificate at the signing time
        /// and checks whether it is trusted.
        /// </summary>
        /// <param name="cert">Signer certificate.</param>
        /// <param name="certStore">Extra certificates to use when building the chain.</param>
        /// <param name="embraceWindowsStore">Whether a chain trusted by the system is accepted.</param>
        protected bool ValidateCertificateChain(X509Certificate2 cert, X509Certificate2Collection certStore, bool embraceWindowsStore)
        {
            // MinValue means no usable signing time. The chain is not built, the result is
            // untrusted, and IsTimeValid is left as it was.
            if (mProperties.SigningTime == System.DateTime.MinValue) {
                return false;
            }
            
            try {
                X509Chain chain = new X509Chain();
                if (certStore != null) {
                    chain.ChainPolicy.ExtraStore.AddRange(certStore);
                }
                // Verifying at the signing time lets a certificate that has expired since then
                // still build a valid chain.
                chain.ChainPolicy.VerificationTime = mProperties.SigningTime;
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck; // LTV Validation runs separately
                // The return value is ignored; trust and time validity are read from ChainStatus
                // instead.
                chain.Build(cert);

                bool hasValidTrust = true;
                // Assumed valid until a NotTimeValid status is found.
                mProperties.IsTimeValid = true;
                mProperties.CertificateChain = chain;
                foreach (X509ChainStatus chainStatus in chain.ChainStatus) {
                    if ((chainStatus.Status & X509ChainStatusFlags.NotTimeValid) == X509ChainStatusFlags.NotTimeValid) {
                        mProperties.IsTimeValid = false;
                    }
                    if ((chainStatus.Status & X509ChainStatusFlags.UntrustedRoot) == X509ChainStatusFlags.UntrustedRoot) {
                        hasValidTrust = false;
                    }
                    // Any status other than NotTimeValid removes trust. A chain that is only out
                    // of date therefore stays trusted, with IsTimeValid false.
                    if ((chainStatus.Status & ~X509ChainStatusFlags.NotTimeValid) != X509ChainStatusFlags.NoError) {
                        hasValidTrust = false;
                    }
                }

                // Element 0 is the signer's certificate, followed by the chain up to the root.
                mProperties.TrustChainCertificates = new X509Certificate2Collection();
                foreach (X509ChainElement t in chain.ChainElements) {
                    mProperties.TrustChainCertificates.Add(t.Certificate);
                }
                // System trust counts only when embraceWindowsStore is true. Otherwise a user
                // certificate must appear somewhere in the built chain.
                return embraceWindowsStore && hasValidTrust ? true : ChainHasUserTrustAnchor(mProperties.TrustChainCertificates);
            } catch (Exception e) {
                throw new Exception(am.bkj(1512969605), e);
            }
        }
     
        /// <summary>
        /// Checks whether the TrustAnchor is configured by user
        /// </summary>
        /// <param name="chainCertificates">The certificates of the chain.</param>
        /// <returns>true if a chain certificate is contained in users trusted certificates.</returns>
        protected bool ChainHasUserTrustAnchor(X509Certificate2Collection chainCertificates)
        {
            foreach (X509Certificate2 cert in chainCertificates) {
                // Any element matches, including the signer's own certificate or an intermediate,
                // not only the root.
                if (mProperties.CertificatesFromUser.Contains(cert)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Whether the exception message indicates a known cryptographic failure.
        /// </summary>
        /// <param name="excMsg"></param>
        /// <returns></returns>
        internal static bool IsKnownCryptographicFailure(string excMsg)
        {
            // Matched by substring of the exception message. Only these messages cause
            // CheckIntegrity to throw.
            return excMsg.Contains(am.bkj(1512969839)) ||
                excMsg.Contains(am.bkj(1512969569)) ||
                excMsg.Contains(am.bkj(1512969549)) ||
                excMsg.Contains(am.bkj(1512969513));
        }
        #endregion
    }
}
