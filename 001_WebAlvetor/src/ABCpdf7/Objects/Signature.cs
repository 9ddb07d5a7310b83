/*
 * Wraps a PDF signature field. Each Sign overload loads a certificate into the shared CMS signer,
 * writes the signer name and signing time onto the field, and builds a SignatureHelper. Validate
 * runs an X509 validator and caches whether the field was modified and whether it is trusted.
 * Field entries such as Location, Reason and SubFilter are read and written through
 * Doc.GetInfo/SetInfo keyed by this field's ID. The nested SignatureDoc adapter exposes the Doc to
 * the X509 code, including a lookup that hands back a signature's helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using SigningCertificate = WebAlvetor.ABCpdf14.Internal.CMS.SigningCertificate;

namespace WebAlvetor.ABCpdf7.Objects
{
	/// <summary>
	/// A digital Signature Field.
	/// </summary>
	[Category("Component"), Description("A digital Signature Field.")]
	public partial class Signature : Field
	{
		//
		#region Enums
		//

		/// <summary>
		/// The validation policy type for certificates.
		/// </summary>
		[Category("Settings"), Description("The validation policy type for certificates.")]
		public enum ValidationPolicyType
		{
			/// <summary>
			/// Certificate must have been signed with specified public keys.
			/// </summary>
			[Category("Settings"), Description("Certificate must have been signed with specified public keys.")]
			CertificateSignatureOnly,
			/// <summary>
			/// Chain must have a trusted root.
			/// </summary>
			[Category("Settings"), Description("Chain must have a trusted root.")]
			EntireChainTrust,
		}

		//
		#endregion
		//

		internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();
		/// <summary>
		/// Null until a Sign overload completes. Each Sign call clears it first, so a failed sign
		/// leaves no helper from an earlier attempt.
		/// </summary>
		internal X509.SignatureHelper SignatureHelper;

		/// <summary>
		/// Set only by Validate, so it stays false until a validation has succeeded.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mValid = false;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		ValidationPolicyType mValidationPolicy = ValidationPolicyType.CertificateSignatureOnly;
		/// <summary>
		/// Starts true, so IsModified reports true until Validate has actually run and cleared it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool mModified = true;

		//
		#region Defaults
		//

		internal Signature(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{}

		//
		#endregion
		//
		#region Public Properties
		//

		/// <summary>
		/// The validation policy for certificates.
		/// </summary>
		[Category("Settings"), Description("The validation policy for certificates.")]
		public ValidationPolicyType ValidationPolicy
		{
			get { return mValidationPolicy; }
			set { mValidationPolicy = value; }
		}

		//
		#endregion
		//
		#region Public Member Functions
		//

		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		[Category("Operation"), Description("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates()
		{
			// The certificate count is discarded.
			int outCount;
			return GetCertificates(out outCount);
		}

		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		[Category("Operation"), Description("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates(out int outCount)
		{
			// Reads through a fresh SignatureDoc adapter over Doc, passing this field's ID and
			// SubFilter.
			return X509.GetCertificates(GetSignatureDoc(Doc), ID, SubFilter, out outCount);
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(string path, string password)
		{
			// A missing file is reported as a certificate-not-found error before any stream is
			// opened.
			if (!File.Exists(path))
				throw PDFException.Create(WebAlvetor.ABCpdf14.Internal.CMS.SigningCertificate.kCertificateNotFound);

			// The file stream is disposed after signing, including when Sign throws.
			using (var fileStream = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read))
				Sign(fileStream, password);
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(byte[] data, string password)
		{
			var stream = new MemoryStream(data);
			try
			{
				Sign(stream, password);
			}
			finally
			{
				// Disposed in finally, so the memory stream is released even when signing fails.
				stream.Dispose();
			}
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(Stream stream, string password)
		{
			// The certificate is extracted before SignatureHelper is cleared. A bad stream or
			// password therefore throws while the previous helper is still in place.
			var exportableCert = SigningCertificate.GetExportableCertFromStream(stream, password);

			// Cleared before the signer is touched, so any failure below leaves SignatureHelper
			// null rather than stale.
			SignatureHelper = null;
			try
			{
				// The size multiplier is read from the document's info on object 0 on every sign,
				// so changes between calls take effect.
				CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, WebAlvetor.ABCpdf14.Internal.ObjectMethod.SignatureSizeMultiplier);
				// This overload always passes silent as true and includes the whole certificate
				// chain.
				CMSSigner.Initialise(exportableCert, null, null, true, X509IncludeOption.WholeChain);
				// The signer name and signing time are copied onto the field as soon as the signer
				// is initialised.
				Signer = CMSSigner.SignerName;
				SigningUtcTime = CMSSigner.SigningTime;
				// Built last, so a helper exists only when every earlier step succeeded.
				SignatureHelper = new X509.SignatureHelper(CMSSigner);
			}
			catch (PDFException) { throw; }
			catch (Exception e)
			{
				// Any non-PDF exception is converted to a PDFException; PDFExceptions pass through
				// unchanged.
				throw PDFException.Transcode(e, false);
			}
		}

		/// <summary>
		/// Sign a signature using a private key.
		/// </summary>
		[Category("Settings"), Description("Sign a signature using a private key.")]
		public void Sign(X509Certificate2 cert, bool silent)
		{
			SignatureHelper = null;
			try
			{
				CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, WebAlvetor.ABCpdf14.Internal.ObjectMethod.SignatureSizeMultiplier);
				// Same sequence as the stream overload, but the caller chooses whether signing is
				// silent.
				CMSSigner.Initialise(cert, null, null, silent, X509IncludeOption.WholeChain);
				Signer = CMSSigner.SignerName;
				SigningUtcTime = CMSSigner.SigningTime;
				SignatureHelper = new X509.SignatureHelper(CMSSigner);
			}
			catch (PDFException) { throw; }
			catch (Exception e)
			{
				throw PDFException.Transcode(e, false);
			}
		}

		/// <summary>
		/// Commit a previously signed signature to the document.
		/// </summary>
		[Category("Settings"), Description("Commit a previously signed signature to the document.")]
		public void Commit()
		{
			// Commits the whole document, not just this field.
			Doc.Commit();
		}

		internal DateTime SigningTime
		{
			// CMSSigner is created with the field, so the MinValue fallback applies only if it is
			// later set to null.
			get { return CMSSigner != null ? CMSSigner.SigningTime : DateTime.MinValue; }
		}

		internal string Filter
		{
			get { return Doc.GetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.Filter);; }
			set { Doc.SetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.Filter, value); }
		}

		internal string SubFilter
		{
			get { return Doc.GetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.SubFilter); }
			set { Doc.SetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.SubFilter, value); }
		}

		/// <summary>
		/// The location of the signing.
		/// </summary>
		[Category("Settings"), Description("The location of the signing.")]
		public string Location
		{
			get { return Doc.GetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.Location); }
			set { Doc.SetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.Location, value); }
		}

		/// <summary>
		/// The reason for signing.
		/// </summary>
		[Category("Settings"), Description("The reason for signing.")]
		public string Reason
		{
			get { return Doc.GetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.Reason); }
			set { Doc.SetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.Reason, value); }
		}

		/// <summary>
		/// The name of the person signing.
		/// </summary>
		[Category("Settings"), Description("The name of the person signing.")]
		public string Signer
		{
			get { return Doc.GetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.Signer); }
			set { Doc.SetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.Signer, value); }
		}

		/// <summary>
		/// The time of signing in UTC format.
		/// </summary>
		[Category("Settings"), Description("The time of signing in UTC format.")]
		public DateTime SigningUtcTime
		{
			get
			{
				// A default DateTime means the entry could not be read, which raises an error
				// instead of returning MinValue.
				var dt = Doc.GetInfoDate(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.SigningUTCTime);
				if (dt == default(DateTime))
					throw PDFException.Create(kErrorGettingSigningTime);

				// The stored value is only labelled UTC, not converted.
				return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
			}
			// An Unspecified value is assumed to already be UTC. Local and Utc values are passed
			// through with their kind intact.
			set { Doc.SetInfo(ID, WebAlvetor.ABCpdf14.Internal.ObjectMethod.SigningUTCTime, value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value); }
		}

		/// <summary>
		/// True if the PDF was modified after signing.
		/// </summary>
		[Category("Settings"), Description("True if the PDF was modified after signing.")]
		public bool IsModified
		{
			get { return mModified; }
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		[Category("Settings"), Description("Check and validate the status of this signature.")]
		public bool Validate()
		{
			return Validate(null);
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		[Category("Settings"), Description("Check and validate the status of this signature.")]
		public bool Validate(string[] certificates)
		{
			// Both flags are reset first. With no Doc, or when the validator throws, the result is
			// not valid and the field is treated as modified.
			mModified = true;
			mValid = false;
			var doc = Doc;
			if (doc != null)
				try
				{
					// Supplied certificates are imported into the document's cache, so they remain
					// available to later validations.
					if (certificates != null)
						doc.mCertCache.ImportRange(certificates);
					var validator = new X509.SignatureValidator(GetSignatureDoc(doc), ID, SubFilter, SigningUtcTime);
					// Only EntireChainTrust turns on chain validation; the default policy checks
					// the certificate signature alone.
					validator.ChainValidationPolicy = mValidationPolicy == ValidationPolicyType.EntireChainTrust;
					validator.Validate(true);
					// Both flags are taken from the validator only after Validate returns
					// normally.
					mModified = validator.IsModified;
					mValid = validator.IsTrusted;
				}
				catch (PDFException) { throw; }
				catch (Exception e)
				{
					throw PDFException.Transcode(e, false);
				}
			return mValid;
		}

		internal static IAbstractDoc GetSignatureDoc(Doc doc)
		{
			// A new adapter is created on every call and holds only a reference to the Doc.
			return new SignatureDoc(doc);
		}

		private sealed partial class SignatureDoc : IAbstractDoc
		{
			private Doc mDoc;

			public SignatureDoc(Doc doc)
			{
				mDoc = doc;
			}

			public int Root
			{
				get { return mDoc.Root; }
			}

			public CertificateCache CertificatesFromUser
			{
				get { return mDoc.mCertCache; }
			}

			public int AddObject(string markup)
			{
				return mDoc.AddObject(markup);
			}

			public string GetInfo(int theObjectID, string theKey)
			{
				return mDoc.GetInfo(theObjectID, theKey);
			}

			public int GetInfoInt(int theObjectID, string theKey)
			{
				return mDoc.GetInfoInt(theObjectID, theKey);
			}

			public long GetInfoInt64(int theObjectID, string theKey)
			{
				return XUtils.KeepAlive(mDoc, mDoc.mDoc.GetInfoInt64(theObjectID, theKey));
			}

			public void SetInfo(int theObjectID, string theKey, string theValue)
			{
				mDoc.SetInfo(theObjectID, theKey, theValue);
			}

			public void SetInfo(int theObjectID, string theKey, int theValue)
			{
				mDoc.SetInfo(theObjectID, theKey, theValue);
			}

			public NMem GetDataInternal(int[] markupIDArray, out long outSize)
			{
				// Passes a null invoke delegate and returns the native memory block together with
				// its size.
				return XUtils.KeepAlive(mDoc, XUtils.GetData(mDoc.mDoc, (WebAlvetor.ABCpdf14.Internal.ManagedResource.ManagedResourceManager.InvokeDelegate)null, markupIDArray, out outSize));
			}

			public byte[] ConvertTextToDataInternal(int attr1, int attr2, string plainText, bool attr3, bool attr4, bool attr5)
			{
				return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, attr1, attr2, plainText, attr3, attr4, attr5));
			}

			public byte[] ConvertTextToDataInternal(int attr1, int attr2, byte[] plainText, bool attr3, bool attr4, bool attr5)
			{
				return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, attr1, attr2, plainText, attr3, attr4, attr5));
			}

			public IntPtr GetUnderlyingStreamData(long inOffset, int inObjID)
			{
				return XUtils.KeepAlive(mDoc, XUtils.GetUnderlyingStreamData(mDoc.mDoc, inOffset, inObjID));
			}

			public long GetRevisionEOF(int rev)
			{
				// Asks the object soup for the end-of-file offset of the given revision.
				return XUtils.KeepAlive(mDoc.ObjectSoup, mDoc.ObjectSoup.mSoup.GetRevisionEOF(rev));
			}

			public int FindSignatureHelper(out X509.SignatureHelper outSignatureHelper)
			{
				// When no signature is found, the method returns 0 and a null helper.
				var signature = FindSignature(mDoc.Form.Fields);
				if (signature != null)
				{
					outSignatureHelper = signature.SignatureHelper;
					return signature.ID;
				}

				outSignatureHelper = null;
				return 0;
			}

			public int AddStreamObject(byte[] data)
			{
				// Adds a new stream object to the document's soup, compresses it, and returns its
				// new ID.
				var streamObject = new StreamObject(mDoc.ObjectSoup, data);
				streamObject.Compress();
				return streamObject.ID;
			}

			public byte[] GetStreamObjectData(int id)
			{
				var stream = mDoc.ObjectSoup[id] as StreamObject;
				// An ID that is not a stream object yields null rather than an error.
				if (stream == null) return null;
				byte[] result;
				using (var raw = stream.mIndirectObject.GetStreamRawData(true))
				{
					if (raw == null)
						throw PDFException.Create(kStreamObject + id + kIsNotAStream);

					// Sizes above int.MaxValue are rejected because the array length and the copy
					// count are ints.
					if (raw.Size > int.MaxValue)
						throw PDFException.Create(kSignedContentsTooLarge + id + kIsTooLarge);

					result = new byte[raw.Size];
					// Copies the raw native stream bytes into a managed array.
					SafeUtils.Marshal_Copy(raw.Data, result, 0, (int) raw.Size);
				}
				// Keeps the stream object alive until the native data has been copied.
				GC.KeepAlive(stream);
				return result;
			}

			public void SetVersion(int attr1, int attr2)
			{
				var mooseObj = mDoc.ObjectSoup[attr1];
				// The incoming value is reduced by 10 before comparison. For example, 17 becomes
				// 7, and Version is raised to 7 only if it is currently lower. Version is never
				// lowered.
				attr2 -= 10;
				if (mooseObj.Version < attr2) mooseObj.Version = attr2;
			}
		}
		#endregion
	}
}
