using System;
using WebAlvetor.ABCpdf13;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// This element is used to identify and convey information about extensions to this document.
	/// </summary>
	public class ExtensionsElement : Element {
		#region Construction
        /// <summary>
        /// Construct Extensions.
        /// </summary>
        public ExtensionsElement() {
            // The extensions dictionary carries keys beyond ADBE, so any entry is accepted rather
            // than flagged as unknown.
            AnyEntryOK = true;
        }

        /// <summary>
        /// Construct Extensions.
        /// </summary>
        /// <param name="atom">The element's atom.</param>
        /// <param name="host">The containing IndirectObject.</param>
        /// <exception cref="ArgumentException">The supplied Atom is incompatible with the class.</exception>
        public ExtensionsElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
            // Assign rejects any atom that is not a dictionary, so a mismatch throws here.
            if(!Assign(atom, host))
                throw new ArgumentException("NotCompatible");
        }

        /// <summary>
        /// Construct Extensions.
        /// </summary>
        /// <param name="obj">The host IndirectObject.</param>
        /// <remarks>The host must contain the element and not be null, invalid or a Null element.</remarks>
        public ExtensionsElement(Objects.IndirectObject obj) : this() {
			if(!Assign(obj))
				throw new ArgumentException("NotCompatible");
		}

        /// <summary>
        /// Construct Extensions and add to the related IndirectObject.
        /// </summary>
        /// <param name="relation">An element whose host will own the new element.</param>
        /// <param name="options">CreationOptions to use when establishing the new element.</param>
        public ExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect unchanged; only an explicit option forces a form before
			// Create.
			if(options==CreationOptions.Indirect)
				Indirect = true;
			if(options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Assignment, Cloning and Host Maintenance
		/// <summary>
		/// Attempt to assign our type to an Atom and containing IndirectObject.
		/// </summary>
		/// <param name="atom">The atom to attempt to assign to.</param>
		/// <param name="host">The containing IndirectObject.</param>
		/// <returns>True if the Atom is compatible with the class, false otherwise.</returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			//Verify atom is an appropriate type
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>
		/// Clone the extensions element to a new direct or indirect element and any child elements.
		/// </summary>
		/// <returns>The new element.</returns>
		public override object Clone() {
			return Clone<ExtensionsElement>(this, Indirect);
		}
		#endregion
		#region Version Management
		/// <summary>
		/// PDF specification version that introduced the entry.
		/// </summary>
		/// <param name="entry">A dictionary entry.</param>
		/// <returns>A PDFVersion indicating when the entry was introduced.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			var entryVer = base.GetEntryVersion(entry);
			if(entryVer != PDFVersion.None)
				return entryVer;
			switch(entry) {
				case "Type":
					return PDFVersion.PDF10;
				// ADBE dates from the 1.7 extension level 3, not from the base specification.
				case "ADBE":
					return PDFVersion.PDF17Extension3;
			}
			return entryVer;
		}
		#endregion
		#region Validation
		/// <summary>
		/// Check our structure.
		/// </summary>
		/// <param name="validation">The validation in progress.</param>
		public override void Validate(Validation validation) {
			try {
				// If Start returns false, the finally block still calls Finish.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;       //Expose full context
				validation.Start("Type");
				switch(EntryType) {
					// Type is optional; when it is present, it must be "Extensions".
					case "Extensions":
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryType);
						break;
				}
				validation.Start("ADBE");
				DeveloperExtensionsElement adbe = EntryADBE;
				// Only the ADBE sub-dictionary is validated; other keys pass because AnyEntryOK is
				// set.
				adbe?.Validate(validation);
			}
			catch(Exception rx) {
				validation.ReportException(this, rx);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Type of dictionary entry.
		/// </summary>
		/// <remarks>nullable</remarks>
		public string EntryType {
			get => GetName("Type");
			set => SetName("Type", value);
		}

		/// <summary>
		/// A dictionary that is a sub dictionary of the DeveloperExtensions, used for identifying extensions developed by Adobe.
		/// </summary>
		/// <remarks>nullable</remarks>
		public DeveloperExtensionsElement EntryADBE {
			get => mEntryADBE ?? (mEntryADBE = GetElement<DeveloperExtensionsElement>("ADBE"));
			set => mEntryADBE = SetElement("ADBE", value);
		}
		#endregion
		#region Cache Maintenance
		/// <summary>
		/// Clear any cached inferior elements.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// The cached ADBE element is dropped so the next read reflects the current dictionary.
			mEntryADBE = null;
		}
		#endregion
		#region Private Fields
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DeveloperExtensionsElement mEntryADBE;
		#endregion
	}
}
