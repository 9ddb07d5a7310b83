using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using static WebAlvetor.ABCpdf14.Elements.SignatureEntryNames;

namespace WebAlvetor.ABCpdf14.Elements
{
	using AM = WebAlvetor.ABCpdf14.Util.AppMessages;
	/// <summary><para>Defines seed values for the signing settings of a signature field.</para></summary>
	public class SignatureFieldSeedValueElement : Element
	{
		//
		// Constructors
		//
		public SignatureFieldSeedValueElement() //don't document this, it's just for the width matching the pattern
		{
			Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance using an <see cref="DictAtom"/> and its associated host.
		/// </summary>
		/// <param name="atom">The <see cref="DictAtom"/> for a new instance.</param>
		/// <param name="host">The <see cref="IndirectObject"/> that hosts the <c>Atom</c>.</param>
		/// <exception cref="System.ArgumentException"><c>Atom</c> does not match object type.</exception>
		public SignatureFieldSeedValueElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(AM.FailedToLoad(GetType().Name));
		}
		/// <summary>
		/// Initializes a new instance using an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> for a new instance. The <c>Atom</c> and Host properties will be copied.</param>
		/// <exception cref="System.ArgumentException"><c>Atom</c> does not match object type.</exception>
		public SignatureFieldSeedValueElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(AM.FailedToLoad(GetType().Name));
		}
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="relation">The relating object.</param>
		/// <param name="options">Whether to create a direct or indirect object.</param>
		public SignatureFieldSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		//
		// Base Overrides
		//
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion current = base.GetEntryVersion(entry);
			// Entries the base class already versions are returned unchanged.
			if (current != PDFVersion.None) return current;

			// Dispatch by length and then by first character narrows each name to a single string
			// comparison; a new key must go under the case matching its exact length.
			if (entry != null)
			switch (entry.Length)
			{
				case 1:
					if (entry == kV) current = PDFVersion.PDF10;
					break;
				case 2:
					if (entry == kFf) current = PDFVersion.PDF10;
					break;
				case 3:
					if (entry == kMDP) current = PDFVersion.PDF16;
					break;
				case 4:
					switch (entry[0])
					{
						case 'C':
							if (entry == kCert) current = PDFVersion.PDF10;
							break;
						case 'T':
							if (entry == kType) current = PDFVersion.PDF10;
							break;
					}
					break;
				case 6:
					if (entry == kFilter) current = PDFVersion.PDF10;
					break;
				case 7:
					if (entry == kReasons) current = PDFVersion.PDF10;
					break;
				case 9:
					switch (entry[0])
					{
						case 'S':
							if (entry == kSubFilter) current = PDFVersion.PDF10;
							break;
						case 'T':
							if (entry == kTimeStamp) current = PDFVersion.PDF16;
							break;
					}
					break;
				case 10:
					if (entry == kAddRevInfo) current = PDFVersion.PDF17;
					break;
				case 12:
					switch (entry[0])
					{
						case 'D':
							// DigestMethod needs 1.7, and listing SHA1 anywhere in the array also
							// flags the entry as deprecated in 2.0; the loop stops at the first
							// SHA1.
							if (entry == kDigestMethod)
							{
								current = PDFVersion.PDF17;
								if (EntryDigestMethod != null)
									foreach (string DigestMethod in EntryDigestMethod)
										if (DigestMethod == kSHA1)
										{ current |= PDFVersion.PDF20Deprecated; break; }
							}
							break;
						case 'L':
							if (entry == kLockDocument) current = PDFVersion.PDF17Extension3;
							break;
					}
					break;
				case 16:
					switch (entry[0])
					{
						case 'A':
							if (entry == kAppearanceFilter) current = PDFVersion.PDF17Extension3;
							break;
						case 'L':
							if (entry == kLegalAttestation) current = PDFVersion.PDF16;
							break;
					}
					break;
			}

