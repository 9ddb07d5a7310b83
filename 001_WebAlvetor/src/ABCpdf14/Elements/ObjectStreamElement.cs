using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {

/// <summary>A dictionary element that contains representation of specific entries in an ObjStm dict.</summary>
public class ObjectStreamElement: Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ObjectStreamElement mEntryExtends = null;

	/// <summary>Creates an uninitialized stream element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	public ObjectStreamElement(): base() {
 		// Object streams default to indirect, because Create always builds a new StreamObject.
 		Indirect = true; 
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="atom">The atom that contains this element.</param>
	/// <param name="host">The indirect object that acts as a host for the Soup this element is found in.</param>
	public ObjectStreamElement(Atom atom, IndirectObject host): this() {
		if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="obj">The indirect object that contains this element.</param>
	public ObjectStreamElement(IndirectObject obj): this() {
		if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="relation">The element the one being creates relates to.</param>
	/// <param name="options">The <see cref="CreationOptions"/> with which to create the new object.</param>
	public ObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		// Only an explicit Direct option undoes the indirect default set by the parameterless
		// constructor.
		if (options == CreationOptions.Indirect) { Indirect = true; }
		if (options == CreationOptions.Direct) { Indirect = false; }
		Create(relation.Host);
	}
	/// <summary>Creates and assigns a new stream object on the supplied soup.</summary>
	/// <param name="host">The indirect object that acts as a host for the Soup the element is to be created in.</param>
	protected override void Create(IndirectObject host) {
		// Always creates a stream object, never a plain dictionary, so the Assign check below
		// succeeds.
		Assign(new StreamObject(host.Soup));
	}

	/// <summary>Assigns a specific atom and soup to this element. The atom is checked to see whether it is acceptable to this class, whether it is of the correct type, contains the correct values etc.</summary>
	/// <param name="atom">The atom that contains the element.</param>
	/// <param name="host">The indirect object that acts as a host for the Soup the element is found in.</param>
	/// <returns>Returns true if the assign succeeds, false otherwise.</returns>
	public override bool Assign(Atom atom, IndirectObject host) {
		// Checks the containing object rather than the atom: the dictionary must belong to a
		// stream object.
		return base.Assign(atom, host) && (Object is StreamObject);
	}
	/// <summary>Returns a deep copy of the element.</summary>
	/// <returns>The deep copy.</returns>
	public override object Clone() {
		return Clone<ObjectStreamElement>(this, Indirect);
	}
	/// <summary>
	/// Type, N and First are required; Extends is optional.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(
		new string[] {
			am.bkj(1512978064),
			am.bkj(1512993842),
			am.bkj(1513006861),
		});
	}
	/// <summary>Gets the PDF specification version in which a given entry became legal.</summary>
	/// <param name="entry">The entry name in question.</param>
	/// <returns>The specification version required to make the given entry legal. <see cref="PDFVersion.None"/> is returned if no version is specified.</returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion version = base.GetEntryVersion(entry);
		if (version != PDFVersion.None) { return version; }
		// Stream-level entries come before the entries of this class, so a name known to the
		// stream keeps the stream's version.
		StreamElement stream = StreamElement;
		if (stream != null) {
			version = stream.GetEntryVersion(entry);
			if (version != PDFVersion.None) { return version; }
		}
		if (entry == am.bkj(1512978064)) { version = PDFVersion.PDF10; //Type
		} else if (entry == am.bkj(1512993842)) { version = PDFVersion.PDF10; //N
		} else if (entry == am.bkj(1513006861)) { version = PDFVersion.PDF10; //First
		} else if (entry == am.bkj(1513006873)) { version = PDFVersion.PDF10; //Extends
		}
		return version;
	}
	/// <summary>Validates the element.</summary>
	/// <param name="validation">The object used to report action progress or errors. May be null if the calling code is not interested in this information.</param>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) { return; }
			base.Validate(validation);
			ValidationContext = validation;
			StreamElement stream = StreamElement;
			// A missing stream is reported against this element before any entry check begins.
			if (stream != null) { stream.Validate(validation); }
			if (stream == null) { validation.ReportMissingRequiredEntry(); }

			// Type (Required)
			validation.Start(am.bkj(1512978064));
			string entryType = EntryType;
			if (entryType == null) { validation.ReportMissingRequiredEntry(); }
			if ((entryType != am.bkj(1513013015)) && (entryType != null)) { validation.ReportIncorrectEntryValue(entryType); }

			// N (Required)
			validation.Start(am.bkj(1512993842));
			// Only presence is checked; N is not range-checked here, so zero or negative counts
			// pass.
			if (!EntryN.HasValue) { validation.ReportMissingRequiredEntry(); }

			// First (Required)
			validation.Start(am.bkj(1513006861));
			if (!EntryFirst.HasValue) { validation.ReportMissingRequiredEntry(); }

			// Extends (Optional)
			validation.Start(am.bkj(1513006873));
			ObjectStreamElement entryExtends = EntryExtends;
			if (entryExtends != null) {
				// Extends must be an indirect object stream; a direct one is reported but still
				// validated.
				if ((entryExtends.Ref == null) && (ValidationContext != null)) { ValidationContext.ReportNotIndirectObject(); }
				// Extends is validated recursively; a loop through Extends relies on
				// validation.Start refusing an element already being validated.
				entryExtends.Validate(validation);
			}
		} catch (Exception ex) {
			validation.ReportException(this, ex);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	/// <summary>Gets a stream accessor for the underlying stream object.</summary>
	public StreamElement StreamElement {
		get {
			return GetStreamElement();
		}
	}


	/// <summary>Accesses the Type entry in a ObjStm dict.</summary>
	/// <remarks><para>Required. Shall be ObjStm.</para></remarks>
	public string EntryType {
		get {
			return GetName(am.bkj(1512978064));
		}
		set {
			SetName(am.bkj(1512978064), value);
		}
	}
	/// <summary>Accesses the N entry in a ObjStm dict.</summary>
	/// <remarks><para>Required. PDF 1.0.</para></remarks>
	public int? EntryN {
		get {
			return GetNum(am.bkj(1512993842));
		}
		set {
			SetNum(am.bkj(1512993842), value);
		}
	}
	/// <summary>Accesses the First entry in a ObjStm dict.</summary>
	/// <remarks><para>Required. PDF 1.0.</para></remarks>
	public int? EntryFirst {
		get {
			return GetNum(am.bkj(1513006861));
		}
		set {
			SetNum(am.bkj(1513006861), value);
		}
	}
	/// <summary>Accesses the Extends entry in a ObjStm dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public ObjectStreamElement EntryExtends {
		get {
			// A null result is not cached, so a missing Extends is looked up again on each read.
			if (mEntryExtends == null) { mEntryExtends = GetElement<ObjectStreamElement>(am.bkj(1513006873), true); }
			return mEntryExtends;
		}
		set {
			mEntryExtends = SetElement<ObjectStreamElement>(am.bkj(1513006873), true, null, value);
		}
	}

	/// <summary>Clears any internal cache ABCpdf maintains to support the element.</summary>
	public override void ClearCache() {
		base.ClearCache();
		// Only Extends is cached; N, First and Type are read from the dictionary on every access.
		mEntryExtends = null;
	}
}

} // End of Elements namespace
