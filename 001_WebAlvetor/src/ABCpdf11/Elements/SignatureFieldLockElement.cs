using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

/// <summary>
/// Typed view over a dictionary atom. Entry keys are fetched through Monsters.Lookup at each use,
/// so the same lookup code must be used everywhere a given key is read, written, versioned or
/// validated.
/// </summary>
public class SignatureFieldLockElement : Element {

	/// <summary>
	/// The names of the fields to be locked.
	/// </summary>
	protected AtomicArrayElement<String> mEntryFields;

	/// <summary>
	/// Create an empty Signature Field Lock.
	/// </summary>
	public SignatureFieldLockElement() {
		// New locks default to indirect objects. The relation constructor may override this only
		// for the Indirect and Direct options; any other option leaves this default.
		Indirect=true;
	}

	public SignatureFieldLockElement(Atom atom, IndirectObject host): this() {
		// Throws when the atom cannot be assigned or does not resolve to a dictionary, so a
		// constructed instance always wraps a dictionary.
		if(!Assign(atom,host)) { throw new ArgumentException(Monsters.Lookup(1512992882)); }
	}

	/// <summary>
	/// Create a Signature Field Lock object from an object.
	/// </summary>
	/// <param name="obj">The object.</param>
	public SignatureFieldLockElement(IndirectObject obj): this() {
		if(!Assign(obj)) { throw new ArgumentException(Monsters.Lookup(1512992830)); }
	}

	/// <summary>
	/// Create a Signature Field Lock from an element containing a Signature Field Lock
	/// reference. Use this constructor to create a <c>SignatureFieldLockElement</c> from a
	/// dictionary entry referring to a signature field lock.
	/// </summary>
	/// <param name="relation">An element containing a signature field lock reference.</param>
	/// <param name="options"><c>CreationOptions</c> controlling the creation of a new document object if <b>relation</b> has no reference.</param>
	/// <remarks>This constructor will populate this Signature Field Lock with the object referred to by the reference contained in <b>relation</b> if a 
	/// reference can be found by calling the <c>GetRef</c> method, otherwise a new Signature Field Lock will be created. To force the creation of a new 
	/// object set <b>options</b> to <c>CreationOptions.MustCreateNew</c>.</remarks>
	/// <seealso cref="CreationOptions"/>
	public SignatureFieldLockElement(Element relation, CreationOptions options=CreationOptions.Default): this() {
		// Only Indirect and Direct change placement. Default and the other options keep the
		// indirect setting made by the parameterless constructor.
		if(options==CreationOptions.Indirect) {
			Indirect=true;
		}
		if(options==CreationOptions.Direct) {
			Indirect=false;
		}
		// A new object is always created in the relation's host. Relation must be non-null, or
		// this dereference throws.
		Create(relation.Host);
	}

	/// <summary>
	/// Assigns the specified object. This method is called indirectly when the element is created from an Atom.
	/// </summary>
	/// <param name="atom">The Atom.</param>
	/// <param name="host">The IndirectObject host.</param>
	/// <returns>True is successful, otherwise False.</returns>
	public override bool Assign(Atom atom,IndirectObject host) {
		// Both conditions must hold. Assign fails for any non-dictionary atom even when the base
		// assignment succeeded.
		return base.Assign(atom,host) && Atom is DictAtom;
	}

	/// <summary>
	/// Clone a Signature Field Lock (returns a deep clone).
	/// </summary>
	/// <returns>A clone.</returns>
	public override Object Clone() {
		return Element.Clone(this,Indirect);
	}

	/// <summary>
	/// Get a list of the required entries for this Signature Field Lock.
	/// </summary>
	/// <param name="entries">A list of entries to which the required entry names should be appended.</param>
	/// <seealso cref="Element.GetRequiredEntries"/>
	internal override void GetRequiredEntries(List<String> entries) {
		base.GetRequiredEntries(entries);
		// These two keys are appended as required, matching the missing-entry check that Validate
		// makes for the action key.
		entries.AddRange(new String[]{Monsters.Lookup(1512993224),Monsters.Lookup(1513011008)});
	}

