using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Internal;
using Xunit;

namespace WebAlvetor.Tests
{
	public class SignatureValidationTests
	{
		static X509Certificate2 MakeRoot(string name)
		{
			using (RSA key = RSA.Create(2048)) {
				CertificateRequest request = new CertificateRequest("CN=" + name, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
				request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
				return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-2), DateTimeOffset.UtcNow.AddYears(1));
			}
		}

		static X509Certificate2 MakeIntermediate(X509Certificate2 root)
		{
			using (RSA key = RSA.Create(2048)) {
				CertificateRequest request = new CertificateRequest("CN=Test Intermediate", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
				request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
				using (X509Certificate2 cert = request.Create(root, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddMonths(9), new byte[] { 5, 6, 7, 8 })) {
					return cert.CopyWithPrivateKey(key);
				}
			}
		}

		static Org.BouncyCastle.X509.X509Certificate Bc(X509Certificate2 cert)
		{
			return new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cert.RawData);
		}

		[Fact]
		public void ChainBuilderFindsIssuersUpToTheRoot()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			X509Certificate2 intermediate = MakeIntermediate(root);
			X509Certificate2 leaf = MakeLeaf(intermediate);
			var store = new System.Collections.Generic.List<Org.BouncyCastle.X509.X509Certificate> { Bc(MakeRoot("Other Root")), Bc(root), Bc(intermediate) };
			LTVChainBuilder builder = new LTVChainBuilder(Bc(leaf), store, DateTime.UtcNow);
			Assert.True(builder.Build());
			Assert.Equal(new[] { "CN=Signer", "CN=Test Intermediate", "CN=Test Root" }, builder.GetChain().ConvertAll(c => c.SubjectDN.ToString()).ToArray());
		}

		[Fact]
		public void ChainBuilderWithoutRootKeepsThePartialChain()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			X509Certificate2 intermediate = MakeIntermediate(root);
			var store = new System.Collections.Generic.List<Org.BouncyCastle.X509.X509Certificate> { Bc(intermediate) };
			LTVChainBuilder builder = new LTVChainBuilder(Bc(MakeLeaf(intermediate)), store, DateTime.UtcNow);
			Assert.True(builder.Build());
			Assert.Equal(new[] { "CN=Signer", "CN=Test Intermediate" }, builder.GetChain().ConvertAll(c => c.SubjectDN.ToString()).ToArray());
			Assert.False(new WebAlvetor.ABCpdf14.Internal.CMS.X509CertificateInfo(builder.GetChain()[1]).IsSelfSigned());
		}

		static X509Certificate2 MakeLeaf(X509Certificate2 root)
		{
			using (RSA key = RSA.Create(2048)) {
				CertificateRequest request = new CertificateRequest("CN=Signer", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
				using (X509Certificate2 cert = request.Create(root, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddMonths(6), new byte[] { 1, 2, 3, 4 })) {
					return cert.CopyWithPrivateKey(key);
				}
			}
		}

		// Signs the content as a detached PDF signature does, then validates other content against it.
		static SignatureProperties Validate(byte[] signedContent, byte[] checkedContent, X509Certificate2 signer, X509Certificate2 root, X509Certificate2 trusted)
		{
			SignedCms cms = new SignedCms(new ContentInfo(signedContent), true);
			CmsSigner cmsSigner = new CmsSigner(signer) { IncludeOption = X509IncludeOption.WholeChain };
			cmsSigner.Certificates.Add(root);
			cms.ComputeSignature(cmsSigner);

			SignedCms read = new SignedCms(new ContentInfo(checkedContent), true);
			read.Decode(cms.Encode());
			SignatureProperties properties = new SignatureProperties("adbe.pkcs7.detached", DateTime.Now);
			properties.CertificatesFromUser = new CertificateCache(trusted);
			new SignedCMSValidator(properties).Analyse(read);
			return properties;
		}

		[Fact]
		public void SignatureFromTrustedChainValidates()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			X509Certificate2 leaf = MakeLeaf(root);
			byte[] content = new byte[] { 37, 80, 68, 70, 45, 49, 46, 55 };
			SignatureProperties properties = Validate(content, content, leaf, root, root);
			Assert.False(properties.IsModified);
			Assert.True(properties.IsTrusted);
			Assert.True(properties.IsTimeValid);
			Assert.Equal("Signer", properties.Name);
		}

		[Fact]
		public void ChangedContentIsReportedModified()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			SignatureProperties properties = Validate(new byte[] { 1, 2, 3 }, new byte[] { 1, 2, 4 }, MakeLeaf(root), root, root);
			Assert.True(properties.IsModified);
		}

		[Fact]
		public void ChainToUnknownRootIsNotTrusted()
		{
			X509Certificate2 root = MakeRoot("Test Root");
			byte[] content = new byte[] { 1, 2, 3 };
			SignatureProperties properties = Validate(content, content, MakeLeaf(root), root, MakeRoot("Other Root"));
			Assert.False(properties.IsModified);
			Assert.False(properties.IsTrusted);
		}
	}
}
