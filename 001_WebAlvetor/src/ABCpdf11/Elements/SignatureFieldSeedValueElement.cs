using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

/// <summary>
/// Typed view over a seed-value dictionary. Array and element entries are cached in fields, and
/// ClearCache must reset every one of them.
/// </summary>
public class SignatureFieldSeedValueElement : Element {

	/// <summary>
	/// An array of names of acceptable encoding formats for digital signature values. 
	/// </summary>
	protected AtomicArrayElement<String> mEntrySubFilter;

	/// <summary>
	/// An array of digest methods that are acceptable to the consumer of the signature form field.
	/// </summary>
	protected AtomicArrayElement<String> mEntryDigestMethod;

	/// <summary>
	/// A certificate seed value to describe what requirements shall be imposed on certifying a signature.
	/// </summary>
	protected CertificateSeedValueElement mEntryCert;

	/// <summary>
	/// An array of strings giving possible reasons for signing.
	/// </summary>
	protected AtomicArrayElement<String> mEntryReasons;

	/// <summary>
	/// A specification of any restrictions on any changes to the document if it becomes certified.
	/// </summary>
	protected Element mEntryMDP;

	/// <summary>
	/// Specifies whether or not the timestamp should be a required part of the signature.
	/// </summary>
	protected SignatureFieldTimeStampElement mEntryTimeStamp;

	/// <summary>
	/// An array of PDFDocEncoded strings containing the information that must read and acknowledged by the signer.
	/// </summary>
	protected AtomicArrayElement<String> mEntryLegalAttestation;

	/// <summary>
	/// Create an empty Signature Field SeedValue.
	/// </summary>
	public SignatureFieldSeedValueElement() {
		// Defaults to an indirect object, the same as the lock element.
		Indirect=true;
	}

	public SignatureFieldSeedValueElement(Atom atom, IndirectObject host): this() {
		// Throws unless the atom resolves to a dictionary.
		if(!Assign(atom,host)) { throw new ArgumentException(Monsters.Lookup(1512992882)); }
	}

	/// <summary>
	/// Create a Signature Field SeedValue object from an object.
	/// </summary>
	/// <param name="obj">The object.</param>
	public SignatureFieldSeedValueElement(IndirectObject obj): this() {
		if(!Assign(obj)) { throw new ArgumentException(Monsters.Lookup(1512992830)); }
	}

	/// <summary>
	/// Create a Signature Field Seed Value from an element containing a Signature Field Seed Value
	/// reference. Use this constructor to create a <c>SignatureFieldSeedValueElement</c> from a
	/// dictionary entry referring to a signature field seed value.
	/// </summary>
	/// <param name="relation">An element containing a signature field seed value reference.</param>
	/// <param name="options"><c>CreationOptions</c> controlling the creation of a new document object if <b>relation</b> has no reference.</param>
	/// <remarks>This constructor will populate this Signature Field Seed Value with the object referred to by the reference contained in <b>relation</b> if a 
	/// reference can be found by calling the <c>GetRef</c> method, otherwise a new Signature Field Seed Value will be created. To force the creation of a new 
	/// object set <b>options</b> to <c>CreationOptions.MustCreateNew</c>.</remarks>
	/// <seealso cref="CreationOptions"/>
	public SignatureFieldSeedValueElement(Element relation, CreationOptions options=CreationOptions.Default): this() {
		if(options==CreationOptions.Indirect) {
			Indirect=true;
		}
		if(options==CreationOptions.Direct) {
			Indirect=false;
		}
		// Relation must be non-null. A new object is always created in its host.
		Create(relation.Host);
	}

	/// <summary>
	/// Assigns the specified object. This method is called indirectly when the element is created from an Atom.
	/// </summary>
	/// <param name="atom">The Atom.</param>
	/// <param name="host">The IndirectObject host.</param>
	/// <returns>True is successful, otherwise False.</returns>
	public override bool Assign(Atom atom,IndirectObject host) {
		return base.Assign(atom,host) && Atom is DictAtom;
	}

