using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Wrapper for mark information.
	/// </summary>
	public class MarkInformationElement : Element {

		/// <summary>
		/// Creates a new instance of a MarkInformationElement.
		/// </summary>
		public MarkInformationElement() {
		}

		/// <summary>
		/// Creates a new instance of a MarkInformationElement wrapping an atom on a host document.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host document.</param>
		/// <exception cref="System.ArgumentException">Thrown if atom is not a valid element for this object.</exception>
		public MarkInformationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(Element.NullHostError);
			}
		}

		/// <summary>
		/// Creates a new instance of a MarkInformationElement wrapping an indirect object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="System.ArgumentException">Thrown if object is not a valid element for this object.</exception>
		public MarkInformationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(Element.NullObjError);
			}
		}

		/// <summary>
		/// Creates a new indirect instance of a MarkInformationElement on the same host as the supplied relation.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options">Optional parameter to specify if the instance should be direct.</param>
		public MarkInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			// Only dictionary atoms are accepted, so the boolean accessors always read from a
			// dictionary.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>Clone of element.</returns>
		public override object Clone() {
			return Element.Clone<MarkInformationElement>(this, Indirect);
		}

		/// <summary>
		/// Get the PDF version that created an entry.
		/// </summary>
		/// <param name="entry">Entry to get version information for.</param>
		/// <returns>PDF version the entry was introduced in, or PDFVersion.None
		/// if information is unavailable, or the entry is not recognized.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version known to the base class takes precedence over this switch.
			if (ret > PDFVersion.None) return ret;
			switch (entry) {
				case "Marked":
					ret = PDFVersion.PDF10;
					break;
				case "UserProperties":
					ret = PDFVersion.PDF16;
					break;
				case "Suspects":
					// Suspects carries both its introduction version and the PDF 2.0 deprecation
					// flag; the other keys carry only a version.
					ret = PDFVersion.PDF16 | PDFVersion.PDF20Deprecated;
					break;
			};
			return ret;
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
					validation.Start("Marked");
					// All three flags are optional booleans; reading them is the whole check, and
					// null means the entry is absent.
					bool? entryMarked = EntryMarked;
					validation.Start("UserProperties");
					bool? entryUserProperties = EntryUserProperties;
					validation.Start("Suspects");
					bool? entrySuspects = EntrySuspects;
				}
			} catch (System.Exception e) {
				validation.ReportException(this, e);
			} finally { this.ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Get or set optional Marked entry (bool?).
		/// </summary>
		public bool? EntryMarked {
			get {
				return GetBool("Marked");
			}
			set {
				SetBool("Marked", value);
			}
		}

		/// <summary>
		/// Get or set optional UserProperties entry (bool?).
		/// </summary>
		public bool? EntryUserProperties {
			get {
				return GetBool("UserProperties");
			}
			set {
				SetBool("UserProperties", value);
			}
		}

		/// <summary>
		/// Get or set optional Suspects entry (bool?).
		/// </summary>
		public bool? EntrySuspects {
			get {
				return GetBool("Suspects");
			}
			set {
				SetBool("Suspects", value);
			}
		}

		/// <summary>
		/// Clear cached items.  If you modify the atoms or objects returned by element,
		/// you should clear the cache by using this method.
		/// </summary>
		public override void ClearCache() {
			// Nothing is cached here beyond what the base class holds.
			base.ClearCache();
		}

	}
} // namespace WebAlvetor.ABCpdf11.Elements
