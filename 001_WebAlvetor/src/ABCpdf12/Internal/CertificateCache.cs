/*
 * Holds a set of .NET certificates without duplicates, keyed by the thumbprint strings from
 * GetCertHashString. Certificates can be added one at a time, or from files and byte arrays that
 * Bouncy Castle's parser reads until it runs out of certificates; each parsed certificate is
 * re-encoded into an X509Certificate2. Every addition goes through AddInternal, which keeps the
 * collection and the hash list in step, and Clear empties both.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using WebAlvetor.Org.BouncyCastle.X509;

namespace WebAlvetor.ABCpdf12.Internal
{
    internal sealed class CertificateCache
    {
        private X509Certificate2Collection _certificates = new X509Certificate2Collection();
        /// <summary>
        /// Thumbprint strings in the same order as _certificates. Contains looks here, not in the
        /// collection.
        /// </summary>
        private List<string> _certificateHashes = new List<string>();

        public CertificateCache()
        {
        }

        public X509Certificate2Collection Certificates { get { return this._certificates; } }
        public List<string> CertificateHashes { get { return this._certificateHashes; } }

        public bool Contains(string hash)
        {
            return this._certificateHashes.Contains(hash);
        }

        private void AddInternal(X509Certificate2 certificate)
        {
            string hash = certificate.GetCertHashString();
            if (_certificateHashes.Contains(hash)) return;
            _certificates.Add(certificate);
            _certificateHashes.Add(hash);
        }

        private void AddInternal(Stream streamContainingCertificates)
        {
            X509CertificateParser reader = new X509CertificateParser();

            X509Certificate certificate;
            // ReadCertificate returns null once the stream holds no more certificates, which ends
            // the loop, so an empty stream adds nothing.
            while ((certificate = reader.ReadCertificate(streamContainingCertificates)) != null)
            {
                X509Certificate2 dnCert = new X509Certificate2(certificate.GetEncoded());
                AddInternal(dnCert);
            }
        }

        public void Add(X509Certificate2 cert)
        {
            // The thumbprint check in AddInternal still runs after this one. A certificate the
            // collection does not report as contained is therefore skipped when its thumbprint is
            // already stored.
            if (!_certificates.Contains(cert))
            {
                AddInternal(cert);
            }
        }

        public void Add(string pathToFile)
        {
            using (FileStream cert = new FileStream(pathToFile, FileMode.Open, FileAccess.Read))
            {
                AddInternal(cert);
            }

        }

        public void Add(byte[] certs)
        {
            using (MemoryStream ms = new MemoryStream(certs, false))
            {
                AddInternal(ms);
            }
        }

        public void Add(string[] paths)
        {
            foreach (string s in paths)
            {
                Add(s);
            }
        }

        public void Clear()
        {
            _certificates.Clear();
            _certificateHashes.Clear();
        }
    }
}
