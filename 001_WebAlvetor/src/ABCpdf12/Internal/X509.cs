/*
 * Reads signing certificates and checks PDF signatures through IAbstractDoc, and writes out
 * documents that need signing. GetCertificates yields raw certificate bytes either from numbered
 * signature-dictionary entries or from the decoded CMS. SignatureValidator joins the two byte
 * ranges a signature covers and marks SignatureProperties corrupted when the ranges or the gap
 * between them break layout rules. It then decodes the CMS over the joined bytes and passes it to
 * SignedCMSValidator. Signer turns the signed document built in native memory into a file, a
 * stream or a byte array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delegates;

namespace WebAlvetor.ABCpdf12.Internal {
	internal static partial class X509 {
		/// <summary>
		/// length is set before the sequence is returned. It is the info count in the first branch,
		/// otherwise the CMS certificate count, or 0 when Contents is empty. CMS parse errors throw
		/// during this call. First-branch entries are read only as the caller iterates, so doc must
		/// still be usable then.
		/// </summary>
		public static IEnumerable<byte[]> GetCertificates(IAbstractDoc doc, int signatureID, string subFilter, out int length) {
			int count;
			if(subFilter == ae.amy(-1438942906)) {
				count = doc.GetInfoInt(signatureID, ae.amy(-1438878568));
				length = count;
				return enumerateAdobeFormat(doc, signatureID, count);
			}
			string cms = doc.GetInfo(signatureID, ae.amy(-1438936532));
			if(cms.Length <= 0) {
				length = 0;
				return new byte[0][];
			}
			SignedCms cms1 = new SignedCms();
			cms1.Decode(GetBinaryDataFromPdfString(cms));
			length = cms1.Certificates.Count;
			return enumeratePKCSFormat(cms1.Certificates);
		}

		/// <summary>
		/// Entry keys use invariant digits, so index 10 is read as "10" under any culture.
		/// </summary>
		static IEnumerable<byte[]> enumerateAdobeFormat(IAbstractDoc doc, int signatureID, int count) {
			for(int i = 0; i < count; i++) {
				yield return GetBinaryDataFromPdfString(doc.GetInfo(signatureID, ae.amy(-1438807191) + i.ToString(NumberFormatInfo.InvariantInfo) + ae.amy(-1438942607)));
			}
		}

		static IEnumerable<byte[]> enumeratePKCSFormat(X509Certificate2Collection certs) {
			foreach(X509Certificate2 cert in certs) {
				yield return cert.GetRawCertData();
			}
		}

		/// <summary>
		/// Any atom other than a string atom raises PDFException; the atom is disposed either way.
		/// </summary>
		public static byte[] GetBinaryDataFromPdfString(string str) {
			using(Atom item = Atom.FromString(str)) {
				if(!(item is StringAtom stringAtom))
					throw PDFException.Create(ae.amy(-1438878933));
				return stringAtom.Data;
			}
		}

		/// <summary>
		/// Wraps either a CMS signer or a document time stamper, chosen by the constructor used.
		/// Members dispatch on which field is set, and Compliance is None for the stamper.
		/// </summary>
		internal class SignatureHelper {
			readonly CryptographicMessageSigner messageSigner;
			readonly DocTimeStamper timeStamper;
			public SignatureHelper(CryptographicMessageSigner signer) {
				messageSigner = signer;
			}

			public SignatureHelper(DocTimeStamper signer) {
				timeStamper = signer;
			}

			public bool IsDocumentTimestamp {
				get {
					return timeStamper != null;
				}
			}

			public SignatureCompliance Compliance {
				get {
					if(messageSigner == null)
						return SignatureCompliance.None;
					return messageSigner.Compliance;
				}
			}

			public int NumBytesToAllocate {
				get {
					if(!IsDocumentTimestamp) {
						return messageSigner.NumBytesToAllocate();
					}
					return timeStamper.NumBytesToAllocate();
				}
			}

			public byte[] GetEncodedCms(byte[] data) {
				if(!IsDocumentTimestamp) {
					return messageSigner.GetEncodedCms(data);
				}
				return timeStamper.GetTimestampData(data);
			}
		}

		/// <summary>
		/// Validate fills the one SignatureProperties instance that the pass-through properties
		/// below read.
		/// </summary>
		public sealed class SignatureValidator {
			SignatureProperties p;
			IAbstractDoc globalRef;
			int signatureID;
			public Action<int, SignatureProperties> ValidateTimestamp;
			public SignatureValidator(IAbstractDoc doc, int id, string certificateStore, DateTime referenceTime) {
				globalRef = doc;
				setSignatureID(id);
				p = new SignatureProperties(certificateStore, referenceTime);
				p.CertificatesFromUser = doc.CertificatesFromUser;
			}

			public int SignatureID => signatureID;

			void setSignatureID(int id) {
				signatureID = id;
			}

			/// <summary>
			/// The CMS is analysed before the sub filter and content type are compared, and
			/// Initialised is set last. With throwOnError false, any failure is swallowed and p
			/// comes back with Initialised unchanged, so callers must check it.
			/// </summary>
			public SignatureProperties Validate(bool throwOnError) {
				try {
					SignedCMSValidator validator = new SignedCMSValidator(p);
					validator.Analyse(validateSignedData());
					// IsETSI_RFC3161 and IsContentTypeTSTInfo must agree; a mismatch in either
					// direction rejects the signature.
					if(p.IsETSI_RFC3161 && !p.IsContentTypeTSTInfo) {
						throw new Exception(ae.amy(-1438807399) + p.SubFilter + ae.amy(-1439090644));
					}
					if(p.IsContentTypeTSTInfo && !p.IsETSI_RFC3161) {
						throw new Exception(ae.amy(-1438807382) + p.SubFilter + ae.amy(-1438807360));
					}
					if(ValidateTimestamp != null && !p.IsDocumentTimestamp) {
						ValidateTimestamp(SignatureID, p);
					}
					p.DeterminePAdESSignatureLevel();
					p.Initialised = true;
				} catch {
					if(throwOnError)
						throw;
				}
				return p;
			}

			public bool ChainValidationPolicy {
				get {
					return p.ValidateEntireChain;
				}
				set {
					p.ValidateEntireChain = value;
				}
			}

			public bool IsTrusted {
				get {
					return p.IsTrusted;
				}
			}

			public bool IsModified {
				get {
					return p.IsModified;
				}
			}

			public bool IsUnsecure {
				get {
					return p.IsCorrupted;
				}
			}

			public bool IsTimeValid {
				get {
					return p.IsTimeValid;
				}
			}

			public Oid DigestAlgorithm {
				get {
					return p.DigestAlgorithmOid;
				}
			}

			/// <summary>
			/// Returns the two covered ranges joined in order; for example (0, 100) and (200, 50)
			/// give 150 bytes. isDetached stays true until the range values are read, so a failed
			/// count check gets the caller's detached message.
			/// </summary>
			byte[] validateSignedData(ref bool isDetached) {
				isDetached = true;
				if(globalRef.GetInfoInt(SignatureID, ae.amy(-1438807522)) < 4) {
					throw PDFException.Create(ae.amy(-1438807500));
				}
				long ofs11, ofs22;
				{
					// Values are read as offset, length, offset, length, so ofs11 and ofs22 are
					// lengths.
					long ofs1 = globalRef.GetInfoInt64(SignatureID, ae.amy(-1438807511));
					ofs11 = globalRef.GetInfoInt64(SignatureID, ae.amy(-1438807433));
					long ofs2 = globalRef.GetInfoInt64(SignatureID, ae.amy(-1438878315));
					ofs22 = globalRef.GetInfoInt64(SignatureID, ae.amy(-1438878285));
					isDetached = false;
					if(ofs1 < 0 || ofs2 < 0 || ofs11 < 0 || ofs22 < 0)
						throw PDFException.Create(ae.amy(-1438878255));
					if(Utilities.ExceedsClrLimit(ofs11, ofs22))
						throw PDFException.Create(ae.amy(-1438878218));

					checkBytesCovered(ofs1, ofs11, ofs2, ofs22);

					int len1 = (int)ofs11;
					IntPtr rawPtr1 = globalRef.GetUnderlyingStreamData(ofs1, len1);
					if(rawPtr1 == IntPtr.Zero)
						throw PDFException.Create(ae.amy(-1438878255));

					int len2 = (int)ofs22;
					IntPtr rawPtr2 = globalRef.GetUnderlyingStreamData(ofs2, len2);
					if(rawPtr2 == IntPtr.Zero)
						throw PDFException.Create(ae.amy(-1438878255));

					byte[] rawData = new byte[len1 + len2];
					SafeUtils.Marshal_Copy(rawPtr1, rawData, 0, len1);
					SafeUtils.Marshal_Copy(rawPtr2, rawData, len1, len2);
					return rawData;
				}
			}

			/// <summary>
			/// Only sets p.IsCorrupted, and skips its checks once that flag is set. The earlier
			/// range must start at an offset from 0 to 5. The farthest end must lie between the
			/// signature revision's EOF and lastEOF. The gap must hold, after optional PDF white
			/// space, one '&lt;'...'&gt;' run of letters, digits or bytes up to space, followed
			/// only by white space or NUL.
			/// </summary>
			void checkBytesCovered(long offset1, long length1, long offset2, long length2) {
				if(!p.IsCorrupted) {
					long squeezedSignature = Math.Min(offset1, offset2);
					if(squeezedSignature < 0) {
						p.IsCorrupted = true;
					}
					if(squeezedSignature > 5) {
						p.IsCorrupted = true;
					}
					long largestContextOfSignature = Math.Max(offset1 + length1, offset2 + length2);
					int signatureId = SignatureID;
					// Follows up to two non-zero ID links from the signature before reading the
					// update number.
					int tempID = globalRef.GetInfoInt(signatureId, ae.amy(-1438878232));
					if(tempID != 0) {
						signatureId = tempID;
						int tempID2 = globalRef.GetInfoInt(signatureId, ae.amy(-1438950700));
						if(tempID2 != 0) {
							signatureId = tempID2;
						}
					}
					int updateID = globalRef.GetInfoInt(signatureId, ae.amy(-1438878435));
					long revisionEOF = globalRef.GetRevisionEOF(updateID);
					long lastEOF = globalRef.GetRevisionEOF(-1);
					if(largestContextOfSignature > lastEOF) {
						p.IsCorrupted = true;
					}
					if(largestContextOfSignature < revisionEOF) {
						p.IsCorrupted = true;
					}
				}
				if(!p.IsCorrupted) {
					long start;
					long dataLength;
					// For (0, 100) and (200, 50), start is 100 and dataLength is 100. Overlapping
					// or touching ranges give dataLength ≤ 0 and throw.
					if(offset1 < offset2) {
						start = offset1 + length1;
						dataLength = offset2 - start;
					} else {
						start = offset2 + length2;
						dataLength = offset1 - start;
					}
					if(Utilities.ExceedsClrLimit(dataLength))
						throw PDFException.Create(ae.amy(-1438878452));
					if(dataLength <= 0)
						throw PDFException.Create(ae.amy(-1438878418));
					int len = (int)dataLength;
					IntPtr rawPtr = globalRef.GetUnderlyingStreamData(start, len);
					if(rawPtr == IntPtr.Zero)
						throw PDFException.Create(ae.amy(-1438878255));

					// Stays false if the gap is all white space or '>' never appears, which marks
					// the signature corrupted.
					bool state = false;
					{
						for(int i = 0; i < len; i++) {
							char ch = (char)SafeUtils.Marshal_ReadByte(rawPtr, i);
							if(!Utilities.IsPdfWhiteSpace(ch)) {
								if(ch != '<') {
									p.IsCorrupted = true;
									break;
								}
								while(++i < len) {
									ch = (char)SafeUtils.Marshal_ReadByte(rawPtr, i);
									if(char.IsLetterOrDigit(ch) || ch <= ' ')
										continue;
									if(ch != '>') {
										p.IsCorrupted = true;
										break;
									}
									state = true;
									while(++i < len) {
										ch = (char)SafeUtils.Marshal_ReadByte(rawPtr, i);
										if(!Utilities.IsPdfWhiteSpace(ch) && ch != 0) {
											p.IsCorrupted = true;
											break;
										}
									}
									break;
								}
								break;
							}
						}
					}
					if(!state)
						p.IsCorrupted = true;
				}
			}

			/// <summary>
			/// One sub filter builds a non-detached CMS; all others follow p.IsDetached. Failures
			/// are rethrown as PDFException with the original as the inner exception. A
			/// PDFException's message gets a prefix picked by isDetached.
			/// </summary>
			SignedCms validateSignedData() {
				SignedCms cms = null;
				int certCount, i;
				bool isDetached = false;
				try {
					ContentInfo contentInfo = new ContentInfo(validateSignedData(ref isDetached));
					cms = p.SubFilter == ae.amy(-1438943083) ? new SignedCms(contentInfo) : new SignedCms(contentInfo, p.IsDetached);
					string contents = globalRef.GetInfo(SignatureID, ae.amy(-1438936532));
					if(contents.Length == 0) {
						// Makes the catch pick the detached message prefix.
						isDetached = true;
						throw PDFException.Create(ae.amy(-1438878397));
					}
					cms.Decode(GetBinaryDataFromPdfString(contents));

					certCount = globalRef.GetInfoInt(SignatureID, ae.amy(-1438878568));
					p.HasSigDictCertsKey = certCount > 0;
					// For this sub filter, dictionary certificates are added to the CMS in index
					// order.
					if(p.SubFilter == ae.amy(-1438942906)) {
						for(i = 0; i < certCount; i++) {
							byte[] rawData = GetBinaryDataFromPdfString(globalRef.GetInfo(SignatureID, ae.amy(-1438807191) + i.ToString(CultureInfo.InvariantCulture) + ae.amy(-1438942607)));
							cms.Certificates.Add(new X509Certificate2(rawData));
						}
					}
				} catch(Exception ex) {
					string msg = ae.amy(-1438878539);
					if(ex is PDFException) {
						msg = (isDetached ? ae.amy(-1438878551) : msg + ae.amy(-1438961639)) + ex.Message;
					}
					throw PDFException.Create(msg, ex);
				}
				return cms;
			}
		}

		public static partial class Signer {
			public static bool NeedsSigning(IAbstractDoc doc) {
				SignatureHelper signer;
				return doc.FindSignatureHelper(out signer) > 0;
			}

			internal partial struct saveparam {
				public NMem data;
				public long len;
			}

			/// <summary>
			/// On failure, the partial file is deleted if possible, delete errors are ignored and
			/// the original exception is rethrown.
			/// </summary>
			public static void Save(IAbstractDoc doc, string path) {
				try {
					using(FileStream stream = FileUtils.CreateFileStream(path, FileMode.Create, FileAccess.Write)) {
						Save(doc, stream);
					}
				} catch {
					try {
						if(File.Exists(path))
							File.Delete(path);
					} catch {
					}
					throw;
				}
			}

			public static void Save(IAbstractDoc doc, Stream stream) {
				saveparam param = new saveparam();
				try {
					param.BuildSignedDoc(doc, false);
					FileUtils.WriteDataToStream(stream, param.data.P, param.len);
				} catch {
					throw;
				} finally {
					param.data.Delete();
				}
			}

			/// <summary>
			/// The native buffer is freed after copying, even if the copy fails.
			/// </summary>
			public static byte[] GetData(IAbstractDoc doc) {
				saveparam param = new saveparam();
				try {
					param.BuildSignedDoc(doc, true);
					byte[] ret = new byte[param.len];
					SafeUtils.Marshal_Copy(param.data.P, ret, 0, ret.Length);
					return ret;
				} finally {
					param.data.Delete();
				}
			}

			/// <summary>
			/// On success the MemStream takes the native buffer, so it is freed here only when
			/// building or wrapping failed.
			/// </summary>
			public static Stream GetStream(IAbstractDoc doc) {
				MemStream memStream = null;
				saveparam param = new saveparam();
				try {
					param.BuildSignedDoc(doc, true);
					memStream = new MemStream(param.data, param.len);
				} finally {
					if(memStream == null)
						param.data.Delete();
				}
				return memStream;
			}
		}
	}
}