	/// <summary>
	/// Get the PDF version for an entry of this Signature Field Lock.
	/// </summary>
	/// <param name="entry">The entry being considered.</param>
	/// <returns>A PDF version for this Signature Field Lock entry,</returns>
	/// <see cref="PDFVersion"/>
	public override PDFVersion GetEntryVersion(String entry) {
		PDFVersion result=base.GetEntryVersion(entry);
		// Versions known to the base class take precedence. Only entries it reports as Unknown are
		// resolved here.
		if(result!=PDFVersion.Unknown) { return result; }
		// handle dictionary entries and extend as required
		if(entry==Monsters.Lookup(1512978064)) {
			result=PDFVersion.PDF10;
		}
		else if(entry==Monsters.Lookup(1512993224)) {
			result=PDFVersion.PDF10;
		}
		else if(entry==Monsters.Lookup(1513011008)) {
			result=PDFVersion.PDF10;
		}
		else if(entry==Monsters.Lookup(1512964928)) {
			// This entry is the only one here with a later version than PDF10. An unmatched entry
			// stays Unknown.
			result=PDFVersion.PDF17Extension3;
		}
		return result;
	}

	/// <summary>
	/// Validates this Signature Field Lock.
	/// </summary>
	/// <param name="validation">Validation to be used.</param>
	/// <seealso cref="Validation"/>
	public override void Validate(Validation validation) {
		try {
			// A false Start means this element is not to be validated. Finish still runs in the
			// finally block.
			if(!validation.Start(this)) { return; }
			base.Validate(validation);
			// validate dictionary entries
			ValidationContext=validation;
			validation.Start(Monsters.Lookup(1512978064));
			String s0;
			s0=EntryType;
			if(s0==Monsters.Lookup(1513012708) || s0==null) {}
			else { validation.ReportIncorrectEntryValue(s0); }
			validation.Start(Monsters.Lookup(1512993224));
			s0=EntryAction;
			// A missing action is reported as a missing entry. It then falls through the
			// allowed-values test because null is accepted there, so it is not also reported as an
			// incorrect value.
			if(s0==null) { validation.ReportMissingRequiredEntry(); }
			if(s0==Monsters.Lookup(1513010203) || s0==Monsters.Lookup(1513010193) || s0==Monsters.Lookup(1513017981) || s0==null) {}
			else { validation.ReportIncorrectEntryValue(s0); }
			validation.Start(Monsters.Lookup(1513011008));
			IList<String> aFields=EntryFields;
			Int32 nCount;
			if(aFields!=null) {
				nCount=aFields.Count;
				try {
					// The array element borrows the validation context only while its items are
					// read, and always gives it back.
					mEntryFields.ValidationContext=ValidationContext;
					for(Int32 i=0;i<nCount;i++) {
						String s1=aFields[i];
					}
				}
				finally { mEntryFields.ValidationContext=null; }
			}
			validation.Start(Monsters.Lookup(1512964928));
			Int32? n0=EntryP;
			// The lifted comparisons are false for null, so an absent P entry produces no report.
			// Only present values outside 1 to 3 are flagged. For example, 0 and 4 are reported,
			// while 2 is not.
			if(n0<1) { validation.ReportIncorrectEntryValue((n0).ToString()); }
			if(n0>3) { validation.ReportIncorrectEntryValue((n0).ToString()); }
		}
		catch(Exception ex) { validation.ReportException(this,ex); }
		finally {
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
	/// Gets or sets the action.
	/// </summary>
	/// <value>The name, or <b>null</b> if the value does not exist.</value>
	public String EntryAction {
		get {
			return GetName(Monsters.Lookup(1512993224));
		}
		set {
			SetName(Monsters.Lookup(1512993224),value);
		}
	}

	/// <summary>
	/// Gets or sets the fields.
	/// </summary>
	/// <value>The array. Use List&lt;String&gt;.Add(value) to add values. Returns an empty array if no value exists.</value>
	public IList<String> EntryFields {
		get {
			// The array wrapper is cached after the first read. ClearCache resets it, so it must
			// be cleared if the underlying dictionary changes.
			if(mEntryFields==null) {
				mEntryFields=GetAtomicArrayElement<String>(Monsters.Lookup(1513011008),false,AtomicTypes.Strings);
			}
			return mEntryFields;
		}
		set {
			mEntryFields=SetAtomicArrayElement<String>(Monsters.Lookup(1513011008),AtomicTypes.Strings,mEntryFields,value);
		}
	}

	/// <summary>
	/// Gets or sets the p.
	/// </summary>
	/// <value>The number, or <b>null</b> if the value does not exist.</value>
	public Int32? EntryP {
		get {
			return GetNum(Monsters.Lookup(1512964928));
		}
		set {
			SetNum(Monsters.Lookup(1512964928),value);
		}
	}

	/// <summary>
	/// Clear cached state for this Signature Field Lock.
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		// Only the cached array is dropped here. Scalar entries are read fresh on every access.
		mEntryFields=null;
	}
}
}