	/// <summary>
	/// Clone a Signature Field SeedValue (returns a deep clone).
	/// </summary>
	/// <returns>A clone.</returns>
	public override Object Clone() {
		return Element.Clone(this,Indirect);
	}

	/// <summary>
	/// Get the PDF version for an entry of this Signature Field SeedValue.
	/// </summary>
	/// <param name="entry">The entry being considered.</param>
	/// <returns>A PDF version for this Signature Field SeedValue entry,</returns>
	/// <see cref="PDFVersion"/>
	public override PDFVersion GetEntryVersion(String entry) {
		PDFVersion result=base.GetEntryVersion(entry);
		if(result!=PDFVersion.Unknown) { return result; }
		// handle dictionary entries and extend as required
		if(entry!=null) {
			// The first switch is on key length and the second on the first character, so only one
			// string comparison is made per lookup. A new key must be placed under its exact
			// length and first letter, or it will never match.
			switch(entry.Length) {
			case 4:
				switch(entry[0]) {
				case 'C':
					if(entry==Monsters.Lookup(1513010317)) {
						result=PDFVersion.PDF10;
					}
					break;
				case 'T':
					if(entry==Monsters.Lookup(1512978064)) {
						result=PDFVersion.PDF10;
					}
					break;
				}
				break;
			case 9:
				switch(entry[0]) {
				case 'S':
					if(entry==Monsters.Lookup(1513011110)) {
						result=PDFVersion.PDF10;
					}
					break;
				case 'T':
					if(entry==Monsters.Lookup(1513017922)) {
						result=PDFVersion.PDF16;
					}
					break;
				}
				break;
			case 12:
				switch(entry[0]) {
				case 'D':
					if(entry==Monsters.Lookup(1513017938)) {
						result=PDFVersion.PDF17;
						// When the digest-method array contains that one name, the deprecation
						// flag is OR-ed onto PDF17. Only the first match matters, so the loop
						// breaks on it.
						foreach(String t1 in EntryDigestMethod) {
							if(t1==Monsters.Lookup(1513018335)) {
								result|=PDFVersion.PDF20Deprecated;
								break;
							}
						}
					}
					break;
				case 'L':
					if(entry==Monsters.Lookup(1513017889)) {
						result=PDFVersion.PDF17Extension3;
					}
					break;
				}
				break;
			case 16:
				switch(entry[0]) {
				case 'A':
					if(entry==Monsters.Lookup(1513018343)) {
						result=PDFVersion.PDF17Extension3;
					}
					break;
				case 'L':
					if(entry==Monsters.Lookup(1513017884)) {
						result=PDFVersion.PDF16;
					}
					break;
				}
				break;
			// Lengths with only one key here skip the first-character switch.
			case 6:
				if(entry==Monsters.Lookup(1513010856)) {
					result=PDFVersion.PDF10;
				}
				break;
			case 7:
				if(entry==Monsters.Lookup(1513017908)) {
					result=PDFVersion.PDF10;
				}
				break;
			case 3:
				if(entry==Monsters.Lookup(1513017862)) {
					result=PDFVersion.PDF16;
				}
				break;
			case 10:
				if(entry==Monsters.Lookup(1513018318)) {
					result=PDFVersion.PDF17;
				}
				break;
			case 2:
				if(entry==Monsters.Lookup(1512992682)) {
					result=PDFVersion.PDF10;
				}
				break;
			case 1:
				if(entry==Monsters.Lookup(1512991402)) {
					result=PDFVersion.PDF10;
				}
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Validates this Signature Field SeedValue.
	/// </summary>
	/// <param name="validation">Validation to be used.</param>
	/// <seealso cref="Validation"/>
	public override void Validate(Validation validation) {
		try {
			// When Start returns false, nothing is validated, but Finish is still called.
			if(!validation.Start(this)) { return; }
			base.Validate(validation);
			// validate dictionary entries
			ValidationContext=validation;
			validation.Start(Monsters.Lookup(1512978064));
			String s0;
			s0=EntryType;
			if(s0==Monsters.Lookup(1513010072) || s0==null) {}
			else { validation.ReportIncorrectEntryValue(s0); }
			validation.Start(Monsters.Lookup(1513010856));
			// Some entries are only read, not checked against allowed values. The read still runs
			// under the validation context, so problems found while reading can be reported.
			s0=EntryFilter;
			validation.Start(Monsters.Lookup(1513011110));
			IList<String> aSubFilter=EntrySubFilter;
			Int32 nCount;
			if(aSubFilter!=null) {
				nCount=aSubFilter.Count;
				try {
					mEntrySubFilter.ValidationContext=ValidationContext;
					for(Int32 i=0;i<nCount;i++) {
						String s1=aSubFilter[i];
					}
				}
				finally { mEntrySubFilter.ValidationContext=null; }
			}
			validation.Start(Monsters.Lookup(1513017938));
			IList<String> aDigestMethod=EntryDigestMethod;
			if(aDigestMethod!=null) {
				nCount=aDigestMethod.Count;
				try {
					mEntryDigestMethod.ValidationContext=ValidationContext;
					for(Int32 i=0;i<nCount;i++) {
						s0=aDigestMethod[i];
						// Each digest name must be one of the listed names. Null items are
						// accepted.
						if(s0==Monsters.Lookup(1513018335) || s0==Monsters.Lookup(1513018282) || s0==Monsters.Lookup(1513018279) || s0==Monsters.Lookup(1513018288) || s0==Monsters.Lookup(1513018253) || s0==null) {}
						else { validation.ReportIncorrectEntryValue(s0); }
					}
				}
				finally { mEntryDigestMethod.ValidationContext=null; }
			}
			validation.Start(Monsters.Lookup(1513010317));
			CertificateSeedValueElement e2=EntryCert;
			if(e2!=null) {
				// Nested dictionaries validate themselves against the same validation object.
				e2.Validate(validation);
			}
			validation.Start(Monsters.Lookup(1513017908));
			IList<String> aReasons=EntryReasons;
			if(aReasons!=null) {
				nCount=aReasons.Count;
				try {
					mEntryReasons.ValidationContext=ValidationContext;
					for(Int32 i=0;i<nCount;i++) {
						String s1=aReasons[i];
					}
				}
				finally { mEntryReasons.ValidationContext=null; }
			}
			validation.Start(Monsters.Lookup(1513017862));
			Element e3=EntryMDP;
			if(e3!=null) {
				e3.Validate(validation);
			}
			validation.Start(Monsters.Lookup(1513017922));
			SignatureFieldTimeStampElement e4=EntryTimeStamp;
			if(e4!=null) {
				e4.Validate(validation);
			}
			validation.Start(Monsters.Lookup(1513017884));
			IList<String> aLegalAttestation=EntryLegalAttestation;
			if(aLegalAttestation!=null) {
				nCount=aLegalAttestation.Count;
				try {
					mEntryLegalAttestation.ValidationContext=ValidationContext;
					for(Int32 i=0;i<nCount;i++) {
						String s1=aLegalAttestation[i];
					}
				}
				finally { mEntryLegalAttestation.ValidationContext=null; }
			}
			validation.Start(Monsters.Lookup(1513018318));
			Boolean? b1=EntryAddRevInfo;
			validation.Start(Monsters.Lookup(1513017889));
			s0=EntryLockDocument;
			// The lock-document name is checked against three allowed names. An absent entry is
			// accepted.
			if(s0==Monsters.Lookup(1512976754) || s0==Monsters.Lookup(1512976713) || s0==Monsters.Lookup(1513018269) || s0==null) {}
			else { validation.ReportIncorrectEntryValue(s0); }
			validation.Start(Monsters.Lookup(1513018343));
			String s2=EntryAppearanceFilter;
			validation.Start(Monsters.Lookup(1512992682));
			Int32? n0=EntryFf;
			validation.Start(Monsters.Lookup(1512991402));
			Double? f0=EntryV;
		}
		catch(Exception ex) { validation.ReportException(this,ex); }
		finally {
			// The context is always cleared, so later reads outside validation do not report into
			// a finished validation.
			ValidationContext=null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Gets or sets the type.
	/// </summary>
	/// <value>The name, or <b>null</b> if the value does not exist.</value>
	public String EntryType {
		get {
			return GetName(Monsters.Lookup(1512978064));
		}
		set {
			SetName(Monsters.Lookup(1512978064),value);
		}
	}

	/// <summary>
	/// Gets or sets the filter.
	/// </summary>
	/// <value>The name, or <b>null</b> if the value does not exist.</value>
	public String EntryFilter {
		get {
			return GetName(Monsters.Lookup(1513010856));
		}
		set {
			SetName(Monsters.Lookup(1513010856),value);
		}
	}

	/// <summary>
	/// Gets or sets the sub filter.
	/// </summary>
	/// <value>The array. Use List&lt;String&gt;.Add(value) to add values. Returns an empty array if no value exists.</value>
	public IList<String> EntrySubFilter {
		get {
			if(mEntrySubFilter==null) {
				// Subfilters are stored as names, while reasons and legal attestation are stored
				// as strings. Changing the AtomicTypes value changes how the items are written.
				mEntrySubFilter=GetAtomicArrayElement<String>(Monsters.Lookup(1513011110),false,AtomicTypes.Names);
			}
			return mEntrySubFilter;
		}
		set {
			mEntrySubFilter=SetAtomicArrayElement<String>(Monsters.Lookup(1513011110),AtomicTypes.Names,mEntrySubFilter,value);
		}
	}

	/// <summary>
	/// Gets or sets the digest method.
	/// </summary>
	/// <value>The array. Use List&lt;String&gt;.Add(value) to add values. Returns an empty array if no value exists.</value>
	public IList<String> EntryDigestMethod {
		get {
			if(mEntryDigestMethod==null) {
				mEntryDigestMethod=GetAtomicArrayElement<String>(Monsters.Lookup(1513017938),false,AtomicTypes.Names);
			}
			return mEntryDigestMethod;
		}
		set {
			mEntryDigestMethod=SetAtomicArrayElement<String>(Monsters.Lookup(1513017938),AtomicTypes.Names,mEntryDigestMethod,value);
		}
	}

	/// <summary>
	/// Gets or sets the cert.
	/// </summary>
	/// <value>The object, or <b>null</b> if the element does not exist.</value>
	public CertificateSeedValueElement EntryCert {
		get {
			if(mEntryCert==null) {
				// Passing null as the factory means a plain typed element is used, with no choice
				// of subtype.
				mEntryCert=GetElement<CertificateSeedValueElement>(Monsters.Lookup(1513010317),false,null);
			}
			return mEntryCert;
		}
		set {
			mEntryCert=SetElement<CertificateSeedValueElement>(Monsters.Lookup(1513010317),false,null,value);
		}
	}

	/// <summary>
	/// Gets or sets the reasons.
	/// </summary>
	/// <value>The array. Use List&lt;String&gt;.Add(value) to add values. Returns an empty array if no value exists.</value>
	public IList<String> EntryReasons {
		get {
			if(mEntryReasons==null) {
				mEntryReasons=GetAtomicArrayElement<String>(Monsters.Lookup(1513017908),false,AtomicTypes.Strings);
			}
			return mEntryReasons;
		}
		set {
			mEntryReasons=SetAtomicArrayElement<String>(Monsters.Lookup(1513017908),AtomicTypes.Strings,mEntryReasons,value);
		}
	}

	/// <summary>
	/// Gets or sets the mdp.
	/// </summary>
	/// <value>The object, or <b>null</b> if the element does not exist.</value>
	public Element EntryMDP {
		get {
			if(mEntryMDP==null) {
				mEntryMDP=GetElement<Element>(Monsters.Lookup(1513017862),false,null);
			}
			return mEntryMDP;
		}
		set {
			mEntryMDP=SetElement<Element>(Monsters.Lookup(1513017862),false,null,value);
		}
	}

	/// <summary>
	/// Gets or sets the time stamp.
	/// </summary>
	/// <value>The object, or <b>null</b> if the element does not exist.</value>
	public SignatureFieldTimeStampElement EntryTimeStamp {
		get {
			if(mEntryTimeStamp==null) {
				mEntryTimeStamp=GetElement<SignatureFieldTimeStampElement>(Monsters.Lookup(1513017922),false,null);
			}
			return mEntryTimeStamp;
		}
		set {
			mEntryTimeStamp=SetElement<SignatureFieldTimeStampElement>(Monsters.Lookup(1513017922),false,null,value);
		}
	}

	/// <summary>
	/// Gets or sets the legal attestation.
	/// </summary>
	/// <value>The array. Use List&lt;String&gt;.Add(value) to add values. Returns an empty array if no value exists.</value>
	public IList<String> EntryLegalAttestation {
		get {
			if(mEntryLegalAttestation==null) {
				mEntryLegalAttestation=GetAtomicArrayElement<String>(Monsters.Lookup(1513017884),false,AtomicTypes.Strings);
			}
			return mEntryLegalAttestation;
		}
		set {
			mEntryLegalAttestation=SetAtomicArrayElement<String>(Monsters.Lookup(1513017884),AtomicTypes.Strings,mEntryLegalAttestation,value);
		}
	}

	/// <summary>
	/// Gets or sets the add rev info.
	/// </summary>
	/// <value>The Boolean, or <b>null</b> if the value does not exist.</value>
	public Boolean? EntryAddRevInfo {
		get {
			return GetBool(Monsters.Lookup(1513018318));
		}
		set {
			SetBool(Monsters.Lookup(1513018318),value);
		}
	}

	/// <summary>
	/// Gets or sets the lock document.
	/// </summary>
	/// <value>The name, or <b>null</b> if the value does not exist.</value>
	public String EntryLockDocument {
		get {
			return GetName(Monsters.Lookup(1513017889));
		}
		set {
			SetName(Monsters.Lookup(1513017889),value);
		}
	}

	/// <summary>
	/// Gets or sets the appearance filter.
	/// </summary>
	/// <value>The string, or <b>null</b> if the value does not exist.</value>
	public String EntryAppearanceFilter {
		get {
			return GetString(Monsters.Lookup(1513018343));
		}
		set {
			SetString(Monsters.Lookup(1513018343),value);
		}
	}

	/// <summary>
	/// Gets or sets a <see cref="CoreTypes.SignatureFdFfFlags"/> flags specification
	/// indicating required behaviours of the Signature Field chosen for signing.
	/// </summary>
	/// <value>The integer, or <b>null</b> if the value does not exist.</value>
	public Int32? EntryFf {
		get {
			return GetNum(Monsters.Lookup(1512992682));
		}
		set {
			SetNum(Monsters.Lookup(1512992682),value);
		}
	}

	/// <summary>
	/// Gets or sets the v.
	/// </summary>
	/// <value>The real, or <b>null</b> if the value does not exist.</value>
	public Double? EntryV {
		get {
			return GetReal(Monsters.Lookup(1512991402));
		}
		set {
			SetReal(Monsters.Lookup(1512991402),value);
		}
	}

	/// <summary>
	/// Clear cached state for this Signature Field SeedValue.
	/// </summary>
	public override void ClearCache() {
		// All seven cached child views must be reset here. A field left uncleared would keep
		// serving a view of stale data.
		base.ClearCache();
		mEntrySubFilter=null;
		mEntryDigestMethod=null;
		mEntryCert=null;
		mEntryReasons=null;
		mEntryMDP=null;
		mEntryTimeStamp=null;
		mEntryLegalAttestation=null;
	}
}
}
