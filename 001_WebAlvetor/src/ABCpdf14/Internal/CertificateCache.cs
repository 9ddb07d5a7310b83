/*
 * Keeps an ordered, duplicate-free set of .NET certificates, with a parallel list of hash strings
 * at the same indexes so that duplicates are found by hash as well as by reference. Certificates
 * come in singly, from arrays, from another cache's range, or parsed with Bouncy Castle from files
 * and byte arrays, and are either appended or inserted at a position. Each add and insert ends in
 * MaybeAddCertToCache or MaybeInsertCertToCache, and RemoveAt removes from both lists, which keeps
 * them aligned. A default value from NewNull has no lists, and HasValue reports this.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.Diagnostics;

using Org.BouncyCastle.X509;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace WebAlvetor.ABCpdf14.Internal {
	internal struct CertificateCache {
		public readonly X509Certificate2Collection mCertificates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<string> mCertificateCache;

		/// <summary>
		/// The bool only selects this overload; both lists start empty whatever its value.
		/// </summary>
		public CertificateCache(bool dummy) {
			mCertificates = new X509Certificate2Collection();
			mCertificateCache = new List<string>();
		}

		/// <summary>
		/// Copies both lists so the new cache can change without affecting the source. A source
		/// without lists gives a copy without lists.
		/// </summary>
		public CertificateCache(in CertificateCache cache) {
			mCertificates = null;
			mCertificateCache = null;

			if (cache.HasValue) {
				mCertificates = new X509Certificate2Collection(cache.mCertificates);
				mCertificateCache = new List<string>(cache.mCertificateCache);
			}
		}

		public CertificateCache(X509Certificate2 cert) {
			mCertificates = new X509Certificate2Collection(cert);
			mCertificateCache = new List<string>() { cert.GetCertHashString() };
		}

		public static CertificateCache NewNull() {
			return new CertificateCache();
		}

		public int CertificateCount {
			get {
				if (mCertificates != null)
					return mCertificates.Count;
				return 0;
			}
		}

		public bool HasValue {
			get {
				return mCertificates != null && mCertificateCache != null;
			}
		}
		public CertificateCache GetValueOrDefault(CertificateCache defV) {
			if (HasValue == false)
				return defV;
			return this;
		}

		public void Clear() {
			if (mCertificates != null)
				mCertificates.Clear();
			if (mCertificateCache != null)
				mCertificateCache.Clear();
		}

		public bool Contains(X509Certificate2 cert) {
			return mCertificateCache.Contains(cert.GetCertHashString());
		}
		/// <summary>
		/// Falls back to the hash list so that an equal certificate held as a different object is
		/// still found. Because the lists are parallel, the hash index is also the certificate's
		/// index.
		/// </summary>
		public int IndexOf(X509Certificate2 cert) {
			var result = mCertificates.IndexOf(cert);

			if (result < 0)
				result = mCertificateCache.IndexOf(cert.GetCertHashString());

			return result;
		}

		/// <summary>
		/// Returns false and changes nothing when the hash is already present. Callers that already
		/// hold the hash pass it in so it is not recomputed.
		/// </summary>
		private bool MaybeAddCertToCache(X509Certificate2 cert, string certHash) {
			if (certHash == null)
				certHash = cert.GetCertHashString();

			if (mCertificateCache.Contains(certHash)) {
				return false;
			}

			mCertificates.Add(cert);
			mCertificateCache.Add(certHash);
			return true;
		}
		private int ReadAndAddCertsFromStream(Stream s) {
			int result = 0;
			var loader = new X509CertificateParser();
			X509Certificate cert;
			while ((cert = loader.ReadCertificate(s)) != null) {
				X509Certificate2 crt = X509.MakeX509Certificate2(cert.GetEncoded());
				if (MaybeAddCertToCache(crt, null))
					result++;
			}
			return result;
		}

		private bool MaybeInsertCertToCache(int index, X509Certificate2 cert, string certHash) {
			if (certHash == null)
				certHash = cert.GetCertHashString();

			if (mCertificateCache.Contains(certHash)) {
				return false;
			}

			mCertificates.Insert(index, cert);
			mCertificateCache.Insert(index, certHash);
			return true;
		}
		/// <summary>
		/// Each new certificate goes at index + result, so file order is kept. With index 2 and
		/// three new certificates they land at 2, 3 and 4; a duplicate is skipped without advancing
		/// the position.
		/// </summary>
		private int ReadAndInsertCertsFromStream(int index, Stream s) {
			int result = 0;
			var loader = new X509CertificateParser();
			X509Certificate cert;
			while ((cert = loader.ReadCertificate(s)) != null) {
				X509Certificate2 crt = X509.MakeX509Certificate2(cert.GetEncoded());
				if (MaybeInsertCertToCache(index + result, crt, null))
					result++;
			}
			return result;
		}

		public bool Add(X509Certificate2 cert) {
			if (mCertificates.Contains(cert))
				return false;

			return MaybeAddCertToCache(cert, null);
		}

		public int Import(string filePath) {
			using (var s = new FileStream(filePath, FileMode.Open, FileAccess.Read))
				return ReadAndAddCertsFromStream(s);
		}

		public int Import(byte[] data) {
			using (var s = new MemoryStream(data, false))
				return ReadAndAddCertsFromStream(s);
		}

		public bool Insert(int index, X509Certificate2 cert) {
			if (mCertificates.Contains(cert))
				return false;

			return MaybeInsertCertToCache(index, cert, null);
		}

		public int ImportAt(int index, string filePath) {
			using (var s = new FileStream(filePath, FileMode.Open, FileAccess.Read))
				return ReadAndInsertCertsFromStream(index, s);
		}

		/// <summary>
		/// Stops at the first null entry, sets exc and returns the count so far. Certificates added
		/// before that entry stay in the cache.
		/// </summary>
		public int AddRange(X509Certificate2[] certificates, string argName, out Exception exc) {
			int result = 0;

			for (int i = 0; i < certificates.Length; i++) {
				if (certificates[i] == null) {
					exc = new ArgumentNullException(argName + "[" + i.ToString() + "]");
					return result;
				}

				if (Add(certificates[i]))
					result++;
			}

			exc = null;
			return result;
		}
		/// <summary>
		/// count becomes an exclusive end, so startIndex 3 and count 2 copy source items 3 and 4,
		/// reusing their stored hashes.
		/// </summary>
		public int AddRange(in CertificateCache cache, int startIndex, int count) {
			int result = 0;
			count += startIndex;

			for (int i = startIndex; i < count; i++) {
				X509Certificate2 cert = cache.mCertificates[i];

				if (!mCertificates.Contains(cert) && MaybeAddCertToCache(cert, cache.mCertificateCache[i]))
					result++;
			}
			return result;
		}

		public int InsertRange(int index, X509Certificate2[] certificates, string argName, out Exception exc) {
			int result = 0;
			for (int i = 0; i < certificates.Length; i++) {
				if (certificates[i] == null) {
					exc = new ArgumentNullException(argName + "[" + i.ToString() + "]");
					return result;
				}

				if (Insert(index + result, certificates[i]))
					result++;
			}

			exc = null;
			return result;
		}

		public int InsertRange(int index, in CertificateCache cache, int startIndex, int count) {
			int result = 0;
			count += startIndex;

			for (int i = startIndex; i < count; i++) {
				var cert = cache.mCertificates[i];

				if (!mCertificates.Contains(cert) && MaybeInsertCertToCache(index + result, cert, cache.mCertificateCache[i]))
					result++;
			}
			return result;
		}

		public int ImportRange(string[] filePaths) {
			int result = 0;
			foreach (var path in filePaths)
				result += Import(path);
			return result;
		}

		/// <summary>
		/// Items may be certificates or file paths. The first item of any other type stops the loop
		/// with exc set, and what was added before it is kept.
		/// </summary>
		public int AddOrImportRange(IEnumerable certificates, out Exception exc) {
			int result = 0;
			foreach (var c in certificates) {
				if (c is X509Certificate2 cert) {
					if (Add(cert))
						result++;
				}
				else if (c is string path) {
					result += Import(path);
				}
				else {
					exc = PDFException.Create("Invalid certificate for ABCpdf. Certificate can only be a string with path or an instance of X509Certificate2.");
					return result;
				}
			}
			exc = null;
			return result;
		}

		public void RemoveAt(int index) {
			mCertificates.RemoveAt(index);
			mCertificateCache.RemoveAt(index);
		}
	}
}
