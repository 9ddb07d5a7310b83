/*
 * Reads and writes the long-term validation data kept in a PDF's Document Security Store (the
 * catalog's DSS dictionary and its per-signature VRI entries). ValidateLongTerm reads it: it takes
 * the certificates, OCSP responses and CRLs from the signature's VRI entry, falls back to the
 * document-wide arrays, and passes them to LongTermValidation. AddLongTermValidation goes the
 * other way: LongTermValidation gathers the data, each item is written as a compressed stream
 * object, and the DSS, VRI and array entries are built from those object IDs. Log and
 * ReferenceCertificates are shared with LongTermValidation, and UpdateDocSecurityStore must run
 * before BuildVRI so that existing certificates keep their object IDs.
 */
using System;
using System.Text;
using System.Collections;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;

namespace WebAlvetor.ABCpdf12.Operations {
	sealed internal class SignatureOperation {
		Doc doc;
		IEnumerable embedCertificates;
		StringBuilder log = new StringBuilder();
		/// <summary>
		/// Stays DateTime.MinValue until HasDocumentTimestamp finds and validates a document
		/// timestamp.
		/// </summary>
		DateTime tsaTime = DateTime.MinValue;

		public SignatureOperation(Doc doc) {
			this.doc = doc ?? throw new ArgumentNullException("doc");
		}

		public StringBuilder Log {
			get { return log; }
			// Replacing the builder redirects all later log lines, including those
			// LongTermValidation writes, because the property is passed to it.
			set { log = value; }
		}

		// ReferenceCertificates 
		public IEnumerable ReferenceCertificates {
			get { return embedCertificates; }
			set { embedCertificates = value; }
		}

