using System;
using WebAlvetor.ABCpdf11.Atoms;  
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Wrapper for PDF attributes that are specific to a link annotation.
	/// </summary>
	public class LinkAttributesElement : AttributesElement {

		/// <summary>
		/// Creates a new instance of a LinkAttributesElement.
		/// </summary>
		public LinkAttributesElement() {
		}

		/// <summary>
		/// Creates a new instance of a LinkAttributesElement wrapping an atom on a host document.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host document.</param>
		/// <exception cref="System.ArgumentException">Thrown if atom is not a valid element for this object.</exception>
		public LinkAttributesElement(Atom atom, IndirectObject host) : this() {
			// Assign also fails when the atom is not a dictionary.
			if (!Assign(atom, host)) {
				throw new ArgumentException(Element.NullHostError);
			}
		}

		/// <summary>
		/// Creates a new instance of a LinkAttributesElement wrapping an indirect object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="System.ArgumentException">Thrown if object is not a valid element for this object.</exception>
		public LinkAttributesElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(Element.NullObjError);
			}
		}

		/// <summary>
		/// Creates a new indirect instance of a LinkAttributesElement on the same host as the supplied relation.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options">Optional parameter to specify if the instance should be direct.</param>
		public LinkAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assign an atom to the element.
		/// </summary>
		/// <param name="atom">The atom to assign.</param>
		/// <param name="host">The containing host document.</param>
		/// <returns>true if atom is suitable, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Only dictionary atoms are accepted, so the entry accessors can always treat the atom
			// as a dictionary.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <summary>
		/// Get the PDF version that created an entry.
		/// </summary>
		/// <param name="entry">Entry to get version information for.</param>
		/// <returns>PDF version the entry was introduced in, or PDFVersion.None
		/// if information is unavailable, or the entry is not recognized.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret > PDFVersion.None) return ret;
			// ID and S have no standard version, so they report AdobeUndocumented instead of None.
			if (entry == "ID") return PDFVersion.AdobeUndocumented;
			if (entry == "S") return PDFVersion.AdobeUndocumented;
			return PDFVersion.None;
		}

		/// <summary>
		/// Validate the element and all child elements.  Validation errors will
		/// be added to the validation object.
		/// </summary>
		/// <param name="validation">Validation context, and return validation failures.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				{
					// optional entries
					validation.Start("ID");
					// ID and S are only read, so an unreadable value can surface through the
					// exception handler; no value is rejected.
					string entryID = EntryID;
					validation.Start("S");
					string entryS = EntryS;
				}
			} catch (System.Exception e) {
				validation.ReportException(this, e);
			} finally { this.ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Get or set optional ID entry (string).
		/// </summary>
		public string EntryID {
			get {
				return GetString("ID");
			}
			set {
				SetString("ID", value);
			}
		}

		/// <summary>
		/// Get or set optional S entry (name).
		/// </summary>
		public string EntryS {
			get {
				return GetName("S");
			}
			set {
				SetName("S", value);
			}
		}

	}

} // namespace WebAlvetor.ABCpdf11.Elements
