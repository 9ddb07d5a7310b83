using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {

/// <summary>A dictionary element that contains representation of specific entries in an ObjRef dict.</summary>
public class ObjectReferenceElement: Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected PageObjectElement mEntryPg = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryObj = null;

	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	public ObjectReferenceElement() { }
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="atom">The atom that contains this element.</param>
	/// <param name="host">The indirect object that acts as a host for the Soup this element is found in.</param>
	public ObjectReferenceElement(Atom atom, IndirectObject host): this() {
		// Throws instead of returning false, so a constructed element is always bound to a
		// dictionary atom.
		if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="obj">The indirect object that contains this element.</param>
	public ObjectReferenceElement(IndirectObject obj): this() {
		if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="relation">The element the one being creates relates to.</param>
	/// <param name="options">The <see cref="CreationOptions"/> with which to create the new object.</param>
	public ObjectReferenceElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		// Default leaves Indirect as the base class set it; only the two explicit options override
		// it, and they must be applied before Create so the new object is made direct or indirect
		// accordingly.
		if (options == CreationOptions.Indirect) { Indirect = true; }
		if (options == CreationOptions.Direct) { Indirect = false; }
		Create(relation.Host);
	}

	/// <summary>Assigns a specific atom and soup to this element. The atom is checked to see whether it is acceptable to this class, whether it is of the correct type, contains the correct values etc.</summary>
	/// <param name="atom">The atom that contains the element.</param>
	/// <param name="host">The indirect object that acts as a host for the Soup the element is found in.</param>
	/// <returns>Returns true if the assign succeeds, false otherwise.</returns>
	public override bool Assign(Atom atom, IndirectObject host) {
		// Any non-dictionary atom is rejected even if the base accepts it, so every entry accessor
		// below can assume a dictionary.
		return base.Assign(atom, host) && (Atom is DictAtom);
	}
	/// <summary>Returns a deep copy of the element.</summary>
	/// <returns>The deep copy.</returns>
	public override object Clone() {
		return Clone<ObjectReferenceElement>(this, Indirect);
	}

	/// <summary>
	/// Type and Obj are listed as required; Pg is optional and is left out.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(
		new string[] {
			am.bkj(1512978064),
			am.bkj(1513006903)
		});
	}
	/// <summary>Gets the PDF specification version in which a given entry became legal.</summary>
	/// <param name="entry">The entry name in question.</param>
	/// <returns>The specification version required to make the given entry legal. <see cref="PDFVersion.None"/> is returned if no version is specified.</returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion version = base.GetEntryVersion(entry);
		// A version known to the base class wins, so entries shared with it keep the base answer.
		if (version != PDFVersion.None) { return version; }
		if (entry == am.bkj(1512978064)) { version = PDFVersion.PDF10; //Type
		} else if (entry == am.bkj(1513005823)) { version = PDFVersion.PDF10; //Pg
		} else if (entry == am.bkj(1513006903)) { version = PDFVersion.PDF10; //Obj
		}
		return version;
	}
	/// <summary>Validates the element.</summary>
	/// <param name="validation">The object used to report action progress or errors. May be null if the calling code is not interested in this information.</param>
	public override void Validate(Validation validation) {
		try {
			// When Start declines this element, the finally block still runs Finish, keeping Start
			// and Finish paired.
			if (!validation.Start(this)) { return; }
			base.Validate(validation);
			// Set after base.Validate so the base call cannot leave it cleared; the finally block
			// always resets it to null.
			ValidationContext = validation;

			// Type (Required)
			validation.Start(am.bkj(1512978064));
			string entryType = EntryType;
			if (entryType == null) { validation.ReportMissingRequiredEntry(); }
			// A missing Type is reported once as missing, not also as an incorrect value.
			if ((entryType != am.bkj(1513012412)) && (entryType != null)) { validation.ReportIncorrectEntryValue(entryType); }

			// Pg (Optional)
			validation.Start(am.bkj(1513005823));
			PageObjectElement entryPg = EntryPg;
			if (entryPg != null) {
				// Pg must be an indirect reference; a direct page dictionary is reported but still
				// validated.
				if ((entryPg.Ref == null) && (ValidationContext != null)) { ValidationContext.ReportNotIndirectObject(); }
				entryPg.Validate(validation);
			}
			// Obj (Required)
			validation.Start(am.bkj(1513006903));
			Element entryObj = EntryObj;
			if (entryObj == null) { validation.ReportMissingRequiredEntry(); }
			// Obj is only marked as seen, not validated, because its element type is not known
			// here.
			if ((entryObj != null) && (ValidationContext != null)) { ValidationContext.Seen(entryObj.Ref); }
		} catch (Exception ex) {
			validation.ReportException(this, ex);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}


	/// <summary>Accesses the Type entry in a ObjRef dict.</summary>
	/// <remarks><para>Required. Shall be ObjRef.</para></remarks>
	public string EntryType {
		get {
			return GetName(am.bkj(1512978064));
		}
		set {
			SetName(am.bkj(1512978064), value);
		}
	}
	/// <summary>Accesses the Pg entry in a ObjRef dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public PageObjectElement EntryPg {
		get {
			// Cached on first read; a null result is not cached, so a missing entry is looked up
			// again on every read.
			if (mEntryPg == null) { mEntryPg = GetElement<PageObjectElement>(am.bkj(1513005823), true); }
			return mEntryPg;
		}
		set {
			// The setter refreshes the cache with what was stored, so a later get does not return
			// the stale element.
			mEntryPg = SetElement<PageObjectElement>(am.bkj(1513005823), true, null, value);
		}
	}
	/// <summary>Accesses the Obj entry in a ObjRef dict.</summary>
	/// <remarks><para>Required. PDF 1.0.</para></remarks>
	public Element EntryObj {
		get {
			// Unlike Pg, Obj is fetched without the extra true flag that Pg and Extends pass.
			if (mEntryObj == null) { mEntryObj = GetElement<Element>(am.bkj(1513006903)); }
			return mEntryObj;
		}
		set {
			mEntryObj = SetElement<Element>(am.bkj(1513006903), false, null, value);
		}
	}

	/// <summary>Clears any internal cache ABCpdf maintains to support the element.</summary>
	public override void ClearCache() {
		// Every cached sub-element must be dropped here, or reads after the underlying dictionary
		// changes return stale objects.
		base.ClearCache();
		mEntryPg = null;
		mEntryObj = null;
	}
}

} // End of Elements namespace
