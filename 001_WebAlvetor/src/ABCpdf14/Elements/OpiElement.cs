using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {
/// <summary>A dictionary element that contains representation of specific entries in an OPI dict.</summary>
public class OpiElement: Element {
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	public OpiElement() { }
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="atom">The atom that contains this element.</param>
	/// <param name="host">The indirect object that acts as a host for the Soup this element is found in.</param>
	public OpiElement(Atom atom, IndirectObject host): this() {
		if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="obj">The indirect object that contains this element.</param>
	public OpiElement(IndirectObject obj): this() {
		if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="relation">The element the one being creates relates to.</param>
	/// <param name="options">The <see cref="CreationOptions"/> with which to create the new object.</param>
	public OpiElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		if (options == CreationOptions.Indirect) { Indirect = true; }
		if (options == CreationOptions.Direct) { Indirect = false; }
		Create(relation.Host);
	}

	/// <summary>Assigns a specific atom and soup to this element. The atom is checked to see whether it is acceptable to this class, whether it is of the correct type, contains the correct values etc.</summary>
	/// <param name="atom">The atom that contains the element.</param>
	/// <param name="host">The indirect object that acts as a host for the Soup the element is found in.</param>
	/// <returns>Returns true if the assign succeeds, false otherwise.</returns>
	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign(atom, host) && (Atom is DictAtom);
	}
	/// <summary>Returns a deep copy of the element.</summary>
	/// <returns>The deep copy.</returns>
	public override object Clone() {
		return Clone<OpiElement>(this, Indirect);
	}

	/// <summary>
	/// Only Version is required; Type is optional here, unlike the other dictionaries in this
	/// library.
	/// </summary>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		entries.AddRange(
		new string[] {
			am.bkj(1512991578)
		});
	}
	/// <summary>Gets the PDF specification version in which a given entry became legal.</summary>
	/// <param name="entry">The entry name in question.</param>
	/// <returns>The specification version required to make the given entry legal. <see cref="PDFVersion.None"/> is returned if no version is specified.</returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion version = base.GetEntryVersion(entry);
		if (version != PDFVersion.None) { return version; }
		if (entry == am.bkj(1512978064)) { version = PDFVersion.PDF10; //Type
		} else if (entry == am.bkj(1512991578)) { version = PDFVersion.PDF10; //Version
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

			// Type (Optional)
			validation.Start(am.bkj(1512978064));
			string entryType = EntryType;
			// Type is optional, so null is accepted and only a wrong non-null name is reported.
			if ((entryType != am.bkj(1513007999)) && (entryType != null)) { validation.ReportIncorrectEntryValue(entryType); }

			// Version (Required)
			validation.Start(am.bkj(1512991578));
			// Only presence is checked; any number, including zero, passes.
			if (!EntryVersion.HasValue) { validation.ReportMissingRequiredEntry(); }
		} catch (Exception ex) {
			validation.ReportException(this, ex);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}


	/// <summary>Accesses the Type entry in a OPI dict.</summary>
	/// <remarks><para>Optional. Shall be OPI.</para></remarks>
	public string EntryType {
		get {
			return GetName(am.bkj(1512978064));
		}
		set {
			SetName(am.bkj(1512978064), value);
		}
	}
	/// <summary>Accesses the Version entry in a OPI dict.</summary>
	/// <remarks><para>Required. PDF 1.0.</para></remarks>
	public double? EntryVersion {
		get {
			// Read as a real so fractional version numbers are kept.
			return GetReal(am.bkj(1512991578));
		}
		set {
			SetReal(am.bkj(1512991578), value);
		}
	}

	/// <summary>Clears any internal cache ABCpdf maintains to support the element.</summary>
	public override void ClearCache() {
		// No sub-elements are cached, so only the base cache is cleared.
		base.ClearCache();
	}
}

} // End of Elements namespace
