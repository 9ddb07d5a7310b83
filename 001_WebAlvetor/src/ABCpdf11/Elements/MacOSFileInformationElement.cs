using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Wrapper for macOS file information.
	/// </summary>
	public class MacOSFileInformationElement : Element {

		// underlying data - name to element references
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryResFork;

		/// <summary>
		/// Creates a new instance of a MacOSFileInformationElement.
		/// </summary>
		public MacOSFileInformationElement() {
		}

		/// <summary>
		/// Creates a new instance of a MacOSFileInformationElement wrapping an atom on a host document.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host document.</param>
		/// <exception cref="System.ArgumentException">Thrown if atom is not a valid element for this object.</exception>
		public MacOSFileInformationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(Element.NullHostError);
			}
		}

		/// <summary>
		/// Creates a new instance of a MacOSFileInformationElement wrapping an indirect object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="System.ArgumentException">Thrown if object is not a valid element for this object.</exception>
		public MacOSFileInformationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(Element.NullObjError);
			}
		}

		/// <summary>
		/// Creates a new indirect instance of a MacOSFileInformationElement on the same host as the supplied relation.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options">Optional parameter to specify if the instance should be direct.</param>
		public MacOSFileInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			// Only dictionary atoms are accepted.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>Clone of element.</returns>
		public override object Clone() {
			return Element.Clone<MacOSFileInformationElement>(this, Indirect);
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
				case "Subtype":
					ret = PDFVersion.PDF10;
					break;
				case "Creator":
					ret = PDFVersion.PDF10;
					break;
				case "ResFork":
					ret = PDFVersion.PDF10;
					break;
			};
			// PDF20Deprecated is OR-ed into every result from this switch, including None for an
			// unknown key; only a version found by the base class returns without it.
			return ret | PDFVersion.PDF20Deprecated;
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
					validation.Start("Subtype");
					// Subtype and Creator are read as numbers; no value is checked.
					int? entrySubtype = EntrySubtype;
					validation.Start("Creator");
					int? entryCreator = EntryCreator;
					validation.Start("ResFork");
					StreamElement entryResFork = EntryResFork;
					if (entryResFork != null) {
						// ResFork must be an indirect stream; a direct one is reported, then still
						// validated.
						if (entryResFork.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						entryResFork.Validate(validation);
					}
				}
			} catch (System.Exception e) {
				validation.ReportException(this, e);
			} finally { this.ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Get or set optional Subtype entry (int?).
		/// </summary>
		public int? EntrySubtype {
			get {
				return GetNum("Subtype");
			}
			set {
				SetNum("Subtype", value);
			}
		}

		/// <summary>
		/// Get or set optional Creator entry (int?).
		/// </summary>
		public int? EntryCreator {
			get {
				return GetNum("Creator");
			}
			set {
				SetNum("Creator", value);
			}
		}

		/// <summary>
		/// Get or set optional ResFork entry (streamElement).
		/// </summary>
		public StreamElement EntryResFork {
			get {
				// Passing true means ResFork is expected and written as an indirect object, which
				// matches the check in Validate.
				if (mEntryResFork == null) mEntryResFork = GetElement<StreamElement>("ResFork", true, null);
				return mEntryResFork;
			}
			set {
				mEntryResFork = SetElement<StreamElement>(key:"ResFork", indirect:true, factory:null, value:value);
			}
		}

		/// <summary>
		/// Clear cached items.  If you modify the atoms or objects returned by element,
		/// you should clear the cache by using this method.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// The resource fork stream is the only cached wrapper here.
			this.mEntryResFork = null;
		}

	}
} // namespace WebAlvetor.ABCpdf11.Elements
