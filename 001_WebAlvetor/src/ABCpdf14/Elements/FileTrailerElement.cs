using System.Collections.Generic;
using System.Linq;
using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    /// <summary>file has an associated trailer dictionary, whose purpose is to provide 
    /// information needed to locate the file’s xref table and other important objects.</summary>
	public class FileTrailerElement : Element {
		// special case not indirect, and direct only referenced by file

		/// <summary>Catalog of base root</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CatalogElement mEntryRoot;
 
		/// <summary>Encryption dictionary for security handler (Acrobat 4.0+)</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;

		/// <summary>DocumentInformation dictionary</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryInfo;

		/// <summary>Array containing 2 string identifiers</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;

        /// <summary>Create a FileTrailerElement</summary>
		public FileTrailerElement() {}
		
		/// <summary>Create a <see cref="FileTrailerElement" /> from an <see cref="Atom" /></summary>
		/// <param name="atom">Atom to reference.</param>
		/// <param name="host">IndiretObject which contains the Atom.</param>
		public FileTrailerElement(Atom atom, IndirectObject host)
			: this() {
				// Fails when the atom is not a dictionary, since Assign below requires one.
				if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create a <see cref="FileTrailerElement" /> from an <see cref="IndirectObject" />.</summary>
		/// <param name="obj">IndirectObject to reference.</param>
		public FileTrailerElement(IndirectObject obj)
			: this() {
				// An object that cannot be assigned is rejected with an exception.
				if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create a FileTrailerElement that is a relation of relation.</summary>
		/// <param name="relation">Element to create a relation for.</param>
		/// <param name="options">How the objects should be created.</param>
		public FileTrailerElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				// The parameterless constructor does not set Indirect, so with Default this
				// element keeps the base class default.
				if (options == CreationOptions.Indirect) Indirect = true;
				if (options == CreationOptions.Direct) Indirect = false;
				Create(relation.Host);
		}

		/// <summary>Assign this element to given atom</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The trailer is only ever a dictionary; a string or array atom is refused.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

        /// <summary>ICloneable Support</summary>
		public override Object Clone() { return Clone<FileTrailerElement>(this, Indirect);}

        /// <summary>Gets all required entries. Empty enumeration if no entries are required.</summary>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries are kept and these are appended.
			base.GetRequiredEntries(entries);	// inherited required so adds to entries not replaces or clones
			entries.AddRange(new []{am.bkj(1512991803), am.bkj(1512997266), am.bkj(1512997225), am.bkj(1512997220), am.bkj(1512997238)});
		}

		/// <summary>Gets the version of an entry. The result is a best guess unless it is PdfVersion.Unknown, which is definitive.</summary>
		/// <param name = "entry">Entry to check version for.</param>
		/// <returns/>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base class versions take priority; the list below is consulted only for Unknown.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			// Some entries here are not in the required list, so they are optional but still carry
			// a version.
			if (entry == am.bkj(1512991803)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512997266)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512997225)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512997220)) version = PDFVersion.PDF11;
			else if (entry == am.bkj(1512997199)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512997238)) version = PDFVersion.PDF11;
			else if (entry == am.bkj(1513010634)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512997131)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
			return version;
		}

        /// <summary>Validity check</summary>
        public override void Validate(Validation validation) {
            try {
                // A false Start means no check; finally still runs Finish.
                if (!validation.Start(this)) return;		
				base.Validate(validation);
                // Set before the entry getters run so their own problems are reported into this
                // run.
                ValidationContext = validation;

				#region entry Size==n
				validation.Start(am.bkj(1512991803));
				var vSize = EntrySize;
				#region entry Size
				if (vSize==null) validation.ReportMissingRequiredEntry();
				// Lifted comparison: a null Size gives false here, so a missing Size is reported
				// only once, as missing.
				if (vSize<=0) validation.ReportIncorrectEntryValue(vSize.ToString());
				// The value must be stored directly in the trailer; an indirect reference is
				// reported as an incorrect value.
				if (GetEntryHasReferences(am.bkj(1512991803))) validation.ReportIncorrectEntryValue(vSize.ToString());
				#endregion
				#endregion
				
				#region entry Prev==n
				validation.Start(am.bkj(1512997266));
				var vPrev = EntryPrev;
				#region entry Prev
				// Prev is optional: null compares false and is not reported; only a negative
				// offset is.
				if (vPrev<0) validation.ReportIncorrectEntryValue(vPrev.ToString());
				// As with Size, a reference in place of a direct number is reported.
				if (GetEntryHasReferences(am.bkj(1512997266))) validation.ReportIncorrectEntryValue(vPrev.ToString());
				#endregion
				#endregion

				#region entry Root==ObjR
				validation.Start(am.bkj(1512997225));
				var vRoot = EntryRoot;
				#region entry Root n 0 required
				if (vRoot==null) validation.ReportMissingRequiredEntry();
				if (vRoot!=null) {
					// Root must be an indirect object; a direct dictionary is reported but still
					// validated below.
					if (vRoot.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					vRoot.Validate(validation);
				}
				#endregion
				#endregion

				#region entry Encrypt==DictObj
				validation.Start(am.bkj(1512997220));
				var vEncrypt = EntryEncrypt;
				#region entry Encrypt
				// Encrypt is optional, so only a present dictionary is checked.
				if (vEncrypt!=null) vEncrypt.Validate(validation);
				#endregion
				#endregion

				#region entry Info==ObjR
				validation.Start(am.bkj(1512997199));
				var vInfo = EntryInfo;
				#region entry Info n 0 R
				if (vInfo!=null) {
					// Info is optional, but when present it must be indirect, like Root.
					if (vInfo.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					vInfo.Validate(validation);
				}
				#endregion
				#endregion
				
				#region entry ID==[]
				validation.Start(am.bkj(1512997238));
				var vID = EntryID;
				#region entry ID
				if (vID!=null) {
					var cID = vID.Count;
					// The identifier array must hold exactly two strings; any other count is
					// reported with the expected and actual numbers.
					if (cID!=2) validation.ReportIncorrectNumberOfEntries(2,cID);
					try {
						// Reading each item with the context set lets any reading error surface as
						// a report; the finally block always detaches the context.
						mEntryID.ValidationContext = ValidationContext;
						for (var index = 0; index<cID; index++) {var vID0 = vID[index];}
					} finally {mEntryID.ValidationContext = null;}
				}
				#endregion
				#endregion
				
				#region entry XrefStm==n
				validation.Start(am.bkj(1513010634));
				var vXrefStm = EntryXRefStm;
				#region entry XrefStm
				// A null value compares false and passes, so only a present value of zero or less
				// is reported.
				if (vXrefStm<=0) validation.ReportIncorrectEntryValue(vXrefStm.ToString());
				#endregion
				#endregion
			} catch (Exception exception) {
				// Any exception becomes a finding on this element rather than propagating.
				validation.ReportException(this,exception);
			} finally {
				// Cleared before Finish so later getter calls do not report into a finished run.
				ValidationContext = null;
				validation.Finish(this);
			}
        }

		#region entries
		
		/// <summary>Gets or sets EntrySize.</summary>
		/// <remarks>
		/// The total number of entries in the file’s cross-reference
		/// table, as defined by the combination of the original section and all update sections.
		/// Equivalently, this value is 1 greater than the highest object
		/// number used in the file.
		/// </remarks>
		public int? EntrySize {
			// A missing entry reads as null, which the validation reports as a missing required
			// entry.
			get {return GetNum(am.bkj(1512991803));}
			set{SetNum(am.bkj(1512991803), value);}
		}
		
		/// <summary>Gets or sets EntryPrev.</summary>
		/// <remarks>
		/// The byte offset in the decoded stream from the beginning of the
		/// file to the beginning of the previous cross-reference stream. This entry has the
		/// same function as the Prev entry in the trailer dictionary (see Table 3.16). It is
		/// present only if the file has more than one cross-reference stream; it is absent in
		/// the first and only xref stream in the file.
		/// 
		/// </remarks>
		public int? EntryPrev {
			get {return GetNum(am.bkj(1512997266));}
			set{SetNum(am.bkj(1512997266), value);}
		}
		
		/// <summary>Gets or sets EntryRoot.</summary>
		/// <remarks>
		/// The catalog dictionary for the PDF document contained in the file
		/// (see Section 3.6.1, “Document Catalog”). Corresponds to the Root entry in the
		/// file’s trailer dictionary (see Table 3.16).
		/// </remarks>
		public CatalogElement EntryRoot {
			// Root is read and written as an indirect object, matching the indirect check in
			// Validate.
			get {return mEntryRoot ?? (mEntryRoot = GetElement<CatalogElement>(am.bkj(1512997225), true, null));}
			set {mEntryRoot = SetElement(am.bkj(1512997225), true, null, value);}
		}

		/// <summary>Gets or sets EntryEncrypt.</summary>
		/// <remarks>
		/// The file’s encryption dictionary (see Section 3.5.2, “Encryption Dictionary”).
		/// Corresponds to the Encrypt entry in the file’s trailer dictionary (see Table 3.16).
		/// </remarks>
		public EncryptionElement EntryEncrypt {
			// The encryption element is built by a factory from the atom, so the concrete type
			// depends on the stored dictionary.
			get {return mEntryEncrypt ?? (mEntryEncrypt = GetElement<EncryptionElement>(am.bkj(1512997220), false, ElementFactories.EncryptionElementFromAtom));}
			set {mEntryEncrypt = SetElement(am.bkj(1512997220), false, ElementFactories.EncryptionElementFromAtom, value);}
		}
		
		/// <summary>Gets or sets EntryInfo.</summary>
		/// <remarks>
		/// The document’s information dictionary (see Section 3.6.2, “Document
		/// Information Dictionary”). Corresponds to the Info entry in the file’s trailer dictionary
		/// (see Table 3.16).
		/// </remarks>
		public DocumentInformationElement EntryInfo {
			// Info is stored as an indirect object, like Root.
			get {return mEntryInfo ?? (mEntryInfo = GetElement<DocumentInformationElement>(am.bkj(1512997199), true, null));}
			set {mEntryInfo = SetElement(am.bkj(1512997199), true, null, value);}
		}
		
		/// <summary>Gets or sets EntryID.</summary>
		/// <remarks>
		/// An array of two byte-strings constituting a file identifier (see Section 3.5.5,
		/// “File Identifiers”) for the file containing the stream. The use of this entry
		/// is required for encrypted documents; otherwise, it is optional (the default value is
		/// no identifier). However, PDF files produced by Acrobat 4.0 and later always
		/// contain this entry, whether or not the document is encrypted. Corresponds to the
		/// ID entry in the file’s trailer dictionary (see Table 3.16).
		/// </remarks>
		public IList<string> EntryID {
			// Cached like the element entries; Validate reads this field directly after the getter
			// has filled it.
			get { return mEntryID ?? (mEntryID = GetAtomicArrayElement<System.String>(am.bkj(1512997238), false, AtomicTypes.Strings));}
			// The current cached array is passed in so the setter can reuse or replace it.
			set {mEntryID = SetAtomicArrayElement(am.bkj(1512997238), AtomicTypes.Strings, mEntryID, value);}
		}
		
		/// <summary>Gets or sets EntryXrefStm.</summary>
		/// <remarks>
		/// The byte offset in the stream contents from the beginning
		/// of the file to the beginning of the cross-reference stream. This entry is present
		/// only in an update cross-reference stream; it is not present in the initial crossreference
		/// stream.
		/// </remarks>
		public int? EntryXRefStm {
			get {return GetNum(am.bkj(1513010634));}
			set{SetNum(am.bkj(1513010634), value);}
		}
		#endregion
        
        /// <summary>Clear all cached data</summary>
        public override void ClearCache() {
            base.ClearCache();
			// Every cached entry is dropped so the next read rebuilds it from the current
			// dictionary.
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
        }
    }
}
