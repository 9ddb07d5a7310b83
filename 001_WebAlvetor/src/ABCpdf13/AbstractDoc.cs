/*
 * Implements IAbstractDoc by forwarding each call to a wrapped Doc, its ObjectSoup, or XUtils
 * helpers that work on the document's native handle. The class also holds a certificate cache and
 * an optional conformer delegate. Calls that reach native data wrap their result in
 * XUtils.KeepAlive with the Doc, so the Doc stays reachable until the native call has returned.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using WebAlvetor.ABCpdf14.Internal.X509;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13
{
	/// <exclude/>
	internal sealed class AbstractDoc : IAbstractDoc
	{
		Doc doc;
		CertificateCache certCache;
		/// <summary>
		/// Stays null unless the three-argument Create sets it, and GetDataInternal passes it to
		/// XUtils.GetData either way.
		/// </summary>
		ManagedResourceManager.InvokeDelegate conformer;

		private AbstractDoc(Doc inDoc, CertificateCache inCertCache)
		{
			doc = inDoc;
			certCache = inCertCache;
		}

		internal static IAbstractDoc Create(Doc doc, CertificateCache certCache)
		{
			return new AbstractDoc(doc, certCache);
		}

		internal static IAbstractDoc Create(Doc doc, CertificateCache certCache, ManagedResourceManager.InvokeDelegate conformer)
		{
			var result = new AbstractDoc(doc, certCache);
			result.conformer = conformer;
			return result;
		}

		public int Root { get { return doc.Root; } }
		public CertificateCache CertificatesFromUser { get { return certCache; } }

		public int AddObject(string obj)
		{
			return doc.AddObject(obj);
		}

		public string GetInfo(int id, string type)
		{
			return doc.GetInfo(id, type);
		}
		public int GetInfoInt(int id, string type)
		{
			return doc.GetInfoInt(id, type);
		}
		public long GetInfoInt64(int id, string type)
		{
			return doc.GetInfoInt64(id, type);
		}
		public void SetInfo(int id, string type, string info)
		{
			doc.SetInfo(id, type, info);
		}
		public void SetInfo(int id, string type, int info)
		{
			doc.SetInfo(id, type, info);
		}
		public NMem GetDataInternal(int[] remapIdList, out long outLen)
		{
			return XUtils.KeepAlive(doc, XUtils.GetData(doc.mDoc, conformer, remapIdList, out outLen));
		}
		public byte[] ConvertTextToDataInternal(int id, int remapId, string s, bool hex, bool noBreak, bool noRandom)
		{
			return XUtils.KeepAlive(doc, XUtils.ConvertTextToData(doc.mDoc, id, remapId, s, hex, noBreak, noRandom));
		}
		public byte[] ConvertTextToDataInternal(int id, int remapId, byte[] s, bool hex, bool noBreak, bool noRandom)
		{
			return XUtils.KeepAlive(doc, XUtils.ConvertTextToData(doc.mDoc, id, remapId, s, hex, noBreak, noRandom));
		}
		public IntPtr GetUnderlyingStreamData(long offset, int len)
		{
			return XUtils.KeepAlive(doc, XUtils.GetUnderlyingStreamData(doc.mDoc, offset, len));
		}
		public long GetRevisionEOF(int revisionNumberOneBased)
		{
			return XUtils.KeepAlive(doc.ObjectSoup, doc.ObjectSoup.mSoup.GetRevisionEOF(revisionNumberOneBased));
		}
		public int FindSignatureHelper(out SignatureHelper signatureHelper)
		{
			// Returns 0 with a null helper when no signature is found; otherwise it returns the
			// signature's object ID.
			Signature sig = Signature.FindSignatureToSign(doc);
			signatureHelper = sig != null ? sig.SignatureHelper : null;
			if (sig == null) { return 0; }
			return sig.ID;
		}
		public int AddStreamObject(byte[] data)
		{
			StreamObject so = new StreamObject(doc.ObjectSoup, data);
			// The stream is Flate-compressed before its ID is returned.
			so.CompressFlate();
			return so.ID;
		}
		public byte[] GetStreamObjectData(int id)
		{
			// The `as` cast yields null for objects that are not streams, so the method returns
			// null for them rather than throwing.
			StreamObject so = doc.ObjectSoup[id] as StreamObject;
			if (so == null) { return null; }
			// NO LOCALISATION
			using (DecompressedStream ms = so.GetStreamRawData(true))
			{
				if (ms == null) { throw PDFException.Create("stream has no data (object " + id + " might be missing or not a stream)"); }
				// The byte array is sized and copied with an int length, so sizes above
				// Int32.MaxValue are rejected first.
				if (ms.Size > Int32.MaxValue) { throw PDFException.Create("stream is too long (object " + id + " exceeds byte limit)"); }
				byte[] data = new byte[(int)ms.Size];
				SafeUtils.Marshal_Copy(ms.Data, data, 0, (int)ms.Size);
				return data;
			}
		}
		public void SetVersion(int id, int v)
		{
			IndirectObject iob = doc.ObjectSoup[id];
			// The version is only raised, never lowered: if Version is 5, a call with v = 4 leaves
			// it at 5, while v = 6 sets it to 6.
			if (iob.Version < v)
			{
				iob.Version = v;
			}
		}
	}
}
