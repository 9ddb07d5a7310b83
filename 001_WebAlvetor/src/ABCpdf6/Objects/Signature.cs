/*
 * Lets a PDF signature field be signed with a password-protected certificate and later checked,
 * and exposes the field's signing entries such as reason, location, signer name and time. Signing
 * loads the certificate and sets up the CMS signer. It then stores the signer name and signing
 * time in the field before creating the SignatureHelper, which the nested adapter hands back
 * through FindSignatureHelper. Validate passes the document, through that adapter, to a
 * SignatureValidator and caches whether the signature is trusted and whether the file changed
 * after signing. Most settings are entries on this field's object, read and written with the
 * document's GetInfo and SetInfo.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Internal.X509;
using SigningCertificate = WebAlvetor.ABCpdf14.Internal.CMS.SigningCertificate;

namespace WebAlvetor.ABCpdf6.Objects
{
    [Description("A digital Signature Field.")]
    [Category("Component")]
    public partial class Signature : Field
    {
        #region Constructors

        internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        #endregion

        #region Settings

        [Description("Sign a signature using a private key and password.")]
        [Category("Settings")]
        public void Sign(string path, string password)
        {
            // Checking first turns a missing file into a PDFException rather than a file-system
            // exception from opening it.
            if (!File.Exists(path)) {
                throw PDFException.Create("x80");
            }
            // The file is opened read-only and closed once signing returns or throws.
            using (FileStream fs = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read)) {
                Sign(fs, password);
            }
        }

        [Description("Sign a signature using a private key and password.")]
        [Category("Settings")]
        public void Sign(byte[] data, string password)
        {
            // Wraps the bytes in a memory stream so all overloads share the stream-based path.
            using (MemoryStream ms = new MemoryStream(data)) {
                Sign(ms, password);
            }
        }

        [Description("Sign a signature using a private key and password.")]
        [Category("Settings")]
        public void Sign(Stream stream, string password)
        {
            // The certificate is loaded before the try block, so its failures are not transcoded
            // by the handlers below.
            X509Certificate2 x509Certificate = SigningCertificate.GetExportableCertFromStream(stream, password);
            // Clearing the helper first means a failed signing leaves no helper from an earlier
            // call behind. A new helper is created only after all earlier steps succeed.
            SignatureHelper = null;
            try {
                // The multiplier is read from the document's object 0 before Initialise runs, so
                // it is in place when the signer is set up.
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, "SignatureSizeMultiplier");
                CMSSigner.Initialise(x509Certificate, null, null, true, X509IncludeOption.WholeChain);
                // Signer and SigningUtcTime write the signer's name and time into this field's
                // Name and M entries.
                Signer = CMSSigner.SignerName;
                SigningUtcTime = CMSSigner.SigningTime;
                SignatureHelper = new SignatureHelper(CMSSigner);
            } catch (PDFException) {
                throw;
            } catch (Exception ex) {
                throw PDFException.Transcode(ex, false);
            }
        }

        /// <summary>
        /// Created together with the field. SigningTime still guards against it being set to null.
        /// </summary>
        internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();

        internal SignatureHelper SignatureHelper;

        /// <summary>
        /// Reads the time held by the CMS signer, not the field's M entry that SigningUtcTime uses.
        /// </summary>
        internal DateTime SigningTime {
            get { return CMSSigner == null ? DateTime.MinValue : CMSSigner.SigningTime; }
        }

        internal string Filter {
            get { return Doc.GetInfo(ID, "Filter"); }
            set { Doc.SetInfo(ID, "Filter", value); }
        }

        internal string SubFilter {
            get { return Doc.GetInfo(ID, "SubFilter"); }
            set { Doc.SetInfo(ID, "SubFilter", value); }
        }

        [Description("The location of the signing.")]
        [Category("Settings")]
        public string Location {
            get { return Doc.GetInfo(ID, "Location"); }
            set { Doc.SetInfo(ID, "Location", value); }
        }

        [Description("The reason for signing.")]
        [Category("Settings")]
        public string Reason {
            get { return Doc.GetInfo(ID, "Reason"); }
            set { Doc.SetInfo(ID, "Reason", value); }
        }

        [Description("The name of the person signing.")]
        [Category("Settings")]
        public string Signer {
            get { return Doc.GetInfo(ID, "Name"); }
            set { Doc.SetInfo(ID, "Name", value); }
        }

        [Description("The time of signing in UTC format.")]
        [Category("Settings")]
        public DateTime SigningUtcTime {
            get {
                // A value that ParsePdfDate returns as default(DateTime) counts as no signing time
                // and throws a PDFException.
                DateTime dt = Utilities.ParsePdfDate(Doc.GetInfo(ID, "M"), false);
                if (dt == default(DateTime)) {
                    throw PDFException.Create("x81");
                }
                // Marks the parsed value as UTC without shifting it.
                return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
            }
            // An Unspecified time is taken to be UTC. Local and Utc values reach FormatPdfDate
            // with their kind unchanged.
            set { Doc.SetInfo(ID, "M", Utilities.FormatPdfDate(value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value)); }
        }

        [Description("True if the PDF was modified after signing.")]
        [Category("Settings")]
        public bool IsModified {
            // Starts as true and stays true until a Validate call gets a result from the
            // validator.
            get { return mValIsModified; }
        }

        [Description("Check and validate the status of this signature.")]
        [Category("Settings")]
        public bool Validate(string[] certificates)
        {
            // Results start pessimistic. If the document is missing or validation throws,
            // IsModified stays true and the method reports untrusted.
            mValIsModified = true;
            mValTrusted = false;
            Doc doc = Doc;
            if (doc != null) {
                try {
                    // The caller's certificates go into the document-wide cache, which the
                    // validator reaches through the adapter's CertificatesFromUser.
                    doc.mCertCache.ImportRange(certificates);
                    // Reading SigningUtcTime here throws when the field has no usable M entry,
                    // leaving the pessimistic results in place.
                    SignatureValidator sigVal = new SignatureValidator(GetSignatureDoc(doc), ID, SubFilter, SigningUtcTime);
                    sigVal.ChainValidationPolicy = false;
                    sigVal.Validate(true);
                    mValIsModified = sigVal.IsModified;
                    mValTrusted = sigVal.IsTrusted;
                } catch (PDFException) {
                    throw;
                } catch (Exception ex) {
                    throw PDFException.Transcode(ex, false);
                }
            }
            return mValTrusted;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mValTrusted;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mValIsModified = true;

        /// <summary>
        /// Wraps the document in the adapter so validation code sees it only through IAbstractDoc.
        /// </summary>
        internal static IAbstractDoc GetSignatureDoc(Doc doc)
        {
            return new SignatureValidatorDoc(doc);
        }

        /// <summary>
        /// Adapter that forwards IAbstractDoc calls to a Doc, its native document and its object
        /// soup. It adds lookups for signature helpers and stream data.
        /// </summary>
        private sealed class SignatureValidatorDoc : IAbstractDoc
        {
            private readonly Doc mDoc;

            public SignatureValidatorDoc(Doc doc)
            {
                mDoc = doc;
            }

            public int Root {
                get { return mDoc.Root; }
            }

            public CertificateCache CertificatesFromUser {
                get { return mDoc.mCertCache; }
            }

            public int AddObject(string text)
            {
                return mDoc.AddObject(text);
            }

            public string GetInfo(int id, string text)
            {
                return mDoc.GetInfo(id, text);
            }

            public int GetInfoInt(int id, string text)
            {
                return mDoc.GetInfoInt(id, text);
            }

            public long GetInfoInt64(int id, string text)
            {
                return XUtils.KeepAlive(mDoc, mDoc.mDoc.GetInfoInt64(id, text));
            }

            public void SetInfo(int id, string key, string val)
            {
                mDoc.SetInfo(id, key, val);
            }

            public void SetInfo(int id, string key, int val)
            {
                // Invariant formatting keeps the stored number independent of locale. For example,
                // -5 is written as "-5" even where the current culture uses another negative sign.
                mDoc.SetInfo(id, key, val.ToString(NumberFormatInfo.InvariantInfo));
            }

            public NMem GetDataInternal(int[] ids, out long length)
            {
                return XUtils.KeepAlive(mDoc, XUtils.GetData(mDoc.mDoc, (ManagedResourceManager.InvokeDelegate) null, ids, out length));
            }

            public byte[] ConvertTextToDataInternal(int tok, int encoding, string text, bool hexarray, bool whitespace, bool valbrackets)
            {
                return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, tok, encoding, text, hexarray, whitespace, valbrackets));
            }

            public byte[] ConvertTextToDataInternal(int tok, int encoding, byte[] text, bool hexarray, bool whitespace, bool valbrackets)
            {
                return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, tok, encoding, text, hexarray, whitespace, valbrackets));
            }

            public IntPtr GetUnderlyingStreamData(long streamIndex, int mProp)
            {
                return XUtils.KeepAlive(mDoc, XUtils.GetUnderlyingStreamData(mDoc.mDoc, streamIndex, mProp));
            }

            public long GetRevisionEOF(int revision)
            {
                return XUtils.KeepAlive(mDoc.ObjectSoup, mDoc.ObjectSoup.mSoup.GetRevisionEOF(revision));
            }

            public int FindSignatureHelper(out SignatureHelper helper)
            {
                // Returns the found field's ID with its helper, which may be null. When no field
                // is found, the result is 0 with a null helper.
                Signature sig = FindSignature(mDoc.Form.Fields);
                if (sig != null) {
                    helper = sig.SignatureHelper;
                    return sig.ID;
                }
                helper = null;
                return 0;
            }

            public int AddStreamObject(byte[] data)
            {
                // The new stream is added to the document's soup and compressed before its ID is
                // returned.
                StreamObject stream = new StreamObject(mDoc.ObjectSoup, data);
                stream.Compress();
                return stream.ID;
            }

            public byte[] GetStreamObjectData(int id)
            {
                // An ID that does not name a stream object yields null rather than throwing.
                StreamObject stream = mDoc.ObjectSoup[id] as StreamObject;
                if (stream == null) {
                    return null;
                }
                byte[] ret;
                using (DecompressedStream mem = stream.mIndirectObject.GetStreamRawData(true)) {
                    if (mem == null) {
                        throw PDFException.Create("x9a" + id.ToString() + "xeb");
                    }
                    // A managed byte array is indexed by int, so raw data longer than int.MaxValue
                    // bytes cannot be copied and is rejected.
                    if (mem.Size > int.MaxValue) {
                        throw PDFException.Create("x9c" + id.ToString() + "x9f");
                    }
                    ret = new byte[(int) mem.Size];
                    // Copies the native data into the managed array before the using block
                    // releases it.
                    SafeUtils.Marshal_Copy(mem.Data, ret, 0, (int) mem.Size);
                }
                // Keeps the stream wrapper reachable until its data has been copied.
                GC.KeepAlive(stream);
                return ret;
            }

            public void SetVersion(int id, int version)
            {
                IndirectObject obj = mDoc.ObjectSoup[id];
                // The version is lowered by 10 and only ever raised. For example, 17 becomes 7,
                // which replaces a stored 5 but leaves a stored 8 unchanged.
                version -= 10;
                if (obj.Version < version) {
                    obj.Version = version;
                }
            }
        }

        #endregion
    }
}
