using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

/// <summary>
/// Unlike the lock and seed-value elements, this view does not set Indirect in its constructor, so
/// it keeps the base default.
/// </summary>
public class SignatureFieldTimeStampElement : Element {

	/// <summary>
	/// Create an empty Signature Field Time Stamp.
	/// </summary>
	public SignatureFieldTimeStampElement() {
	}

	public SignatureFieldTimeStampElement(Atom atom, IndirectObject host): this() {
		// Throws unless the atom resolves to a dictionary, so every instance wraps one.
		if(!Assign(atom,host)) { throw new ArgumentException(Monsters.Lookup(1512992882)); }
	}

	/// <summary>
	/// Create a Signature Field TimeStamp object from an object.
	/// </summary>
	/// <param name="obj">The object.</param>
	public SignatureFieldTimeStampElement(IndirectObject obj): this() {
		if(!Assign(obj)) { throw new ArgumentException(Monsters.Lookup(1512992830)); }
	}

	/// <summary>
	/// Create a Signature Field Time Stamp from an element containing a Signature Field Time Stamp
	/// reference. Use this constructor to create a <c>SignatureFieldTimeStampElement</c> from a
	/// dictionary entry referring to a signature field time stamp.
	/// </summary>
	/// <param name="relation">An element containing a signature field time stamp reference.</param>
	/// <param name="options"><c>CreationOptions</c> controlling the creation of a new document object if <b>relation</b> has no reference.</param>
	/// <remarks>This constructor will populate this Signature Field Time Stamp with the object referred to by the reference contained in <b>relation</b> if a 
	/// reference can be found by calling the <c>GetRef</c> method, otherwise a new Signature Field Time Stamp will be created. To force the creation of a new 
	/// object set <b>options</b> to <c>CreationOptions.MustCreateNew</c>.</remarks>
	/// <seealso cref="CreationOptions"/>
	public SignatureFieldTimeStampElement(Element relation, CreationOptions options=CreationOptions.Default): this() {
		if(options==CreationOptions.Indirect) {
			Indirect=true;
		}
		if(options==CreationOptions.Direct) {
			Indirect=false;
		}
		// Only the Indirect and Direct options change placement. A new object is always created in
		// the relation's host.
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
	/// Clone a Signature Field Time Stamp (returns a deep clone).
	/// </summary>
	/// <returns>A clone.</returns>
	public override Object Clone() {
		return Element.Clone(this,Indirect);
	}

	/// <summary>
	/// Get a list of the required entries for this Signature Field Time Stamp.
	/// </summary>
	/// <param name="entries">A list of entries to which the required entry names should be appended.</param>
	/// <seealso cref="Element.GetRequiredEntries"/>
	internal override void GetRequiredEntries(List<String> entries) {
		base.GetRequiredEntries(entries);
		// These two keys are appended as required entries. Validate, however, only reads them and
		// does not report them when they are missing.
		entries.AddRange(new String[]{Monsters.Lookup(1512992625),Monsters.Lookup(1512992682)});
	}

	/// <summary>
	/// Get the PDF version for an entry of this Signature Field Time Stamp.
	/// </summary>
	/// <param name="entry">The entry being considered.</param>
	/// <returns>A PDF version for this Signature Field Time Stamp entry,</returns>
	/// <see cref="PDFVersion"/>
	public override PDFVersion GetEntryVersion(String entry) {
		PDFVersion result=base.GetEntryVersion(entry);
		// Entries known to the base class keep their base version. Both local keys map to PDF10,
		// and anything else stays Unknown.
		if(result!=PDFVersion.Unknown) { return result; }
		// handle dictionary entries and extend as required
		if(entry==Monsters.Lookup(1512992625)) {
			result=PDFVersion.PDF10;
		}
		else if(entry==Monsters.Lookup(1512992682)) {
			result=PDFVersion.PDF10;
		}
		return result;
	}

	/// <summary>
	/// Validates this Signature Field TimeStamp.
	/// </summary>
	/// <param name="validation">Validation to be used.</param>
	/// <seealso cref="Validation"/>
	public override void Validate(Validation validation) {
		try {
			// A false Start skips the entry reads, but Finish still runs in the finally block.
			if(!validation.Start(this)) { return; }
			base.Validate(validation);
			// validate dictionary entries
			ValidationContext=validation;
			// The URL and flags are read under the context so that read failures are reported.
			// Their values are not range-checked here.
			validation.Start(Monsters.Lookup(1512992625));
			String s0=EntryURL;
			validation.Start(Monsters.Lookup(1512992682));
			Int32? n0=EntryFf;
		}
		catch(Exception ex) { validation.ReportException(this,ex); }
		finally {
			ValidationContext=null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Gets or sets the url.
	/// </summary>
	/// <value>The string, or <b>null</b> if the value does not exist.</value>
	public String EntryURL {
		get {
			return GetString(Monsters.Lookup(1512992625));
		}
		set {
			SetString(Monsters.Lookup(1512992625),value);
		}
	}

	/// <summary>
	/// Gets or sets a <see cref="CoreTypes.SignatureTimeStampFfFlags"/> flags specification
	/// determining any characteristics of the time stamp.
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
	/// Clear cached state for this Signature Field Time Stamp.
	/// </summary>
	public override void ClearCache() {
		// There are no cached children to drop, because every entry is read directly each time.
		base.ClearCache();
	}
}
}
