using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {
/// <summary>A dictionary element that contains representation of specific entries in an OPI Version dict.</summary>
public class OpiVersionElement: Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Version13OpiElement mEntry13 = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Version20OpiElement mEntry20 = null;

	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	public OpiVersionElement() { }
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="atom">The atom that contains this element.</param>
	/// <param name="host">The indirect object that acts as a host for the Soup this element is found in.</param>
	public OpiVersionElement(Atom atom, IndirectObject host): this() {
		if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="obj">The indirect object that contains this element.</param>
	public OpiVersionElement(IndirectObject obj): this() {
		if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="relation">The element the one being creates relates to.</param>
	/// <param name="options">The <see cref="CreationOptions"/> with which to create the new object.</param>
	public OpiVersionElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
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
		return Clone<OpiVersionElement>(this, Indirect);
	}

	/// <summary>Gets the PDF specification version in which a given entry became legal.</summary>
	/// <param name="entry">The entry name in question.</param>
	/// <returns>The specification version required to make the given entry legal. <see cref="PDFVersion.None"/> is returned if no version is specified.</returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion version = base.GetEntryVersion(entry);
		if (version != PDFVersion.None) { return version; }
		// Both entries need PDF 1.2, newer than the 1.0 used by the other dictionaries shown.
		if (entry == am.bkj(1513010935)) { version = PDFVersion.PDF12; //13
		} else if (entry == am.bkj(1513010893)) { version = PDFVersion.PDF12; //20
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

			// 13 (Optional)
			validation.Start(am.bkj(1513010935));
			Version13OpiElement entry13 = Entry13;
			if (entry13 != null) { entry13.Validate(validation); }
			// 20 (Optional)
			validation.Start(am.bkj(1513010893));
			Version20OpiElement entry20 = Entry20;
			if (entry20 != null) { entry20.Validate(validation); }
		} catch (Exception ex) {
			validation.ReportException(this, ex);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}


	/// <summary>Accesses the 13 entry in a OPI Version dict.</summary>
	/// <remarks><para>Optional. PDF 1.2.</para></remarks>
	public Version13OpiElement Entry13 {
		get {
			// A null result is not cached, so a missing entry is looked up again on each read.
			if (mEntry13 == null) { mEntry13 = GetElement<Version13OpiElement>(am.bkj(1513010935)); }
			return mEntry13;
		}
		set {
			mEntry13 = SetElement<Version13OpiElement>(am.bkj(1513010935), false, null, value);
		}
	}
	/// <summary>Accesses the 20 entry in a OPI Version dict.</summary>
	/// <remarks><para>Optional. PDF 1.2.</para></remarks>
	public Version20OpiElement Entry20 {
		get {
			if (mEntry20 == null) { mEntry20 = GetElement<Version20OpiElement>(am.bkj(1513010893)); }
			return mEntry20;
		}
		set {
			mEntry20 = SetElement<Version20OpiElement>(am.bkj(1513010893), false, null, value);
		}
	}

	/// <summary>Clears any internal cache ABCpdf maintains to support the element.</summary>
	public override void ClearCache() {
		base.ClearCache();
		// Both cached version elements are dropped so the next read sees the current dictionary.
		mEntry13 = null;
		mEntry20 = null;
	}
}

} // End of Elements namespace