		// Validate long term data
		public void ValidateLongTerm( int signatureID, SignatureProperties sigProperties ) {
			// Cleared first, so every early return below leaves the result false.
			sigProperties.HasValidLTVData = false;
			Catalog cat = doc.ObjectSoup.Catalog;

			byte[] signatureData = X509.GetBinaryDataFromPdfString( doc.GetInfo( signatureID, "Contents" ) );
			// The SHA-1 of the raw Contents bytes is the key under which this signature's VRI
			// entry is stored.
			String signatureHash = LongTermValidation.ComputeSHA1Hash( signatureData );

			// get signature specific sections
			List<byte[]> certs = null, ocsps = null, crls = null;
			DateTime? vriTime = null;

			DictAtom da = cat.Resolve( Atom.GetItem( cat.Atom, "DSS" ) ) as DictAtom; // DSS
			if ( da == null ) {
				Log.AppendLine( "DSS : no DSS dictionary found in document" );
				return;
			}

			DictAtom vri = cat.Resolve( Atom.GetItem( da, "VRI" ) ) as DictAtom; // VRI
			if ( vri != null ) {
				Log.AppendLine( "DSS : DSS dictionary found in document" );

				DictAtom controlDict = null;
				if ( ( controlDict = cat.Resolve( Atom.GetItem( vri, signatureHash ) ) as DictAtom ) != null ) {
					Log.AppendLine( "DSS : control data found in VRI dictionary" );

					certs = LoadStreamObjects( cat, controlDict, "Cert" );
					ocsps = LoadStreamObjects( cat, controlDict, "OCSP" );
					crls = LoadStreamObjects( cat, controlDict, "CRL" );

					Log.AppendLine( string.Format( "DSS : {0} Certificates, {1} OCSPs, {2} CRLs in VRI", certs != null? certs.Count : 0, ocsps != null ? ocsps.Count : 0, crls != null ? crls.Count : 0 ) );

					StreamObject so;
					if ( ( so = cat.ResolveObj( Atom.GetItem( controlDict, "TS" ) ) as StreamObject ) != null ) {
						Log.AppendLine( "DSS : found TS stream in VRI" );
						// Two-pass read: with a null buffer the call returns the decompressed
						// length, which sizes the array that the second call fills.
						byte [] cmsData = new byte[ so.CopyDecompressedData( null, 0, int.MaxValue ) ];
						so.CopyDecompressedData( cmsData, 0, int.MaxValue );

						SignedCms cms = new SignedCms();
						cms.Decode( cmsData );
						vriTime = TimeStampCryptography.ValidateTimestampData( cms );
						// ValidateTimestampData signals a failed timestamp with MinValue, which is
						// turned into null so that the TU fallback below can apply.
						if ( vriTime == DateTime.MinValue ) { // scrap the time if it's not valid
							Log.AppendLine( "DSS : TS stream is not a valid timestamp in VRI" );
							vriTime = null;
						} else {
							Log.AppendLine( string.Format( "DSS : Found TSA time of : {0} in VRI", vriTime.Value ) );
						}

					}

					StringAtom sa;
					if ( ( sa = cat.Resolve( Atom.GetItem( controlDict, "TU" ) ) as StringAtom ) != null ) {
						Log.AppendLine( string.Format( "DSS : found TU string {0} in VRI", sa.Text ) );
						if ( vriTime.HasValue ) {
							Log.AppendLine( "DSS : already found TS in VRI, ignore string TU" );
						} else {
							// The TU date string is used only when no valid TS timestamp was
							// found.
							vriTime = StringAtom.StringToDate( sa.Text );
						}
					}
				}
			}

			// The VRI entry uses singular keys (Cert, OCSP, CRL) and the DSS uses plural ones
			// (Certs, OCSPs, CRLs), so each fallback reads a different key.
			if ( ( certs == null ) || ( certs.Count == 0 ) ) {
				Log.AppendLine( "DSS : no certificates found in signature-specific VRI" );
				certs = LoadStreamObjects( cat, da, "Certs" ); // document wide Certs
			}

			if ( ( certs == null ) || ( certs.Count == 0 ) ) {
				Log.AppendLine( "DSS : no certificates found in document" );
				return;
			}

			if ( ( ocsps == null ) || ( ocsps.Count == 0 ) ) {
				Log.AppendLine( "DSS : no OCSP responses found in signature-specific VRI" );
				ocsps = LoadStreamObjects( cat, da, "OCSPs" ); // document wide
			}

			if ( ( crls == null ) || ( crls.Count == 0 ) ) {
				Log.AppendLine( "DSS : no Certificate Revocation Lists found in signature-specific VRI" );
				crls = LoadStreamObjects( cat, da, "CRLs" ); // document wide
			}

			// Both lists are non-null here because LoadStreamObjects always returns a list.
			// Validation needs at least one revocation source, an OCSP response or a CRL.
			if ( ( ocsps.Count == 0 ) && ( crls.Count == 0 ) ) {
				Log.AppendLine( "DSS : no RevInfo found in document" );
				return;
			}

			LongTermValidation ltv = new LongTermValidation( sigProperties.SigningTime );
			ltv.Log = Log;

			sigProperties.HasValidLTVData = ltv.ValidateLTV( vriTime, signatureData, certs, ocsps, crls, sigProperties );
		}

		/// <summary>
		/// Returns the decompressed bytes of each stream referenced by the array under key, in
		/// array order. Returns an empty list when the key is absent or not an array.
		/// </summary>
		List<byte[]> LoadStreamObjects( Catalog cat, DictAtom dict, String key ) {
			List<byte[]> ret = new List<byte[]>();
			ArrayAtom aa;
			if ( ( ( aa = doc.ObjectSoup.Catalog.Resolve( Atom.GetItem( dict, key ) ) as ArrayAtom ) != null ) && ( dict.Count > 0 ) ) {
				foreach ( RefAtom ra in aa ) {
					StreamObject so;
					byte[] controlData;
					so = cat.ResolveObj( ra ) as StreamObject;
					controlData = new byte[ so.CopyDecompressedData( null, 0, int.MaxValue ) ];
					so.CopyDecompressedData( controlData, 0, int.MaxValue );
					ret.Add( controlData );
				}
			}
			return ret;
		}

		// Timestamping

		// returns the latest TimeStamp time, DateTime.MinValue when none are available
		public DateTime DocTimestampTime {
			// Set only by HasDocumentTimestamp, so it reads MinValue until a call there succeeds.
			get { return tsaTime; }
		}

		void SetTimestampTime(DateTime dt) {
			tsaTime = dt;
		}

