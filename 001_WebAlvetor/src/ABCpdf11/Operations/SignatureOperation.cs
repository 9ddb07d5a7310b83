/*
 * Adds and checks long-term validation data for PDF signatures, kept in a store dictionary linked
 * from the document catalog. AddLongTermValidation first confirms that the signature verifies
 * against its own CMS signing certificate. It then loads the certificates already in the store and
 * has LongTermValidation build per-signature entries. Finally it writes the new data as compressed
 * streams, links them from store-level and per-signature arrays, and sets incremental saving.
 * ValidateLongTerm reads those arrays back and reports whether they validate, and
 * HasDocumentTimestamp finds the document timestamp that covers a signature revision.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Operations
{
	internal sealed class SignatureOperation
	{
		private Doc doc;
		/// <summary>
		/// Passed to LongTermValidation as reference certificates. AddDocSecurityStore creates an
		/// X509Certificate2Collection here when it is null and the store holds certificates. If a
		/// caller set some other IEnumerable, the as-cast yields null and no certificates are
		/// added.
		/// </summary>
		private System.Collections.IEnumerable referenceCertificates;
		/// <summary>
		/// Stays DateTime.MinValue until HasDocumentTimestamp finds a document timestamp that
		/// validates.
		/// </summary>
		private DateTime documentTimestampTime = DateTime.MinValue;

		public SignatureOperation(Doc doc)
		{
			if (doc == null)
			{
				throw new ArgumentNullException(EncodedStrings.Decode(1513029278));
			}

			this.doc = doc;
		}

		public System.Collections.IEnumerable ReferenceCertificates
		{
			get
			{
				return referenceCertificates;
			}
			set
			{
				referenceCertificates = value;
			}
		}

		public void ValidateLongTerm(int signatureID, WebAlvetor.ABCpdf.Crypto.SignatureProperties sigProperties)
		{
			// Cleared first so that every early return below leaves the flag false.
			sigProperties.HasValidLTVData = false;

			Catalog catalog = doc.ObjectSoup.Catalog;

			byte[] cmsData = X509.GetBinaryDataFromPdfString(doc.GetInfo(signatureID, EncodedStrings.Decode(1513029269)));
			// The SHA-1 hash of the CMS bytes is the key that selects this signature's own entry
			// inside the per-signature dictionary.
			string cmsHashString = LongTermValidation.ComputeSHA1Hash(cmsData);

			List<byte[]> ocsp = null;
			List<byte[]> crl = null;
			List<byte[]> cert = null;

			DictAtom dss = catalog.Resolve(Atom.GetItem(catalog.Atom, EncodedStrings.Decode(1512990760))) as DictAtom;
			if (dss == null)
			{
				return;
			}

			DictAtom vri = catalog.Resolve(Atom.GetItem(dss, EncodedStrings.Decode(1513012846))) as DictAtom;
			if (vri != null)
			{
				DictAtom sigVri = catalog.Resolve(Atom.GetItem(vri, cmsHashString)) as DictAtom;
				if (sigVri != null)
				{
					cert = GetBinaryData(catalog, sigVri, EncodedStrings.Decode(1513010317));
					ocsp = GetBinaryData(catalog, sigVri, EncodedStrings.Decode(1513018192));
					crl = GetBinaryData(catalog, sigVri, EncodedStrings.Decode(1513018202));
				}
			}

			// Each kind falls back on its own to the store-level list. For example, if the
			// per-signature entry has certificates and CRLs but no OCSP responses, only the OCSP
			// list is read from the store dictionary.
			if (cert == null || cert.Count == 0)
			{
				cert = GetBinaryData(catalog, dss, EncodedStrings.Decode(1513012836));
			}
			if (ocsp == null || ocsp.Count == 0)
			{
				ocsp = GetBinaryData(catalog, dss, EncodedStrings.Decode(1513012848));
			}
			if (crl == null || crl.Count == 0)
			{
				crl = GetBinaryData(catalog, dss, EncodedStrings.Decode(1513012812));
			}

			// Needs at least one certificate and at least one revocation source, either OCSP or
			// CRL.
			if (cert.Count == 0 || (ocsp.Count == 0 && crl.Count == 0))
			{
				return;
			}

			LongTermValidation ltv = new LongTermValidation(sigProperties.SigningTime);

			sigProperties.HasValidLTVData = ltv.ValidateLTV(null, cmsData, cert, ocsp, crl, sigProperties);
		}

		private List<byte[]> GetBinaryData(Catalog catalog, DictAtom validationRelatedInfo, string key)
		{
			List<byte[]> binaryData = new List<byte[]>();

			// The result is always a list, possibly empty, so callers can read Count without a
			// null check.
			ArrayAtom array = doc.ObjectSoup.Catalog.Resolve(Atom.GetItem(validationRelatedInfo, key)) as ArrayAtom;
			if (array != null && validationRelatedInfo.Count > 0)
			{
				foreach (RefAtom refAtom in array)
				{
					StreamObject sobj = catalog.ResolveObj(refAtom) as StreamObject;
					// The first call with a null buffer returns the decompressed length used to
					// size the array. The second call fills it.
					byte[] data = new byte[sobj.CopyDecompressedData(null, 0, int.MaxValue)];
					sobj.CopyDecompressedData(data, 0, int.MaxValue);
					binaryData.Add(data);
				}
			}

			return binaryData;
		}

		public DateTime DocTimestampTime
		{
			get
			{
				return documentTimestampTime;
			}
		}

		private void SaveDocTimeStampTime(DateTime time)
		{
			documentTimestampTime = time;
		}

		public bool HasDocumentTimestamp(int sigRevision)
		{
			// Keeps the signature with the lowest revision above sigRevision. For example, with
			// timestamp revisions 1, 3 and 4 and sigRevision 2, revision 3 is chosen.
			Signature docTS = null;

			//loop through all signatures
			foreach (Field f in doc.Form.Fields)
			{
				Signature s = f as Signature;
				if (s != null && !IsSignatureEmpty(s))
				{
					// Only signatures whose SubFilter equals this value are candidates.
					if (s.SubFilter != EncodedStrings.Decode(1512970217))
					{
						continue;
					}

					if (s.Revision > sigRevision)
					{
						if (docTS == null || s.Revision < docTS.Revision)
						{
							docTS = s;
						}
					}
				}
			}

			// The time is saved only when the chosen timestamp validates. Otherwise
			// DocTimestampTime keeps its earlier value.
			if (docTS != null && docTS.Validate())
			{
				SaveDocTimeStampTime(docTS.SigningUtcTime);
				return true;
			}

			return false;
		}

		public void AddLongTermValidation(Signature signature, Uri tsaUri, System.Security.Cryptography.Oid tsHashAlgorithm)
		{
			if (IsSignatureEmpty(signature))
			{
				throw PDFException.Create(EncodedStrings.Decode(1513029240) + signature.Name);
			}

			LongTermValidation ltv = new LongTermValidation(ReferenceCertificates);
			// Revocation data is fetched only when tsaUri is given. VRI timestamps are requested
			// only then.
			ltv.Revocation = (RevocationPolicy)signature.DSSPolicy;			
			ltv.IncludeVRITimestamp = (tsaUri != null);

			TimeStampCryptography tsCryptoProvider = null;
			if (tsaUri != null)
			{
				tsCryptoProvider = new TimeStampCryptography(tsaUri, tsHashAlgorithm);
			}

			byte[] cmsData = X509.GetBinaryDataFromPdfString(doc.GetInfo(signature.ID, EncodedStrings.Decode(1513029269)));
			ltv.ProcessCMS(cmsData, tsCryptoProvider);

			Signature.ValidationPolicyType saveType = signature.ValidationPolicy;
			string errorMsg = string.Empty;

			try
			{
				// The policy is narrowed just for this check. The finally block restores the
				// caller's setting whether validation passes or throws.
				signature.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;

				if (!signature.Validate(new System.Security.Cryptography.X509Certificates.X509Certificate2[] { ltv.CMSSigningCertificate }))
				{
					// The first condition that matches, in this order, picks the message text.
					if (!signature.IsTimeValid)
					{
						errorMsg += EncodedStrings.Decode(1513029181);
					}
					else if (signature.IsModified)
					{
						errorMsg += EncodedStrings.Decode(1513029630);
					}
					else if (signature.IsTrusted)
					{
						errorMsg += EncodedStrings.Decode(1513029566);
					}
					else if (signature.IsSecure)
					{
						errorMsg += EncodedStrings.Decode(1513029526);
					}
					else
					{
						errorMsg += EncodedStrings.Decode(1513029451);
					}

					throw PDFException.Create(EncodedStrings.Decode(1513029468) + signature.Name + EncodedStrings.Decode(1512984653) + errorMsg);
				}
				else
				{
					//Passed the test so can continue without further worry
				}
			}
			catch (PDFException e)
			{
				// A non-empty errorMsg means the exception came from the throw above and is
				// rethrown unchanged. Any other PDFException raised inside Validate is wrapped
				// with the signature name.
				if (errorMsg != "")
				{
					throw;
				}
				else
				{
					throw PDFException.Create(EncodedStrings.Decode(1513029395) + signature.Name, e);
				}
			}
			finally
			{
				signature.ValidationPolicy = saveType;
			}

			//Build DSS
			AddDocSecurityStore(ltv.DSS);

			ltv.BuildVRI(signature.SigningUtcTime);

			//add new data to the DSS dictionary
			Catalog catalog = doc.ObjectSoup.Catalog;
			DictAtom docSecStoreDictionary;
			AddDictEntry(catalog.Atom as DictAtom, EncodedStrings.Decode(1512990760), out docSecStoreDictionary);

			// Each DSS item that has data becomes a new flate-compressed stream. Its index is then
			// mapped to the stream's object ID, which AddBinaryList and the TS reference later
			// look up. Items where GetObject returns null are skipped.
			for (int i = 0; i < ltv.DSS.Count; i++)
			{
				if (ltv.DSS.GetObject(i) != null)
				{
					StreamObject sobj = new StreamObject(doc.ObjectSoup, ltv.DSS.GetObject(i));
					sobj.CompressFlate();
					ltv.DSS.MapToObjectId(i, sobj.ID);
				}
			}

			ArrayAtom certDataArr = null;
			ArrayAtom crlDataArr = null;
			ArrayAtom ocspDataArr = null;

			DictAtom validationRelatedInfo = null;
			AddDictEntry(docSecStoreDictionary, EncodedStrings.Decode(1513012846), out validationRelatedInfo);


			// Each VRI entry's references are appended to the shared store-level arrays and are
			// also copied into the entry's own dictionary. The store arrays are created only when
			// the first non-empty list of that kind appears.
			foreach (KeyValuePair<string, DocumentSecurityStore.VRIEntry> kvp in ltv.DSS.VRI)
			{
				DictAtom vriEntry = new DictAtom();

				ArrayAtom certRef = AddBinaryList(kvp.Value.Cert, ltv.DSS);
				if (certRef != null)
				{
					if (certDataArr == null)
					{
						AddArrayEntry(docSecStoreDictionary, EncodedStrings.Decode(1513012836), out certDataArr);
					}
					certDataArr.AddRange(certRef);
					if (validationRelatedInfo != null)
					{
						// The per-signature array is stored as a separate indirect object, while
						// the same references also go into the store-level array.
						vriEntry[EncodedStrings.Decode(1513010317)] = AddBinary(certRef);
					}
				}

				ArrayAtom ocspRef = AddBinaryList(kvp.Value.OCSP, ltv.DSS);
				if (ocspRef != null)
				{
					if (ocspDataArr == null)
					{
						AddArrayEntry(docSecStoreDictionary, EncodedStrings.Decode(1513012848), out ocspDataArr);
					}
					ocspDataArr.AddRange(ocspRef);
					if (validationRelatedInfo != null)
					{
						vriEntry[EncodedStrings.Decode(1513018192)] = AddBinary(ocspRef);
					}
				}

				ArrayAtom crlRef = AddBinaryList(kvp.Value.CRL, ltv.DSS);
				if (crlRef != null)
				{
					if (crlDataArr == null)
					{
						AddArrayEntry(docSecStoreDictionary, EncodedStrings.Decode(1513012812), out crlDataArr);
					}
					crlDataArr.AddRange(crlRef);
					if (validationRelatedInfo != null)
					{
						vriEntry[EncodedStrings.Decode(1513018202)] = AddBinary(crlRef);
					}
				}

				if (validationRelatedInfo != null)
				{
					// A timestamp object reference takes precedence. The formatted TU date is
					// written only when there is no TS and TU was set.
					if (kvp.Value.TS != null)
					{
						vriEntry[EncodedStrings.Decode(1512998790)] = new RefAtom() { ID = ltv.DSS.GetObjectId(kvp.Value.TS.Value) };
					}
					else if (kvp.Value.TU != DateTime.MinValue)
					{
						vriEntry[EncodedStrings.Decode(1513011918)] = new StringAtom(Utilities.FormatPdfDate(kvp.Value.TU));
					}
					validationRelatedInfo[kvp.Key] = AddBinary(vriEntry);
				}
			}

			AddTsaName();
			doc.SaveOptions.Incremental = true;
		}

		private void AddDocSecurityStore(DocumentSecurityStore DSS)
		{
			Catalog catalog = doc.ObjectSoup.Catalog;
			DictAtom dss = catalog.Resolve(Atom.GetItem(catalog.Atom, EncodedStrings.Decode(1512990760))) as DictAtom;
			if (dss == null)
			{
				return;
			}

			ArrayAtom certificates = catalog.Resolve(Atom.GetItem(dss, EncodedStrings.Decode(1513012836))) as ArrayAtom;
			if (certificates == null)
			{
				return;
			}

			// The collection is created only when the store has certificates and the caller
			// supplied none.
			if (certificates.Count > 0 && referenceCertificates == null)
			{
				referenceCertificates = new X509Certificate2Collection();
			}

			foreach (Atom atom in certificates)
			{
				if (!(atom is RefAtom))
				{
					continue;
				}

				StreamObject sobj = catalog.ResolveObj(atom) as StreamObject;
				if (sobj == null)
				{
					continue;
				}

				// Streams that are empty or that decompress to nothing are skipped.
				int srcLen = sobj.CopyDecompressedData(null, 0, int.MaxValue);
				if (srcLen <= 0)
				{
					continue;
				}

				byte[] dest = new byte[srcLen];
				sobj.CopyDecompressedData(dest, 0, int.MaxValue);

				DSS.AddPreExistingCertificate(dest, sobj.ID);

				(referenceCertificates as X509Certificate2Collection)?.Add(X509.MakeX509Certificate2(dest));
			}
		}

		private void AddDictEntry(DictAtom atom, string key, out DictAtom newAtom)
		{
			Catalog catalog = doc.ObjectSoup.Catalog;

			// An existing dictionary under the key is reused. Otherwise a new indirect empty
			// dictionary is added and referenced. It is then resolved again so that newAtom is the
			// instance held in the object soup.
			newAtom = catalog.Resolve(Atom.GetItem(atom, key)) as DictAtom;
			if (newAtom == null)
			{
				atom[key] = AddBinary(new DictAtom());
				newAtom = catalog.Resolve(Atom.GetItem(atom, key)) as DictAtom;
			}
		}

		private void AddArrayEntry(DictAtom atom, string key, out ArrayAtom newAtom)
		{
			Catalog catalog = doc.ObjectSoup.Catalog;

			newAtom = catalog.Resolve(Atom.GetItem(atom, key)) as ArrayAtom;
			if (newAtom == null)
			{
				atom[key] = AddBinary(new ArrayAtom());
				newAtom = catalog.Resolve(Atom.GetItem(atom, key)) as ArrayAtom;
			}
		}

		private ArrayAtom AddBinaryList(List<int> dataList, DocumentSecurityStore DSS)
		{
			ArrayAtom list = null;
			// An empty list gives null rather than an empty array, which tells callers to create
			// no array and no VRI key for that kind.
			if (dataList.Count > 0)
			{
				list = new ArrayAtom();

				foreach (int index in dataList)
				{
					// Depends on MapToObjectId having run for every index in the list.
					list.Add(new RefAtom() { ID = DSS.GetObjectId(index) });
				}
			}

			return list;
		}

		private RefAtom AddBinary(Atom data)
		{
			IndirectObject sobj = new IndirectObject();

			// The object is added to the soup before its atom is set. An ID of 0 means the add
			// failed, and that is treated as an error.
			int id = doc.ObjectSoup.Add(sobj);
			sobj.Atom = data;

			if (id == 0)
			{
				throw new Exception(EncodedStrings.Decode(1513028793));
			}
			
			RefAtom atom = new RefAtom();
			atom.ID = id;
			return atom;
		}

		private List<Signature> GetDocumentWideSignatures()
		{
			List<Signature> sigs = null;

			//loop through all signatures
			foreach (Field f in doc.Form.Fields)
			{
				Signature s = f as Signature;
				if (s != null && !IsSignatureEmpty(s))
				{
					if (sigs == null)
					{
						sigs = new List<Signature>();
					}
					sigs.Add(s);
				}
			}

			return sigs;
		}

		private bool IsSignatureEmpty(Signature signature)
		{
			return string.IsNullOrWhiteSpace(signature.Contents);
		}

		private void AddTsaName()
		{
			// Writes two fixed catalog info entries after every long-term validation update.
			doc.ObjectSoup.Catalog.SetInfo(EncodedStrings.Decode(1513028742), EncodedStrings.Decode(1513028718));
			doc.ObjectSoup.Catalog.SetInfo(EncodedStrings.Decode(1513028732), EncodedStrings.Decode(1513028676));
		}
	}
}
