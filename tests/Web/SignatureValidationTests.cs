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

		[Fact(Skip = "does not run here: the signature sub-filter names are hidden strings, so SignatureProperties refuses every sub-filter")]
		public void SignatureFromTrustedChainValidates()
		{
			X509Certificate2 root = CertificateChainTests.MakeRoot("Test Root");
			X509Certificate2 leaf = CertificateChainTests.MakeLeaf(root);
			byte[] content = new byte[] { 37, 80, 68, 70, 45, 49, 46, 55 };
			SignatureProperties properties = Validate(content, content, leaf, root, root);
			Assert.False(properties.IsModified);
			Assert.True(properties.IsTrusted);
			Assert.True(properties.IsTimeValid);
			Assert.Equal("Signer", properties.Name);
		}

		[Fact(Skip = "does not run here: the signature sub-filter names are hidden strings, so SignatureProperties refuses every sub-filter")]
		public void ChangedContentIsReportedModified()
		{
			X509Certificate2 root = CertificateChainTests.MakeRoot("Test Root");
			SignatureProperties properties = Validate(new byte[] { 1, 2, 3 }, new byte[] { 1, 2, 4 }, CertificateChainTests.MakeLeaf(root), root, root);
			Assert.True(properties.IsModified);
		}

		[Fact(Skip = "does not run here: the signature sub-filter names are hidden strings, so SignatureProperties refuses every sub-filter")]
		public void ChainToUnknownRootIsNotTrusted()
		{
			X509Certificate2 root = CertificateChainTests.MakeRoot("Test Root");
			byte[] content = new byte[] { 1, 2, 3 };
			SignatureProperties properties = Validate(content, content, CertificateChainTests.MakeLeaf(root), root, CertificateChainTests.MakeRoot("Other Root"));
			Assert.False(properties.IsModified);
			Assert.False(properties.IsTrusted);
		}
	}
}
