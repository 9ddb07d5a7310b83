/*
 * Tests chain building, the trusted certificate cache, and CRL and OCSP checks on certificates
 * made in memory. The Make methods issue RSA certificates with CertificateRequest, and Bc converts
 * each one to the BouncyCastle type that LTVChainBuilder, CRLVerifier and OCSPVerifier take. CRLs
 * and OCSP responses are built with BouncyCastle and signed with the root's private key.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Internal.CMS;
using Xunit;

namespace WebAlvetor.Tests
{
	public class CertificateChainTests
	{
		/// <summary>
		/// Self-signed CA: basic constraints mark it as a CA with no path length limit, and key
		/// usage allows it to sign certificates and CRLs.
		/// </summary>
		internal static X509Certificate2 MakeRoot(string name)
		{
			using (RSA key = RSA.Create(2048)) {
				CertificateRequest request = new CertificateRequest("CN=" + name, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
				request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
				// Create refuses a child certificate whose validity starts before its issuer's, so
				// the root starts two days back and the certificates it issues start one day back.
				return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-2), DateTimeOffset.UtcNow.AddYears(1));
			}
		}

		/// <summary>
		/// Issues a certificate for digital signatures only, signed by the given issuer, with
		/// serial bytes 1, 2, 3, 4.
		/// </summary>
		internal static X509Certificate2 MakeLeaf(X509Certificate2 root)
		{
			using (RSA key = RSA.Create(2048)) {
				CertificateRequest request = new CertificateRequest("CN=Signer", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
				using (X509Certificate2 cert = request.Create(root, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddMonths(6), new byte[] { 1, 2, 3, 4 })) {
					return cert.CopyWithPrivateKey(key);
				}
			}
		}

		/// <summary>
		/// Issues a CA certificate under the root, valid from a day ago for nine months, with
		/// serial bytes 5, 6, 7, 8.
		/// </summary>
		internal static X509Certificate2 MakeIntermediate(X509Certificate2 root)
		{
			using (RSA key = RSA.Create(2048)) {
				CertificateRequest request = new CertificateRequest("CN=Test Intermediate", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
				request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
				using (X509Certificate2 cert = request.Create(root, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddMonths(9), new byte[] { 5, 6, 7, 8 })) {
					// CertificateRequest.Create returns a certificate with no private key, and
					// MakeLeaf needs this intermediate's key to sign leaves, so the key is
					// attached here.
					return cert.CopyWithPrivateKey(key);
				}
			}
		}

		static Org.BouncyCastle.X509.X509Certificate Bc(X509Certificate2 cert)
		{
			// Parses the DER bytes again, which gives a separate BouncyCastle object for the same
			// certificate.
			return new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cert.RawData);
		}

		[Fact]
		public void ChainBuilderFindsIssuersUpToTheRoot()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			X509Certificate2 intermediate = MakeIntermediate(root);
			X509Certificate2 leaf = MakeLeaf(intermediate);
			// The store also holds an unrelated root, so the builder has to choose the issuer that
			// matches instead of any root it finds.
			var store = new List<Org.BouncyCastle.X509.X509Certificate> { Bc(MakeRoot("Other Root")), Bc(root), Bc(intermediate) };
			LTVChainBuilder builder = new LTVChainBuilder(Bc(leaf), store, DateTime.UtcNow);
			Assert.True(builder.Build());
			Assert.Equal(new[] { "CN=Signer", "CN=Test Intermediate", "CN=Test Root" }, builder.GetChain().ConvertAll(c => c.SubjectDN.ToString()).ToArray());
		}

		[Fact]
		public void ChainBuilderWithoutRootKeepsThePartialChain()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			X509Certificate2 intermediate = MakeIntermediate(root);
			var store = new List<Org.BouncyCastle.X509.X509Certificate> { Bc(intermediate) };
			LTVChainBuilder builder = new LTVChainBuilder(Bc(MakeLeaf(intermediate)), store, DateTime.UtcNow);
			// Build still succeeds when the top issuer is absent; the chain then ends at the
			// intermediate, which is not self-signed.
			Assert.True(builder.Build());
			Assert.Equal(new[] { "CN=Signer", "CN=Test Intermediate" }, builder.GetChain().ConvertAll(c => c.SubjectDN.ToString()).ToArray());
			Assert.False(new X509CertificateInfo(builder.GetChain()[1]).IsSelfSigned());
		}

		[Fact]
		public void TheTrustedCertificateCacheKeepsEachCertificateOnceAndRefusesOtherItems()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			X509Certificate2 other = MakeRoot("Other Root");
			var cache = new WebAlvetor.ABCpdf14.Internal.CertificateCache(false);
			// Only the first copy of root is counted. The second copy has the same bytes, 5 is not
			// a certificate and comes back in refused as a PDFException, and other is not added.
			Assert.Equal(1, cache.AddOrImportRange(new object[] { root, new X509Certificate2(root.RawData), 5, other }, out Exception refused));
			Assert.IsType<WebAlvetor.ABCpdf14.PDFException>(refused);
			Assert.True(cache.Contains(new X509Certificate2(root.RawData)));
			Assert.False(cache.Contains(other));

			// Certificates one after another in a stream are all read; one already held is not added again.
			byte[] both = new byte[root.RawData.Length + other.RawData.Length];
			root.RawData.CopyTo(both, 0);
			other.RawData.CopyTo(both, root.RawData.Length);
			// Both certificates in the buffer are read, but root is already held, so only other is
			// added and the count becomes 2.
			Assert.Equal(1, cache.Import(both));
			Assert.Equal(2, cache.CertificateCount);
		}

		[Fact]
		public void ACrlFromTheIssuerRevokesOnlySignaturesMadeAfterTheRevocation()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			X509Certificate2 leaf = MakeLeaf(root);
			// Cutting now to whole seconds matches the second precision of the times stored in the
			// CRL, so comparisons against them are exact.
			DateTime now = DateTime.UtcNow.AddTicks(-(DateTime.UtcNow.Ticks % TimeSpan.TicksPerSecond));
			var generator = new Org.BouncyCastle.X509.X509V2CrlGenerator();
			generator.SetIssuerDN(Bc(root).SubjectDN);
			generator.SetThisUpdate(now.AddHours(-1));
			generator.SetNextUpdate(now.AddDays(1));
			// The leaf is revoked 30 minutes before now, which lies inside the list's validity
			// from an hour ago to a day ahead.
			generator.AddCrlEntry(Bc(leaf).SerialNumber, now.AddMinutes(-30), Org.BouncyCastle.Asn1.X509.CrlReason.KeyCompromise);
			var key = Org.BouncyCastle.Security.DotNetUtilities.GetRsaKeyPair(root.GetRSAPrivateKey()).Private;
			byte[] crl = generator.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", key)).GetEncoded();

			var verifier = new CRLVerifier(null, null);
			Assert.True(verifier.Verify(Bc(leaf), Bc(root), crl, now, false));
			Assert.True(verifier.IsRevoked);
			Assert.Equal("KeyCompromise", verifier.RevocationReason);

			// Forty minutes back, the CRL is already in force but the revocation has not yet
			// happened, so Verify succeeds and the leaf is not revoked.
			Assert.True(verifier.Verify(Bc(leaf), Bc(root), crl, now.AddMinutes(-40), false));
			Assert.False(verifier.IsRevoked);

			// Before the CRL was issued it says nothing, and a CRL the signer's issuer did not sign is not used.
			Assert.False(verifier.Verify(Bc(leaf), Bc(root), crl, now.AddHours(-2), false));
			Assert.False(verifier.Verify(Bc(leaf), Bc(MakeRoot("Other Root")), crl, now, false));
		}

		[Fact]
		public void AnOcspResponseOfUnknownStatusDoesNotVerify()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			X509Certificate2 leaf = MakeLeaf(root);
			DateTime now = DateTime.UtcNow.AddTicks(-(DateTime.UtcNow.Ticks % TimeSpan.TicksPerSecond));
			var generator = new Org.BouncyCastle.Ocsp.BasicOcspRespGenerator(new Org.BouncyCastle.Ocsp.RespID(Bc(root).SubjectDN));
			// The response identifies the leaf by the root's name and key hashed with SHA-1 plus
			// the leaf's serial, and gives unknown status, valid from an hour ago to a day ahead.
			generator.AddResponse(new Org.BouncyCastle.Ocsp.CertificateID(Org.BouncyCastle.Ocsp.CertificateID.DigestSha1, Bc(root), Bc(leaf).SerialNumber), new Org.BouncyCastle.Ocsp.UnknownStatus(), now.AddHours(-1), now.AddDays(1), null);
			var key = Org.BouncyCastle.Security.DotNetUtilities.GetRsaKeyPair(root.GetRSAPrivateKey()).Private;
			var basic = generator.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", key), new[] { Bc(root) }, now);
			byte[] ocsp = new Org.BouncyCastle.Ocsp.OCSPRespGenerator().Generate(Org.BouncyCastle.Ocsp.OCSPRespGenerator.Successful, basic).GetEncoded();

			var verifier = new OCSPVerifier(null, null);
			Assert.Equal(Bc(leaf).SerialNumber, verifier.LoadOcsp(ocsp));
			// Unknown status is neither good nor revoked, so verification fails and IsRevoked
			// stays false.
			Assert.False(verifier.VerifyOcsp(Bc(leaf), now, false));
			Assert.False(verifier.IsRevoked);
		}
	}
}