		// Determines whether there is a valid document timestamp since sigRevision
		public bool HasDocumentTimestamp( int sigRevision ) {
			// Picks the earliest RFC 3161 document timestamp added after sigRevision. For example,
			// with sigRevision 1 and timestamps at revisions 2 and 4, revision 2 is chosen. Only
			// that one is validated; a later one is not tried if it fails.
			Signature docTimestamp = null;
			foreach ( Field field in doc.Form.Fields ) {
				Signature sig;
				if ( ( ( sig = field as Signature ) != null ) && !IsEmpty( sig ) && ( sig.SubFilter == "ETSI.RFC3161" ) && ( sig.Revision > sigRevision ) ) {
					if ( ( docTimestamp == null ) || ( sig.Revision < docTimestamp.Revision ) ) {
						docTimestamp = sig;
					}
				}
			}
			if ( ( docTimestamp != null ) && docTimestamp.Validate() ) {
				this.SetTimestampTime( docTimestamp.SigningUtcTime );
				return true;
			}
			return false;
		}

		// Add DSS info
		public void AddLongTermValidation( Signature signature, Uri tsaUri, Func<byte[], int, byte[]> tsaCb, SigningDelegateArgumentType tsaArg, System.Security.Cryptography.Oid tsHashAlgorithm ) {

			// Unsigned fields have no Contents to extract the CMS from, so they are rejected up
			// front.
			if ( IsEmpty( signature ) ) {
				throw PDFException.Create( "LongTermValidation: signature is empty: " + signature.Name );
			}

			byte[] signatureData = X509.GetBinaryDataFromPdfString( doc.GetInfo( signature.ID, "Contents" ) );

			LongTermValidation ltv = new LongTermValidation( ReferenceCertificates );
			ltv.Revocation = ( RevocationPolicy )signature.DSSPolicy;
			// A VRI timestamp is requested only when a TSA is available, either by network URI or
			// by callback; the URI takes precedence when both are given.
			ltv.IncludeVRITimestamp = ( tsaUri != null ) || ( tsaCb != null );

			TimeStampCryptography TsaCrypto = null;
			// Make the timestamp data here so we can embed it inside the DSS dictionary.
			if ( tsaUri != null ) { // networked signing case
				TsaCrypto = new TimeStampCryptography( tsaUri, tsHashAlgorithm );
			} else if ( tsaCb != null ) { // callback case
				TsaCrypto = new TimeStampCryptography( (Func< byte[], int, byte[] >)tsaCb, tsaArg, tsHashAlgorithm );
			}

			// Parses the CMS and, when TsaCrypto is non-null, obtains the timestamp data so it can
			// be stored in the DSS.
			ltv.ProcessCMS( signatureData, TsaCrypto );

			var valPolicy = signature.ValidationPolicy;
			string signatureFaultString = string.Empty;
			try {
				// The policy is switched so that Validate checks the signature against the CMS
				// signing certificate alone. The finally block restores the caller's policy
				// whether validation succeeds or throws.
				signature.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;
				if ( !signature.Validate( new X509Certificate2[] { ltv.CMSSigningCertificate }, false ) ) {
					// could not find the signing cert in the CMS, we should never get here.
					if ( !signature.IsTimeValid ) {
						signatureFaultString += " SigningTimeNotAfterSigningCertNotBefore";
					} else if ( signature.IsModified ) {
						signatureFaultString += " SignatureContentsNotDerEncoded";
					} else if ( signature.IsTrusted ) {
						signatureFaultString += " UntrustedRoot";
					} else if ( signature.IsSecure ) {
						signatureFaultString += " SigningCertificateInvalid";
					} else {
						signatureFaultString += " Other";
					}
					throw PDFException.Create( "Could not find singing certificate for signature : " + signature.Name + " reason:" + signatureFaultString );
				}
				// ok, good.
			} catch (PDFException pdfEx) {
				// A non-empty fault string means the exception is the detailed one thrown just
				// above, so it is rethrown unchanged. Any other PDFException from Validate is
				// wrapped with the signature name.
				if (signatureFaultString != string.Empty) {
					throw;
				}
				throw PDFException.Create("Could not find signing certificate for signature : " + signature.Name, pdfEx);
			} finally {
				signature.ValidationPolicy = valPolicy;
			}

			// create a DSS dictionary, or retrieve it if it is there already.
			DocumentSecurityStore dss = ltv.DSS;
			// Existing DSS certificates are loaded into the store and the reference set before the
			// VRI is built, so the store can map them to their existing object IDs.
			UpdateDocSecurityStore( dss );

			// Uses the signing time to decide which certificate and revocation data go into this
			// signature's VRI entry.
			ltv.BuildVRI( signature.SigningUtcTime );

			Catalog cat = doc.ObjectSoup.Catalog;
			DictAtom catDict = cat.Atom as DictAtom;
			DictAtom DSS;
			// Reuses an existing DSS dictionary or creates one as an indirect object.
			AddToDictionary( catDict, "DSS", out DSS );
			int i;
			// Every non-null item held by the store becomes a flate-compressed stream object, and
			// its new ID is recorded. The loops below then refer to items only through
			// GetObjectId.
			for ( i = 0; i < ltv.DSS.Count; i++ ) {
				if ( ltv.DSS.GetObject( i ) != null ) {
					StreamObject so = new StreamObject( doc.ObjectSoup, ltv.DSS.GetObject( i ) );
					so.CompressFlate();
					ltv.DSS.MapToObjectId( i, so.ID );
				}
			}

			ArrayAtom Certs = null;
			ArrayAtom CRLs = null;
			ArrayAtom OCSPs = null;
			DictAtom VRI = null;
			AddToDictionary( DSS, "VRI", out VRI );
			// Each VRI entry adds its references both to the shared DSS arrays and to its own
			// dictionary. The shared arrays are created only when first needed, so a DSS gets no
			// empty Certs, OCSPs or CRLs array.
			foreach ( var item in ltv.DSS.VRI ) {
				DictAtom dict = new DictAtom();

				var dpCert = ConvertToArrayAtom( item.Value.Cert, ltv.DSS );
				if ( dpCert != null ) {
					if ( Certs == null ) {
						AddToDictionary( DSS, "Certs", out Certs );
					}
					Certs.AddRange( dpCert );
					if ( null != VRI ) {
						dict[ "Cert" ] = CreateIndirectRefAtom( dpCert );
					}
				}

				var dpOCSP = ConvertToArrayAtom( item.Value.OCSP, ltv.DSS );
				if ( dpOCSP != null ) {
					if ( OCSPs == null ) {
						AddToDictionary( DSS, "OCSPs", out OCSPs );
					}
					OCSPs.AddRange( dpOCSP );
					if ( null != VRI ) {
						dict[ "OCSP" ] = CreateIndirectRefAtom( dpOCSP );
					}
				}

				var dpCRL = ConvertToArrayAtom( item.Value.CRL, ltv.DSS );
				if ( dpCRL != null ) {
					if ( CRLs == null ) {
						AddToDictionary( DSS, "CRLs", out CRLs );
					}
					CRLs.AddRange( dpCRL );
					if ( null != VRI ) {
						dict[ "CRL" ] = CreateIndirectRefAtom( dpCRL );
					}
				}

				if ( null != VRI ) {
					// When an entry has both, TS wins over TU: a reference to the stored timestamp
					// stream is preferred to a plain date string.
					if ( item.Value.TS != null ) {
						dict[ "TS" ] = new RefAtom { ID = ltv.DSS.GetObjectId( ( int )item.Value.TS ) };
					} else if ( item.Value.TU != DateTime.MinValue ) {
						dict[ "TU" ] = new StringAtom( Utilities.FormatPdfDate( item.Value.TU ) );
					}
					VRI[ item.Key ] = CreateIndirectRefAtom( dict );
				}
			}

			// Adds MarkInfo with Marked true only when the catalog has none; an existing MarkInfo
			// is left unchanged.
			UpdateDocTimeStamp();

			// The new DSS objects are appended as an incremental update, which leaves the bytes
			// covered by existing signatures unchanged.
			doc.SaveOptions.Incremental = true;
		}