			return current;
		}
		/// <summary>
		/// Validates the current Element.
		/// </summary>
		/// <param name="validation">Context for the validation routine.</param>
		/// <exception cref="ValidationReportException"><paramref name="validation"/> entry exceeds maximum report size.</exception>
		public override void Validate(Validation validation)
		{
			try
			{
				// Already-seen objects return at once, so a dictionary reached twice is not
				// validated twice.
				if (!validation.Start(this)) return; //returns false if object was seen
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(kType);
				string SV_type = EntryType;
				// Type is optional; only a present value other than SV is reported.
				if (SV_type != kSV && SV_type != null) validation.ReportIncorrectEntryValue(SV_type);

				validation.Start(kFilter);
				string SV_filter = EntryFilter;

				validation.Start(kSubFilter);
				IList<string> SV_subFilter = EntrySubFilter;
				if (SV_subFilter != null)
				{
					int count = SV_subFilter.Count;
					try
					{
						// Each cached array holds the context only while its items are read, and
						// the finally block detaches it whatever happens.
						mEntrySubFilter.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							string SV_SubFilter = SV_subFilter[i];
						}
					}
					finally { mEntrySubFilter.ValidationContext = null; }
				}

				validation.Start(kDigestMethod);
				IList<string> SV_digestMethod = EntryDigestMethod;
				if (SV_digestMethod != null)
				{
					int count = SV_digestMethod.Count;
					try
					{
						mEntryDigestMethod.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							string SV_DigestMethod = SV_digestMethod[i];
							// Null items are skipped; any name outside SHA1, SHA256, SHA384,
							// SHA512 and RIPEMD160 is reported by value.
							if (SV_DigestMethod != kSHA1 && SV_DigestMethod != kSHA256 && SV_DigestMethod != kSHA384 && SV_DigestMethod != kSHA512 && SV_DigestMethod != kRIPEMD160 && SV_DigestMethod != null) validation.ReportIncorrectEntryValue(SV_DigestMethod);
						}
					}
					finally { mEntryDigestMethod.ValidationContext = null; }
				}

				validation.Start(kCert);
				CertificateSeedValueElement SV_cert = EntryCert;
				// Nested dictionaries validate themselves under the same Validation, so its seen
				// check also guards against cycles through Cert, MDP or TimeStamp.
				if (SV_cert != null) SV_cert.Validate(validation);

				validation.Start(kReasons);
				IList<string> SV_reasons = EntryReasons;
				if (SV_reasons != null)
				{
					int count = SV_reasons.Count;
					try
					{
						mEntryReasons.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							string SV_Reason = SV_reasons[i];
						}
					}
					finally { mEntryReasons.ValidationContext = null; }
				}

				validation.Start(kMDP);
				Element SV_MDP = EntryMDP;
				if (SV_MDP != null) SV_MDP.Validate(validation);

				validation.Start(kTimeStamp);
				SignatureFieldTimeStampElement SV_timeStamp = EntryTimeStamp;
				if (SV_timeStamp != null) SV_timeStamp.Validate(validation);

				validation.Start(kLegalAttestation);
				IList<string> SV_legaAttestation = EntryLegalAttestation;
				if (SV_legaAttestation != null)
				{
					int count = SV_legaAttestation.Count;
					try
					{
						mEntryLegalAttestation.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							string SV_LegalAttestation = SV_legaAttestation[i];
						}
					}
					finally { mEntryLegalAttestation.ValidationContext = null; }
				}

				validation.Start(kAddRevInfo);
				bool? SV_AddRevInfo = EntryAddRevInfo;

				validation.Start(kLockDocument);
				string SV_lockDocument = EntryLockDocument;
				// LockDocument is optional; a present value must be Lock, Auto or IfSigned.
				if (SV_lockDocument != kLock && SV_lockDocument != kAuto && SV_lockDocument != kIfSigned && SV_lockDocument != null) validation.ReportIncorrectEntryValue(SV_lockDocument);

				validation.Start(kAppearanceFilter);
				string SV_appearancefilter = EntryAppearanceFilter;

				validation.Start(kFf);
				int? SV_Ff = EntryFf;

				validation.Start(kV);
				double? SV_V = EntryV;
			}
			catch (System.Exception x) { validation.ReportException(this, x); }
			finally
			{
				// Cleared in finally so a thrown exception cannot leave this element holding a
				// finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//
		// Properties
		//
		/// <summary><para>The type of PDF object that this dictionary describes; shall be <c>SV</c> for a seed value dictionary.</para><para>Type: <c>Name</c>.Version: <c>1.0.</c> <c>Optional</c>.</para><para>Validation: MUST be <c>SV</c>.</para></summary>
		/// <remarks>Default: <c><see cref="NameOps.SV"/></c></remarks>
		public string EntryType
		{ get { return GetName(kType); } set { SetName(kType, value); } }
		/// <summary><para>The filter that shall be used to sign the signature field.</para><para>Type: <c>Name</c>.Version: <c>1.0.</c> <c>Optional</c>.</para></summary>
		public string EntryFilter
		{ get { return GetName(kFilter); } set { SetName(kFilter, value); } }
		/// <summary><para>A non-empty array of names representing encodings that shall be allowed when signing the signature field; at least one value shall be present. When a value is selected from the list, the correct encoding shall be used for that value. </para><para>Type: <c>Array</c> of <c>Name</c>.Version: <c>1.0.</c> <c>Optional</c>.</para></summary>
		public IList<string> EntrySubFilter
		{ get { if (mEntrySubFilter == null) mEntrySubFilter = GetAtomicArrayElement<string>(kSubFilter, false, AtomicTypes.Names); return mEntrySubFilter; } set { mEntrySubFilter = SetAtomicArrayElement<string>(kSubFilter, AtomicTypes.Names, mEntrySubFilter, value); } }
		/// <summary><para>A non-empty array of names representing hash algorithms that shall be allowed when signing the signature field. At least one value shall be present. When a value is selected from the array, the correct algorithm specifier shall be used when applying the signature. If multiple algorithms are present, the choice is made by the signing software.</para><para>Type: <c>Array</c> of <c>Name</c>.Version: <c>1.0.</c> <c>Optional</c>.</para><para>Validation: Entries MUST be <c>SHA1</c>, <c>SHA256</c>, <c>SHA384</c>, <c>SHA512</c> or <c>RIPEMD160</c> when present.</para></summary>
		public IList<string> EntryDigestMethod
		{ get { if (mEntryDigestMethod == null) mEntryDigestMethod = GetAtomicArrayElement<string>(kDigestMethod, false, AtomicTypes.Names); return mEntryDigestMethod; } set { mEntryDigestMethod = SetAtomicArrayElement<string>(kDigestMethod, AtomicTypes.Names, mEntryDigestMethod, value); } }
		/// <summary><para>A certificate seed value object specifying requirements on the signer's certificate.</para><para>Type: <c>Dictionary</c> with type <c>SVCert</c>.Version: <c>1.0.</c> <c>Optional</c>.</para></summary>
		public CertificateSeedValueElement EntryCert
		{ get { if (mEntryCert == null) mEntryCert = GetElement<CertificateSeedValueElement>(kCert, false, null); return mEntryCert; } set { mEntryCert = SetElement<CertificateSeedValueElement>(kCert, false, null, value); } }
		/// <summary><para>A non-empty array of text strings with reasons for carrying out a signing operation.</para><para>Type: <c>Array</c> of <c>String</c>.Version: <c>1.0.</c> <c>Optional</c>.</para></summary>
		public IList<string> EntryReasons
		{ get { if (mEntryReasons == null) mEntryReasons = GetAtomicArrayElement<string>(kReasons, false, AtomicTypes.Strings); return mEntryReasons; } set { mEntryReasons = SetAtomicArrayElement<string>(kReasons, AtomicTypes.Strings, mEntryReasons, value); } }
		/// <summary><para>A number between 0 and 3 specifying available values for the certification level (P) to use in the MDP information dictionary (see 12.8.2.2, "Document Modification Detection").</para><para>Type: <c>Number</c>.Version: <c>1.7 Adobe extension level 3.</c> <c>Optional</c>.</para></summary>
		public Element EntryMDP
		{ get { if (mEntryMDP == null) mEntryMDP = GetElement<Element>(kMDP, false, null); return mEntryMDP; } set { mEntryMDP = SetElement<Element>(kMDP, false, null, value); } }
		/// <summary><para>A signature field timestamp seed value object specifying requirements on the timestamp. Support for this entry is implementation dependent.</para><para>Type: <c>Dictionary</c> with type <c>SVTimeStamp</c>.Version: <c>1.6.</c> <c>Optional</c>.</para></summary>
		public SignatureFieldTimeStampElement EntryTimeStamp
		{ get { if (mEntryTimeStamp == null) mEntryTimeStamp = GetElement<SignatureFieldTimeStampElement>(kTimeStamp, false, null); return mEntryTimeStamp; } set { mEntryTimeStamp = SetElement<SignatureFieldTimeStampElement>(kTimeStamp, false, null, value); } }
		/// <summary><para>A non-empty array of attestations that shall be available for the signer when signing.</para><para>Type: <c>Array</c> of <c>String</c>.Version: <c>1.6.</c> <c>Optional</c>.</para></summary>
		public IList<string> EntryLegalAttestation
		{ get { if (mEntryLegalAttestation == null) mEntryLegalAttestation = GetAtomicArrayElement<string>(kLegalAttestation, false, AtomicTypes.Strings); return mEntryLegalAttestation; } set { mEntryLegalAttestation = SetAtomicArrayElement<string>(kLegalAttestation, AtomicTypes.Strings, mEntryLegalAttestation, value); } }
		/// <summary><para>If true, revocation information shall be included in the signature.</para><para>Type: <c>Boolean</c>.Version: <c>1.7 Adobe extension level</c>.Version: <c>3.  Optional.</c></para></summary>
		public bool? EntryAddRevInfo
		{ get { return GetBool(kAddRevInfo); } set { SetBool(kAddRevInfo, value); } }
		/// <summary><para>A name specifying document locking that should be used when signing the signature field. Allowed values are Lock, Auto and IfSigned.</para><para>Type: <c>Name</c>.Version: <c>1.7 Adobe extension level</c>.Version: <c>3. Optional.</c></para><para>Validation: MUST be <c>Auto</c>, <c>Lock</c> or <c>IfSigned</c>.</para></summary>
		public string EntryLockDocument
		{ get { return GetName(kLockDocument); } set { SetName(kLockDocument, value); } }
		/// <summary><para>A string specifying the appearance filter, Name, that shall be used when generating the signature appearance. The supported values of Name are implementation dependant.</para><para>Type: <c>String</c>.Version: <c>1.7 Adobe extension level</c>.Version: <c>3. Optional.</c></para></summary>
		public string EntryAppearanceFilter
		{ get { return GetString(kAppearanceFilter); } set { SetString(kAppearanceFilter, value); } }
		/// <summary><para>A set of flags specifying various characteristics of the signature field.</para><para>Type: <c>Integer</c>.Version: <c>1.7 Adobe extension level</c>.Version: <c>3. Optional.</c></para></summary>
		public int? EntryFf
		{ get { return GetNum(kFf); } set { SetNum(kFf, value); } }
		/// <summary><para>The version of the seed value dictionary. Default value: 1. A reader shall ignore any seed value dictionary with a V that it does not recognize.</para><para>Type: <c>Number</c>.Version: <c>1.0.</c> <c>Optional</c>.</para><para>Default: <c>1</c>.</para></summary>
		public double? EntryV
		{ get { return GetReal(kV); } set { SetReal(kV, value); } }
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySubFilter;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryDigestMethod;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CertificateSeedValueElement mEntryCert;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryReasons;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryMDP;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureFieldTimeStampElement mEntryTimeStamp;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLegalAttestation;
		//
		// Clear Cache
		//
		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached child must be dropped here, or reads after the dictionary changes would
			// return stale wrappers.
			mEntrySubFilter = null;
			mEntryDigestMethod = null;
			mEntryCert = null;
			mEntryReasons = null;
			mEntryMDP = null;
			mEntryTimeStamp = null;
			mEntryLegalAttestation = null;
		}
	}
}
