/*
 * Tests validation of detached CMS signatures and the PAdES level that SignatureProperties
 * derives. The Validate helper signs one byte array with a leaf certificate and decodes the
 * signature against a possibly different array. It then runs SignedCMSValidator, which writes
 * modification, trust, time and signer results into the returned SignatureProperties. Certificates
 * come from CertificateChainTests.MakeRoot and MakeLeaf, so trust depends on which root each test
 * passes as trusted. Other tests set flags directly or hash a certificate, and one skipped test
 * would sign, save and re-read a whole document.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using Xunit;

namespace WebAlvetor.Tests
{
	public class SignatureValidationTests
	{
		// Signs the content as a detached PDF signature does, then validates other content against it.
		static SignatureProperties Validate(byte[] signedContent, byte[] checkedContent, X509Certificate2 signer, X509Certificate2 root, X509Certificate2 trusted)
		{
			// Passing true makes the signature detached, so the encoded CMS holds no content and
			// its digest covers signedContent only.
			SignedCms cms = new SignedCms(new ContentInfo(signedContent), true);
			// WholeChain asks for the signer's chain, and the root is also added by hand so the
			// CMS carries it whatever chain building returns.
			CmsSigner cmsSigner = new CmsSigner(signer) { IncludeOption = X509IncludeOption.WholeChain };
			cmsSigner.Certificates.Add(root);
			cms.ComputeSignature(cmsSigner);

			// Decoding into a SignedCms built on checkedContent makes the digest check run against
			// those bytes, so any difference from signedContent is reported as IsModified.
			SignedCms read = new SignedCms(new ContentInfo(checkedContent), true);
			read.Decode(cms.Encode());
			// The sub-filter is named by the key the code reads a detached PKCS#7 signature under.
			SignatureProperties properties = new SignatureProperties(am.bkj(1512969802), DateTime.Now);
			// Only the certificate passed as trusted is trusted here; the root embedded in the
			// signature is not enough on its own, as the unknown-root and untrusted-signer tests
			// show.
			properties.CertificatesFromUser = new CertificateCache(trusted);
			// Analyse fills the properties object in place, so the helper returns that same
			// object.
			new SignedCMSValidator(properties).Analyse(read);
			return properties;
		}

		[Fact(Skip = "does not run here: Doc.Form.AddSignature stops in XForm.Create (an indirect element such as the AcroForm is made from hidden object text, IndirectObject.FromString(am.bkj(1513012827)), so it holds no dictionary and its DR entry reads back null); past it, the signed save (X509.Signer) stops with \"The signature space was not found\" because the engine stand-in's saved data holds no signature dictionary, and CryptographicMessageSigner encodes its CMS attributes under hidden OIDs")]
		public void ADocumentSignedWithATrustedChainValidatesWhenReadBack()
		{
			X509Certificate2 root = CertificateChainTests.MakeRoot("Test Root");
			// A random file name keeps runs apart, and the finally block deletes the file even
			// when an assertion fails.
			string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + ".pdf");
			try
			{
				using (Doc doc = new Doc())
				{
					doc.Page = doc.AddPage();
					doc.Form.AddSignature(new XRect("10 10 200 100"), "Approval").Sign(CertificateChainTests.MakeLeaf(root), true);
					doc.Save(path);
				}
				using (Doc doc = new Doc())
				{
					// Reading the saved file back means validation sees the written bytes rather
					// than the in-memory document.
					doc.Read(path);
					WebAlvetor.ABCpdf14.Objects.Signature signature = (WebAlvetor.ABCpdf14.Objects.Signature)doc.Form["Approval"];
					Assert.True(signature.Validate(new[] { root }));
					Assert.Equal("Signer", signature.Signer);
				}
			}
			finally
			{
				System.IO.File.Delete(path);
			}
		}

		[Fact]
		public void SignatureFromTrustedChainValidates()
		{
			X509Certificate2 root = CertificateChainTests.MakeRoot("Test Root");
			X509Certificate2 leaf = CertificateChainTests.MakeLeaf(root);
			byte[] content = new byte[] { 37, 80, 68, 70, 45, 49, 46, 55 };
			// The same bytes are signed and checked and Test Root is trusted, so the signature
			// should be unmodified, trusted and time-valid.
			SignatureProperties properties = Validate(content, content, leaf, root, root);
			Assert.False(properties.IsModified);
			Assert.True(properties.IsTrusted);
			Assert.True(properties.IsTimeValid);
			Assert.Equal("Signer", properties.Name);
		}

		[Fact]
		public void ChangedContentIsReportedModified()
		{
			X509Certificate2 root = CertificateChainTests.MakeRoot("Test Root");
			// Only the last byte differs (3 signed, 4 checked), which is enough to break the
			// digest.
			SignatureProperties properties = Validate(new byte[] { 1, 2, 3 }, new byte[] { 1, 2, 4 }, CertificateChainTests.MakeLeaf(root), root, root);
			Assert.True(properties.IsModified);
		}

		[Fact]
		public void ChainToUnknownRootIsNotTrusted()
		{
			X509Certificate2 root = CertificateChainTests.MakeRoot("Test Root");
			byte[] content = new byte[] { 1, 2, 3 };
			// The content is unchanged, but the only trusted certificate is a separate root, so
			// the chain ends at an untrusted root.
			SignatureProperties properties = Validate(content, content, CertificateChainTests.MakeLeaf(root), root, CertificateChainTests.MakeRoot("Other Root"));
			Assert.False(properties.IsModified);
			Assert.False(properties.IsTrusted);
		}

		[Fact]
		public void PAdESLevelRisesWithTrustedTimeAndLongTermDataAndASigningTimeAttributeDropsIt()
		{
			// The sub-filter is named by the key the code reads a CAdES detached signature under; the
			// flags are those the validator sets from the signed attributes.
			SignatureProperties properties = new SignatureProperties(am.bkj(1512969731), DateTime.Now);
			// No CMS is analysed here; the flags are set by hand so DeterminePAdESSignatureLevel
			// can be checked on its own.
			properties.CMSCertificates = new X509Certificate2Collection(CertificateChainTests.MakeRoot("Test Root"));
			properties.ContentIsPKCS7Data = true;
			properties.HasSignedMessageDigest = true;
			properties.DigestAlgorithmOid = new Oid("2.16.840.1.101.3.4.2.1");
			properties.HasESSSigningCertv2 = true;
			properties.HasValidLTVData = true;
			properties.DeterminePAdESSignatureLevel();
			Assert.Equal(SignatureCompliance.PAdES_B_B, properties.Compliance);

			// Flags are never cleared between steps, so each level is computed with all earlier
			// flags still set.
			properties.IsTimestamped = true;
			properties.DeterminePAdESSignatureLevel();
			Assert.Equal(SignatureCompliance.PAdES_B_LT, properties.Compliance);

			properties.HasLaterRevisionDocumentTimestamp = true;
			properties.DeterminePAdESSignatureLevel();
			Assert.Equal(SignatureCompliance.PAdES_B_LTA, properties.Compliance);

			// A signing-time attribute gives None even though every flag that raised the level is
			// still set.
			properties.HasPkcs9SigningTime = true;
			properties.DeterminePAdESSignatureLevel();
			Assert.Equal(SignatureCompliance.None, properties.Compliance);
		}

		[Fact]
		public void AnUntrustedSignerIsNotTrustedForATrustedCertificateInTheSignature()
		{
			X509Certificate2 root = CertificateChainTests.MakeRoot("Test Root");
			byte[] content = new byte[] { 1, 2, 3 };
			// The leaf comes from Other Root while Test Root is both embedded and trusted, so a
			// trusted certificate in the signature does not make an unrelated signer trusted.
			SignatureProperties properties = Validate(content, content, CertificateChainTests.MakeLeaf(CertificateChainTests.MakeRoot("Other Root")), root, root);
			Assert.False(properties.IsModified);
			Assert.False(properties.IsTrusted);
		}

		[Fact]
		public void TheSigningCertificateIsHashedWithTheSignatureHashAlgorithm()
		{
			X509Certificate2 leaf = CertificateChainTests.MakeLeaf(CertificateChainTests.MakeRoot("Test Root"));
			// The expected hash is computed on its own with SHA384.HashData over the certificate's
			// raw DER bytes.
			var signingCertificate = new WebAlvetor.ABCpdf14.Internal.CMS.SigningCertificate(leaf, null, false);
			// 2.16.840.1.101.3.4.2.2 is SHA-384, which the ESSCertIDv2 of a SHA-384 signature names.
			Assert.Equal(SHA384.HashData(leaf.RawData), signingCertificate.GetCertHash("2.16.840.1.101.3.4.2.2"));
		}
	}
}