		void UpdateDocSecurityStore( DocumentSecurityStore dss ) {
			var catDict = doc.ObjectSoup.Catalog;
			DictAtom DSS;
			// Returns with nothing loaded when the document has no DSS yet, or when its DSS has no
			// Certs array.
			if ( ( DSS = catDict.Resolve( Atom.GetItem( catDict.Atom, "DSS" ) ) as DictAtom ) == null ) {
				return; // none to load.
			}
			ArrayAtom certs;
			if ( ( certs = catDict.Resolve( Atom.GetItem( DSS, "Certs" ) ) as ArrayAtom ) == null ) {
				return; // none there yet.
			}
			// When the caller gave no reference certificates a new collection is created; a
			// caller's set of any other IEnumerable type gets no certificates below.
			if ( ( certs.Count > 0 ) && ( ReferenceCertificates == null ) ) {
				ReferenceCertificates = new X509Certificate2Collection();
			}
			// Only indirect references to streams with non-empty data are loaded. Each one is
			// registered with its existing object ID, so it is referenced again rather than
			// copied.
			foreach ( Atom a in certs ) {
				if ( a is RefAtom ) {
					StreamObject so = catDict.ResolveObj( a ) as StreamObject;
					if ( so != null ) {
						int length;
						if ( ( length = so.CopyDecompressedData( null, 0, int.MaxValue ) ) > 0 ) {
							byte[] preexisting = new byte[ length ];
							so.CopyDecompressedData( preexisting, 0, int.MaxValue );
							dss.AddPreExistingCertificate( preexisting, so.ID );
							( ReferenceCertificates as X509Certificate2Collection )?.Add( X509.MakeX509Certificate2( preexisting ) );
						}
					}
				}
			}
		}

