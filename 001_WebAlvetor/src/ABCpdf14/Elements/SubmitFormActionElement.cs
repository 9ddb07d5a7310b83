using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// A SubmitFormAction transmits the names and values of selected interactive form fields to a specified URL.<br></br><br></br>See Page 1057 (section 12.6.4.12) of the Adobe PDF 2.0 Specification. See also SubmitFormActionElement.
	/// </summary>
	public class SubmitFormActionElement : ActionElement {
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry F.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry Fields.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		/// <summary>
		/// Public constructor.
		/// </summary>
        public SubmitFormActionElement() {
        }
        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="atom">The PDF atom underlying this Element.</param>
        /// <param name="host">The IndirectObject into which this Element belongs.</param>
        public SubmitFormActionElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, IndirectObject host) : this() {
            // The message text comes from an encoded table, as all entry names in these classes
            // do.
            if(!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Public constructor. Created an Element directly from the provided IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to use as a source for this Element.</param>
        public SubmitFormActionElement(IndirectObject obj) : this() {
            if(!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Public constructor.
        /// </summary>
        public SubmitFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			// No Assign override is declared here, so the test of the atom type is left to
			// ActionElement.
			Create(relation.Host);
        }
        /// <summary>
        /// Makes a deep clone of this Element.
        /// </summary>  
        /// <returns>A copy of this Element, sitting on a clone of the original IndirectObject.</returns>
        public override object Clone() {
            return Clone<SubmitFormActionElement>(this, Indirect);
        }
        #region Entries
		/// <summary>
		/// A URL to which the field data should be submitted. It shall be encoded using 7-bit ASCII characters, with any characters outside that range encoded according to the URL-encoding convention, as per Page 42 (section 3.6.1) of the Adobe PDF 2.0 Specification.<br></br><br></br>Required.<br></br><br></br><br></br><br></br><br></br>Inheritable flag: this entry can be inherited. Valid as of PDF 1.0, see Adobe PDF 2.0 Specification for up to date version information.
		/// </summary>
		public FileSpecificationElement EntryF {
			get {
					if(mEntryF == null)
						mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set {
					mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		/// <summary>
		/// An array of references to the fields to be submitted. Each element of the array shall be either a dictionary that is an immediate child of the AcroForm dictionary's Fields array or a reference to such a child dictionary. A child with non-terminal descendants shall include all of its descendants as well.<br></br><br></br>If this entry is omitted, the Fields entry in the form's catalog dictionary shall be submitted.<br></br><br></br><br></br><br></br><br></br>Inheritable flag: this entry can be inherited. Valid as of PDF 1.1, see Adobe PDF 2.0 Specification for up to date version information.
		/// </summary>
		public ArrayElement<FieldElement> EntryFields {
			get {
					if(mEntryFields == null)
						mEntryFields = GetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields;
			}
			set {
					mEntryFields = SetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		/// <summary>
		/// A set of 32 flags specifying various characteristics of the action (see Table 237, Page 1058 of the Adobe PDF 2.0 Specification).<br></br><br></br><br></br><br></br><br></br><br></br><br></br>Inheritable flag: this entry can be inherited. Valid as of PDF 1.1, see Adobe PDF 2.0 Specification for up to date version information.
		/// </summary>
        public int? EntryFlags {
			get {
				return GetNum(am.bkj(1513010558));
			}
			set {
				SetNum(am.bkj(1513010558), value);
			}
		}
		/// <summary>
		/// A string specifying the character set that should be used to encode the data to be submitted. This shall be the name (in implementation-dependent case) of a registered character set or encoding, one of the encodings shown in Table D.3, Page 1354 of the Adobe PDF 2.0 Specification, or the value xml, indicating that the data shall be submitted as an XML document using the UTF-8 character set. If this entry is absent, a viewer application shall submit data using its own preferred default character set.<br></br><br></br><br></br><br></br><br></br>Type is String, and can be validated against the mask:<br></br><br></br><br></br><br></br>Inheritable flag: this entry can be inherited. Valid as of PDF 2.0, see Adobe PDF 2.0 Specification for up to date version information.
		/// </summary>
		public string EntryCharSet {
			get {
				return GetString(am.bkj(1512965834));
			}
			set {
				SetString(am.bkj(1512965834), value);
			}
		}
		#endregion
		#region Validation
		/// <summary>
		/// Returns PDF entries that are required by this specific Element.
		/// </summary>
		/// <param name="entries">An accumulator for the entry names. These will be validated when the dictionary atom is parsed.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// S and F are the required entries here; Fields, Flags and CharSet are optional.
			entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512980394) });
		}
		/// <summary>
		/// Returns the lowest PDF version that supports the given entry name.
		/// </summary>
		/// <param name="entry">An entry name to check.</param>
		/// <returns>The lowest supporting PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;
			if(entry == am.bkj(1512988249) // S
				|| entry == am.bkj(1512980394) // F
				|| entry == am.bkj(1513011008) // Fields
				|| entry == am.bkj(1513010558)) // Flags
				ret = PDFVersion.PDF10;
			else if(entry == am.bkj(1512965834)) // CharSet
				ret = PDFVersion.PDF20;
			return ret;
		}
		/// <summary>
		/// Scans the PDF object and validates it against the PDF specification. Entries in the dictionary are checked for type and count, required entries are checked for presence, and default values are checked to make sure they aren't redundant. Note that specification is not always a helpful guide as to what constitutes a valid PDF - readers do tend to be somewhat relaxed, and will tolerate (and clean up) certain mistakes....
		/// <seealso cref="WebAlvetor.ABCpdf14.Doc.Verify"/>
		/// <seealso cref="WebAlvetor.ABCpdf14.Elements.Element.Validate"/>
		/// </summary>
		/// <param name="validation">The Validation that receives problem reports etc.</param>
		public override void Validate(Validation validation) {
            try {
                if(!validation.Start(this))
                    return;
                base.Validate(validation);
				// The context is set after the base validation and is cleared in the finally block
				// whatever happens.
				ValidationContext = validation;
				// S -- Name, required, can only be validated against a single mask, predefined values "SubmitForm"...
				validation.Start(am.bkj(1512988249));
				string s = EntryS;
				// S comes from the ActionElement base; a missing value is reported once and is not
				// tested against SubmitForm.
				if(s == null) validation.ReportMissingRequiredEntry();
				if(s != am.bkj(1512993108) && s != null) // SubmitForm
					validation.ReportIncorrectEntryValue(s);
				// F -- FileSpecification, required.
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement entryF = EntryF;
				if(entryF == null) validation.ReportMissingRequiredEntry();
				// A missing F has already been reported, so only a present one is checked further.
				if(entryF != null)
					entryF.Validate(validation);

				validation.Start(am.bkj(1513011008));
				ArrayElement<FieldElement> entryFields = EntryFields;
				if(entryFields != null) {
					int entryFields_n = entryFields.Count;
					try {
						// The context goes on the cached field that EntryFields has just filled,
						// and the finally block takes it off even when a field throws.
						mEntryFields.ValidationContext = ValidationContext;
						for(int entryFields_i = 0; entryFields_i < entryFields_n; entryFields_i++) {
							FieldElement entryFields_item = entryFields[entryFields_i];
							if(entryFields_item != null)
								entryFields_item.Validate(validation);
						}
					} finally {
						mEntryFields.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513010558));
				// Flags and CharSet are read so that badly typed values raise an exception, which
				// is then reported; their contents are not checked.
				int? entryFlags = EntryFlags;

				validation.Start(am.bkj(1512965834));
				string entryCharSet = EntryCharSet;

			} catch(Exception ex) {
				// Exceptions become reports, so one malformed action does not end a whole document
				// check.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Cache
		/// <summary>
		/// Clears any data cached in the element hierarchy (on this Element, the complete tree below it, or the complete try above it). Clearing the cache is rarely necessary - it is required if the underlying AtomDoc changes.
		/// </summary>
		public override void ClearCache() {
			// Both cached wrappers are dropped so the next read reflects a changed document.
			base.ClearCache();
			mEntryF = null; // FileSpecificationElement
			mEntryFields = null; // ArrayElement<FieldElement>
		}
		#endregion
    }
}
