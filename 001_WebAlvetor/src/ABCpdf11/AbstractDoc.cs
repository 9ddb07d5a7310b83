/*
 * Adapts a Doc to the IAbstractDoc interface by forwarding object, info and revision queries to
 * the document and its object soup. Data exports go through XUtils with the document's native
 * handle and, for GetDataInternal, the optional conformer delegate supplied at creation. Calls
 * that return native data wrap the result in XUtils.KeepAlive on the document or object soup, so
 * that object stays reachable until the call returns. The stream helpers add Flate-compressed
 * stream objects and read them back decompressed.
 */
using System;
using System.IO;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using IW = WebAlvetor.ABCpdf14.Internal.X509;

namespace WebAlvetor.ABCpdf11 {

	internal sealed class AbstractDoc : IAbstractDoc {
		Doc mDocument;
		/// <summary>
		/// Optional delegate passed to XUtils.GetData; it stays null when the single-argument
		/// Create is used.
		/// </summary>
		ManagedResourceManager.InvokeDelegate mConformer;
		AbstractDoc(Doc doc) { mDocument = doc; }

		internal static IAbstractDoc Create(Doc doc) { return new AbstractDoc(doc); }
		internal static IAbstractDoc Create(Doc doc, ManagedResourceManager.InvokeDelegate conformer) { AbstractDoc abstractDoc = new AbstractDoc(doc); abstractDoc.mConformer = conformer; return abstractDoc; }
		public Int32 Root { get { return mDocument.Root; } }
		public CertificateCache CertificatesFromUser { get { return mDocument.mCertCache; } }
		public int AddObject(string obj) { return mDocument.AddObject(obj); }
		public string GetInfo(int id, string type) { return mDocument.GetInfo(id, type); }
		public int GetInfoInt(int id, string type) { return mDocument.GetInfoInt(id, type); }
		public long GetInfoInt64(int id, string type) { return mDocument.GetInfoInt64(id, type); }

		public void SetInfo(int id, string type, string info) { mDocument.SetInfo(id, type, info); }

		public void SetInfo(int id, string type, int info) { mDocument.SetInfo(id, type, info); }

		public NMem GetDataInternal(int[] remapIdList, out long outLen) { return XUtils.KeepAlive(mDocument, XUtils.GetData(mDocument.mDoc, mConformer, remapIdList, out outLen)); }

		public byte[] ConvertTextToDataInternal(int id, int remapId, String s, bool hex, bool noBreak, bool noRandom) { return XUtils.KeepAlive(mDocument, XUtils.ConvertTextToData(mDocument.mDoc, id, remapId, s, hex, noBreak, noRandom)); }

		public byte[] ConvertTextToDataInternal(int id, int remapId, Byte[] s, bool hex, bool noBreak, bool noRandom) { return XUtils.KeepAlive(mDocument, XUtils.ConvertTextToData(mDocument.mDoc, id, remapId, s, hex, noBreak, noRandom)); }

		public IntPtr GetUnderlyingStreamData(long offset, Int32 len) { return XUtils.KeepAlive(mDocument, XUtils.GetUnderlyingStreamData(mDocument.mDoc, offset, len)); }

		public long GetRevisionEOF(int revisionNumberOneBased) { return XUtils.KeepAlive(mDocument.ObjectSoup, mDocument.ObjectSoup.mSoup.GetRevisionEOF(revisionNumberOneBased)); }

		/// <summary>
		/// Returns the signature's object ID together with its helper, or 0 and a null helper when
		/// FindSignatureToSign finds none.
		/// </summary>
		public int FindSignatureHelper(out IW.SignatureHelper signatureHelper) {
			Objects.Signature sig = Objects.Signature.FindSignatureToSign(mDocument);
			signatureHelper = sig != null ? sig.SignatureHelper : null;
			return sig == null ? 0 : sig.ID;
		}

		public int AddStreamObject(byte[] data) {
			// Adds the bytes as a new stream object in the document's soup and then
			// Flate-compresses it; the returned ID is the one GetStreamObjectData reads back.
			WebAlvetor.ABCpdf11.Objects.StreamObject obj = new WebAlvetor.ABCpdf11.Objects.StreamObject(mDocument.ObjectSoup, data);
			obj.CompressFlate();
			return obj.ID;
		}

		public byte[] GetStreamObjectData(int id) {
			Objects.StreamObject sobj = mDocument.ObjectSoup[id] as Objects.StreamObject;
			// An ID that does not refer to a stream object yields null rather than an exception.
			if (sobj == null) return null;
			byte[] rtn;
			using (DecompressedStream uncrap = sobj.GetStreamRawData(true)) {
				if (uncrap == null) throw PDFException.Create(am.bkj(1512974477) + id.ToString() + am.bkj(1512971238));
				// The copy needs an int length, so decompressed data larger than int.MaxValue
				// bytes throws instead of being truncated.
				if (uncrap.Size > int.MaxValue) throw PDFException.Create(am.bkj(1512974439) + id.ToString() + am.bkj(1512974452));
				rtn = new byte[(int)uncrap.Size];
				SafeUtils.Marshal_Copy(uncrap.Data, rtn, 0, (int)uncrap.Size);
			}
			return rtn;
		}


		public void SetVersion(int id, int v) {
			Objects.IndirectObject indirectObject = mDocument.ObjectSoup[id];
			// Only ever raises the version: with version 5, a v of 4 or 5 leaves it at 5, while a
			// v of 7 sets it to 7.
			if (indirectObject.Version < v) indirectObject.Version = v;
		}
	}
}
