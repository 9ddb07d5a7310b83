/*
 * Adapts a Doc to the IAbstractDoc interface by forwarding object, info and data calls to the Doc,
 * its object soup, or XUtils working on the Doc's native handle. A conformer delegate can be set
 * at creation and is only passed along when the document data is produced. Results from native
 * helpers are returned through XUtils.KeepAlive together with the Doc or its object soup.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using nex = WebAlvetor.ABCpdf14.PDFException;
using WebAlvetor.ABCpdf14.Internal.X509;

namespace WebAlvetor.ABCpdf12
{
    internal sealed class AbstractDoc: IAbstractDoc
    {
        private Doc m_doc;
        /// <summary>
        /// Optional; the single-argument Create leaves it null, and GetDataInternal passes it on
        /// unchanged.
        /// </summary>
        private ManagedResourceManager.InvokeDelegate m_conformer;

        private AbstractDoc(Doc a)
        {
            m_doc = a;
        }

        internal static IAbstractDoc Create(Doc doc)
        {
            return new AbstractDoc(doc);
        }
        internal static IAbstractDoc Create(Doc doc, ManagedResourceManager.InvokeDelegate conformer)
        {
            return new AbstractDoc(doc) { m_conformer = conformer };
        }

        public Int32 Root { get { return m_doc.Root; } }
        public CertificateCache CertificatesFromUser { get { return m_doc.mCertCache; } }

        #region IAbstractDoc Support
        public Int32 AddObject(String obj)
        {
            return m_doc.AddObject(obj);
        }
        public String GetInfo(int id, String type)
        {
            return m_doc.GetInfo(id, type);
        }
        public Int32 GetInfoInt(int id, String type)
        {
            return m_doc.GetInfoInt(id, type);
        }
        public Int64 GetInfoInt64(int id, String type)
        {
            return m_doc.GetInfoInt64(id, type);
        }
        public void SetInfo(int id, String type, String info)
        {
            m_doc.SetInfo(id, type, info);
        }
        public void SetInfo(int id, String type, int info)
        {
            m_doc.SetInfo(id, type, info);
        }
        public NMem GetDataInternal(int[] remapIdList, out long outLen)
        {
            return XUtils.KeepAlive(m_doc, XUtils.GetData(m_doc.mDoc, m_conformer, remapIdList, out outLen));
        }
        public byte[] ConvertTextToDataInternal(int id, int remapId, String s, bool hex, bool noBreak, bool noRandom)
        {
            return XUtils.KeepAlive(m_doc, XUtils.ConvertTextToData(m_doc.mDoc, id, remapId, s, hex , noBreak, noRandom));
        }
        public byte[] ConvertTextToDataInternal(int id, int remapId, byte[] s, bool hex, bool noBreak, bool noRandom)
        {
            return XUtils.KeepAlive(m_doc, XUtils.ConvertTextToData(m_doc.mDoc, id, remapId, s, hex, noBreak, noRandom));
        }
        public IntPtr GetUnderlyingStreamData(long offset, int len)
        {
            return XUtils.KeepAlive(m_doc, XUtils.GetUnderlyingStreamData(m_doc.mDoc, offset, len));
        }
        public long GetRevisionEOF(int revisionNumberOneBased)
        {
            // The revision number counts from 1.
            return XUtils.KeepAlive(m_doc.ObjectSoup, m_doc.ObjectSoup.mSoup.GetRevisionEOF(revisionNumberOneBased));
        }
        public int FindSignatureHelper(out SignatureHelper signatureHelper)
        {
            // With no signature found, returns 0 and a null helper; otherwise returns the
            // signature's ID and its helper.
            Signature sig = Signature.FindSignatureToSign(m_doc);
            signatureHelper = sig == null ? null : sig.SignatureHelper;
            return sig == null ? 0 : sig.ID;
        }
        public int AddStreamObject(byte[] data)
        {
            // The new object is flate-compressed before its ID is returned.
            StreamObject indirect = new StreamObject(m_doc.ObjectSoup, data);
            indirect.CompressFlate();
            return indirect.ID;
        }
        public byte[] GetStreamObjectData(int id)
        {
            StreamObject stm = m_doc.ObjectSoup[id] as StreamObject;
            // Returns null when the ID isn't a stream object, but throws when decompression gives
            // nothing or a size above int.MaxValue, such as 3,000,000,000 bytes.
            if (stm == null) return null;
            byte[] ret;
            using (DecompressedStream rawData = stm.GetStreamRawData(true))
            {
                if (rawData == null) throw nex.Create("PDF_ERROR_WONT_DECOMPRESS_ID_"+id.ToString()+"_CORRUPT");
                if (rawData.Size > int.MaxValue) throw nex.Create("PDF_ERROR_WONT_DECOMPRESS_ID_"+id.ToString()+"_TOO_LARGE");
                ret = new byte[(int)rawData.Size];
                // Copies into a managed array before the using block disposes the decompressed
                // data.
                SafeUtils.Marshal_Copy(rawData.Data, ret, 0, (int)rawData.Size);
            }
            return ret;
        }
        public void SetVersion(int id, int v)
        {
            IndirectObject obj = m_doc.ObjectSoup[id];
            // Only raises the version: an object at 4 becomes 5 with v = 5, and stays 4 with v =
            // 3.
            if (obj.Version < v) obj.Version = v;
        }
        #endregion
    }
}