		// helpers

		void AddToDictionary( DictAtom dir, string key, out DictAtom addTo ) {
			// Re-resolving after inserting the reference makes addTo the instance stored in the
			// document, so later additions to it land in the PDF.
			Catalog cat = doc.ObjectSoup.Catalog;
			addTo = cat.Resolve( Atom.GetItem( dir, key ) ) as DictAtom;
			if ( addTo == null ) {
				dir[ key ] = CreateIndirectRefAtom( new DictAtom() );
				addTo = cat.Resolve( Atom.GetItem( dir, key ) ) as DictAtom;
			}
		}

		void AddToDictionary( DictAtom dir, string key, out ArrayAtom addTo ) {
			Catalog cat = doc.ObjectSoup.Catalog;
			addTo = cat.Resolve( Atom.GetItem( dir, key ) ) as ArrayAtom;
			if ( addTo == null ) {
				dir[ key ] = CreateIndirectRefAtom( new ArrayAtom() );
				addTo = cat.Resolve( Atom.GetItem( dir, key ) ) as ArrayAtom;
			}
		}

		/// <summary>
		/// Returns null rather than an empty array for an empty list, which is how callers skip
		/// absent categories. Each store index is translated into the object ID recorded by
		/// MapToObjectId.
		/// </summary>
		ArrayAtom ConvertToArrayAtom( List<int> stored, DocumentSecurityStore dss ) {
			ArrayAtom ret = null;
			if ( stored.Count > 0 ) {
				ret = new ArrayAtom();
			}
			foreach ( int i in stored ) {
				ret.Add( new RefAtom { ID = dss.GetObjectId( i ) } );
			}
			return ret;
		}

		RefAtom CreateIndirectRefAtom( Atom a ) {
			var idir = new IndirectObject();
			// The atom is attached after Add. An ID of 0 means the soup rejected the object, and
			// this is raised as an exception instead of returning a reference to object 0.
			var id = doc.ObjectSoup.Add( idir );
			idir.Atom = a;
			if ( id == 0 ) {
				throw new Exception( "Unable to add object to ObjectSoup" );
			}
			return new RefAtom() { ID = id };
		}

		List<Signature> GetSigFields() {
			// Returns null, not an empty list, when the form has no signed signature fields.
			List<Signature> sigFields = null;
			foreach ( Field field in doc.Form.Fields ) {
				Signature sig;
				if ( ( ( sig = field as Signature ) != null ) && !IsEmpty( sig ) ) {
					if ( sigFields == null ) {
						sigFields = new List<Signature>();
					}
					sigFields.Add( sig );
				}
			}
			return sigFields;
		}

		bool IsEmpty( Signature sig ) {
			// A signature field counts as empty when its Contents is null, empty or whitespace
			// only.
			return string.IsNullOrWhiteSpace( sig.Contents );
		}

		void UpdateDocTimeStamp() {
			Catalog cat = doc.ObjectSoup.Catalog;
			if ( Atom.GetItem( cat.Atom, "MarkInfo" ) == null ) {
				cat.SetInfo( "MarkInfo", "<</Marked true>>" );
			}
		}
	}
}
