using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	/// <summary>
	/// Wrapper for choice PDF form field flags.
	/// </summary>
	public class ListFieldElement : FieldElement {

		// underlying data - name to element references
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryI;

		/// <summary>
		/// Creates a new instance of a ListFieldElement.
		/// </summary>
		public ListFieldElement() {
			// List fields default to indirect objects; the relation constructor can still override
			// this.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new instance of a ListFieldElement wrapping an atom on a host document.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host document.</param>
		/// <exception cref="System.ArgumentException">Thrown if atom is not a valid element for this object.</exception>
		public ListFieldElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(Element.NullHostError);
			}
		}

		/// <summary>
		/// Creates a new instance of a ListFieldElement wrapping an indirect object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="System.ArgumentException">Thrown if object is not a valid element for this object.</exception>
		public ListFieldElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(Element.NullObjError);
			}
		}

		/// <summary>
		/// Creates a new indirect instance of a ListFieldElement on the same host as the supplied relation.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options">Optional parameter to specify if the instance should be direct.</param>
		public ListFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>Clone of element.</returns>
		public override object Clone() {
			return Element.Clone<ListFieldElement>(this, Indirect);
		}

		/// <summary>
		/// Get the required entries for the element.
		/// </summary>
		/// <param name="entries">List of entries to add to.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(
				new string[] {
				});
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
			switch (entry) {
				case "TI":
					ret = PDFVersion.PDF10;
					break;
				case "I":
					ret = PDFVersion.PDF14;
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
					validation.Start("TI");
					// TI is read so a bad number is reported; no range is checked.
					int? entryTI = EntryTI;
					validation.Start("I");
					IList<int> entryI = EntryI;
					if (entryI != null) {
						// Reading each item lets the array report non-numeric entries against this
						// context, which is then cleared even on failure.
						int count = entryI.Count; this.mEntryI.ValidationContext = ValidationContext; try { for (int i = 0; i < count; i++) {
								int item = entryI[i];
							} } finally { this.mEntryI.ValidationContext = null; }
					}
				}
			} catch (System.Exception e) {
				validation.ReportException(this, e);
			} finally { this.ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Get or set optional TI entry (int?).
		/// </summary>
		public int? EntryTI {
			get {
				return GetNum("TI");
			}
			set {
				SetNum("TI", value);
			}
		}

		/// <summary>
		/// Get or set optional I entry (array of int).
		/// </summary>
		public IList<int> EntryI {
			get {
				if (mEntryI == null) mEntryI = GetAtomicArrayElement<int>("I", false, AtomicTypes.Numbers);
				return mEntryI;
			}
			set {
				mEntryI = SetAtomicArrayElement<int>("I", AtomicTypes.Numbers, mEntryI, value);
			}
		}

		/// <summary>
		/// Clear cached items.  If you modify the atoms or objects returned by element,
		/// you should clear the cache by using this method.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryI = null;
		}

	}
} // namespace WebAlvetor.ABCpdf11.Elements
