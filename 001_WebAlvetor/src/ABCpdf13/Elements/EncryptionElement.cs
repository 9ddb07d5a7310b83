using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Encryption dictionary containing information describing how the document is to be encrypted.
	/// </summary>
	public class EncryptionElement : Element {
		#region Construction
        /// <summary>
        /// Construct Encryption.
        /// </summary>
        public EncryptionElement() {
        }

        /// <summary>
        /// Construct Encryption.
        /// </summary>
        /// <param name="atom">The element's atom.</param>
        /// <param name="host">The containing IndirectObject.</param>
        /// <exception cref="ArgumentException">The supplied Atom is incompatible with the class.</exception>
        public EncryptionElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
            // Assign rejects any atom that is not a dictionary, so a mismatch fails at
            // construction.
            if(!Assign(atom, host))
                throw new ArgumentException("NotCompatible");
        }

        /// <summary>
        /// Construct Encryption.
        /// </summary>
        /// <param name="obj">The host IndirectObject.</param>
        /// <remarks>The host must contain the element and not be null, invalid or a Null element.</remarks>
        public EncryptionElement(Objects.IndirectObject obj) : this() {
			if(!Assign(obj))
				throw new ArgumentException("NotCompatible");
		}

        /// <summary>
        /// Construct Encryption and add to the related IndirectObject.
        /// </summary>
        /// <param name="relation">An element whose host will own the new element.</param>
        /// <param name="options">CreationOptions to use when establishing the new element.</param>
        public EncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default keeps the Indirect setting from the parameterless constructor.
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
		/// Clone the encryption element to a new direct or indirect element and any child elements.
		/// </summary>
		/// <returns>The new element.</returns>
		public override object Clone() {
			return Clone<EncryptionElement>(this, Indirect);
		}
		#endregion
		#region Version Management
		/// <summary>
		/// Internal access to our required dictionary entries.
		/// </summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Filter and V are listed as required, but Validate reports only a missing Filter; a
			// missing V is not reported.
			entries.AddRange(new string[]{"Filter", "V"});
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
				case "Filter":
					return PDFVersion.PDF10;
				case "SubFilter":
					return PDFVersion.PDF13;
				case "V":
					// The version for V depends on the value stored in V, not just on the key
					// being present.
					return V_Versions();
				case "Length":
					return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
				case "CF":
					return PDFVersion.PDF15;
				case "StmF":
					return PDFVersion.PDF15;
				case "StrF":
					return PDFVersion.PDF15;
				case "EFF":
					return PDFVersion.PDF16;
			}
			return entryVer;
		}
		PDFVersion V_Versions() {
			// A missing V is treated as 0. For example, V=4 gives PDF15 and deprecated in 2.0,
			// while V=5 gives the 1.7 extension level 3 and PDF 2.0.
			switch(EntryV ?? 0) {
				case 0:
					return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
				case 1:
					return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				case 2:
					return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
				case 3:
					return PDFVersion.PDF14 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
				case 4:
					return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
				case 5:
					return PDFVersion.PDF17Extension3 | PDFVersion.PDF20;
			}
			// Values outside 0 to 5 have no version, matching the range that Validate reports.
			return PDFVersion.None;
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
				validation.Start("Filter");
				if(EntryFilter == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("SubFilter");
				switch(EntrySubFilter) {
					// Only the three listed SubFilter names pass; null is fine because the entry
					// is optional.
					case "adbe.pkcs7.s3":
					case "adbe.pkcs7.s4":
					case "adbe.pkcs7.s5":
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntrySubFilter.ToString());
						break;
				}
				validation.Start("V");
				var _entryV = EntryV;
				// A null V compares false on both sides and so is not reported here.
				if(_entryV < 0 || _entryV > 5)		//Not explicitly documented, but only tolerable values
					validation.ReportIncorrectEntryValue(_entryV.ToString());
				validation.Start("Length");
				// Length is read only so that a wrong type throws and is reported; its range is
				// not enforced.
				var _checkVal = EntryLength;		//Any int is valid
				validation.Start("CF");
				Element cf = EntryCF;
				// CF is validated only as a generic element, so its crypt filter entries are not
				// checked by name.
				cf?.Validate(validation);
				validation.Start("StmF");
				// StmF, StrF and EFF are read only for type errors; they are not checked against
				// the CF names.
				_ = EntryStmF;			//Any name
				validation.Start("StrF");
				_ = EntryStrF;			//Any name
				validation.Start("EFF");
				_ = EntryEFF;			//Any name
			}
			catch(Exception rx) {
				validation.ReportException(this, rx);
			}
			finally {
				// Context is cleared on every path, so no later read from outside validation sees
				// it.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Name of the preferred security handler for this document.
		/// </summary>
		/// <remarks>required</remarks>
		/// <rules>Must be "Standard".</rules>
		public string EntryFilter {
			get => GetName("Filter");
			set => SetName("Filter", value);
		}

		/// <summary>
		/// Identifies the format for the encryption envelope, and the format of the credentials within it, used by public key and 3rd-party encrypted documents.
		/// </summary>
		/// <remarks>nullable</remarks>
		/// <rules>One of the defined values "adbe.pkcs7.s4", "adbe.pkcs7.s5" or "adbe.pkcs7.s3".</rules>
		public string EntrySubFilter {
			get => GetName("SubFilter");
			set => SetName("SubFilter", value);
		}

		/// <summary>
		/// Algorithm code.
		/// </summary>
		/// <remarks>nullable</remarks>
		/// <rules>Must be one of 0, 1, 2, 3, 4, 5.</rules>
		public int? EntryV {
			get => GetNum("V");
			set => SetNum("V", value);
		}

		/// <summary>
		/// Length in bits of the encryption key.
		/// </summary>
		/// <remarks>nullable</remarks>
		/// <rules>Any value that is a multiple of 8, and >= 40 and <= 128.</rules>
		public int? EntryLength {
			get => GetNum("Length");
			set => SetNum("Length", value);
		}

		/// <summary>
		/// Header element tracking the mapping of names used in the document to crypt filters, or null if crypt filters are not used.
		/// </summary>
		/// <remarks>nullable</remarks>
		public Element EntryCF {
			// The CF element is cached after the first read and dropped by ClearCache.
			get => mEntryCF ?? (mEntryCF = GetElement<Element>("CF"));
			set => mEntryCF = SetElement("CF", value);
		}

		/// <summary>
		/// Name of the crypt filter that shall be used by default when decrypting streams.
		/// </summary>
		/// <remarks>nullable</remarks>
		/// <rules>One of the names in the EntryCF element, or the predefined name "Identity" which shall pass the data through unchanged.</rules>
		public string EntryStmF {
			get => GetName("StmF");
			set => SetName("StmF", value);
		}

		/// <summary>
		/// Name of the crypt filter that shall be used by default when decrypting string.
		/// </summary>
		/// <remarks>nullable</remarks>
		/// <rules>One of the names in the EntryCF element, or the predefined name "Identity" which shall pass the data through unchanged.</rules>
		public string EntryStrF {
			get => GetName("StrF");
			set => SetName("StrF", value);
		}

		/// <summary>
		/// Name of the crypt filter that shall be used when decrypting embedded file streams that do not have their own crypt filter specifier.
		/// </summary>
		/// <remarks>nullable</remarks>
		/// <rules>One of the names in the EntryCF element, or the predefined name "Identity" which shall pass the data through unchanged.</rules>
		public string EntryEFF {
			get => GetName("EFF");
			set => SetName("EFF", value);
		}
		#endregion
		#region Cache Maintenance
		/// <summary>
		/// Clear any cached inferior elements.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryCF = null;
		}
		#endregion
		#region Private Fields
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryCF;
		#endregion
	}
}
