using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public partial class CertificateSeedValueElement : Element
	{
		/// <summary>
		/// Holds the factory used to build SubjectDN items; it is only read in this class.
		/// </summary>
		static class ElementFactories
		{
			public static Element.Factory AutodetectFactory = new Element.Factory(WebAlvetor.ABCpdf14.Elements.ElementFactories.AutodetectFactory);
		}
		public CertificateSeedValueElement()
		{
		}
		public CertificateSeedValueElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}
		public CertificateSeedValueElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}

		public CertificateSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			base.Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<CertificateSeedValueElement>(this, this.Indirect);
		}

		/// <summary>
		/// The signature policy entries are optional, so nothing is added after whatever the base
		/// class requires.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
		}

		/// <summary>
		/// Entries not listed here, and not known to the base, report None. SubjectDN, KeyUsage and
		/// URLType report PDF 1.7, the rest PDF 1.0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
			{
				return result;
			}

			if (entry == Entries.Type
				|| entry == Entries.Ff
				|| entry == Entries.Subject
				|| entry == Entries.Issuer
				|| entry == Entries.OID
				|| entry == Entries.URL
				|| entry == Entries.SignaturePolicyOID
				|| entry == Entries.SignaturePolicyHashValue
				|| entry == Entries.SignaturePolicyHashAlgorithm
				|| entry == Entries.SignaturePolicyCommitmentType)
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == Entries.SubjectDN
				|| entry == Entries.KeyUsage
				|| entry == Entries.URLType)
			{
				result = PDFVersion.PDF17;
			}
			return result;
		}

		/// <summary>
		/// Arrays are walked item by item with the array's context set, so a bad item is reported
		/// against that array; the finally blocks always clear each context.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(Entries.Type);
				string entryType = this.EntryType;
				// Only a present value other than SV is reported; an absent Type is accepted.
				if (entryType != "SV")
				{
					if (entryType != null)
					{
						validation.ReportIncorrectEntryValue(entryType);
					}
				}
				validation.Start(Entries.Ff);
				int? ff = this.EntryFf;
				validation.Start(Entries.Subject);
				IList<string> subject = this.EntrySubject;
				if (subject != null)
				{
					int count = subject.Count;
					try
					{
						// The getter above cached the array in this field, so it is not null while
						// subject is not null.
						this.mEntrySubject.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count; i++)
						{
							string text = subject[i];
						}
					}
					finally
					{
						this.mEntrySubject.ValidationContext = null;
					}
				}
				validation.Start(Entries.SubjectDN);
				ArrayElement<Element> subjectDN = this.EntrySubjectDN;
				if (subjectDN != null)
				{
					int count2 = subjectDN.Count;
					try
					{
						this.mEntrySubjectDN.ValidationContext = this.ValidationContext;
						for (int j = 0; j < count2; j++)
						{
							// SubjectDN items can be any element kind; null items are skipped and
							// the rest validate themselves.
							Element element = subjectDN[j];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntrySubjectDN.ValidationContext = null;
					}
				}
				validation.Start(Entries.KeyUsage);
				IList<string> keyUsage = this.EntryKeyUsage;
				if (keyUsage != null)
				{
					int count3 = keyUsage.Count;
					try
					{
						this.mEntryKeyUsage.ValidationContext = this.ValidationContext;
						for (int k = 0; k < count3; k++)
						{
							string text2 = keyUsage[k];
						}
					}
					finally
					{
						this.mEntryKeyUsage.ValidationContext = null;
					}
				}
				validation.Start(Entries.Issuer);
				IList<string> issuer = this.EntryIssuer;
				if (issuer != null)
				{
					int count4 = issuer.Count;
					try
					{
						this.mEntryIssuer.ValidationContext = this.ValidationContext;
						for (int l = 0; l < count4; l++)
						{
							string text3 = issuer[l];
						}
					}
					finally
					{
						this.mEntryIssuer.ValidationContext = null;
					}
				}
				validation.Start(Entries.OID);
				IList<string> oID = this.EntryOID;
				if (oID != null)
				{
					int count5 = oID.Count;
					try
					{
						this.mEntryOID.ValidationContext = this.ValidationContext;
						for (int m = 0; m < count5; m++)
						{
							string text4 = oID[m];
						}
					}
					finally
					{
						this.mEntryOID.ValidationContext = null;
					}
				}
				// URL, URLType and the policy strings are read only so that read failures are
				// reported; their values are not checked.
				validation.Start(Entries.URL);
				string uRL = this.EntryURL;
				validation.Start(Entries.URLType);
				string uRLType = this.EntryURLType;
				validation.Start(Entries.SignaturePolicyOID);
				string signaturePolicyOID = this.EntrySignaturePolicyOID;
				validation.Start(Entries.SignaturePolicyHashValue);
				string signaturePolicyHashValue = this.EntrySignaturePolicyHashValue;
				validation.Start(Entries.SignaturePolicyHashAlgorithm);
				string signaturePolicyHashAlgorithm = this.EntrySignaturePolicyHashAlgorithm;
				validation.Start(Entries.SignaturePolicyCommitmentType);
				IList<string> signaturePolicyCommitmentType = this.EntrySignaturePolicyCommitmentType;
				if (signaturePolicyCommitmentType != null)
				{
					int count6 = signaturePolicyCommitmentType.Count;
					try
					{
						this.mEntrySignaturePolicyCommitmentType.ValidationContext = this.ValidationContext;
						for (int n = 0; n < count6; n++)
						{
							string text5 = signaturePolicyCommitmentType[n];
						}
					}
					finally
					{
						this.mEntrySignaturePolicyCommitmentType.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/**
         * Type = SV
         */
		public string EntryType
		{
			get
			{
				return GetName(Entries.Type);
			}
			set
			{
				SetName(Entries.Type, value);
			}
		}
		/**
         * A set of flags specifying which entries in this dictionary shall be used.
         * If a flag is not set, the corresponding entry is ignored.
         */
		public int? EntryFf
		{
			get
			{
				return GetNum(Entries.Ff);
			}
			set
			{
				SetNum(Entries.Ff, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySubject;
		/**
         * An array of byte strings, each of which shall be the DER-encoded X.509 v3 certificate for a user who must
         * sign this signature field. The SubjectDN, KeyUsage, and OID entries in this dictionary (see below) shall be used to
         * further filter which certificates may be used for this signature. If this entry is present, only certificates matching
         * the requirements of this entry, as well as those imposed by the other entries, shall be acceptable for signing.
         */
		public IList<string> EntrySubject
		{
			get
			{
				// The array is built once from the dictionary and cached until ClearCache resets
				// it.
				if (this.mEntrySubject == null)
				{
					this.mEntrySubject = GetAtomicArrayElement<string>(Entries.Subject, false, AtomicTypes.Strings);
				}
				return this.mEntrySubject;
			}
			set
			{
				// The setter writes the entry and stores the returned wrapper, so the cache and
				// the dictionary stay in step.
				this.mEntrySubject = SetAtomicArrayElement<string>(Entries.Subject, AtomicTypes.Strings, this.mEntrySubject, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntrySubjectDN;
		/**
         * An array of DNs (or elements containing DNs), each of which shall identify the distinguished
         * name of a single user who must sign this signature field. The field may contain either DNs
         * (or CertSeedValueDN type elements) of the signer's key certificate or any issuer
         * certificate. Only one subject certificate per issuer may be provided. If this entry absent,
         * signers whose certificates cover any distinguished name may be used.
         *
         * This entry and the Subject entry (see Table 234) shall both be considered when determining
         * whether signing by a specific signer is allowed for this field. Signing shall be allowed if either
         * method is satisfied.
         */
		public ArrayElement<Element> EntrySubjectDN
		{
			get
			{
				if (this.mEntrySubjectDN == null)
				{
					// Built with the autodetect factory, so each item gets an element type chosen
					// from its content.
					this.mEntrySubjectDN = GetArrayElement<Element>(Entries.SubjectDN, false, false, false, ElementFactories.AutodetectFactory);
				}
				return this.mEntrySubjectDN;
			}
			set
			{
				this.mEntrySubjectDN = SetArrayElement<Element>(Entries.SubjectDN, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryKeyUsage;
		/**
         * An array of bit strings (represented as a lowercase ASCII hexadecimal string) specifying
         * key usage extensions (see RFC 3280, section 4.2.1.12) that shall be present in a signer's
         * certificate if the certificate is to be used for signing this signature field. If key usage
         * extension bits are specified, all bits corresponding to true values in the bit string shall be
         * set in the user's certificate if it is to be used for signing the field. If this entry is absent,
         * there shall be no key usage requirements imposed on the signature.
         *
         * Key usage bits shall be represented as a string that is the ASCII hexadecimal representation
         * of a number with bit 0 as the least signifcant bit (as represented in PDF), as ordered and
         * specified in RFC 3280, section 4.2.1.12, which is shown in Table 235.
         */
		public IList<string> EntryKeyUsage
		{
			get
			{
				if (this.mEntryKeyUsage == null)
				{
					this.mEntryKeyUsage = GetAtomicArrayElement<string>(Entries.KeyUsage, false, AtomicTypes.Strings);
				}
				return this.mEntryKeyUsage;
			}
			set
			{
				this.mEntryKeyUsage = SetAtomicArrayElement<string>(Entries.KeyUsage, AtomicTypes.Strings, this.mEntryKeyUsage, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIssuer;
		/**
         * An array of byte strings, each of which shall be the DER-encoded X.509 v3 certificate of the
         * issuer of a signer's certificate who must sign this signature field. The SubjectDN, KeyUsage,
         * and OID entries in this dictionary (see below) shall be used to further filter which certificate
         * chains may be used for this signature. If this entry is present, only certificates that are
         * included as a part of a certificate chain where the issuing certificate matches one of these
         * specified issuers and meets the requirements of this filter, as well as those imposed by the
         * other entries, shall be acceptable for signing, assuming all other steps of certificate
         * verification are successful. If issuer certificates are omitted, any issuer shall be acceptable.
         */
		public IList<string> EntryIssuer
		{
			get
			{
				if (this.mEntryIssuer == null)
				{
					this.mEntryIssuer = GetAtomicArrayElement<string>(Entries.Issuer, false, AtomicTypes.Strings);
				}
				return this.mEntryIssuer;
			}
			set
			{
				this.mEntryIssuer = SetAtomicArrayElement<string>(Entries.Issuer, AtomicTypes.Strings, this.mEntryIssuer, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryOID;
		/**
         * An array of byte strings (represented as PDF strings), each of which shall be the ASCII
         * representation of an object ID (OID) value that shall be found in the certificate extensions
         * entry, extKeyUsage (see IETG RFC 3280, section 4.2.1.14), of the signer's certificate. If
         * multiple OIDs are provided in this array, the signer's certificate may include one or more of the
         * specified OIDS. If this entry is absent, there shall be no OID requirements imposed on the
         * signature.
         *
         * NOTE
         * Adobe software provides static entries in its user interface for common used OIDs, such
         * as 1.3.6.1.5.5.7.3.4 PKCS#7, CMS Protection (email protection) or 1.2.840.1.113583.1.1.5
         * (Adobe PDF).
         */
		public IList<string> EntryOID
		{
			get
			{
				if (this.mEntryOID == null)
				{
					this.mEntryOID = GetAtomicArrayElement<string>(Entries.OID, false, AtomicTypes.Strings);
				}
				return this.mEntryOID;
			}
			set
			{
				this.mEntryOID = SetAtomicArrayElement<string>(Entries.OID, AtomicTypes.Strings, this.mEntryOID, value);
			}
		}
		/**
         * When a signer is found with multiple certificates matching the above criteria, the URL entry
         * (if present) of the dictionary of the certificates in question, if one exists, shall be used to
         * further filter which certificate to select. The value shall be a URL type definition. If the
         * certificate has no URL or this entry is absent, the URL requirement shall be considered
         * satisfied.
         */
		public string EntryURL
		{
			get
			{
				return GetString(Entries.URL);
			}
			set
			{
				SetString(Entries.URL, value);
			}
		}
		/**
         * The type of data in the referenced URL. If the type of data in the referenced URL is
         * different from the value indicated on the URLType entry, the URL shall be considered
         * invalid.
         */
		public string EntryURLType
		{
			get
			{
				return GetName(Entries.URLType);
			}
			set
			{
				SetName(Entries.URLType, value);
			}
		}
		/**
         * The identifier of the signature policy that shall be used for the signature.
         */
		public string EntrySignaturePolicyOID
		{
			get
			{
				return GetString(Entries.SignaturePolicyOID);
			}
			set
			{
				SetString(Entries.SignaturePolicyOID, value);
			}
		}
		/**
         * The base-64 encoded signature policy hash value that shall be used for the signature. If the hash does not match
         * when it is checked, the signature shall be invalid.
         */
		public string EntrySignaturePolicyHashValue
		{
			get
			{
				return GetString(Entries.SignaturePolicyHashValue);
			}
			set
			{
				SetString(Entries.SignaturePolicyHashValue, value);
			}
		}
		/**
         * The digest algorithm that shall be used to check the hash provided
         * by the SignaturePolicyHashValue entry. If the algorithm does not match when
         * it is checked, the signature shall be invalid. Table 234 specifies valid fields for sig value
         * dictionaries for security information.
         */
		public string EntrySignaturePolicyHashAlgorithm
		{
			get
			{
				return GetName(Entries.SignaturePolicyHashAlgorithm);
			}
			set
			{
				SetName(Entries.SignaturePolicyHashAlgorithm, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySignaturePolicyCommitmentType;
		/**
         * An array of indicators (likely translatable strings) that shall be used for notification purposes when
         * the signature is applied. If a commitment type indication that is a string cannot be resolved,
         * it shall be used for display purposes following a colon (":") after the OID.
         *
         * NOTE
         * Some common known Adobe commitment type indication states are:
         * Proof of Approval
         * Proof of Creation
         * Proof of Delivery
         * Proof of Sender
         * Proof of Receipt
         * Proof of Transport
         */
		public IList<string> EntrySignaturePolicyCommitmentType
		{
			get
			{
				if (this.mEntrySignaturePolicyCommitmentType == null)
				{
					this.mEntrySignaturePolicyCommitmentType = GetAtomicArrayElement<string>(Entries.SignaturePolicyCommitmentType, false, AtomicTypes.Strings);
				}
				return this.mEntrySignaturePolicyCommitmentType;
			}
			set
			{
				this.mEntrySignaturePolicyCommitmentType = SetAtomicArrayElement<string>(Entries.SignaturePolicyCommitmentType, AtomicTypes.Strings, this.mEntrySignaturePolicyCommitmentType, value);
			}
		}
		/// <summary>
		/// Resets every cached array wrapper so the next read rebuilds it from the current
		/// dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntrySubject = null;
			this.mEntrySubjectDN = null;
			this.mEntryKeyUsage = null;
			this.mEntryIssuer = null;
			this.mEntryOID = null;
			this.mEntrySignaturePolicyCommitmentType = null;
		}
	}
}
