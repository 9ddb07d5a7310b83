/*
 * Reads and writes the long-term validation data (certificates, OCSP responses, CRLs and
 * timestamps) that a PDF keeps in its catalog's DSS dictionary for signatures of one Doc.
 * ValidateLongTerm looks up the VRI entry keyed by the SHA-1 hash of a signature's Contents bytes,
 * falls back to the document-wide DSS arrays, and passes the raw bytes to LongTermValidation.
 * AddLongTermValidation works the other way: it processes the CMS, checks the signature against
 * its signing certificate, writes new DSS streams, arrays and VRI entries as indirect objects,
 * adds developer extensions and switches saving to incremental. The Log builder is shared with
 * LongTermValidation, and ReferenceCertificates can be extended with certificates already stored
 * in the DSS.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf.Crypto;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;

namespace WebAlvetor.ABCpdf13.Operations
{
	sealed class SignatureOperation
	{
		/// <summary>
		/// Target document; the constructor rejects null, so every method can use it without
		/// checks.
		/// </summary>
		private Doc doc;
		public SignatureOperation(Doc doc)
		{
			if (doc == null) throw new ArgumentNullException("doc");
			this.doc = doc;
		}

		/// <summary>
		/// Collects diagnostic lines; ValidateLongTerm hands this same instance to
		/// LongTermValidation, so replacing it through the setter redirects both.
		/// </summary>
		private StringBuilder log = new StringBuilder();
		public StringBuilder Log
		{
			get { return log; }
			set { log = value; }
		}

		/// <summary>
		/// Passed to the LongTermValidation constructor in AddLongTermValidation; if still null
		/// while the DSS holds certificates, it is replaced by an X509Certificate2Collection filled
		/// from them.
		/// </summary>
		private IEnumerable referenceCertificates;
		public IEnumerable ReferenceCertificates
		{
			get { return referenceCertificates; }
			set { referenceCertificates = value; }
		}

		/// <summary>
		/// HasValidLTVData is cleared first, so every early return (no DSS, no certificates, no
		/// revocation data) leaves it false.
		/// </summary>
		public void ValidateLongTerm(int signatureID, SignatureProperties sigProperties)
		{
			sigProperties.HasValidLTVData = false;
			var catalog = doc.ObjectSoup.Catalog;

			var sigDict = catalog.Resolve(Atom.GetItem(catalog.Atom, "DSS")) as DictAtom;
			if (sigDict == null)
			{
				Log.AppendLine("No DSS data");
				return;
			}
			var vriDict = catalog.Resolve(Atom.GetItem(sigDict, "VRI")) as DictAtom;
			if (vriDict != null)
			{
				Log.AppendLine("No DSS VRI data");
			}

			// The decoded Contents bytes serve twice: their SHA-1 hash is the VRI dictionary key,
			// and the raw bytes go to ValidateLTV.
			var sigContentsKey = WebAlvetor.ABCpdf14.Internal.X509.GetBinaryDataFromPdfString(doc.GetInfo(signatureID, WebAlvetor.ABCpdf.Doc.Constants.ValueInfo.Contents));
			var vrikey = LongTermValidation.ComputeSHA1Hash(sigContentsKey);
			List<byte[]> OCSPs = null, CRLs = null, Certs = null;
			DictAtom vriEntry;
			DateTime? tsTimestamp = null;

			// The assignment inside the condition runs only when a VRI dictionary exists, so
			// vriEntry is read only inside this block.
			if (vriDict != null && null != (vriEntry = catalog.Resolve(Atom.GetItem(vriDict, vrikey)) as DictAtom))
			{
				Log.AppendLine("Data found for signature in VRI");
				Certs = GetLtvData(catalog, vriEntry, "Cert");
				OCSPs = GetLtvData(catalog, vriEntry, "OCSP");
				CRLs = GetLtvData(catalog, vriEntry, "CRL");

				Log.AppendLine($"{Certs?.Count ?? 0} certificate entries, {OCSPs?.Count ?? 0} OCSP entries, {CRLs?.Count ?? 0} CRL entries in VRI entry");

				var ts = catalog.ResolveObj(Atom.GetItem(vriEntry, "TS")) as StreamObject;
				if (ts != null)
				{
					Log.AppendLine("...(found timestamp data)");
					// Two-pass copy: a call with a null buffer returns the decompressed length,
					// and the second call fills the array of that size.
					var tsBytes = new byte[ts.CopyDecompressedData(null, 0, int.MaxValue)];
					ts.CopyDecompressedData(tsBytes, 0, int.MaxValue);

					var p7Obj = new SignedCms();
					p7Obj.Decode(tsBytes);

					// ValidateTimestampData signals failure with DateTime.MinValue; it is turned
					// into null so the TU entry below can still supply a time.
					tsTimestamp = TimeStampCryptography.ValidateTimestampData(p7Obj);
					if (tsTimestamp == DateTime.MinValue)
					{
						Log.AppendLine("...(validation failed)");
						tsTimestamp = null;
					}
					else
					{
						Log.AppendLine($"...time from timestamp data ({tsTimestamp.Value}) used for signature validation");
					}
				}

				// The TU date is used only when no valid TS time was obtained.
				var tuBytes = catalog.Resolve(Atom.GetItem(vriEntry, "TU")) as StringAtom;
				if (tuBytes != null)
				{
					Log.AppendLine($"...(found VRI timestamp {tuBytes.Text})");
					if (tsTimestamp.HasValue)
					{
						Log.AppendLine($"...ignoring VRI timestamp because a timestamp is present");
					}
					else
					{
						tsTimestamp = StringAtom.StringToDate(tuBytes.Text);
					}
				}
			}

			// When the VRI entry yields no certificates, the catalog-level DSS Certs array is used
			// instead; GetLtvData never returns null, so Certs is non-null from here on.
			if (Certs == null || Certs.Count == 0)
			{
				Log.AppendLine($"No DSS entries for signature");
				Certs = GetLtvData(catalog, sigDict, Constants.Keys.Certs);
			}

			if (Certs.Count == 0)
			{
				Log.AppendLine($"No certificates available to verify signature against, aborting");
				return;
			}

			if (OCSPs == null || OCSPs.Count == 0)
			{
				Log.AppendLine($"No OCSP entries for signature");
				OCSPs = GetLtvData(catalog, sigDict, Constants.Keys.OCSPs);
			}
			if (CRLs == null || CRLs.Count == 0)
			{
				Log.AppendLine($"No CRL entries for signature");
				CRLs = GetLtvData(catalog, sigDict, Constants.Keys.CRLs);
			}

			// At least one OCSP response or CRL is required; certificates alone do not mark the
			// data valid.
			if (OCSPs.Count == 0 && CRLs.Count == 0)
			{
				Log.AppendLine($"No revocation status entries for signature");
				return;
			}


			var ltvProcessor = new LongTermValidation(sigProperties.SigningTime);
			ltvProcessor.Log = this.Log;
			sigProperties.HasValidLTVData = ltvProcessor.ValidateLTV(tsTimestamp, sigContentsKey, Certs, OCSPs, CRLs, sigProperties);
		}

		/// <summary>
		/// Resolves the array under entryType and returns the decompressed bytes of each referenced
		/// stream; direct entries and references to non-stream objects are skipped, and a missing
		/// key gives an empty list.
		/// </summary>
		private List<byte[]> GetLtvData(Catalog catalog, DictAtom data, string entryType)
		{
			var byteData = new List<byte[]>();
			var arr = catalog.Resolve(Atom.GetItem(data, entryType)) as ArrayAtom;
			if (arr != null && data.Count > 0)
			{
				foreach (Atom r in arr)
				{
					if (!(r is RefAtom)) continue;
					var stream = catalog.ResolveObj(r) as StreamObject;
					if (stream == null) continue;
					var fullData = new byte[stream.CopyDecompressedData(null, 0, int.MaxValue)];
					stream.CopyDecompressedData(fullData, 0, int.MaxValue);
					byteData.Add(fullData);
				}
			}
			return byteData;
		}
		/// <summary>
		/// Stays DateTime.MinValue until HasDocumentTimestamp finds and validates a document
		/// timestamp.
		/// </summary>
		public DateTime DocTimestampTime { get { return _DocTimestampTime; } }
		private void SetDocTimestampTime(DateTime v) { _DocTimestampTime = v; }
		private DateTime _DocTimestampTime = DateTime.MinValue;

		/// <summary>
		/// Considers only signature fields with Contents whose SubFilter equals
		/// Constants.DigSig.ETSI_RFC3161 and whose Revision exceeds sigRevision, keeping the lowest
		/// such revision. Example: sigRevision 1 with candidates at revisions 2 and 4 picks
		/// revision 2. Only that one is validated; if it fails the result is false even when a
		/// later one would pass.
		/// </summary>
		public bool HasDocumentTimestamp(int sigRevision)
		{
			Signature firstSigOfRevision = null;
			foreach (var field in doc.Form.Fields)
			{
				var fieldSig = field as Signature;
				if (fieldSig == null || HasNoContents(fieldSig)) continue;
				if (fieldSig.SubFilter != Constants.DigSig.ETSI_RFC3161) continue;

				if (fieldSig.Revision > sigRevision)
				{
					// Take the oldest signature revision after this one (document timestamps suceed
					// all signatures, but are not timestamps of the signagure itself.
					if (firstSigOfRevision == null || fieldSig.Revision < firstSigOfRevision.Revision)
					{
						firstSigOfRevision = fieldSig;
					}
				}
			}
			if (firstSigOfRevision != null && firstSigOfRevision.Validate())
			{
				SetDocTimestampTime(firstSigOfRevision.SigningUtcTime);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Order matters: the CMS is processed and the signature checked before anything is
		/// written, so a failing signature leaves the document unchanged. A tsaUri takes precedence
		/// over tsaCb when both are given.
		/// </summary>
		public void AddLongTermValidation(Signature signature, Uri tsaUri, Func<byte[], int, byte[]> tsaCb, SigningDelegateArgumentType tsaArg, System.Security.Cryptography.Oid tsHashAlgorithm)
		{
			if (HasNoContents(signature))
			{
				throw PDFException.Create(Constants.ErrorText.SignatureNoContents + signature.Name);
			}

			var sigKeyValue = WebAlvetor.ABCpdf14.Internal.X509.GetBinaryDataFromPdfString(doc.GetInfo(signature.ID, WebAlvetor.ABCpdf.Doc.Constants.ValueInfo.Contents));
			var longTermValidator = new LongTermValidation(this.ReferenceCertificates);
			longTermValidator.Revocation = (RevocationPolicy)signature.DSSPolicy;
			longTermValidator.Chains = (PartialChainPolicy)signature.VRIPolicy;
			// A VRI timestamp is requested only when some timestamp source exists.
			longTermValidator.IncludeVRITimestamp = (tsaUri != null || tsaCb != null);

			TimeStampCryptography tsCrypto = null;
			if (tsaUri != null) tsCrypto = new TimeStampCryptography(tsaUri, tsHashAlgorithm);
			else if (tsaCb != null) tsCrypto = new TimeStampCryptography(tsaCb, tsaArg, tsHashAlgorithm);
			longTermValidator.ProcessCMS(sigKeyValue, tsCrypto);

			// The policy is narrowed to CertificateSignatureOnly for this check and restored in
			// the finally block, whether the check passes or throws.
			var prevValidationPolicy = signature.ValidationPolicy;

			var policyMsg = string.Empty;

			try
			{
				signature.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;

				// Validates against the CMS signing certificate alone rather than the reference
				// certificates.
				if (!signature.Validate(new[] { longTermValidator.CMSSigningCertificate }, false))
				{
					if (!signature.IsTimeValid)
					{
						policyMsg += " - signing time or certificate validity period";
					}
					else if (signature.IsModified)
					{
						policyMsg += " - document modification";
					}
					else if (signature.IsTrusted)
					{
						policyMsg += " - certificate chain validation";
					}
					else if (signature.IsSecure)
					{
						policyMsg += " - digital signature";
					}
					else
					{
						policyMsg += " - CMS signing certificate specific failure";
					}
					// Because policyMsg is non-empty here, the catch below rethrows this exception
					// unchanged.
					throw PDFException.Create("Signature " + signature.Name + " cannot be long term validated, validation failed due to" + policyMsg);
				}

			}
			catch (PDFException pdfEx)
			{
				// A PDFException thrown by Validate itself arrives with policyMsg still empty and
				// is wrapped in the checksum message.
				if (policyMsg != string.Empty) throw;
				else throw PDFException.Create("Signature cannot be long-term validated, due to the cryptographic checksum not corresponding to the document: " + signature.Name, pdfEx);
			}
			finally
			{
				signature.ValidationPolicy = prevValidationPolicy;
			}

			// Certificates already in the DSS are registered with their object IDs before
			// BuildVRI.
			AddCertificatesAndOCSPandCRLtoDSS(longTermValidator.DSS);

			longTermValidator.BuildVRI(signature.SigningUtcTime);

			// Now create the VRI entries and add the developer extensions
			var catalog = this.doc.ObjectSoup.Catalog;
			DictAtom dssDict;
			StreamObject s;
			// Creates the DSS dictionary as a new indirect object when the catalog lacks one.
			GetSubDict(catalog.Atom as DictAtom, "DSS", out dssDict);

			// Each index with a non-null object becomes a new flate-compressed stream, and
			// MapToObjectId records its ID so later GetObjectId calls in GetArray and the TS
			// reference resolve to it.
			for (int i = 0; i < longTermValidator.DSS.Count; i++)
			{
				if (longTermValidator.DSS.GetObject(i) != null)
				{
					s = new StreamObject(doc.ObjectSoup, longTermValidator.DSS.GetObject(i));
					s.CompressFlate();
					longTermValidator.DSS.MapToObjectId(i, s.ID);
				}
			}

			// Build VRI dictionary and necessary elements as needed
			ArrayAtom certData = null, ocspData = null, crlData = null;
			DictAtom vriIndirect = null;
			GetSubDict(dssDict, "VRI", out vriIndirect);

			foreach (var vrikvp in longTermValidator.DSS.VRI)
			{
				var vriValue = new DictAtom();

				// The same references go both into the document-wide array and, as a separate
				// indirect array, into this signature's VRI entry.
				var certRefs = GetArray(vrikvp.Value.Cert, longTermValidator.DSS);
				if (certRefs != null)
				{
					if (certData == null)
					{
						GetSubDict(dssDict, "Certs", out certData);
					}
					certData.AddRange(certRefs);
					if (vriIndirect != null)
					{
						vriValue["Cert"] = WriteToSoup(certRefs);
					}
				}

				var ocspRefs = GetArray(vrikvp.Value.OCSP, longTermValidator.DSS);
				if (ocspRefs != null)
				{
					if (ocspData == null)
					{
						GetSubDict(dssDict, "OCSPs", out ocspData);
					}
					ocspData.AddRange(ocspRefs);
					if (vriIndirect != null)
					{
						vriValue["OCSP"] = WriteToSoup(ocspRefs);
					}
				}

				var crlRefs = GetArray(vrikvp.Value.CRL, longTermValidator.DSS);
				if (crlRefs != null)
				{
					if (crlData == null)
					{
						GetSubDict(dssDict, "CRLs", out crlData);
					}
					crlData.AddRange(crlRefs);
					if (vriIndirect != null)
					{
						vriValue["CRL"] = WriteToSoup(crlRefs);
					}
				}

				if (vriIndirect != null)
				{
					// A TS stream reference takes precedence; TU is written as a PDF date string
					// only when set to something other than DateTime.MinValue.
					if (vrikvp.Value.TS.HasValue) vriValue["TS"] = new RefAtom() { ID = longTermValidator.DSS.GetObjectId(vrikvp.Value.TS.Value) };
					else if (vrikvp.Value.TU != DateTime.MinValue) vriValue["TU"] = new StringAtom(Utilities.FormatPdfDate(vrikvp.Value.TU));

					vriIndirect[vrikvp.Key] = WriteToSoup(vriValue);
				}
			}

			SignatureOperation.AddDeveloperExtensions(this.doc);

			// Incremental saving appends the new objects, leaving the bytes covered by existing
			// signatures unchanged.
			doc.SaveOptions.Incremental = true;
		}

		/// <summary>
		/// Reads only the existing DSS Certs array: each referenced stream with non-empty data is
		/// registered with ltvDocSec under its object ID and added to the reference certificates.
		/// It returns early when there is no DSS or no Certs array.
		/// </summary>
		private void AddCertificatesAndOCSPandCRLtoDSS(DocumentSecurityStore ltvDocSec)
		{
			var catalog = doc.ObjectSoup.Catalog;
			var catDict = catalog.Atom as DictAtom;
			StreamObject s;

			var dssDict = catalog.Resolve(Atom.GetItem(catDict, Constants.Keys.DSS)) as DictAtom;

			if (dssDict == null) return;
			ArrayAtom certs = catalog.Resolve(Atom.GetItem(dssDict, Constants.Keys.Certs)) as ArrayAtom;
			if (certs == null) return;
			// A caller-supplied value of any other IEnumerable type gets no certificates below.
			if (certs.Count > 0 && referenceCertificates == null) referenceCertificates = new X509Certificate2Collection();
			foreach (Atom r in certs)
			{
				if (r is RefAtom) 
				{
					s = catalog.ResolveObj(r) as StreamObject;
					if (s != null)
					{
						var dataLen = s.CopyDecompressedData(null, 0, int.MaxValue);
						if (dataLen > 0)
						{
							var data = new byte[dataLen];
							s.CopyDecompressedData(data, 0, int.MaxValue);
							ltvDocSec.AddPreExistingCertificate(data, s.ID);
							(referenceCertificates as X509Certificate2Collection)?.Add(X509.MakeX509Certificate2(data));
						}
					}
				}
			}
		}

		/// <summary>
		/// When the key is missing or holds something other than a dictionary, a new empty
		/// dictionary is written as an indirect object and resolved again, so the caller edits the
		/// object stored in the soup.
		/// </summary>
		private void GetSubDict(DictAtom de, string key, out DictAtom subDa)
		{
			var catalog = doc.ObjectSoup.Catalog;
			subDa = catalog.Resolve(Atom.GetItem(de, key)) as DictAtom;
			if (subDa == null)
			{
				de[key] = WriteToSoup(new DictAtom());
				subDa = catalog.Resolve(Atom.GetItem(de, key)) as DictAtom;
			}
		}

		/// <summary>
		/// Array counterpart of the dictionary overload; a non-array value under the key is
		/// likewise replaced.
		/// </summary>
		private void GetSubDict(DictAtom de, string key, out ArrayAtom subDa)
		{
			var catalog = doc.ObjectSoup.Catalog;
			subDa = catalog.Resolve(Atom.GetItem(de, key)) as ArrayAtom;
			if (subDa == null)
			{
				de[key] = WriteToSoup(new ArrayAtom());
				subDa = catalog.Resolve(Atom.GetItem(de, key)) as ArrayAtom;
			}
		}

		/// <summary>
		/// Returns null, not an empty array, for an empty list, which is how callers skip a kind
		/// with no entries; otherwise each index becomes a reference to its mapped object ID.
		/// </summary>
		private ArrayAtom GetArray(List<int> certIDs, DocumentSecurityStore dss)
		{
			ArrayAtom certRefs = null;
			if (certIDs.Count > 0) certRefs = new ArrayAtom();
			foreach (var certKey in certIDs)
			{
				certRefs.Add(new RefAtom() { ID = dss.GetObjectId(certKey) });
			}
			return certRefs;
		}

		/// <summary>
		/// The empty indirect object is added first to obtain an ID; an ID of 0 is treated as
		/// failure.
		/// </summary>
		private RefAtom WriteToSoup(Atom atom)
		{
			var io = new IndirectObject();
			var id = doc.ObjectSoup.Add(io);
			io.Atom = atom;
			if (id == 0)
			{
				throw new Exception("Error reserving document space for a long term validation object.");
			}

			return new RefAtom() { ID = id };
		}

		/// <summary>
		/// Empty or whitespace-only Contents marks a signature field that has not been signed.
		/// </summary>
		private bool HasNoContents(Signature sig)
		{
			return string.IsNullOrWhiteSpace(sig.Contents);
		}

		/// <summary>
		/// Returns null rather than an empty list when no field is signed.
		/// </summary>
		private List<Signature> GetUsedSignatures()
		{
			List<Signature> used = null;
			foreach (var field in doc.Form.Fields)
			{
				var fieldSig = field as Signature;
				if (fieldSig == null || HasNoContents(fieldSig)) continue;
				if (used == null) used = new List<Signature>();
				used.Add(fieldSig);
			}
			return used;
		}

		/// <summary>
		/// add developer extensions as necessary
		/// </summary>
		public static void AddDeveloperExtensions(Doc doc)
		{
			// Add ADBE key to Catalog with BaseVersion 1.7 and ExtensionLevel 2
			var catalog = doc.ObjectSoup.Catalog;
			var extensions = Atom.GetItem(catalog.Atom, Constants.DevExtensions.CatKey) as DictAtom;
			if (extensions == null)
			{
				extensions = Atom.SetItem(catalog.Atom, Constants.DevExtensions.CatKey, new DictAtom()) as DictAtom;
				Atom.SetItem(extensions, Constants.DevExtensions.CatBaseVersion, new NameAtom(Constants.DevExtensions.CatKey));
			}
			// An existing PDF extension dictionary is left untouched, so earlier BaseVersion and
			// extension level values survive.
			if (!(Atom.GetItem(extensions, Constants.DevExtensions.CatPDFExt) is DictAtom))
			{
				var pdfDict = Atom.SetItem(extensions, Constants.DevExtensions.CatPDFExt, new DictAtom()) as DictAtom;
				pdfDict["BaseVersion"] = new NameAtom("1.7");
				pdfDict[Constants.DevExtensions.CatExtLevel] = new NumAtom(2);
			}
		}

	}
}
