/*
 * Models a PDF digital signature field and the stream objects it works with. Every Sign overload
 * ends in Sign(cert, silent, oid, option). That call configures the shared CMSSigner, copies the
 * signer name and signing time into the field's info, and builds a SignatureHelper. When Commit
 * runs on the document, SignatureDoc.FindSignatureHelper can return that helper. Validate resets
 * the cached result flags and refills them from an X509.SignatureValidator, which reads the
 * document through a SignatureDoc adapter over the parent Doc. StreamObject wraps a native stream
 * object for data access and encoding, and keeps itself reachable after each native call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects {
  [Category("Component")]
  [Description("A digital Signature Field.")]
  public partial class Signature : Field, IEquatable<Signature> {
    /// <summary>
    /// Set only by a Sign call that completes, and cleared at the start of every Sign;
    /// SignatureDoc.FindSignatureHelper hands it to the document commit.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal X509.SignatureHelper SignatureHelper;
    /// <summary>
    /// Result of the last Validate; stays false until a Validate run with a stored signing time
    /// sets it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsTrusted;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsTimeValid;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsSecure;
    /// <summary>
    /// Hash algorithm reported by the last Validate; null before any run and while a run is under
    /// way.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Oid mAlgorithm;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Uri mTimestampServiceUrl;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ValidationPolicyType mValidationPolicy;
    /// <summary>
    /// Reused across Sign calls: each Sign reconfigures and re-initialises this same instance, and
    /// SigningTime reads it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();
    /// <summary>
    /// Starts true, so IsModified reports modified until a Validate run finds otherwise.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mIsModified = true;

    internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects, Field parent) : base(inIndirectObject, objects, parent) {
    }

    [Category("Settings")]
    [Description("Test whether the two Signatures are the same.")]
    public bool Equals(Signature other) {
      return base.Equals(other);
    }

    [Category("Settings")]
    [Description("The validation policy for certificates.")]
    public ValidationPolicyType ValidationPolicy {
      get { return mValidationPolicy; }
      set { mValidationPolicy = value; }
    }

    [Category("Operation")]
    [Description("Return binary X509 certificate(s) data.")]
    public IEnumerable<byte[]> GetCertificates() {
      int count;
      return GetCertificates(out count);
    }

    [Category("Operation")]
    [Description("Return binary X509 certificate(s) data.")]
    public IEnumerable<byte[]> GetCertificates(out int outCount) {
      return X509.GetCertificates(GetSignatureDoc(this.Doc), ID, SubFilter, out outCount);
    }

    [Category("Settings")]
    [Description("Sign a signature using a private key and password.")]
    public void Sign(string path, string password) {
      if (!File.Exists(path)) {
        throw PDFException.Create(am.bkj(1512974416));
      }
      using (FileStream stream = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read)) {
        Sign(stream, password, null);
      }
    }

    [Category("Settings")]
    [Description("Sign a signature using a private key and password.")]
    public void Sign(byte[] data, string password) {
      using (MemoryStream stream = new MemoryStream(data)) {
        Sign(stream, password, null);
      }
    }

    [Category("Settings")]
    [Description("Sign a signature using a private key and password.")]
    public void Sign(Stream stream, string password) {
      Sign(stream, password, null);
    }

    [Category("Settings")]
    [Description("Sign a signature using a private key and password.")]
    public void Sign(Stream stream, string password, Oid oid) {
      X509Certificate2 cert = CMS.SigningCertificate.GetExportableCertFromStream(stream, password);
      Sign(cert, true, oid, null);
    }

    [Category("Settings")]
    [Description("Sign a signature using a private key.")]
    public void Sign(X509Certificate2 cert, bool silent) {
      Sign(cert, silent, null, null);
    }

    [Category("Settings")]
    [Description("Sign a signature using a private key.")]
    public void Sign(X509Certificate2 cert, bool silent, Oid oid, X509IncludeOption? option) {
      SignatureHelper = null;
      try {
        CMSSigner.TimestampServiceUrl = mTimestampServiceUrl;
        // The multiplier is read from document info on object 0.
        CMSSigner.SignatureSizeMultiplier = this.Doc.GetInfoInt(0, am.bkj(1512974387));
        CMSSigner.Initialise(cert, null, oid, silent, option);
        Signer = CMSSigner.SignerName;
        SigningUtcTime = CMSSigner.SigningTime;
        SignatureHelper = new X509.SignatureHelper(CMSSigner);
      } catch (PDFException) {
        throw;
      } catch (Exception ex) {
        throw PDFException.Transcode(ex, false);
      }
    }

    [Category("Settings")]
    [Description("Commit a previously signed signature to the document.")]
    public void Commit() {
      this.Doc.Commit();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal DateTime SigningTime {
      get {
        if (CMSSigner == null) {
          return DateTime.MinValue;
        }
        return CMSSigner.SigningTime;
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string Filter {
      get { return GetInfo(am.bkj(1512974365)); }
      set { SetInfo(am.bkj(1512974365), value); }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string SubFilter {
      get { return GetInfo(am.bkj(1512974823)); }
      set { SetInfo(am.bkj(1512974823), value); }
    }

    [Category("Settings")]
    [Description("The location of the signing.")]
    public string Location {
      get { return GetInfo(am.bkj(1512974796)); }
      set { SetInfo(am.bkj(1512974796), value); }
    }

    [Category("Settings")]
    [Description("The reason for signing.")]
    public string Reason {
      get { return GetInfo(am.bkj(1512974804)); }
      set { SetInfo(am.bkj(1512974804), value); }
    }

    [Category("Settings")]
    [Description("The name of the person signing.")]
    public string Signer {
      get { return GetInfo(am.bkj(1512974782)); }
      set { SetInfo(am.bkj(1512974782), value); }
    }

    [Category("Settings")]
    [Description("The URL to a timestamping service.")]
    public Uri TimestampServiceUrl {
      get { return mTimestampServiceUrl; }
      set { mTimestampServiceUrl = value; }
    }

    [Category("Settings")]
    [Description("The time of signing in UTC format.")]
    public DateTime SigningUtcTime {
      get {
        DateTime time = GetInfoDate(am.bkj(1512974722));
        // default(DateTime) means no date is stored, so the getter throws instead of returning it.
        if (time == default(DateTime)) {
          throw PDFException.Create(am.bkj(1512974739));
        }
        // The stored value is always labelled Utc on return, whatever kind it had.
        return DateTime.SpecifyKind(time, DateTimeKind.Utc);
      }
      set {
        // A value of Unspecified kind is relabelled Utc with the same clock reading and not
        // shifted; Utc and Local values pass through unchanged.
        SetInfoDate(am.bkj(1512974722), value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value);
      }
    }

    [Category("Settings")]
    [Description("True if the PDF was modified after signing.")]
    public bool IsModified {
      get { return mIsModified; }
    }

    [Category("Settings")]
    [Description("True if the signature's certificate is trusted according to ValidationPolicy.")]
    public bool IsTrusted {
      get { return mIsTrusted; }
    }

    [Category("Settings")]
    [Description("True if the signature's certificate was time-valid when the document was signed.")]
    public bool IsTimeValid {
      get { return mIsTimeValid; }
    }

    /// <summary>
    /// Starts false, is set true at the start of each Validate, and afterwards mirrors the inverse
    /// of the validator's IsUnsecure.
    /// </summary>
    [Category("Settings")]
    [Description("True if the signature and document look well formed and well applied.")]
    public bool IsSecure {
      get { return mIsSecure; }
    }

    [Category("Settings")]
    [Description("The type of hash algorithm used in the signature.")]
    public Oid Algorithm {
      get { return mAlgorithm; }
    }

    [Category("Settings")]
    [Description("Check and validate the status of this signature.")]
    public bool Validate() {
      mIsModified = true;
      mIsTrusted = false;
      mIsTimeValid = false;
      mIsSecure = true;
      mAlgorithm = null;
      Doc doc = this.Doc;
      if (doc != null) {
        try {
          // Reads the stored signing time; the validator uses it for time checks.
          DateTime time = GetInfoDate(am.bkj(1512974722));
          X509.SignatureValidator validator = new X509.SignatureValidator(GetSignatureDoc(doc), ID, SubFilter, time);
          // Example: ValidationPolicy = CertificateSignatureOnly gives ChainValidationPolicy =
          // false.
          validator.ChainValidationPolicy = mValidationPolicy == ValidationPolicyType.EntireChainTrust;
          validator.Validate(true);
          mIsModified = validator.IsModified;
          // With no stored signing time, trust and time validity stay false, so Validate returns
          // false even if the validator approved them.
          if (time != default(DateTime)) {
            mIsTrusted = validator.IsTrusted;
            mIsTimeValid = validator.IsTimeValid;
          }
          mAlgorithm = validator.DigestAlgorithm;
          mIsSecure = !validator.IsUnsecure;
        } catch (PDFException) {
          throw;
        } catch (Exception ex) {
          throw PDFException.Transcode(ex, false);
        }
      }
      return !IsModified && IsTrusted && IsTimeValid && IsSecure;
    }

    [Category("Settings")]
    [Description("Check and validate the status of this signature.")]
    public bool Validate(IEnumerable certificates) {
      Doc doc = certificates == null ? null : this.Doc;
      if (doc != null) {
        Exception error;
        doc.mCertCache.AddOrImportRange(certificates, out error);
        if (error != null) {
          throw error;
        }
      }
      return Validate();
    }

    [Category("Settings")]
    [Description("Check and validate the status of this signature.")]
    public bool Validate(string[] certificatePaths) {
      Doc doc = certificatePaths == null ? null : this.Doc;
      if (doc != null) {
        doc.mCertCache.ImportRange(certificatePaths);
      }
      return Validate();
    }

    /// <summary>
    /// Returns a new adapter with no Conformer, so GetDataInternal passes null to XUtils.GetData.
    /// </summary>
    internal static IAbstractDoc GetSignatureDoc(Doc doc) {
      return new SignatureDoc(doc);
    }

    /// <summary>
    /// The conformer is stored on the adapter and forwarded on every GetDataInternal call.
    /// </summary>
    internal static IAbstractDoc GetSignatureDoc(Doc doc, ManagedResource.ManagedResourceManager.InvokeDelegate conformer) {
      return new SignatureDoc(doc) { Conformer = conformer };
    }

    /// <summary>
    /// Adapter that exposes the parent Doc through IAbstractDoc for the X509 signing and validation
    /// code. Calls that reach native data wrap their result in XUtils.KeepAlive, so the parent Doc
    /// or ObjectSoup stays reachable until the native result exists.
    /// </summary>
    private sealed class SignatureDoc : IAbstractDoc {
      private Doc mParentDoc;
      public ManagedResource.ManagedResourceManager.InvokeDelegate Conformer;

      public SignatureDoc(Doc doc) {
        mParentDoc = doc;
      }

      public int Root {
        get { return mParentDoc.Root; }
      }

      public CertificateCache CertificatesFromUser {
        get { return mParentDoc.mCertCache; }
      }

      public int AddObject(string content) {
        return mParentDoc.AddObject(content);
      }

      public string GetInfo(int id, string type) {
        return mParentDoc.GetInfo(id, type);
      }

      public int GetInfoInt(int id, string type) {
        return mParentDoc.GetInfoInt(id, type);
      }

      public long GetInfoInt64(int id, string type) {
        return mParentDoc.GetInfoInt64(id, type);
      }

      public void SetInfo(int id, string type, string value) {
        mParentDoc.SetInfo(id, type, value);
      }

      public void SetInfo(int id, string type, int value) {
        mParentDoc.SetInfo(id, type, value);
      }

      public NMem GetDataInternal(int[] ids, out long length) {
        return XUtils.KeepAlive<NMem>(mParentDoc, XUtils.GetData(mParentDoc.mDoc, Conformer, ids, out length));
      }

      public byte[] ConvertTextToDataInternal(int id, int mode, string text, bool option1, bool option2, bool option3) {
        return XUtils.KeepAlive<byte[]>(mParentDoc, XUtils.ConvertTextToData(mParentDoc.mDoc, id, mode, text, option1, option2, option3));
      }

      public byte[] ConvertTextToDataInternal(int id, int mode, byte[] data, bool option1, bool option2, bool option3) {
        return XUtils.KeepAlive<byte[]>(mParentDoc, XUtils.ConvertTextToData(mParentDoc.mDoc, id, mode, data, option1, option2, option3));
      }

      public nint GetUnderlyingStreamData(long offset, int length) {
        return XUtils.KeepAlive<nint>(mParentDoc, XUtils.GetUnderlyingStreamData(mParentDoc.mDoc, offset, length));
      }

      public long GetRevisionEOF(int revision) {
        // Keeps the ObjectSoup, not the Doc, alive, because the native soup is reached through it.
        return XUtils.KeepAlive<long>(mParentDoc.ObjectSoup, mParentDoc.ObjectSoup.mSoup.GetRevisionEOF(revision));
      }

      /// <summary>
      /// Looks up the signature field among the form fields using bwj. It returns that field's ID
      /// and SignatureHelper, or 0 and null when there is none.
      /// </summary>
      public int FindSignatureHelper(out X509.SignatureHelper helper) {
        Signature signature = bwj(mParentDoc.Form.Fields);
        if (signature != null) {
          helper = signature.SignatureHelper;
          return signature.ID;
        }
        helper = null;
        return 0;
      }

      /// <summary>
      /// Creates the stream in the parent document's soup, applies non-forced Flate compression and
      /// returns the new object ID.
      /// </summary>
      public int AddStreamObject(byte[] data) {
        StreamObject stream = new StreamObject(mParentDoc.ObjectSoup, data);
        stream.CompressFlate();
        return stream.ID;
      }

      /// <summary>
      /// Returns null when the ID is not a stream object. Throws when the decoded data is missing
      /// or larger than int.MaxValue, because a managed array cannot hold more. The native data is
      /// copied out before the using block disposes it.
      /// </summary>
      public byte[] GetStreamObjectData(int id) {
        StreamObject stream = mParentDoc.ObjectSoup[id] as StreamObject;
        if (stream == null) {
          return null;
        }
        byte[] result;
        using (DecompressedStream raw = stream.GetStreamRawData(true)) {
          if (raw == null) {
            throw PDFException.Create(am.bkj(1512974477) + id.ToString() + am.bkj(1512971238));
          }
          if (raw.Size > int.MaxValue) {
            throw PDFException.Create(am.bkj(1512974439) + id.ToString() + am.bkj(1512974452));
          }
          result = new byte[(int)raw.Size];
          SafeUtils.Marshal_Copy(raw.Data, result, 0, (int)raw.Size);
        }
        return result;
      }

      public void SetVersion(int id, int version) {
        IndirectObject obj = mParentDoc.ObjectSoup[id];
        // Subtracts 10 from the requested value before comparing.
        version -= 10;
        // Only raises the version: a request of 17 becomes 7, so an object at 5 moves to 7 and one
        // at 9 stays at 9.
        if (obj.Version < version) {
          obj.Version = version;
        }
      }
    }

    [Category("Settings")]
    [Description("The validation policy type for certificates.")]
    public enum ValidationPolicyType : int {
      [Category("Settings")]
      [Description("Chain must have a trusted root.")]
      EntireChainTrust = 0,
      [Category("Settings")]
      [Description("Certificate(s) must have been signed with specified public keys.")]
      CertificateSignatureOnly = 1,
    }
  }

  [Category("Component")]
  [Description("A PDF data stream.")]
  public class StreamObject : IndirectObject, IEquatable<StreamObject> {
    internal StreamObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
    }

    /// <summary>
    /// The type is placed between two fixed fragments to form the content passed to the base
    /// constructor.
    /// </summary>
    internal StreamObject(string type) : base(am.bkj(1512974706) + type + am.bkj(1512974658)) {
    }

    internal StreamObject(string path, string type) : base(am.bkj(1512974706) + type + am.bkj(1512974658)) {
      SetFile(path);
    }

    internal StreamObject(byte[] data, string type) : base(am.bkj(1512974706) + type + am.bkj(1512974658)) {
      SetData(data);
    }

    [Category("Settings")]
    [Description("StreamObject constructor.")]
    public StreamObject(ObjectSoup soup) : base(am.bkj(1512974632)) {
      if (soup != null) {
        soup.Add(this);
      }
    }

    [Category("Settings")]
    [Description("StreamObject constructor.")]
    public StreamObject(ObjectSoup soup, string path) : base(am.bkj(1512974632)) {
      // Data is loaded from the file before the object joins the soup, so a read failure throws
      // before any soup change.
      SetFile(path);
      if (soup != null) {
        soup.Add(this);
      }
    }

    [Category("Settings")]
    [Description("StreamObject constructor.")]
    public StreamObject(ObjectSoup soup, byte[] data) : base(am.bkj(1512974632)) {
      // Goes through the virtual SetData, so a subclass override runs during construction.
      SetData(data);
      if (soup != null) {
        soup.Add(this);
      }
    }

    [Category("Settings")]
    [Description("Test whether the two StreamObjects are the same.")]
    public bool Equals(StreamObject other) {
      return base.Equals(other);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal NStreamObject mStreamObj {
      get { return new NStreamObject(mIndirectObject); }
    }

    [Category("Settings")]
    [Description("The number of bytes of encoded stream data.")]
    public int Length {
      get { return XUtils.KeepAlive<int>(this, mStreamObj.Length); }
    }

    [Category("Settings")]
    [Description("Whether the stream data is compressed or otherwise encoded.")]
    public bool Compressed {
      get { return XUtils.KeepAlive<bool>(this, mStreamObj.Compressed); }
    }

    [Category("Settings")]
    [Description("The primary compression type.")]
    public CompressionType Compression {
      get {
        int compression = mStreamObj.Compression;
        GC.KeepAlive(this);
        // Any code that is not defined in CompressionType maps to Unknown instead of an undefined
        // enum value.
        if (!Enum.IsDefined(typeof(CompressionType), compression)) {
          return CompressionType.Unknown;
        }
        return (CompressionType)compression;
      }
    }

    [Category("Settings")]
    [Description("All compression types, ordered in terms of the complete decompression sequence required for the stream.")]
    public CompressionType[] Compressions {
      get {
        byte[] codes = mStreamObj.Compressions;
        GC.KeepAlive(this);
        // Each byte is cast straight to CompressionType, without the Enum.IsDefined check that
        // Compression uses; an empty array gives an empty result.
        CompressionType[] result = new CompressionType[codes.Length];
        for (int i = 0; i < codes.Length; i++) {
          result[i] = (CompressionType)codes[i];
        }
        return result;
      }
    }

    [Category("Settings")]
    [Description("Get the raw binary content of the stream.")]
    public byte[] GetData() {
      return XUtils.KeepAlive<byte[]>(this, mStreamObj.GetData());
    }

    [Category("Settings")]
    [Description("Set the raw binary content of the stream from data held in another StreamObject.")]
    public virtual void SetData(StreamObject value) {
      // Copies from the other stream's native object into this one; value must not be null.
      mStreamObj.CopyData(value.mStreamObj);
      GC.KeepAlive(this);
    }

    [Category("Settings")]
    [Description("Set the raw binary content of the stream.")]
    public virtual void SetData(byte[] value) {
      mStreamObj.SetData(value);
      GC.KeepAlive(this);
    }

    [Category("Settings")]
    [Description("Set the raw binary content of the stream.")]
    public virtual void SetData(byte[] value, int index, int count) {
      mStreamObj.SetData(value, index, count);
      GC.KeepAlive(this);
    }

    internal virtual void CopyDataTo(int dataIndex, byte[] value, int index, int count) {
      mStreamObj.CopyDataTo(dataIndex, value, index, count);
      GC.KeepAlive(this);
    }

    [Category("Settings")]
    [Description("Set the raw binary content of the stream from data embedded in a file.")]
    public void SetFile(string path) {
      byte[] data;
      try {
        data = FileUtils.ReadDataFromFile(path);
      } catch (PDFException) {
        throw;
      } catch (Exception ex) {
        throw PDFException.Transcode(ex, false);
      }
      SetData(data);
    }

    [Category("Settings")]
    [Description("Get the raw content of the stream as a string.")]
    public string GetText() {
      return XUtils.KeepAlive<string>(this, mStreamObj.GetText());
    }

    [Category("Settings")]
    [Description("Set the raw content of the stream as a string.")]
    public void SetText(string value) {
      mStreamObj.SetText(value);
      GC.KeepAlive(this);
    }

    [Category("Settings")]
    [Description("Compress the data in the stream.")]
    public void Compress() {
      mStreamObj.Compress();
      GC.KeepAlive(this);
    }

    [Category("Settings")]
    [Description("Compress the data in the stream using Flate compression.")]
    public bool CompressFlate() {
      // Calls the force overload with force set to false.
      return CompressFlate(false);
    }

    [Category("Settings")]
    [Description("Compress the data in the stream using Flate compression.")]
    public bool CompressFlate(bool force) {
      // Passes -1 as the second argument alongside the force flag.
      return XUtils.KeepAlive<bool>(this, mStreamObj.CompressFlate(force, -1));
    }

    [Category("Settings")]
    [Description("Compress the data in the stream using ASCII Hex compression.")]
    public bool CompressAsciiHex() {
      // Calls the force overload with force set to false.
      return CompressAsciiHex(false);
    }

    [Category("Settings")]
    [Description("Compress the data in the stream using ASCII Hex compression.")]
    public bool CompressAsciiHex(bool force) {
      return XUtils.KeepAlive<bool>(this, mStreamObj.CompressAsciiHex(force));
    }

    [Category("Settings")]
    [Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
    public bool CompressAscii85() {
      // Calls the force overload with force set to false.
      return CompressAscii85(false);
    }

    [Category("Settings")]
    [Description("Compress the data in the stream using ASCII85 (Base85) compression.")]
    public bool CompressAscii85(bool force) {
      return XUtils.KeepAlive<bool>(this, mStreamObj.CompressAscii85(force));
    }

    [Category("Settings")]
    [Description("Compress the data in the stream using run length compression.")]
    public bool CompressRunLength() {
      // Calls the force overload with force set to false.
      return CompressRunLength(false);
    }

    [Category("Settings")]
    [Description("Compress the data in the stream using run length compression.")]
    public bool CompressRunLength(bool force) {
      return XUtils.KeepAlive<bool>(this, mStreamObj.CompressRunLength(force));
    }

    [Category("Settings")]
    [Description("Decompress the data in the stream.")]
    public bool Decompress() {
      return XUtils.KeepAlive<bool>(this, mStreamObj.Decompress());
    }

    [Category("Settings")]
    [Description("Clear the data and compression settings for the stream.")]
    public void ClearData() {
      // Clears the data and its compression settings.
      mStreamObj.ClearData();
      GC.KeepAlive(this);
    }

    [Category("Settings")]
    [Description("Clear the cached, decompressed data for the stream.")]
    public void ClearCachedDecompressed() {
      // Acts on mIndirectObject directly rather than through mStreamObj; only the cached
      // decompressed copy is dropped.
      mIndirectObject.ClearStreamRawData();
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Builds StreamObject wrappers for the given IDs through the generic IndirectObject.MakeArray.
    /// </summary>
    internal static StreamObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
      return IndirectObject.MakeArray<StreamObject>(inIDs, inObjects);
    }
  }
}
