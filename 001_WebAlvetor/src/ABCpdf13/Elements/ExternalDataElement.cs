using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// A dictionary providing information about external data.
	/// </summary>
	public class ExternalDataElement : Element {
		#region Construction
        /// <summary>
        /// Construct ExternalData.
        /// </summary>
        public ExternalDataElement() {
        }

        /// <summary>
        /// Construct ExternalData.
        /// </summary>
        /// <param name="atom">The element's atom.</param>
        /// <param name="host">The containing IndirectObject.</param>
        /// <exception cref="ArgumentException">The supplied Atom is incompatible with the class.</exception>
        public ExternalDataElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
            // Assign rejects any atom that is not a dictionary, so a mismatch throws here.
            if(!Assign(atom, host))
                throw new ArgumentException("NotCompatible");
        }

        /// <summary>
        /// Construct ExternalData.
        /// </summary>
        /// <param name="obj">The host IndirectObject.</param>
        /// <remarks>The host must contain the element and not be null, invalid or a Null element.</remarks>
        public ExternalDataElement(Objects.IndirectObject obj) : this() {
			if(!Assign(obj))
				throw new ArgumentException("NotCompatible");
		}

        /// <summary>
        /// Construct ExternalData and add to the related IndirectObject.
        /// </summary>
        /// <param name="relation">An element whose host will own the new element.</param>
        /// <param name="options">CreationOptions to use when establishing the new element.</param>
        public ExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect as constructed; only the explicit options override it before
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
		/// Clone the externaldata element to a new direct or indirect element and any child elements.
		/// </summary>
		/// <returns>The new element.</returns>
		public override object Clone() {
			return Clone<ExternalDataElement>(this, Indirect);
		}
		#endregion
		#region Version Management
		/// <summary>
		/// Internal access to our required dictionary entries.
		/// </summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// M3DREF is listed as required, yet Validate demands it only for the Markup3D subtype.
			entries.AddRange(new string[]{"Subtype", "M3DREF"});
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
					return PDFVersion.PDF10;
				case "M3DREF":
					// M3DREF comes from the 1.7 extension level 3, while Type and Subtype date
					// from PDF 1.0.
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
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;       //Expose full context
				validation.Start("Type");
				switch(EntryType) {
					// Type is optional; when it is present, it must be "ExData".
					case "ExData":
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryType);
						break;
				}
				validation.Start("Subtype");
				// Subtype is kept in a local so the M3DREF check below can depend on it; a null
				// Subtype is not reported.
				var _entrySubtype = EntrySubtype;			//Any name
				validation.Start("M3DREF");
				D3DMeasurementElement m = EntryM3DREF;
				// Only the Markup3D subtype makes a missing M3DREF an error; other subtypes may
				// leave it out.
				if(_entrySubtype == "Markup3D" && m == null)
					validation.ReportMissingRequiredEntry();
				// Any M3DREF that is present is validated whatever the subtype.
				m?.Validate(validation);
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
		/// The external data type.
		/// </summary>
		/// <remarks>required</remarks>
		public string EntrySubtype {
			get => GetName("Subtype");
			set => SetName("Subtype", value);
		}

		/// <summary>
		/// The 3D measurement dictionary containing 3D measurement data in the U3D content stream.
		/// </summary>
		/// <remarks>nullable</remarks>
		public D3DMeasurementElement EntryM3DREF {
			// M3DREF is read through the autodetect factory, and the result is cached until
			// ClearCache.
			get => mEntryM3DREF ?? (mEntryM3DREF = GetElement<D3DMeasurementElement>("M3DREF", false, ElementFactories.AutodetectFactory));
			set => mEntryM3DREF = SetElement("M3DREF", false, ElementFactories.AutodetectFactory, value);
		}
		#endregion
		#region Cache Maintenance
		/// <summary>
		/// Clear any cached inferior elements.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryM3DREF = null;
		}
		#endregion
		#region Private Fields
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DMeasurementElement mEntryM3DREF;
		#endregion
	}
}
