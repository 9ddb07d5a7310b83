using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	///  Contains dictionary atom that holds a PDF File Trailer.
	/// </summary>
	public class FileTrailerElement : Element
    {
        /// <summary>
        /// Pdf Entry constructor, sets the inherited Indirect flag "false".
        /// </summary>
        public FileTrailerElement()
        {
        }
        /// <summary>
        /// Constructor taking the element Atom and it's containing Host object
        /// </summary>
        /// <param name="atom">The atom of file trailer element, must inherit from DictAtom.</param>
        /// <param name="host">The IndirectObject host containing the given Atom.</param>
        public FileTrailerElement(Atom atom, IndirectObject host) : this()
        {
            // assign up parent
            if (!Assign(atom, host))
                throw new ArgumentException(AtomicStrings.badAtomInitialiser);
        }
        /// <summary>
        /// Constructor taking the Atom containing IndirectObject.
        /// </summary>
        /// <param name="obj">the IndirectObject wrapper for the element Atom.</param>
        public FileTrailerElement(IndirectObject obj) : this()
        {
            // assign up parent
            if (!Assign(obj))
                throw new ArgumentException(AtomicStrings.badAtomInitialiser);
        }
        /// <summary>
        /// An Element constructor which creates a blank Element and adds it to the document of this element.
        /// </summary>
        /// <param name="relation">an Element from a document of which the new created blank element will be part.</param>
        /// <param name="options">The new element is directly added to document if <see cref="CreationOptions.Indirect"/> option is passed. Otherwise, the element is added as an indirect element.</param>
        public FileTrailerElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With Default the trailer stays direct, since the parameterless constructor leaves
            // Indirect unset.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns an existing Atom and host to the Element.
        /// Can only assign a Dict atom.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
          // Base assignment runs first; the element is rejected unless the assigned atom is a
          // dictionary.
          return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Clone the FileTrailerElement to an independent duplicate copy.
        /// </summary>
        /// <returns>The cloned file trailer element.</returns>
        public override System.Object Clone()
        {
            return Clone(this, Indirect);
        }

		/// <summary>
		///  Adds required Entries (Size, Prev, Root, Encrypt, ID) and chains back to base entries
		/// </summary>
		/// <param name="entries">List of required entries to collect additions.</param>
        internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Prev and Encrypt are listed as required here, although validation below reports only
			// Size and Root as missing.
			entries.AddRange(new string[]{ AtomicStrings.Size, AtomicStrings.Prev, AtomicStrings.Root, AtomicStrings.Encrypt, AtomicStrings.ID});
		}

        /// <summary>
        /// Get the minimum PDF version required for the entry or the greatest of element nested entry version.
        /// </summary>
        /// <param name="entry">the required entry for the version query.</param>
        /// <returns>The minimum PDF version required for the entry or the greatest of element nested entry version. Return <see cref="PDFVersion.Legacy"/> if this method not implemented for the respecitive entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
		{
			// Versions reported by the base class take precedence over the table below.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Legacy)
				return version;

			if (entry == AtomicStrings.Size) return PDFVersion.PDF10;
			if (entry == AtomicStrings.Prev) return PDFVersion.PDF10;
			if (entry == AtomicStrings.Root) return PDFVersion.PDF10;
			// Encrypt and ID need PDF 1.1; every other listed trailer entry is accepted from PDF
			// 1.0.
			if (entry == AtomicStrings.Encrypt) return PDFVersion.PDF11;
			if (entry == AtomicStrings.Info) return PDFVersion.PDF10;
			if (entry == AtomicStrings.ID) return PDFVersion.PDF11;
			if (entry == AtomicStrings.XRefStm) return PDFVersion.PDF10;
			if (entry == AtomicStrings.Type) return PDFVersion.PDF10;
			return PDFVersion.Legacy;
		}

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected CatalogElement mEntryRoot;
		/// <summary>
		/// Reference to the root catalog element object.
		/// </summary>
		public CatalogElement EntryRoot {
			get {
				if (mEntryRoot == null)
					mEntryRoot = GetElement<CatalogElement>(AtomicStrings.Root, true, null);
				return mEntryRoot;
			}
			set {
				mEntryRoot = SetElement<CatalogElement>(AtomicStrings.Root, true, null, value);
			}
		}

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected EncryptionElement mEntryEncrypt;
		public EncryptionElement EntryEncrypt {
			get {
				if (mEntryEncrypt == null)
					mEntryEncrypt = GetElement(AtomicStrings.Encrypt, false, ElementFactories.EncryptionElementFromAtom) as EncryptionElement;
				return mEntryEncrypt;
			}
			set {
				mEntryEncrypt = SetElement(AtomicStrings.Encrypt, false, ElementFactories.EncryptionElementFromAtom, value) as EncryptionElement;
			}
		}

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DocumentInformationElement mEntryInfo;
		public DocumentInformationElement EntryInfo {
			get {
				if (mEntryInfo == null)
					mEntryInfo = GetElement<DocumentInformationElement>(AtomicStrings.Info, true, null);
				return mEntryInfo;
			}
			set {
				mEntryInfo = SetElement<DocumentInformationElement>(AtomicStrings.Info, true, null, value);
			}
		}
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		public System.Collections.Generic.IList<string> EntryID {
			get {
				if (mEntryID == null)
					mEntryID = GetAtomicArrayElement<string>(AtomicStrings.ID, false, AtomicTypes.Strings);
				return mEntryID;
			}
			set {
				mEntryID = SetAtomicArrayElement<string>(AtomicStrings.ID, AtomicTypes.Strings, mEntryID, value);
			}
		}

        /// <summary>
        /// Number of entries in the file's cross-reference table. 
        /// </summary>
        public int? EntrySize
        {
            get
            {
                return GetNum(AtomicStrings.Size);
            }
            set
            {
                SetNum(AtomicStrings.Size, value);
            }
        }

        ///<summary>
        /// Optional entry. An Integer that indicates the location of the previous cross-reference section.<br/>
        /// Only present in the second and subsequent trailers in an incrementally updated PDF file.
        ///</summary>
        public int? EntryPrev
		{
			get
			{
				return GetNum(AtomicStrings.Prev);
			}
			set
			{
				SetNum(AtomicStrings.Prev, value);
			}
		}
        /// <summary>
        /// Represents the byte offset in the decoded stream from the beginning of the file 
        /// to the beginning of the cross-reference stream.
        /// </summary>
        public int? EntryXRefStm
        {
            get
            {
                return GetNum(AtomicStrings.XRefStm);
            }
            set
            {
                SetNum(AtomicStrings.XRefStm, value);
            }
        }

        /// <summary>
		///  Clear current objects found of this type in the elements element collection cache.
		///  These objects will then be rebuilt to correspond to the revised structure.
		/// </summary>
        public override void ClearCache()
		{
			base.ClearCache();
			// Every cached element entry is reset; Size, Prev and XRefStm are numbers read
			// directly and need no reset.
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
		}

        /// <summary>
        /// Collect the detected PDF standarad validation errors/warnings for the validator to generate a collective report.
        /// </summary>
        /// <param name="validation">The validation reporter to capture the possible validation error or warning on this element.</param>
        public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				// check required Size entry
				validation.Start(AtomicStrings.Size);
				{
					int? val = EntrySize;
					if (!val.HasValue)
						validation.ReportMissingRequiredEntry();
					// A lifted comparison with null is false, so a missing Size is reported only
					// as missing, not also as incorrect.
					if (val <= 0)
						validation.ReportIncorrectEntryValue(val.ToString());
					// Size must be a direct number; an indirect reference is reported as an
					// incorrect value.
					if (GetEntryHasReferences(AtomicStrings.Size))
						validation.ReportIncorrectEntryValue(val.ToString());
				}

				// check Prev entry
				validation.Start(AtomicStrings.Prev);
				{
					int? val = EntryPrev;
					// Prev may be zero; only negative offsets are reported, and a missing Prev is
					// not an error.
					if (val < 0)
						validation.ReportIncorrectEntryValue(val.ToString());
					if (GetEntryHasReferences(AtomicStrings.Prev))
						validation.ReportIncorrectEntryValue(val.ToString());
				}

				// check required Root entry
				validation.Start(AtomicStrings.Root);
				{
					CatalogElement val = EntryRoot;
					if (val == null)
						validation.ReportMissingRequiredEntry();
					if (val != null)
					{
						// The catalog must be an indirect object; a direct one is reported, but is
						// still validated.
						if (val.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						val.Validate(validation);
					}
				}

				// check Encrypt entry
				validation.Start(AtomicStrings.Encrypt);
				{
					EncryptionElement val = EntryEncrypt;
					if (val != null)
						val.Validate(validation);
				}

                // check Info entry
                validation.Start(AtomicStrings.Info);
                {
                    DocumentInformationElement val = EntryInfo;
                    if (val != null)
                    {
                        // Info, like Root, is reported when stored directly in the trailer.
                        if (val.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        val.Validate(validation);
                    }
                }

                // check ID entry
                validation.Start(AtomicStrings.ID);
				{
					IList<string> val = EntryID;
					if (val != null)
					{
						int len = val.Count;
                        // ID must hold exactly two strings; for example, an array of three reports
                        // expected 2, found 3.
                        if (len != 2)
                            validation.ReportIncorrectNumberOfEntries(2, len);

						try
						{
							// check all values
							mEntryID.ValidationContext = ValidationContext;
							for (int i = 0; i < len; ++i) { var valAtom = val[i]; }
						}
						finally
						{
							mEntryID.ValidationContext = null;
						}
					}
				}

                // check XRefStm entry
                validation.Start(AtomicStrings.XRefStm);
                {
                    int? val = EntryXRefStm;
                    // Unlike Prev, an XRefStm of zero is reported; a missing value is accepted.
                    if (val <= 0)
                        validation.ReportIncorrectEntryValue(val.ToString());
                }
            }
			catch (Exception ex)
			{
				// Exceptions become validation reports, so one bad trailer does not stop the wider
				// validation run.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

	}
}
