/*
 * Adapts a Doc to the IAbstractDoc interface and keeps, alongside it, the certificate cache and,
 * if given, a conformer delegate. Most members forward directly to the Doc. The data and text
 * conversion calls go through XUtils with the Doc's native handle, and the conformer is passed
 * only to GetData. Stream members read and write objects in the Doc's ObjectSoup.
 */
using System;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;

namespace WebAlvetor.ABCpdf14 {
    sealed class AbstractDoc : IAbstractDoc {
        Doc mDoc;

        CertificateCache mCertCache;
        /// <summary>
        /// Stays null unless the three-argument Create supplies it.
        /// </summary>
        ManagedResourceManager.InvokeDelegate mConformer;
        /// <summary>
        /// The constructor is private, so instances come only from the Create factories.
        /// </summary>
        AbstractDoc(Doc doc, CertificateCache certcache) {
            mDoc = doc;
            mCertCache = certcache;
        }
        internal static IAbstractDoc Create(Doc doc, CertificateCache certCache) {
            return new AbstractDoc(doc, certCache);
        }
        internal static IAbstractDoc Create(Doc doc, CertificateCache certCache, ManagedResourceManager.InvokeDelegate conformer) {
            AbstractDoc ret = new AbstractDoc(doc, certCache);
            ret.mConformer = conformer;
            return ret;
        }

        public int Root{
            get { return mDoc.Root; }
        }

        public int AddObject(string obj) {
            return mDoc.AddObject(obj);
        }

        public CertificateCache CertificatesFromUser {
            get { return mCertCache; }
        }

        public string GetInfo(int id, string type){
            return mDoc.GetInfo(id, type);
        }
        public int GetInfoInt(int id, string type) {
            return mDoc.GetInfoInt(id, type);
        }
        public long GetInfoInt64(int id, string type) {
            return mDoc.GetInfoInt64(id,type);
        }
        public void SetInfo(int id, string type, string info) {
            mDoc.SetInfo(id, type, info);
        }
        public void SetInfo(int id, string type, int info) {
            mDoc.SetInfo(id, type, info);
        }
        public NMem GetDataInternal(int[] remapIdList, out long outLen) {
            // Passes the conformer along with the remap list, and the length is returned through
            // outLen.
            return XUtils.KeepAlive(mDoc, XUtils.GetData(mDoc.mDoc, mConformer, remapIdList, out outLen));
        }
        public byte[] ConvertTextToDataInternal(int id, int remapId, string s, bool hex, bool noBreak, bool noRandom) {
            return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, id, remapId, s, hex, noBreak, noRandom));
        }
        public byte[] ConvertTextToDataInternal(int id, int remapId, byte[] s, bool hex, bool noBreak, bool noRandom) {
            return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, id, remapId, s, hex, noBreak, noRandom));
        }
        public nint GetUnderlyingStreamData(long offset, int len) {
            return XUtils.KeepAlive(mDoc, XUtils.GetUnderlyingStreamData(mDoc.mDoc, offset, len));
        }
        public long GetRevisionEOF(int revisionNumberOneBased) {
            // The revision number is one-based, as the parameter name states.
            return XUtils.KeepAlive(mDoc.ObjectSoup, mDoc.ObjectSoup.mSoup.GetRevisionEOF(revisionNumberOneBased));
        }
        public int FindSignatureHelper(out Internal.X509.SignatureHelper signatureHelper) {
            // With no signature to sign, the helper is null and the returned ID is 0.
            Signature sig = Signature.FindSignatureToSign(mDoc);
            signatureHelper = (sig != null ? sig.SignatureHelper : null);
            return sig != null ? sig.ID : 0;
        }
        public int AddStreamObject(byte[] data) {
            // The new object is Flate-compressed before its ID is returned.
            StreamObject so = new StreamObject(mDoc.ObjectSoup, data);
            so.CompressFlate();
            return so.ID;
        }
        public byte[] GetStreamObjectData(int id) {
            // An ID that does not name a stream object returns null rather than throwing.
            StreamObject so = (mDoc.ObjectSoup[id] as StreamObject);
            if (so == null) {
                return null;
            }
            byte[] ret;
            // The using block frees the decompressed buffer once its bytes have been copied into
            // the managed array.
            using (DecompressedStream sd = so.GetStreamRawData(true)) {
                if (sd == null) {
                    throw PDFException.Create(am.bkj(1512974477) + id.ToString() + am.bkj(1512971238));
                }
                // A managed byte array is indexed by int, so data larger than Int32.MaxValue
                // cannot be returned.
                if (sd.Size > Int32.MaxValue) {
                    throw PDFException.Create(am.bkj(1512974439) + id.ToString() + am.bkj(1512974452));
                }
                ret = new byte[(int)sd.Size];
                SafeUtils.Marshal_Copy(sd.Data, ret, 0, (int)sd.Size);
            }
            return ret;
        }
        public void SetVersion(int id, int v) {
            IndirectObject o = mDoc.ObjectSoup[id];
            // Only raises the Version and never lowers it. Example: 4 with v = 7 becomes 7, while
            // v = 3 leaves 4.
            if (o.Version < v) {
                o.Version = v;
            }
        }
    }
}
