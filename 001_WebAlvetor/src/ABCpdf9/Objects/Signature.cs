/*
 * Signs a PDF signature field with a CMS signer and checks an existing signature. Each Sign
 * overload loads or receives a certificate, then configures the shared CMSSigner with the
 * document's signature size multiplier and the timestamp URL. It copies the signer name and
 * signing time into the field and stores a SignatureHelper, and Commit hands the work to the
 * document. Validate resets four status flags, runs a SignatureValidator over a SignatureDocument
 * adapter and copies its results into those flags. SignatureDocument forwards IAbstractDoc calls
 * to the Doc and lets the signing code find the helper that Sign stored.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf9.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.X509;
using WebAlvetor.ABCpdf14.Internal.CMS;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>A digital Signature Field.</summary>
	[Category("Component"), Description("A digital Signature Field.")]
	public partial class Signature : Field
	{
		/// <summary>
		/// Set only at the end of a Sign call that succeeds, and cleared at the start of every
		/// Sign, so a failed Sign leaves it null. FindSignatureHelper hands it to the signing code.
		/// </summary>
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] internal SignatureHelper SignatureHelper;
		/// <summary>
		/// One signer per field, reconfigured on every Sign call; SigningTime reads its time back.
		/// </summary>
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner ( );

		/// <summary>
		/// These three flags and m_bIsModified are written only by Validate; the public Is*
		/// properties just return them.
		/// </summary>
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] private bool m_bIsTrusted; 
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] private bool m_bIsTimeValid;
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] private bool m_bIsSecure;

		/// <summary>
		/// Starts true, so IsModified reports a change until a Validate run with a document clears
		/// it.
		/// </summary>
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] private bool m_bIsModified = true; 
		/// <summary>
		/// Read only when Sign runs, so TimestampServiceUrl must be set before Sign for the signer
		/// to use it.
		/// </summary>
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] private Uri m_ServiceUrl;
		/// <summary>
		/// Validate maps this enum to a bool: EntireChainTrust gives true and
		/// CertificateSignatureOnly gives false.
		/// </summary>
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] private ValidationPolicyType m_iValidationPolicy = ValidationPolicyType.EntireChainTrust;

		internal Signature ( NIndirectObject inIndirectObject, ObjectSoup objects ) : base ( inIndirectObject, objects ) {}

		/// <summary>The validation policy type for certificates.</summary>
		[Category("Settings"), Description("The validation policy type for certificates.")]
		public enum ValidationPolicyType
		{
			/// <summary>Chain must have a trusted root.</summary>
			[ Category ( "Settings" ), Description ( "Chain must have a trusted root." ) ]
			EntireChainTrust = 0,
			/// <summary>Certificate(s) must have been signed with specified public keys.</summary>
			[ Category ( "Settings" ), Description ( "Certificate(s) must have been signed with specified public keys." ) ]
			CertificateSignatureOnly = 1
		}

		/// <summary>The validation policy for certificates.</summary>
		[ Category ( "Settings" ), Description ( "The validation policy for certificates." ) ]
		public ValidationPolicyType ValidationPolicy
		{
			get
			{
				return m_iValidationPolicy;
			}
			set
			{
				m_iValidationPolicy = value;
			}
		}
	
		/// <summary>Return binary X509 certificate(s) data.</summary>
		[ Category ( "Operation" ), Description ( "Return binary X509 certificate(s) data." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
        public IEnumerable<byte[]> GetCertificates ( ) 
		{
			int outCount;
			// The certificate count is discarded.
			return GetCertificates ( out outCount );
		}

		/// <summary>Return binary X509 certificate(s) data.</summary>
		[ Category ( "Operation" ), Description ( "Return binary X509 certificate(s) data." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		[ SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
		public IEnumerable<byte[]> GetCertificates ( out int outCount ) 
		{
			// Each call wraps Doc in a new SignatureDocument adapter, and passes the field's ID
			// and the value stored under PDF:SubFilter.
			return ABCpdf14.Internal.X509.GetCertificates ( GetSignatureDoc ( Doc ), ID, SubFilter, out outCount );
		}

		/// <summary>Sign a signature using a private key and password.</summary>
		[ Category ( "Settings" ), Description ( "Sign a signature using a private key and password." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public void Sign ( string path, string password ) 
		{
			// Checked before opening, so a missing file raises a PDFException with this message.
			if ( !File.Exists ( path ) )
				throw PDFException.Create ( "Certificate file not found." );

			// The file stream is disposed once the stream overload of Sign returns or throws.
			using ( System.IO.FileStream fs = FileUtils.CreateFileStream ( path, FileMode.Open, FileAccess.Read ) )
				Sign ( fs, password );
		}

		/// <summary>Sign a signature using a private key and password.</summary>
		[ Category ( "Settings" ), Description ( "Sign a signature using a private key and password." ) ]
		[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
		public void Sign ( byte [ ] data, string password ) 
		{
			using ( var memoryStream = new MemoryStream ( data ) )
				Sign ( memoryStream, password );
		}

		/// <summary>Sign a signature using a private key and password.</summary>
		[ Category ( "Settings" ), Description ( "Sign a signature using a private key and password." ) ]
		public void Sign ( Stream stream, string password ) 
		{
			// This call runs before the try block, so its exceptions pass through without being
			// converted by PDFException.Transcode.
			var cert = SigningCertificate.GetExportableCertFromStream ( stream, password );

			// Cleared first so that a failed initialise cannot leave a helper from an earlier Sign
			// behind.
			SignatureHelper = null;
			try
			{
                // The multiplier is read from document info on object 0, under the key
                // Unsigned:SignatureSizeMultiplier.
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt ( 0, "Unsigned:SignatureSizeMultiplier" );
                CMSSigner.TimestampServiceUrl = m_ServiceUrl; 
                // The stream overload always passes silent as true and asks for the whole
                // certificate chain.
                CMSSigner.Initialise ( cert, null, null, true, X509IncludeOption.WholeChain );
				Signer = CMSSigner.SignerName;
				// Goes through the SigningUtcTime setter, so a time whose kind is Unspecified is
				// stored as UTC.
				SigningUtcTime = CMSSigner.SigningTime;
				SignatureHelper = new SignatureHelper ( CMSSigner );
	        }
			catch ( PDFException )
			{
				throw;
			} 
			catch ( Exception e )
			{
				// Any exception that is not a PDFException is converted to one; PDFExceptions are
				// rethrown as they are.
				throw PDFException.Transcode ( e, false );
			} 
		}

		/// <summary>Sign a signature using a private key.</summary>
		[ Category ( "Settings" ), Description ( "Sign a signature using a private key." ) ]
		public void Sign ( X509Certificate2 cert, bool silent ) 
		{
			SignatureHelper = null;
			try
			{
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt ( 0, "Unsigned:SignatureSizeMultiplier" );
                CMSSigner.TimestampServiceUrl = m_ServiceUrl;
                // Unlike the stream overload, the caller chooses the silent flag here.
                CMSSigner.Initialise ( cert, null, null, silent, X509IncludeOption.WholeChain );
				Signer = CMSSigner.SignerName;
				SigningUtcTime = CMSSigner.SigningTime;
				SignatureHelper = new SignatureHelper ( CMSSigner );
	        }
			catch ( PDFException )
			{
				throw;
			}
			catch ( Exception e )
			{
				throw PDFException.Transcode ( e, false );
			} 
		}

		/// <summary>Commit a previously signed signature to the document.</summary>
		[ Category ( "Settings" ), Description ( "Commit a previously signed signature to the document." ) ]
		public void Commit ( ) 
		{
			// Commits the whole document, not just this field.
			Doc.Commit ( );
		}

		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] 
		internal DateTime SigningTime 
		{
			// Returns DateTime.MinValue when the signer field is null; otherwise returns the
			// signer's time, which can differ from the stored SigningUtcTime.
			get { return CMSSigner == null ? DateTime.MinValue : CMSSigner.SigningTime; }
		}
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] 
		internal string Filter 
		{
			get { return GetInfo ( "PDF:Filter" ); }
			set { SetInfo ( "PDF:Filter", value ); }
		}
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] 
		internal string SubFilter 
		{
			get { return GetInfo ( "PDF:SubFilter" ); }
			set { SetInfo ( "PDF:SubFilter", value ); }
		}
		
		/// <summary>The location of the signing.</summary>
		[ Category ( "Settings" ), Description ( "The location of the signing." ) ]
		public string Location 
		{
			get { return GetInfo ( "Location" ); }
			set { SetInfo ( "Location", value ); }
		}
		
		/// <summary>The reason for signing.</summary>
		[ Category ( "Settings" ), Description ( "The reason for signing." ) ]
		public string Reason 
		{
			get { return GetInfo ( "Reason" ); }
			set { SetInfo ( "Reason", value ); }
		}
		
		/// <summary>The name of the person signing.</summary>
		[ Category ( "Settings" ), Description ( "The name of the person signing." ) ]
		public string Signer 
		{
			get { return GetInfo ( "Signer" ); }
			set { SetInfo ( "Signer", value ); }
		}

		/// <summary>The URL to a timestamping service.</summary>
		[ Category ( "Settings" ), Description ( "The URL to a timestamping service." ) ]
		public Uri TimestampServiceUrl 
		{
			get
			{
				return m_ServiceUrl;
			}
			set 
			{
                m_ServiceUrl = value;
            }
		}

		/// <summary>The time of signing in UTC format.</summary>
		[ Category ( "Settings" ), Description ( "The time of signing in UTC format." ) ]
		public DateTime SigningUtcTime 
		{
			// Reads the stored SigningTime. A default DateTime counts as missing and throws, so
			// Validate fails on a field that has never been given a time.
			get
			{
				var t = GetInfoDate ( "SigningTime" );
				if ( t == default ( DateTime ) )
					throw PDFException.Create ( "Signature has no signing time." );
				// Only the kind is changed to Utc; the clock value is not converted.
				return DateTime.SpecifyKind ( t, DateTimeKind.Utc );
			}
			set 
			{
				// Unspecified is marked as UTC without shifting the time, and Local or Utc values
				// pass through unchanged. For example, 10:00 Unspecified is stored as 10:00 UTC.
				SetInfoDate ( "SigningTime", value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind ( value, DateTimeKind.Utc ) : value );
			}
		}
		
		/// <summary>True if the PDF was modified after signing.</summary>
		[ Category ( "Settings" ), Description ( "True if the PDF was modified after signing." ) ]
		public bool IsModified 
		{
			get { return m_bIsModified; }
		}

		/// <summary>True if the signature's certificate is trusted according to ValidationPolicy.</summary>
		[ Category ( "Settings" ), Description ( "True if the signature's certificate is trusted according to ValidationPolicy." ) ]
		public bool IsTrusted 
		{
			get { return m_bIsTrusted; }
		}

		/// <summary>True if the signature's certificate was time-valid when the document was signed.</summary>
		[ Category ( "Settings" ), Description ( "True if the signature's certificate was time-valid when the document was signed." ) ]
		public bool IsTimeValid 
		{
			get { return m_bIsTimeValid; }
		}

		/// <summary>True if the signature and document look well formed and well applied.</summary>
		[ Category ( "Settings" ), Description ( "True if the signature and document look well formed and well applied." ) ]
		public bool IsSecure 
		{
			get { return m_bIsSecure; }
		}

		/// <summary>Check and validate the status of this signature.</summary>
		[ Category ( "Settings" ), Description ( "Check and validate the status of this signature." ) ]
		public bool Validate ( ) 
		{
			// The flags are reset before checking. If Doc is null, IsModified stays true and
			// Validate returns false.
			m_bIsModified = true; 
			m_bIsTrusted = false;
			m_bIsTimeValid = false;
			m_bIsSecure = true;
           
			var doc = Doc;
			if ( doc != null ) 
			{
				try 
				{
					// The SigningUtcTime getter throws here if there is no signing time. That
					// PDFException is rethrown, and the flags keep their reset values.
					var v = new SignatureValidator ( GetSignatureDoc ( doc ), ID, SubFilter, SigningUtcTime );
					v.ChainValidationPolicy = m_iValidationPolicy == ValidationPolicyType.EntireChainTrust;
					v.Validate ( true );

					m_bIsModified = v.IsModified;

					m_bIsTrusted = v.IsTrusted;
					m_bIsTimeValid = v.IsTimeValid;
					// The validator reports insecurity, so its value is inverted.
					m_bIsSecure = !v.IsUnsecure;
				}
				catch ( PDFException )
				{
					throw;
				}
				catch ( Exception e )
				{
					throw PDFException.Transcode ( e, false );
				}
			}

			// All four checks must pass. For example, a trusted, time-valid, secure signature in a
			// modified document returns false.
			return ( !IsModified && IsTrusted && IsTimeValid && IsSecure );
		}

		/// <summary>Check and validate the status of this signature.</summary>
		[ Category ( "Settings" ), Description ( "Check and validate the status of this signature." ) ]
		public bool Validate ( IEnumerable certificates ) 
		{
			// With null certificates the cache import is skipped, but validation still runs.
			var doc = certificates == null ? null : Doc;
			if ( doc != null ) 
			{
				Exception exception;
				// Import errors come back through the out parameter and are thrown as they are,
				// without Transcode.
				doc.mCertCache.AddOrImportRange ( certificates, out exception );
				if ( exception != null )
					throw exception;
			}

			return Validate ( );
		}

		/// <summary>Check and validate the status of this signature.</summary>
		[ Category ( "Settings" ), Description ( "Check and validate the status of this signature." ) ]
		public bool Validate ( string [ ] certificatePaths ) 
		{
			// With null paths the import is skipped; otherwise the paths are imported into the
			// document's certificate cache before validating.
			var doc = certificatePaths == null ? null : Doc;
			if ( doc != null ) 
				doc.mCertCache.ImportRange ( certificatePaths );

			return Validate ( );
		}

        private sealed partial class SignatureDocument : IAbstractDoc {
            private Doc _doc;
            public int Root {
                get {
                    return this._doc.Root;
                }
            }
            public CertificateCache CertificatesFromUser {
                get {
                    return this._doc.mCertCache;
                }
            }
            /// <summary>
            /// Null unless created by the GetSignatureDoc overload that takes a conformer; passed
            /// to XUtils.GetData.
            /// </summary>
            public ManagedResourceManager.InvokeDelegate conformer;
            public SignatureDocument(Doc doc) {
                this._doc = doc;
            }
            public int AddObject(string text) {
                return this._doc.AddObject(text);
            }
            public string GetInfo(int id, string type) {
                return this._doc.GetInfo(id, type);
            }
            public int GetInfoInt(int id, string type) {
                return this._doc.GetInfoInt(id, type);
            }
            public long GetInfoInt64(int id, string type) {
                return this._doc.GetInfoInt64(id, type);
            }
            public void SetInfo(int id, string type, string value) {
                this._doc.SetInfo(id, type, value);
            }
            public void SetInfo(int id, string type, int value) {
                this._doc.SetInfo(id, type, value);
            }
            public NMem GetDataInternal(int[] ids, out long length) {
                // XUtils.KeepAlive keeps the Doc reachable until the call on its mDoc returns.
                return XUtils.KeepAlive(this._doc, XUtils.GetData(this._doc.mDoc, this.conformer, ids, out length));
            }
            public byte[] ConvertTextToDataInternal(int first, int second, string text, bool flag1, bool flag2, bool flag3) {
                return XUtils.KeepAlive(this._doc, XUtils.ConvertTextToData(this._doc.mDoc, first, second, text, flag1, flag2, flag3));
            }
            public byte[] ConvertTextToDataInternal(int first, int second, byte[] data, bool flag1, bool flag2, bool flag3) {
                return XUtils.KeepAlive(this._doc, XUtils.ConvertTextToData(this._doc.mDoc, first, second, data, flag1, flag2, flag3));
            }
            public IntPtr GetUnderlyingStreamData(long offset, int length) {
                return XUtils.KeepAlive(this._doc, XUtils.GetUnderlyingStreamData(this._doc.mDoc, offset, length));
            }
            public long GetRevisionEOF(int revision) {
                // Keeps the ObjectSoup reachable while its mSoup is queried for the revision's end
                // of file.
                return XUtils.KeepAlive(this._doc.ObjectSoup, this._doc.ObjectSoup.mSoup.GetRevisionEOF(revision));
            }
            /// <summary>
            /// Returns the signature field's ID and its SignatureHelper. When no field is found, it
            /// returns 0 and sets the helper to null.
            /// </summary>
            public int FindSignatureHelper(out SignatureHelper helper) {
                var field = FindSignatureField(_doc.Form.Fields);
                if (field != null) {
                    helper = field.SignatureHelper;
                    return field.ID;
                }
                helper = null;
                return 0;
            }
            public int AddStreamObject(byte[] data) {
                // This StreamObject constructor adds the object to the soup. The data is then
                // compressed before the new ID is returned.
                var xStreamObject = new StreamObject(this._doc.ObjectSoup, data);
                xStreamObject.Compress();
                return xStreamObject.ID;
            }
            public byte[] GetStreamObjectData(int id) {
                // Returns null when the ID does not name a stream object.
                var xStreamObject = this._doc.ObjectSoup[id] as StreamObject;
                if (xStreamObject == null)
                {
                    return null;
                }
                byte[] bytes;
                // The raw data object is disposed when the using block ends, so the bytes are
                // copied out inside it.
                using (var decompressedStream = xStreamObject.mIndirectObject.GetStreamRawData ( true ) )
                {
                    if (decompressedStream == null)
                    {
                        throw PDFException.Create(string.Concat(new string[]
                        {
                            "Object [",
                            id.ToString(),
                            "] does not contain stream data"
                        }));
                    }
                    // A managed array length is an int, so sizes above 2147483647 are refused. For
                    // example, 2147483648 bytes throws instead of overflowing the cast.
                    if (decompressedStream.Size > 2147483647u)
                    {
                        throw PDFException.Create("GetStreamObjectData [" + id.ToString() + "] uses more than 2GB memory");
                    }
                    bytes = new byte[(int)decompressedStream.Size];
                    SafeUtils.Marshal_Copy(decompressedStream.Data, bytes, 0, (int)decompressedStream.Size);
                }
                // Keeps the stream object reachable until the copy from its native data has
                // finished.
                GC.KeepAlive(xStreamObject);
                return bytes;
            }
            public void SetVersion(int id, int version) {
                var xIndirectObject = this._doc.ObjectSoup[id];
                // The requested value is reduced by 10 before comparing, and the version is only
                // ever raised. For example, 17 becomes 7, so an object at 5 is raised to 7 and one
                // at 9 is left unchanged.
                version -= 10;
                if (xIndirectObject.Version < version)
                {
                    xIndirectObject.Version = version;
                }
            }
        }
        internal static IAbstractDoc GetSignatureDoc(Doc doc) {
            // Creates a new adapter on each call, with no conformer.
            return new SignatureDocument(doc);
        }

        internal static IAbstractDoc GetSignatureDoc(Doc doc, ManagedResourceManager.InvokeDelegate conformer)
        {
            // Same as the other overload, but the conformer is passed on to GetDataInternal.
            return new SignatureDocument(doc) { conformer = conformer };

        }
    }
}
