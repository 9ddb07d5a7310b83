/*
 * Reads certificates and signed byte ranges from PDF signature dictionaries, checks signatures,
 * and writes signed documents. GetCertificates picks its source by SubFilter: for
 * "adbe.pkcs7.sha1" it uses the dictionary's Cert/certN/Data entries, and otherwise it decodes
 * Contents as CMS. SignatureValidator joins the two ByteRange spans and checks that the gap
 * between them holds only a hex string. It then decodes Contents into a SignedCms and lets
 * SignedCMSValidator fill one shared SignatureProperties. Signer saves with a placeholder
 * ByteRange and a zero-filled Contents, patches both in place, and then signs through a
 * SignatureHelper.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Security.Cryptography;
	using System.Security.Cryptography.Pkcs;
	using System.Security.Cryptography.X509Certificates;
	#region X509
	static partial class X509 {

		#region GetCertificates (IAbstractDoc, int, string IEnumerable<byte[]>)
		/// <summary>
		/// outCount is set before return, but the sequence is lazy, so the certificate entries and
		/// raw data are read only when it is enumerated. For "adbe.pkcs7.sha1" the count comes from
		/// the dictionary's "Certificates" value and Contents is never examined.
		/// </summary>
		public static IEnumerable<byte[]> GetCertificates(IAbstractDoc inDoc, int theSigID, string inSubFilter, out int outCount) {
			if (inSubFilter == "adbe.pkcs7.sha1") {
				int inValue = inDoc.GetInfoInt(theSigID, "Certificates");
				outCount = inValue;
				return GetCertificatesFromSigDict(inDoc, theSigID, inValue);
			}
			// An empty Contents gives no certificates and a count of 0 without any decoding. A
			// malformed non-empty Contents makes SignedCms.Decode throw a CryptographicException,
			// which reaches the caller.
			string data = inDoc.GetInfo(theSigID, "Contents");
			if (data.Length <= 0) {
				outCount = 0;
				return new byte[0][];
			}
			SignedCms signedCms = new SignedCms();
			signedCms.Decode(GetBinaryDataFromPdfString(data));
			outCount = signedCms.Certificates.Count;
			return GetCertificatesFromSignedCms(signedCms.Certificates);
		}

		// used for SubFilter == adbe.pkcs7.sha1 only
		static IEnumerable<byte[]> GetCertificatesFromSigDict(IAbstractDoc inDoc, int theSigID, int theCount) {
			// Each index maps to its own entry, so a count of 2 reads cert0 and then cert1. The
			// invariant format keeps the digits ASCII whatever the thread culture is.
			for (int i = 0; i < theCount; i++) {
				byte[] inCertData = GetBinaryDataFromPdfString(inDoc.GetInfo(theSigID, "Cert/cert" + i.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + "/Data"));
				yield return inCertData;
			}
		}

		/// <summary>
		/// Yields each certificate's raw encoded bytes lazily, in collection order.
		/// </summary>
		static IEnumerable<byte[]> GetCertificatesFromSignedCms(X509Certificate2Collection theCertificates) {
			foreach (var certificate in theCertificates) {
				byte[] rawBytes = certificate.GetRawCertData();
				yield return rawBytes;
			}
		}
		#endregion

		#region GetBinaryDataFromPdfString
		/// <summary>
		/// Parses the text as a PDF object and returns the bytes of the resulting string atom. Any
		/// other kind of object raises a PDFException, and the atom is disposed either way.
		/// </summary>
		public static byte[] GetBinaryDataFromPdfString(string pdfString) {
			using (var stringAtom = WebAlvetor.ABCpdf14.Atoms.Atom.FromString(pdfString)) {
				var theStringAtom = stringAtom as WebAlvetor.ABCpdf14.Atoms.StringAtom;
				if (!(stringAtom is WebAlvetor.ABCpdf14.Atoms.StringAtom)) {
					throw PDFException.Create("Catalog.FindSigDictMembers: Expected a string atom");
				}
				return theStringAtom.Data;
			}
		}
		#endregion

		#region MakeX509Certificate
		public static X509Certificate2 MakeX509Certificate2(string file) {
			return new X509Certificate2(file);
		}
		public static X509Certificate2 MakeX509Certificate2(byte[] data) {
			return new X509Certificate2(data);
		}
		/// <summary>
		/// The password is copied one character at a time into a SecureString, so it must not be
		/// null, because enumerating a null string throws.
		/// </summary>
		public static X509Certificate2 MakeX509Certificate2(byte[] data, string password, X509KeyStorageFlags flags) {
			var securePassword = new System.Security.SecureString();
			foreach (char c in password) {
				securePassword.AppendChar(c);
			}
			return new X509Certificate2(data, securePassword, flags);
		}

		#region GetPrivateKey
		/// <summary>
		/// Tries the key types in a fixed order: RSA, then DSA, then ECDsa. It returns the first
		/// one the certificate carries, and null if none of the three is present.
		/// </summary>
		public static AsymmetricAlgorithm GetPrivateKey(X509Certificate2 cert) {
			RSA key;
			key = cert.GetRSAPrivateKey();
			if (key != null) {
				return key;
			}
			DSA dsaKey = cert.GetDSAPrivateKey();
			if (dsaKey != null) {
				return dsaKey;
			}
			ECDsa ecKey = cert.GetECDsaPrivateKey();
			if (ecKey != null) {
				return ecKey;
			}
			return null;
		}
		#endregion
		#endregion
		/// <summary>
		/// Exactly one of the two fields is set, depending on the constructor used.
		/// IsDocumentTimestamp selects which one every member delegates to. Document timestamps
		/// report Compliance None and IncludeDetailedBuildInfo true.
		/// </summary>
		internal class SignatureHelper {
			readonly CryptographicMessageSigner cmsSigner;
			readonly DocTimeStamper docTimeStamper;

			public SignatureHelper(CryptographicMessageSigner cmsSigner) {
				this.cmsSigner = cmsSigner;
			}
			public SignatureHelper(DocTimeStamper docTimeStamper) {
				this.docTimeStamper = docTimeStamper;
			}

			public bool IsDocumentTimestamp { get { return docTimeStamper != null; } }

			public WebAlvetor.ABCpdf.Crypto.SignatureCompliance Compliance { get { return cmsSigner == null ? WebAlvetor.ABCpdf.Crypto.SignatureCompliance.None : cmsSigner.Compliance; } }
			public bool IncludeDetailedBuildInfo { get { return cmsSigner == null ? true : cmsSigner.IncludeDetailedBuildInfo; } }
			/// <summary>
			/// Signer.Save doubles this number to size the zero hex placeholder written into
			/// Contents.
			/// </summary>
			public int NumBytesToAllocate { get { return !IsDocumentTimestamp ? cmsSigner.NumBytesToAllocate() : docTimeStamper.NumBytesToAllocate(); } }
			/// <summary>
			/// docData is the saved file with the whole Contents hex string removed, brackets
			/// included.
			/// </summary>
			public byte[] GetEncodedCms(byte[] docData) {
				return !IsDocumentTimestamp ? cmsSigner.GetEncodedCms(docData) : docTimeStamper.GetTimestampData(docData);
			}
		}

		/// <summary>
		/// Every status property reads the shared SignatureProperties. They therefore show whatever
		/// the last Validate call left there, or the constructor's values before any call.
		/// </summary>
		public sealed class SignatureValidator {
			WebAlvetor.ABCpdf.Crypto.SignatureProperties properties;
			readonly IAbstractDoc inDoc;
			int sigID;

			/// <summary>
			/// Called after analysis only for signatures that are not document timestamps,
			/// receiving the signature ID and the properties filled so far.
			/// </summary>
			public Action<int, WebAlvetor.ABCpdf.Crypto.SignatureProperties> ValidateTimestamp;

			public SignatureValidator(IAbstractDoc inDoc, int inSignatureID, string inSubFilter, DateTime inSigningTime) {
				this.inDoc = inDoc;
				SetSignatureID(inSignatureID);
				this.properties = new WebAlvetor.ABCpdf.Crypto.SignatureProperties(inSubFilter, inSigningTime);
				this.properties.CertificatesFromUser = inDoc.CertificatesFromUser;
			}

			public int SignatureID { get { return sigID; } }
			void SetSignatureID(int id) {
				sigID = id;
			}
			#region Validate
			/// <summary>
			/// Initialised becomes true only when analysis, both content-type checks, the timestamp
			/// callback and the PAdES level step all succeed. If strict is false, any failure is
			/// swallowed and the partly filled properties are still returned.
			/// </summary>
			public WebAlvetor.ABCpdf.Crypto.SignatureProperties Validate(bool strict) {
				try {
					var validator = new WebAlvetor.ABCpdf.Crypto.SignedCMSValidator(properties);
					validator.Analyse(Pkcs7Data());
					// These two checks require SubFilter and content type to agree both ways: an
					// RFC 3161 SubFilter needs TSTInfo content, and TSTInfo content needs that
					// SubFilter.
					if(properties.IsETSI_RFC3161 && !properties.IsContentTypeTSTInfo) {
						throw new System.Exception("The signature uses the SubFilter " + properties.SubFilter + " but the content type is not of type TSTInfo");
					}
					if(properties.IsContentTypeTSTInfo && !properties.IsETSI_RFC3161) {
						throw new System.Exception("The content is of type TSTInfo but the SubFilter is " + properties.SubFilter);
					}					
					if (ValidateTimestamp != null && !properties.IsDocumentTimestamp) {
						ValidateTimestamp(SignatureID, properties);
					}
					properties.DeterminePAdESSignatureLevel();
					properties.Initialised = true;
				}
				catch {
					if (strict) throw;
				}
				return properties;
			}
			#endregion

			#region TrustOptions
			public bool ChainValidationPolicy {
				get { return properties.ValidateEntireChain; }
				set { properties.ValidateEntireChain = value; }
			}
			#endregion

			#region Status
			public bool IsTrusted { get { return properties.IsTrusted; } }
			public bool IsModified { get { return properties.IsModified; } }
			public bool IsUnsecure { get { return properties.IsCorrupted; } }
			public bool IsTimeValid { get { return properties.IsTimeValid; } }
			#endregion

			public Oid DigestAlgorithm { get { return properties.DigestAlgorithmOid; } }

			#region Pkcs7Data
			/// <summary>
			/// isByteRangeError stays true until all four ByteRange numbers have been read, so the caller
			/// can tell a ByteRange read error apart from other failures.
			/// </summary>
			byte[] Pkcs7Data(ref bool isByteRangeError) {
				isByteRangeError = true;
				// A "Version" value below 4 is rejected while the ByteRange flag is still true, so
				// the caller reports it as a ByteRange error.
				if(inDoc.GetInfoInt(SignatureID, "Version") < 4) {
					throw PDFException.Create("ByteRange contains items that aren't int64s");
				}
				
				long code, length, code2, length2;
				{
					// The four values are read in order: first offset, first length, second
					// offset, second length.
					var code64 = inDoc.GetInfoInt64(SignatureID, "/ByteRange");
					code = code64;
					var length64 = inDoc.GetInfoInt64(SignatureID, "^2");
					length = length64;
					var code64_2 = inDoc.GetInfoInt64(SignatureID, "^4");
					code2 = code64_2;
					var length64_2 = inDoc.GetInfoInt64(SignatureID, "^t");
					length2 = length64_2;
				}
				isByteRangeError = false;
				// The flag is already false here, so negative values are reported as invalid
				// signature data, not as a ByteRange read error.
				if (code < 0 || code2 < 0 || length < 0 || length2 < 0) throw PDFException.Create("Couldn't get underlying stream data");
				// Both lengths go into a single managed array, so their combined size must stay
				// within the CLR object limit.
				if(Utilities.ExceedsClrLimit(length, length2)) {
					throw PDFException.Create("Signature too large. This is a behavior of the CLR; Big objects cannot be created.");
				}
				CheckByteRange(code, length, code2, length2);

				int len = (int)length;
				IntPtr ptr = inDoc.GetUnderlyingStreamData(code, len);
				if (ptr == IntPtr.Zero) throw PDFException.Create("Couldn't get underlying stream data");
				int len2 = (int)length2;
				IntPtr ptr2 = inDoc.GetUnderlyingStreamData(code2, len2);
				if (ptr2 == IntPtr.Zero) throw PDFException.Create("Couldn't get underlying stream data");
				// The signed bytes are the first span followed by the second. For example, [0 100
				// 300 50] gives 150 bytes: offsets 0–99 and then 300–349.
				byte[] data = new byte[len + len2];
				SafeUtils.Marshal_Copy(ptr, data, 0, len);
				SafeUtils.Marshal_Copy(ptr2, data, len, len2);
				return data;
			}
			/// <summary>
			/// Sets IsCorrupted rather than throwing for a doubtful layout, but throws on a gap it
			/// cannot read. The first phase requires the lowest offset to be between 0 and 5. It
			/// also requires the furthest end to lie between the EOF of the revision read under
			/// "ModDate" and the EOF for -1. The object holding "ModDate" is reached through
			/// "Catalog" and then "Info" when those are non-zero. For [0 100 300 50] the lowest
			/// offset is 0 and the furthest end is 350.
			/// </summary>
			void CheckByteRange(long theCode0, long theLength0, long theCode1, long theLength1) {
				if (!properties.IsCorrupted) {
					long mini = Math.Min(theCode0, theCode1);
					if (mini < 0) properties.IsCorrupted = true;
					if (mini > 5) properties.IsCorrupted = true;
					long maxi = Math.Max(theCode0 + theLength0, theCode1 + theLength1);
					int sigObjID = SignatureID;
					int catID = inDoc.GetInfoInt(sigObjID, "Catalog");
					if (catID != 0) {
						sigObjID = catID;
						int infoID = inDoc.GetInfoInt(sigObjID, "Info");
						if (infoID != 0) {
							sigObjID = infoID;
						}
					}
					int version = inDoc.GetInfoInt(sigObjID, "ModDate");
					long modDate = inDoc.GetRevisionEOF(version);
					long lastDate = inDoc.GetRevisionEOF(-1);
					if (maxi > lastDate) properties.IsCorrupted = true;
					if (maxi < modDate) properties.IsCorrupted = true;
				}
				// The second phase only runs if nothing is flagged yet. The gap starts where the
				// earlier span ends, so [0 100 300 50] gives offset 100 and length 200. It must be
				// PDF whitespace, then '<', then letters, digits or bytes of 32 or below, then
				// '>', and then only whitespace or NUL bytes.
				if (!properties.IsCorrupted) {
					long offset, length;
					if (theCode0 < theCode1) {
						offset = theCode0 + theLength0;
						length = theCode1 - offset;
					}
					else {
						offset = theCode1 + theLength1;
						length = theCode0 - offset;
					}
					if (Utilities.ExceedsClrLimit(length)) {
						throw PDFException.Create("Integer in signature ByteRange is too big for CLR");
					}
					if (length <= 0) throw PDFException.Create("Integer in signature ByteRange excludes zero bytes");
					int len = (int)length;
					IntPtr poik = inDoc.GetUnderlyingStreamData(offset, len);
					if (poik == IntPtr.Zero) throw PDFException.Create("Couldn't get underlying stream data");
					bool okay = false;
					for (int i = 0; i < len; i++) {
						char r = (char)SafeUtils.Marshal_ReadByte(poik, i);
						if (!Utilities.IsPdfWhiteSpace(r)) {
							if (r != '<') {
								// position of hex string is not preceded by '<' delimiter
								properties.IsCorrupted = true;
								break;
							}
							while (++i < len) {
								r = (char)SafeUtils.Marshal_ReadByte(poik, i);
								if (!Char.IsLetterOrDigit(r) && r > 32) { //avoid calling IsWhiteSpace(r)
									if (r != '>') {
										// text in between string hex delimiters is not between '<' and '>' delimiters
										properties.IsCorrupted = true; break;
									}
									else {
										okay = true;
										while (++i < len) {
											r = (char)SafeUtils.Marshal_ReadByte(poik, i);
											if (!Utilities.IsPdfWhiteSpace(r) && r != 0) {
												properties.IsCorrupted = true; break;
											}
										}
									}
									break;
								}
							}
							break;
						}
					}
					// okay is set only once a closing '>' has been found, so an all-whitespace gap
					// or one with no '>' is flagged here.
					if (!okay) {
						// position of hex string is not bracketed by '<' and '>' delimiters
						properties.IsCorrupted = true;
					}
				}
			}
			/// <summary>
			/// "adbe.pkcs7.sha1" uses the non-detached SignedCms constructor, while other
			/// SubFilters take IsDetached from the properties. HasSigDictCertsKey is recorded for
			/// every SubFilter, but dictionary certificates are added to the CMS only for
			/// "adbe.pkcs7.sha1".
			/// </summary>
			System.Security.Cryptography.Pkcs.SignedCms Pkcs7Data() {
				SignedCms cms = null;
				int i;
				string moreMessages;
				bool isByteRangeError = false;
				try {
					var contentInfo = new ContentInfo(Pkcs7Data(ref isByteRangeError));
					cms = properties.SubFilter == "adbe.pkcs7.sha1" ? new SignedCms(contentInfo) : new SignedCms(contentInfo, properties.IsDetached);
					string val = inDoc.GetInfo(SignatureID, "Contents");
					if (val.Length == 0) {
						// The flag is set only so that an empty Contents is reported with the
						// ByteRange prefix.
						isByteRangeError = true; // just a marker...
						throw PDFException.Create("Signature has no Contents");
					}
					cms.Decode(X509.GetBinaryDataFromPdfString(val));
					int count = inDoc.GetInfoInt(SignatureID, "Certificates");
					properties.HasSigDictCertsKey = count > 0;
					if (properties.SubFilter == "adbe.pkcs7.sha1") {
						for (i = 0; i < count; i++) {
							byte[] rawCert = X509.GetBinaryDataFromPdfString(inDoc.GetInfo(SignatureID, "Cert/cert" + i.ToString(System.Globalization.CultureInfo.InvariantCulture) + "/Data"));
							var x509 = X509.MakeX509Certificate2(rawCert);
							cms.Certificates.Add(x509);
						}
					}
				}
				catch (Exception da) {
					moreMessages = "Unable to read signature.";
					if (da is PDFException) {
						moreMessages = (isByteRangeError ? "Unable to read signature ByteRange: " : moreMessages + " Signature data is invalid: ") + da.Message;
					}
					throw PDFException.Create(moreMessages, da);
				}
				return cms;
			}
			#endregion
		}

		#region Signer
		public static partial class Signer {
			#region SaveData
			/// <summary>
			/// FindSignatureHelper returns the signature object's ID, and only a positive ID means
			/// a signature still has to be applied.
			/// </summary>
			public static bool NeedsSigning(IAbstractDoc doc) {
				SignatureHelper helper;
				return doc.FindSignatureHelper(out helper) > 0;
			}
			#endregion
			#region Save
			/// <summary>
			/// On any failure the partly written file is deleted, errors from that deletion are
			/// ignored, and the original exception is rethrown.
			/// </summary>
			public static void Save(IAbstractDoc doc, string path) {
				try {
					using (var fs = FileUtils.CreateFileStream(path, FileMode.Create, FileAccess.Write)) {
						Save(doc, fs);
					}
				}
				catch {
					try { if (System.IO.File.Exists(path)) System.IO.File.Delete(path); } catch { }
					throw;
				}
			}
			/// <summary>
			/// The native buffer is released in the finally block whether or not writing to the
			/// stream succeeds.
			/// </summary>
			public static void Save(IAbstractDoc doc, System.IO.Stream stream) {
				NMem mem = default(NMem);
				long len;
				try {
					Save(doc, false, out mem, out len);
					FileUtils.WriteDataToStream(stream, mem.P, len);
				}
				catch {
					throw;
				}
				finally {
					mem.Delete();
				}
			}
			#endregion
			/// <summary>
			/// Saves the document with the signature's Contents reserved as a zero hex string of the
			/// size the signer needs and a fixed-width ByteRange, then fills in the ByteRange, signs
			/// the bytes around the Contents and writes the signature into it.
			/// </summary>
			static void Save(IAbstractDoc doc, bool inMemory, out NMem mem, out long len) {
				SignatureHelper helper;
				int id = doc.FindSignatureHelper(out helper);
				// Each of the three number slots is ten characters wide, so values of up to ten
				// digits can later be written over them without changing the file length or any
				// offset.
				const string range = "[0 0000000000 0000000000 0000000000]";
				// Two hex digits per reserved byte plus the angle brackets, so 8192 bytes gives a
				// placeholder of 16386 characters.
				string gap = "<" + new string('0', helper.NumBytesToAllocate * 2) + ">";
				doc.SetInfo(id, "/ByteRange", range);
				doc.SetInfo(id, "/Contents", gap);
				mem = doc.GetDataInternal(null, out len);
				if (Utilities.ExceedsClrLimit(len)) {
					throw PDFException.Create("Signature too large. This is a behavior of the CLR; Big objects cannot be created.");
				}
				byte[] data = new byte[len];
				SafeUtils.Marshal_Copy(mem.P, data, 0, data.Length);
				// Both placeholders are found by their first occurrence in the saved bytes. start
				// is the offset of '<'.
				int start = IndexOf(data, gap);
				int rangeAt = IndexOf(data, range);
				if (start < 0 || rangeAt < 0) {
					throw PDFException.Create("The signature space was not found in the saved document.");
				}
				int end = start + gap.Length;
				// With a length of 50000, start 20000 and a gap of 16386, end is 36386. The
				// ByteRange becomes [0 20000 36386 13614], with each number right-aligned in ten
				// characters, so the text stays 36 characters long like the placeholder.
				string filled = string.Format(System.Globalization.CultureInfo.InvariantCulture, "[0 {0,10} {1,10} {2,10}]", start, end, data.Length - end);
				System.Text.Encoding.ASCII.GetBytes(filled, 0, filled.Length, data, rangeAt);
				// The ByteRange is already patched before this copy, so the signed content
				// includes the final ByteRange values.
				byte[] content = new byte[data.Length - gap.Length];
				Array.Copy(data, 0, content, 0, start);
				Array.Copy(data, end, content, start, data.Length - end);
				byte[] cms = helper.GetEncodedCms(content);
				// The hex must fit between the brackets. Shorter output leaves trailing '0'
				// characters, which stay inside the hex string.
				if (cms.Length * 2 > gap.Length - 2) {
					throw PDFException.Create("The signature is larger than the space reserved for it.");
				}
				// Produces uppercase hex, two characters per byte, which is written just after
				// '<'.
				string hex = BitConverter.ToString(cms).Replace("-", string.Empty);
				System.Text.Encoding.ASCII.GetBytes(hex, 0, hex.Length, data, start + 1);
				// The patched bytes are copied back into the native buffer, which callers then
				// write out or hand over.
				SafeUtils.Marshal_Copy(data, 0, mem.P, data.Length);
			}

			/// <summary>
			/// Does a plain forward byte search and returns the first match offset, or -1 when
			/// there is none. An empty text matches at 0.
			/// </summary>
			static int IndexOf(byte[] data, string text) {
				byte[] pattern = System.Text.Encoding.ASCII.GetBytes(text);
				for (int i = 0; i + pattern.Length <= data.Length; i++) {
					int j = 0;
					while (j < pattern.Length && data[i + j] == pattern[j]) {
						j++;
					}
					if (j == pattern.Length) {
						return i;
					}
				}
				return -1;
			}
			#region GetData
			/// <summary>
			/// Copies the signed output into a managed array and always frees the native buffer.
			/// </summary>
			public static byte[] GetData(IAbstractDoc doc) {
				NMem mem = default(NMem);
				long len;
				try {
					Save(doc, true, out mem, out len);
					byte[] ret = new byte[len];
					SafeUtils.Marshal_Copy(mem.P, ret, 0, ret.Length);
					return ret;
				}
				finally {
					mem.Delete();
				}
			}
			#endregion
			#region GetStream
			/// <summary>
			/// On success the MemStream takes over the native buffer. The buffer is freed here only
			/// if the stream could not be created.
			/// </summary>
			public static System.IO.Stream GetStream(IAbstractDoc doc) {
				MemStream ms = null;
				NMem mem = default(NMem);
				long len;
				try {
					Save(doc, true, out mem, out len);
					ms = new MemStream(mem, len);
				}
				finally { if (ms == null) mem.Delete(); }
				return ms;
			}
			#endregion
		}
		#endregion
	}
	#endregion
}
