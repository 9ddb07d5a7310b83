/*
 * Provides a digital signature form field plus two PDF object wrappers: StreamObject for stream
 * data and TextLayer for chained text. Each Sign overload ends by initialising the shared
 * CMSSigner with a certificate, writing the signer name and time into the field, and storing a
 * SignatureHelper; Commit then commits the whole document. Validate resets its three status flags
 * to failing, runs an X509.SignatureValidator over a SignatureDoc adapter, and copies the results
 * back. SignatureDoc forwards IAbstractDoc calls to the Doc and keeps it reachable across native
 * calls. StreamObject and TextLayer forward to native wrappers, and TextLayer caches some values
 * after the first read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;

namespace WebAlvetor.ABCpdf8.Objects {

[System.ComponentModel.Category("Component"),
System.ComponentModel.Description("A digital Signature Field.")]
public partial class Signature : Field {
	/// <summary>
	/// Created once per field and reused. Each Sign call re-initialises it with the new
	/// certificate, size multiplier and timestamp URL, and SigningTime reads from it.
	/// </summary>
	internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();
	/// <summary>
	/// Non-null only after a Sign call succeeds, because both certificate-based Sign paths clear it
	/// first. SignatureDoc.FindSignatureHelper hands it out with the field's ID.
	/// </summary>
	internal X509.SignatureHelper SignatureHelper;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private Boolean mIsTrusted;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private Boolean mIsTimeValid;
	/// <summary>
	/// Starts true while the other two flags start false, so IsModified, IsTrusted and IsTimeValid
	/// report a failing state until Validate runs.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private Boolean mIsModified = true;
	/// <summary>
	/// Copied into CMSSigner only during Sign. Changing it after signing has no effect until the
	/// next Sign call.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private Uri mTimestampServiceUrl;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ValidationPolicyType mValidationPolicy;
	internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

/////////////////////
[System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The validation policy type for certificates.")]
public enum ValidationPolicyType {
	[System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("Chain must have a trusted root.")]
	EntireChainTrust,
	[System.ComponentModel.Category("Settings"),
	System.ComponentModel.Description("Certificate(s) must have been signed with specified public keys.")]
	CertificateSignatureOnly
}

[System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The validation policy for certificates.")]
public ValidationPolicyType ValidationPolicy {
	get {
		return mValidationPolicy;
	}
	set {
		mValidationPolicy = value;
	}
}

/////////////////////
[
System.ComponentModel.Category("Operation"),
System.ComponentModel.Description("Return binary X509 certificate(s) data."),
]
public IEnumerable<Byte[]> GetCertificates() {
	// The count is thrown away; callers get only the enumeration.
	Int32 dummyCount;
	return GetCertificates(out dummyCount);
}

/////////////////////
[
System.ComponentModel.Category("Operation"),
System.ComponentModel.Description("Return binary X509 certificate(s) data."),
]
public IEnumerable<Byte[]> GetCertificates(out Int32 outCount) {
	// Builds a fresh SignatureDoc adapter over the current document and passes this field's ID and
	// SubFilter entry. X509.GetCertificates sets outCount.
	return X509.GetCertificates(GetSignatureDoc(this.Doc), ID, SubFilter, out outCount);
}


/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Sign a signature using a private key and password."),
]
public void Sign(String path, String password) {
	// The existence check runs first, so a missing file raises a PDFException with this message
	// instead of failing when the stream is opened.
	if (!File.Exists(path)) throw PDFException.Create("Certificate file not found.");
	FileStream fs = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read);
	try {
		Sign(fs, password);
	}
	finally {
		// Disposed in finally, so the file handle is released even when certificate loading or
		// signing throws.
		fs.Dispose();
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Sign a signature using a private key and password."),
]
public void Sign(byte[] data, String password) {
	// The byte array is read through a MemoryStream that is disposed whatever Sign does.
	MemoryStream ms = new MemoryStream(data);
	try {
		Sign(ms, password);
	}
	finally {
		ms.Dispose();
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Sign a signature using a private key and password."),
]
public void Sign(Stream stream, String password) {
	// Loading runs outside the try below, so a bad stream or password throws before
	// SignatureHelper is cleared. That exception is not passed through Transcode.
	X509Certificate2 cert = SigningCertificate.GetExportableCertFromStream(stream, password);

	// Cleared before initialising, so a failure inside the try leaves no helper from an earlier
	// signing.
	SignatureHelper = null;
	try {
		// The multiplier is read from the document on each call, using object ID 0.
		CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, "SignatureSizeMultiplier");
		CMSSigner.TimestampServiceUrl = mTimestampServiceUrl;
		// This path always passes true for the silent flag, unlike the certificate overload, which
		// passes the caller's value.
		CMSSigner.Initialise(cert, null, null, true, X509IncludeOption.WholeChain);
		// The signer name and signing time are written into the field's Name and M entries, where
		// Signer and SigningUtcTime read them back.
		this.Signer = CMSSigner.SignerName;
		this.SigningUtcTime = CMSSigner.SigningTime;
		SignatureHelper = new X509.SignatureHelper(CMSSigner);
	}
	catch (PDFException) { throw; }
	catch (Exception ex) { throw PDFException.Transcode(ex); }
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Sign a signature using a private key."),
]
public void Sign(X509Certificate2 cert, Boolean silent) {
	SignatureHelper = null;
	try {
		CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, "SignatureSizeMultiplier");
		CMSSigner.TimestampServiceUrl = mTimestampServiceUrl;
		// The caller's silent value is passed through here.
		CMSSigner.Initialise(cert, null, null, silent, X509IncludeOption.WholeChain);
		this.Signer = CMSSigner.SignerName;
		this.SigningUtcTime = CMSSigner.SigningTime;
		SignatureHelper = new X509.SignatureHelper(CMSSigner);
	}
	catch (PDFException) { throw; }
	catch (Exception ex) { throw PDFException.Transcode(ex); }
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Commit a previously signed signature to the document."),
]
public void Commit() {
	// This commits the entire document through Doc, not just this field.
	Doc.Commit();
}

/////////////////////
internal DateTime SigningTime {
	get {
		// Returns MinValue only if CMSSigner is null. Otherwise it returns the signer's time,
		// unlike SigningUtcTime, which reads the M entry and throws when it is absent.
		return CMSSigner != null ? CMSSigner.SigningTime : DateTime.MinValue;
	}
}

/////////////////////
internal String Filter {
	get {
		// Reads and writes the field's F entry through the document by this field's ID.
		return Doc.GetInfo(ID, "F");
	}
	set {
		Doc.SetInfo(ID, "F", value);
	}
}

/////////////////////
internal String SubFilter {
	// Stored as the SubF entry. GetCertificates and Validate pass it to the X509 helpers.
	get {
		return Doc.GetInfo(ID, "SubF");
	}
	set {
		Doc.SetInfo(ID, "SubF", value);
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The location of the signing."),
]
public String Location {
	get {
		return Doc.GetInfo(ID, "Location");
	}
	set {
		Doc.SetInfo(ID, "Location", value);
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The reason for signing."),
]
public String Reason {
	get {
		return Doc.GetInfo(ID, "Reason");
	}
	set {
		Doc.SetInfo(ID, "Reason", value);
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The name of the person signing."),
]
public String Signer {
	get {
		return Doc.GetInfo(ID, "Name");
	}
	set {
		Doc.SetInfo(ID, "Name", value);
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The URL to a timestamping service."),
]
public Uri TimestampServiceUrl {
	get {
		return mTimestampServiceUrl;
	}
	set {
		mTimestampServiceUrl = value;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The time of signing in UTC format."),
]
public DateTime SigningUtcTime {
	get {
		// A missing M entry comes back as default(DateTime), which is turned into an exception.
		// Validate reads this property, so validating a field with no signing time throws.
		DateTime dt = Doc.GetInfoDate(ID, "M");
		if (dt == default(DateTime)) throw PDFException.Create("No signing time.");
		// The stored value is always labelled UTC, whatever Kind GetInfoDate returned.
		return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
	}
	set {
		// An Unspecified value is relabelled UTC without shifting, so 12:00 is stored as 12:00
		// UTC. Local and Utc values reach SetInfo with their Kind unchanged.
		Doc.SetInfo(ID, "M", value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value);
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("True if the PDF was modified after signing."),
]
public Boolean IsModified {
	// This and the two flags below are snapshots from the last Validate call and do not refresh on
	// their own.
	get {
		return mIsModified;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("True if the signature's certificate is trusted according to ValidationPolicy."),
]
public Boolean IsTrusted {
	get {
		return mIsTrusted;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("True if the signature's certificate was time-valid when the document was signed."),
]
public Boolean IsTimeValid {
	get {
		return mIsTimeValid;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Check and validate the status of this signature."),
]
public Boolean Validate() {
	// All flags are reset to failing first, so they still read as failing if Doc is null or the
	// validator throws.
	mIsModified = true;
	mIsTrusted = false;
	mIsTimeValid = false;

	Doc doc = this.Doc;
	// With no document, no validation runs, and the method returns false because mIsModified stays
	// true.
	if (doc != null) {
		try {
			// SigningUtcTime is evaluated here and throws a PDFException when the field has no M
			// entry. The catch below rethrows it unchanged.
			X509.SignatureValidator validator = new X509.SignatureValidator(GetSignatureDoc(doc), ID, SubFilter, SigningUtcTime);
			// EntireChainTrust maps to true and CertificateSignatureOnly maps to false.
			validator.ChainValidationPolicy = mValidationPolicy == ValidationPolicyType.EntireChainTrust;
			validator.Validate(true);
			mIsModified = validator.IsModified;
			mIsTrusted = validator.IsTrusted;
			mIsTimeValid = validator.IsTimeValid;
		}
		catch (WebAlvetor.ABCpdf14.PDFException) { throw; }
		catch (Exception ex) { throw PDFException.Transcode(ex); }
	}
	// The signature passes only when the document is unmodified and the certificate is both
	// trusted and time-valid.
	return !IsModified && IsTrusted && IsTimeValid;
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Check and validate the status of this signature."),
]
public Boolean Validate(IEnumerable certificates) {
	// A null collection skips the import and simply revalidates against the cache as it stands.
	Doc doc = certificates != null ? this.Doc : null;
	if (doc != null) {
		Exception ex;
		// The cache belongs to the Doc, so added certificates remain for later validations on that
		// document. SignatureDoc.CertificatesFromUser exposes the same cache to the validator.
		doc.mCertCache.AddOrImportRange(certificates, out ex);
		// Import errors come back through the out parameter and are thrown only after the call
		// returns, before any validation runs.
		if (ex != null) throw ex;
	}
	return Validate();
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Check and validate the status of this signature."),
]
public Boolean Validate(String[] certificatePaths) {
	Doc doc = certificatePaths != null ? this.Doc : null;
	// Paths are imported into the same document-level cache. A null array skips the import.
	if (doc != null) doc.mCertCache.ImportRange(certificatePaths);
	return Validate();
}
	internal static IAbstractDoc GetSignatureDoc(Doc doc) {
		// A new adapter is made on each call. It holds only a reference to the Doc, so it sees the
		// document's current state.
		return new SignatureDoc(doc);
	}
	/// <summary>
	/// Adapts a Doc to IAbstractDoc for the X509 code. Calls that reach the native mDoc or mSoup
	/// directly are wrapped in XUtils.KeepAlive so the managed owner stays reachable until the
	/// native result is returned.
	/// </summary>
	private sealed class SignatureDoc : IAbstractDoc {
		private Doc mDocument;
		public SignatureDoc(Doc doc) {
			mDocument = doc;
		}
		public Int32 Root {
			get {
				return mDocument.Root;
			}
		}
		public CertificateCache CertificatesFromUser {
			get {
				return mDocument.mCertCache;
			}
		}
		public Int32 AddObject(String typeName) {
			return mDocument.AddObject(typeName);
		}
		public String GetInfo(Int32 objectID, String info) {
			return mDocument.GetInfo(objectID, info);
		}
		public Int32 GetInfoInt(Int32 objectID, String info) {
			return mDocument.GetInfoInt(objectID, info);
		}
		public Int64 GetInfoInt64(Int32 objectID, String info) {
			// This bypasses Doc's public API and calls mDoc directly. KeepAlive holds mDocument
			// until the native call has produced its value.
			return XUtils.KeepAlive(mDocument, mDocument.mDoc.GetInfoInt64(objectID, info));
		}
		public void SetInfo(Int32 objectID, String info, String value) {
			mDocument.SetInfo(objectID, info, value);
		}
		public void SetInfo(Int32 objectID, String info, Int32 value) {
			mDocument.SetInfo(objectID, info, value);
		}
		public NMem GetDataInternal(Int32[] objectIDPath, out Int64 size) {
			return XUtils.KeepAlive(mDocument, XUtils.GetData(mDocument.mDoc, null, objectIDPath, out size));
		}
		public Byte[] ConvertTextToDataInternal(Int32 objectID, Int32 subID, String text, Boolean option1, Boolean option2, Boolean option3) {
			return XUtils.KeepAlive(mDocument, XUtils.ConvertTextToData(mDocument.mDoc, objectID, subID, text, option1, option2, option3));
		}
		public Byte[] ConvertTextToDataInternal(Int32 objectID, Int32 subID, Byte[] text, Boolean option1, Boolean option2, Boolean option3) {
			return XUtils.KeepAlive(mDocument, XUtils.ConvertTextToData(mDocument.mDoc, objectID, subID, text, option1, option2, option3));
		}
		public IntPtr GetUnderlyingStreamData(Int64 pos, Int32 length) {
			return XUtils.KeepAlive(mDocument, XUtils.GetUnderlyingStreamData(mDocument.mDoc, pos, length));
		}
		public Int64 GetRevisionEOF(Int32 r) {
			// KeepAlive targets the ObjectSoup because the call goes through its mSoup.
			return XUtils.KeepAlive(mDocument.ObjectSoup, mDocument.ObjectSoup.mSoup.GetRevisionEOF(r));
		}
		public Int32 FindSignatureHelper(out X509.SignatureHelper helper) {
			// Searches the document's form fields. When FindSignature yields nothing, the method
			// returns ID 0 with a null helper.
			var sig = FindSignature(mDocument.Form.Fields);
			if (sig != null) {
				helper = sig.SignatureHelper;
				return sig.ID;
			}
			helper = null;
			return 0;
		}
		public Int32 AddStreamObject(Byte[] data) {
			// This constructor adds the stream to the soup, so it has an ID. The data is
			// compressed before the ID is returned.
			StreamObject strm = new StreamObject(mDocument.ObjectSoup, data);
			strm.Compress();
			return strm.ID;
		}
		public Byte[] GetStreamObjectData(Int32 objectID) {
			// The as-cast gives null for a missing object or one that is not a stream, and the
			// method then returns null.
			StreamObject strm = mDocument.ObjectSoup[objectID] as StreamObject;
			if (strm == null) return null;

			Byte[] ret;
			// The raw-data buffer is disposed by using once copied. A null result means the data
			// could not be read and is reported as encrypted.
			using (DecompressedStream x = strm.mIndirectObject.GetStreamRawData(true)) {
				if (x == null) throw PDFException.Create("Unable to retrieve stream data from object " + objectID.ToString() + ". Object was in encrypted format.");
				// A managed array is indexed by Int32, so sizes above Int32.MaxValue are rejected
				// before allocation.
				if (x.Size > Int32.MaxValue) throw PDFException.Create("Stream data from object " + objectID.ToString() + " is too large to process. Stream was " + x.Size.ToString() + ".");
				ret = new Byte[(Int32)x.Size];
				SafeUtils.Marshal_Copy(x.Data, ret, 0, (Int32)x.Size);
			}
			// Keeps strm reachable until the copy from its indirect object's buffer has finished.
			GC.KeepAlive(strm);
			return ret;
		}
		public void SetVersion(Int32 objectID, Int32 version) {
			IndirectObject io = mDocument.ObjectSoup[objectID];
			// The incoming value is reduced by 10 before comparing, so 17 is compared as 7. The
			// object's version is only ever raised, never lowered.
			version -= 10;
			if (io.Version < version) io.Version = version;
		}
	}
}

/// <summary>
/// Every operation goes through a fresh NStreamObject from mStreamObj and then keeps this object
/// alive, so the native stream is not finalised mid-call. Public constructors start with an empty
/// dictionary and join the soup when one is given. Internal string constructors add a Type entry
/// and do not join a soup.
/// </summary>
[System.ComponentModel.Category("Component"),
System.ComponentModel.Description("A PDF data stream.")]
public class StreamObject : IndirectObject {
	internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
	internal StreamObject(String type) : base("<</Type/" + type + ">>stream\r\n\r\nendstream") {
	}
	internal StreamObject(String path, String type) : base("<</Type/" + type + ">>stream\r\n\r\nendstream") {
		SetFile(path);
	}
	internal StreamObject(Byte[] data, String type) : base("<</Type/" + type + ">>stream\r\n\r\nendstream") {
		SetData(data);
	}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("StreamObject constructor."),
]
public StreamObject(ObjectSoup soup) : base("<<>>stream\r\n\r\nendstream") {
	// A null soup leaves the object unattached, so it has no place in any document yet.
	if (soup != null) soup.Add(this);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("StreamObject constructor."),
]
public StreamObject(ObjectSoup soup, String path) : base("<<>>stream\r\n\r\nendstream") {
	// SetFile runs before Add, so a read failure throws before the object joins the soup.
	SetFile(path);
	if (soup != null) soup.Add(this);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("StreamObject constructor."),
]
public StreamObject(ObjectSoup soup, Byte[] data) : base("<<>>stream\r\n\r\nendstream") {
	SetData(data);
	if (soup != null) soup.Add(this);
}
	/// <summary>
	/// Each access builds a new wrapper over the same mIndirectObject. No state is kept between
	/// calls.
	/// </summary>
	internal NStreamObject mStreamObj {
		get {
			return new NStreamObject(mIndirectObject);
		}
	}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The number of bytes of encoded stream data."),
]
public Int32 Length {
	get {
		return XUtils.KeepAlive(this, mStreamObj.Length);
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Whether the stream data is compressed or otherwise encoded."),
]
public Boolean Compressed {
	get {
		return XUtils.KeepAlive(this, mStreamObj.Compressed);
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The primary compression type."),
]
public CompressionType Compression {
	get {
		Int32 x = mStreamObj.Compression;
		GC.KeepAlive(this);
		// Numeric codes outside CompressionType become Unknown instead of an undefined enum value.
		if (!Enum.IsDefined(typeof(CompressionType), x)) return CompressionType.Unknown;
		return (CompressionType)x;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("All compression types, ordered in terms of the complete decompression sequence required for the stream."),
]
public CompressionType[] Compressions {
	get {
		Byte[] x = mStreamObj.Compressions;
		GC.KeepAlive(this);
		CompressionType[] ret = new CompressionType[x.Length];
		// Each byte is cast directly with no IsDefined check, so unlisted codes appear as raw enum
		// values rather than Unknown.
		for (Int32 i = 0; i < x.Length; i++) ret[i] = (CompressionType)x[i];
		return ret;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Get the raw binary content of the stream."),
]
public Byte[] GetData() {
	return XUtils.KeepAlive(this, mStreamObj.GetData());
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Set the raw binary content of the stream."),
]
public virtual void SetData(Byte[] value) {
	mStreamObj.SetData(value);
	GC.KeepAlive(this);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Set the raw binary content of the stream from data embedded in a file."),
]
public void SetFile(String path) {
	Byte[] data;
	try {
		// Read failures are transcoded. SetData runs only after a successful read, so a failure
		// leaves the existing stream data untouched.
		data = FileUtils.ReadDataFromFile(path);
	}
	catch (PDFException) { throw; }
	catch (Exception ex) { throw PDFException.Transcode(ex); }
	SetData(data);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Get the raw content of the stream as a string."),
]
public String GetText() {
	return XUtils.KeepAlive(this, mStreamObj.GetText());
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Set the raw content of the stream as a string."),
]
public void SetText(String value) {
	mStreamObj.SetText(value);
	GC.KeepAlive(this);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Compress the data in the stream."),
]
public void Compress() {
	mStreamObj.Compress();
	GC.KeepAlive(this);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Compress the data in the stream using Flate compression."),
]
public Boolean CompressFlate() {
	// Defaults force to false. CompressAsciiHex, CompressAscii85 and CompressRunLength below
	// follow the same pattern.
	return CompressFlate(false);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Compress the data in the stream using Flate compression."),
]
public Boolean CompressFlate(Boolean force) {
	return XUtils.KeepAlive(this, mStreamObj.CompressFlate(force, -1));
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Compress the data in the stream using ASCII Hex compression."),
]
public Boolean CompressAsciiHex() {
	return CompressAsciiHex(false);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Compress the data in the stream using ASCII Hex compression."),
]
public Boolean CompressAsciiHex(Boolean force) {
	return XUtils.KeepAlive(this, mStreamObj.CompressAsciiHex(force));
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Compress the data in the stream using ASCII85 (Base85) compression."),
]
public Boolean CompressAscii85() {
	return CompressAscii85(false);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Compress the data in the stream using ASCII85 (Base85) compression."),
]
public Boolean CompressAscii85(Boolean force) {
	return XUtils.KeepAlive(this, mStreamObj.CompressAscii85(force));
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Compress the data in the stream using run length compression."),
]
public Boolean CompressRunLength() {
	return CompressRunLength(false);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Compress the data in the stream using run length compression."),
]
public Boolean CompressRunLength(Boolean force) {
	return XUtils.KeepAlive(this, mStreamObj.CompressRunLength(force));
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Decompress the data in the stream."),
]
public Boolean Decompress() {
	return XUtils.KeepAlive(this, mStreamObj.Decompress());
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Clear the data and compression settings for the stream."),
]
public void ClearData() {
	mStreamObj.ClearData();
	GC.KeepAlive(this);
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Clear the cached, decompressed data for the stream."),
]
public void ClearCachedDecompressed() {
	// Works on mIndirectObject directly rather than through the stream wrapper.
	mIndirectObject.ClearStreamRawData();
	GC.KeepAlive(this);
}
	/// <summary>
	/// Hides the base MakeArray so callers get a StreamObject-typed array for the given IDs.
	/// </summary>
	internal static new StreamObject[] MakeArray(Int32[] inIDs, ObjectSoup inObjects) {
		return IndirectObject.MakeArray<StreamObject>(inIDs, inObjects);
	}
}

/// <summary>
/// Characters, FullText, TextStart and TextNext are cached in the nullable fields on first read and
/// never re-read afterwards. Lines, Truncated, Previous and EndPos query the native object each
/// time.
/// </summary>
[System.ComponentModel.Category("Component"),
System.ComponentModel.Description("A multistyled text object appearing on a page.")]
public class TextLayer : Layer {
	internal Int32? mCharacters;
	internal String mFullText;
	internal Int32? mTextStart;
	internal Int32? mTextNext;
	internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The number of characters appearing on the page."),
]
public Int32 Characters {
	get {
		if (!mCharacters.HasValue) {
			// The first read fills the cache. Later reads return the cached count without a native
			// call.
			mCharacters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0);
			GC.KeepAlive(this);
		}
		return mCharacters.Value;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The number of lines appearing on the page."),
]
public Int32 Lines {
	get {
		return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0));
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Whether the text had to be truncated."),
]
public Boolean Truncated {
	get {
		return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The previous text object in the text chain."),
]
public TextLayer Previous {
	get {
		if (mObjects != null) {
			// The previous layer's ID is looked up in the object soup. The as-cast yields null if
			// that object is not a TextLayer, and a layer with no soup returns null.
			return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0))] as TextLayer;
		}
		return null;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("Whether the text had to be truncated."),
]
public XPoint EndPos {
	get {
		// The native property is a string, which XPoint parses into a point.
		return new XPoint(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0)));
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain."),
]
public String FullText {
	get {
		if (mFullText == null) {
			mFullText = mIndirectObject.get_PropString(ObjectMethod.FullText, 0);
			GC.KeepAlive(this);
		}
		return mFullText;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The offset to the first character (in the full text) to be drawn onto this layer."),
]
public Int32 TextStart {
	get {
		if (!mTextStart.HasValue) {
			mTextStart = mIndirectObject.get_PropInt32(ObjectMethod.TextStart, 0);
			GC.KeepAlive(this);
		}
		return mTextStart.Value;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The offset to the last character (in the full text) to be drawn onto this layer."),
]
public Int32 TextEnd {
	get {
		// Built from two cached values: a TextStart of 10 with 25 Characters gives 35.
		return TextStart + Characters;
	}
}

/////////////////////
[
System.ComponentModel.Category("Settings"),
System.ComponentModel.Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain."),
]
public Int32 TextNext {
	get {
		if (!mTextNext.HasValue) {
			mTextNext = mIndirectObject.get_PropInt32(ObjectMethod.TextNext, 0);
			GC.KeepAlive(this);
		}
		return mTextNext.Value;
	}
	set {
		// The native write is skipped only when a cached value already equals the new one. With
		// nothing cached yet, it always writes, and the cache is updated after the write.
		if (mTextNext == null || mTextNext.Value != value) {
			mIndirectObject.set_PropInt32(ObjectMethod.TextNext, 0, value);
			GC.KeepAlive(this);
			mTextNext = value;
		}
	}
}
	/// <summary>
	/// Hides the base MakeArray to return a TextLayer-typed array.
	/// </summary>
	internal static new TextLayer[] MakeArray(Int32[] inIDs, ObjectSoup inObjects) {
		return IndirectObject.MakeArray<TextLayer>(inIDs, inObjects);
	}
}

}
