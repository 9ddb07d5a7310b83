using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Document encryption structure introduced with PDF2.0.
	/// </summary>
	public class EncryptedPayloadElement : Element {
		#region Construction
        /// <summary>
        /// Construct EncryptedPayload.
        /// </summary>
        public EncryptedPayloadElement() {
        }

        /// <summary>
        /// Construct EncryptedPayload.
        /// </summary>
        /// <param name="atom">The element's atom.</param>
        /// <param name="host">The containing IndirectObject.</param>
        /// <exception cref="ArgumentException">The supplied Atom is incompatible with the class.</exception>
        public EncryptedPayloadElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
            // Assign rejects any atom that is not a dictionary, so a mismatch surfaces here as an
            // ArgumentException.
            if(!Assign(atom, host))
                throw new ArgumentException("NotCompatible");
        }

        /// <summary>
        /// Construct EncryptedPayload.
        /// </summary>
        /// <param name="obj">The host IndirectObject.</param>
        /// <remarks>The host must contain the element and not be null, invalid or a Null element.</remarks>
        public EncryptedPayloadElement(Objects.IndirectObject obj) : this() {
			if(!Assign(obj))
				throw new ArgumentException("NotCompatible");
		}

        /// <summary>
        /// Construct EncryptedPayload and add to the related IndirectObject.
        /// </summary>
        /// <param name="relation">An element whose host will own the new element.</param>
        /// <param name="options">CreationOptions to use when establishing the new element.</param>
        public EncryptedPayloadElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect unchanged; only the Indirect and Direct options force a form
			// before Create.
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
		/// Clone the encryptedpayload element to a new direct or indirect element and any child elements.
		/// </summary>
		/// <returns>The new element.</returns>
		public override object Clone() {
			return Clone<EncryptedPayloadElement>(this, Indirect);
		}
		#endregion
		#region Version Management
		/// <summary>
		/// Internal access to our required dictionary entries.
		/// </summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Subtype is the one entry added as required, which matches the missing-entry report
			// in Validate.
			entries.AddRange(new string[]{"Subtype"});
		}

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
				case "Subtype":
				case "Version":
					// Every entry of this dictionary is reported as first appearing in PDF 2.0.
					return PDFVersion.PDF20;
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
				// When Start declines this element, the finally block still calls Finish to keep
				// the calls balanced.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;       //Expose full context
				validation.Start("Type");
				switch(EntryType) {
					// Type is optional; when it is present, only "EncryptedPayload" is accepted.
					case "EncryptedPayload":
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryType);
						break;
				}
				validation.Start("Subtype");
				// A null Subtype is reported, but validation carries on to the remaining entries.
				if(EntrySubtype == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Version");
				// The read is done only so that a malformed Version value throws inside the try
				// and gets reported.
				var _checkVal = EntryVersion;		//No defined values;
			}
			catch(Exception rx) {
				validation.ReportException(this, rx);
			}
			finally {
				// Context is exposed only for this pass and is cleared even when an exception was
				// reported.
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
		/// This entry's meaning depends on the context of what the PDF document is being used for, and the handlers employed.
		/// </summary>
		/// <remarks>required</remarks>
		/// <rules>Must be a name.</rules>
		public string EntrySubtype {
			get => GetName("Subtype");
			set => SetName("Subtype", value);
		}

		/// <summary>
		/// Version number to allow extension of the EncryptedPayload entry's value, in case future extensions to it are made.
		/// </summary>
		/// <remarks>nullable</remarks>
		/// <rules>Must be a name.</rules>
		public string EntryVersion {
			get => GetName("Version");
			set => SetName("Version", value);
		}
		#endregion
		#region Cache Maintenance
		/// <summary>
		/// Clear any cached inferior elements.
		/// </summary>
		public override void ClearCache() {
			// No child elements are cached here, so the base clear is all there is to do.
			base.ClearCache();
		}
		#endregion
	}
}
