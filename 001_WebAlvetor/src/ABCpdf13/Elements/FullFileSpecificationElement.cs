namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Operations;

	/// <summary>The <see cref="FullFileSpecificationElement"/> class.
	/// <para>To create new <see cref="FullFileSpecificationElement"/> objects, use the<see cref="ObjectSoup.AddElement(Element)"/> method, or pass an existing Element object to the <see cref="FullFileSpecificationElement"/> constructor.</para></summary>
	/// <seealso cref="FileSpecificationElement"/>
	public class FullFileSpecificationElement : FileSpecificationElement {

		/// <summary>
		/// Cached wrapper for the ID array, filled lazily by EntryID and dropped by ClearCache;
		/// Validate sets and resets its ValidationContext directly, so it must be loaded first.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected EmbeddedFileSetElement mEntryEF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RelatedFileSetElement mEntryRF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CollectionItemElement mEntryCI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntryThumb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected EncryptedPayloadElement mEntryEP;

		#region object model

		/// <summary>Initializes a new instance of the <see cref="FullFileSpecificationElement"/> class.</summary>
		/// <description>This constructor creates a new indirect "cross-document" object.</description>
		public FullFileSpecificationElement() {
			// The parameterless constructor always marks the element indirect; the other
			// constructors chain through here and only the relation constructor may undo it.
			Indirect = true;
		}

		/// <summary>Initializes a new instance of the <see cref="FullFileSpecificationElement"/> class.</summary>
		/// <param name="atom">The underlying element data as an <see cref="WebAlvetor.ABCpdf13.Atoms.Atom"/>.</param>
		/// <param name="host">The <see cref="IndirectObject"/> that owns this element.</param>
		/// <exception cref="ArgumentException">Thrown when the atom does not represent a file specification dictionary.</exception>
		public FullFileSpecificationElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, IndirectObject host)
			: this() {
			// Assign failing leaves the instance unusable, so construction throws rather than
			// return a half-bound element.
			if(!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>Initializes a new instance of the <see cref="FullFileSpecificationElement"/> class.</summary>
		/// <param name="obj">The underlying element data as an <see cref="IndirectObject"/>.</param>
		/// <exception cref="ArgumentException">Thrown when the object does not represent a file specification dictionary.</exception>
		public FullFileSpecificationElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FullFileSpecificationElement"/> class.
		/// </summary>
		/// <param name="relation">Existing <see cref="Element"/> from this element's ObjectSoup for related indirect objects creation management.</param>
		/// <param name="options">Controls whether a direct or indirect ObjectSoup Atom is created.</param>
		public FullFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// CreationOptions.Default leaves Indirect as set by the parameterless constructor, so
			// the default here is an indirect object.
			if(options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if(options == CreationOptions.Direct) {
				Indirect = false;
			}
			// The new atom is created in the same host soup as the relation; a relation without a
			// host cannot serve here.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		/// <returns>A copy of this element.</returns>
		public override Object Clone() {
			// Indirect is passed so the copy keeps the same direct or indirect form as this
			// element.
			return FullFileSpecificationElement.Clone<FullFileSpecificationElement>(this, Indirect);
		}

		/// <summary>
		/// Adds this <see cref="FullFileSpecificationElement"/>'s required entries to the intialization list.
		/// </summary>
		/// <param name="entries">A list of existing entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries come first so the list holds the whole inheritance chain's required
			// entries, not only this level's.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1512980394),
				am.bkj(1512980445),
				am.bkj(1512980315),
				am.bkj(1513007265)
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			// A version known to the base class wins, so an entry shared with the base is never
			// reported with a different version here.
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != PDFVersion.Unknown) {
				return result;
			}
			if(entry == am.bkj(1512978064)) {
				result = PDFVersion.PDF10;
			} else if(entry == am.bkj(1513010685)) {
				result = PDFVersion.PDF10;
			} else if(entry == am.bkj(1512980394)) {
				result = PDFVersion.PDF10;
			} else if(entry == am.bkj(1512980445)) {
				result = PDFVersion.PDF17;
			} else if(entry == am.bkj(1512980386)) {
				// Flags are combined: the entry dates from PDF 1.0 and is also marked obsolescent
				// in 1.7 and deprecated in 2.0.
				result = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			} else if(entry == am.bkj(1512980408)) {
				result = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			} else if(entry == am.bkj(1512980406)) {
				result = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			} else if(entry == am.bkj(1512997238)) {
				result = PDFVersion.PDF10;
			} else if(entry == am.bkj(1512991402)) {
				result = PDFVersion.PDF12;
			} else if(entry == am.bkj(1512980315)) {
				result = PDFVersion.PDF13;
			} else if(entry == am.bkj(1512980304)) {
				result = PDFVersion.PDF13;
			} else if(entry == am.bkj(1512991788)) {
				result = PDFVersion.PDF16;
			} else if(entry == am.bkj(1513010586)) {
				result = PDFVersion.PDF17;
			} else if(entry == am.bkj(1513010579)) {
				result = PDFVersion.PDF17Extension3;
			} else if(entry == am.bkj(1513007265)) {
				result = PDFVersion.PDF20;
			} else if(entry == am.bkj(1513007294)) {
				result = PDFVersion.PDF20;
			}
			// Entries not listed here return PDFVersion.Unknown.
			return result;
		}

		/// <summary>Checks this element for conformance to a given PDF specification version.</summary>
		/// <param name="validation">A <see cref="Validation"/> object specifying PDF specification version and other vlaidation criteria.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returning false means this element is not to be validated, for example
				// when it was already visited; the finally block still calls Finish.
				if(!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				// Set after base.Validate so that the base class's own handling of
				// ValidationContext cannot leave it cleared for the checks below.
				ValidationContext = validation;
				// Each Start names the entry being checked, so reports that follow are attributed
				// to it; reading the property is itself a check, since a wrong type may throw and
				// be reported.
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				// Type is optional here; only a present value that differs from the expected name
				// is reported.
				if(entryType != null && entryType != am.bkj(1513012280)) {
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(am.bkj(1513010685));
				string entryFS = EntryFS;
				validation.Start(am.bkj(1512980394));
				string entryF = EntryF;
				validation.Start(am.bkj(1512980445));
				string entryUF = EntryUF;
				validation.Start(am.bkj(1512980386));
				string entryDOS = EntryDOS;
				validation.Start(am.bkj(1512980408));
				string entryMac = EntryMac;
				validation.Start(am.bkj(1512980406));
				string entryUnix = EntryUnix;
				validation.Start(am.bkj(1512997238));
				IList<string> entryID = EntryID;
				if(entryID != null) {
					int countEntryID = entryID.Count;
					// The ID array must hold exactly two strings; any other count is reported but
					// the elements are still read.
					if(countEntryID != 2) {
						validation.ReportIncorrectNumberOfEntries(2, countEntryID);
					}
					try {
						// The array wrapper reports through the element's context while its items
						// are read; the finally clears it even when a read throws.
						mEntryID.ValidationContext = ValidationContext;
						for(int indexEntryID = 0; indexEntryID < countEntryID; indexEntryID++) {
							string elementEntryID = entryID[indexEntryID];
						}
					} finally {
						mEntryID.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512991402));
				bool? entryV = EntryV;
				validation.Start(am.bkj(1512980315));
				EmbeddedFileSetElement entryEF = EntryEF;
				if(entryEF != null) {
					entryEF.Validate(validation);
				}
				validation.Start(am.bkj(1512980304));
				RelatedFileSetElement entryRF = EntryRF;
				if(entryRF != null) {
					entryRF.Validate(validation);
				}
				validation.Start(am.bkj(1512991788));
				string entryDesc = EntryDesc;
				validation.Start(am.bkj(1513010586));
				CollectionItemElement entryCI = EntryCI;
				if(entryCI != null) {
					// CI and Thumb must be indirect objects; a direct one is reported but still
					// validated.
					if(entryCI.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					entryCI.Validate(validation);
				}
				validation.Start(am.bkj(1513010579));
				ImageXObjectElement entryThumb = EntryThumb;
				if(entryThumb != null) {
					if(entryThumb.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					entryThumb.Validate(validation);
				}
				validation.Start(am.bkj(1513007265));
				EncryptedPayloadElement entryEP = EntryEP;
				if(entryEP != null) {
					entryEP.Validate(validation);
				}
				validation.Start(am.bkj(1513007294));
				string entryAFRelationship = EntryAFRelationship;
				// A present AFRelationship must be one of the seven allowed names; absence is not
				// reported.
				if(entryAFRelationship != null
					&& entryAFRelationship != am.bkj(1513007235)
					&& entryAFRelationship != am.bkj(1512970710)
					&& entryAFRelationship != am.bkj(1512998307)
					&& entryAFRelationship != am.bkj(1512991248)
					&& entryAFRelationship != am.bkj(1513011167)
					&& entryAFRelationship != am.bkj(1513007249)
					&& entryAFRelationship != am.bkj(1512991848)) {
					validation.ReportIncorrectEntryValue(entryAFRelationship);
				}
			} catch(Exception exception) {
				// Any exception is recorded against this element instead of escaping, so
				// validation of sibling elements continues.
				validation.ReportException(this, exception);
			} finally {
				// Clearing the context and calling Finish happen on every path, including the
				// early return, keeping Start and Finish paired.
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		#endregion

		#region entries

		/// <summary>The type of PDF object that this file specification represents.</summary>
		/// <remarks>Required.</remarks>
		/// <permissions>read-write</permissions>
		public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}

		/// <summary>The file system.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public string EntryFS {
			get {
				return GetName(am.bkj(1513010685));
			}
			set {
				SetName(am.bkj(1513010685), value);
			}
		}

		/// <summary>A file specification string of the form described in Section 3.10.1, "File Specification Strings."</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public string EntryF {
			get {
				return GetString(am.bkj(1512980394));
			}
			set {
				SetString(am.bkj(1512980394), value);
			}
		}

		/// <summary>A Unicode, text string that provides a file specification consistent with the conventions described in Section 3.10.4</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public string EntryUF {
			get {
				return GetString(am.bkj(1512980445));
			}
			set {
				SetString(am.bkj(1512980445), value);
			}
		}

		/// <summary>A file specification string of the form described in Section 3.10.1, "File Specification Strings," that gives the path of the referenced file in a DOS file system.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public string EntryDOS {
			get {
				return GetString(am.bkj(1512980386));
			}
			set {
				SetString(am.bkj(1512980386), value);
			}
		}

		/// <summary>A file specification string of the form described in Section 3.10.1, "File Specification Strings," that gives the path of the referenced file in a classic (through Mac OS 9) Mac OS file system.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public string EntryMac {
			get {
				return GetString(am.bkj(1512980408));
			}
			set {
				SetString(am.bkj(1512980408), value);
			}
		}

		/// <summary>A file specification string of the form described in Section 3.10.1, "File Specification Strings," that gives the path of the referenced file in a UNIX file system.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public string EntryUnix {
			get {
				return GetString(am.bkj(1512980406));
			}
			set {
				SetString(am.bkj(1512980406), value);
			}
		}

		/// <summary>An array of two strings that constitute a file identifier that shall be embedded in the referenced file.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public IList<string> EntryID {
			get {
				if(mEntryID == null) {
					// The second argument differs between entries: false for ID, EF, RF and EP,
					// true for CI and Thumb, the two entries that Validate requires to be
					// indirect.
					mEntryID = GetAtomicArrayElement<string>(am.bkj(1512997238), false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set {
				// The setter replaces the cache with whatever SetAtomicArrayElement returns, so
				// the cache and the dictionary stay in step.
				mEntryID = SetAtomicArrayElement<string>(am.bkj(1512997238), AtomicTypes.Strings, mEntryID, value);
			}
		}

		/// <summary>A Boolean value indicating whether the file referenced by the file specification is volatile (changes frequently with time).</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public bool? EntryV {
			get {
				return GetBool(am.bkj(1512991402));
			}
			set {
				SetBool(am.bkj(1512991402), value);
			}
		}

		/// <summary>A dictionary containing, for each file in the EF entry, an entry whose key is F or UF and whose value is an embedded file stream (see Section 3.10.4, "Embedded File Streams").</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public EmbeddedFileSetElement EntryEF {
			get {
				if(mEntryEF == null) {
					mEntryEF = GetElement<EmbeddedFileSetElement>(am.bkj(1512980315), false, null);
				}
				return mEntryEF;
			}
			set {
				mEntryEF = SetElement<EmbeddedFileSetElement>(am.bkj(1512980315), false, null, value);
			}
		}

		/// <summary>A dictionary containing, for each file in the EF entry, an array of strings that specifies one or more files that are related to the principal file.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public RelatedFileSetElement EntryRF {
			get {
				if(mEntryRF == null) {
					mEntryRF = GetElement<RelatedFileSetElement>(am.bkj(1512980304), false, null);
				}
				return mEntryRF;
			}
			set {
				mEntryRF = SetElement<RelatedFileSetElement>(am.bkj(1512980304), false, null, value);
			}
		}

		/// <summary>A description of the file reference.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public string EntryDesc {
			get {
				return GetString(am.bkj(1512991788));
			}
			set {
				SetString(am.bkj(1512991788), value);
			}
		}

		/// <summary>A collection item dictionary, which shall be used to create the user interface for displaying file attachments in a document as a table in the Attachments panel (see 12.3.5, "Collections")</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public CollectionItemElement EntryCI {
			get {
				if(mEntryCI == null) {
					mEntryCI = GetElement<CollectionItemElement>(am.bkj(1513010586), true, null);
				}
				return mEntryCI;
			}
			set {
				mEntryCI = SetElement<CollectionItemElement>(am.bkj(1513010586), true, null, value);
			}
		}

		/// <summary>A thumbnail image representing the file attachment annotation's appearance.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public ImageXObjectElement EntryThumb {
			get {
				if(mEntryThumb == null) {
					mEntryThumb = GetElement<ImageXObjectElement>(am.bkj(1513010579), true, null);
				}
				return mEntryThumb;
			}
			set {
				mEntryThumb = SetElement<ImageXObjectElement>(am.bkj(1513010579), true, null, value);
			}
		}

		/// <summary>An encrypted payload dictionary that identifies the file as an encrypted payload.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public EncryptedPayloadElement EntryEP {
			get {
				if(mEntryEP == null) {
					mEntryEP = GetElement<EncryptedPayloadElement>(am.bkj(1513007265), false, null);
				}
				return mEntryEP;
			}
			set {
				mEntryEP = SetElement<EncryptedPayloadElement>(am.bkj(1513007265), false, null, value);
			}
		}

		/// <summary>The name of the relationship of the associated file to the PDF document in which it is embedded.</summary>
		/// <remarks>Optional</remarks>
		/// <permissions>read-write</permissions>
		public string EntryAFRelationship {
			get {
				return GetName(am.bkj(1513007294));
			}
			set {
				SetName(am.bkj(1513007294), value);
			}
		}

		#endregion

		/// <summary>Clears all internal caches for the element and all child elements.</summary>
		/// <remarks>
		/// <para>The <see cref="Element"/> class uses lazy-evaluation to access and cache its PDF entries.</para>
		/// <para>This allows PDF documents to contain cyclic references between indirect objects and circumvents scalability, performance, and reference-counting problems.</para>
		/// <para>Call this method to clear all caches once you are done retrieving your entries.</para>
		/// <para><see cref="Doc"/> will automatically do this for you.</para>
		/// </remarks>
		public override void ClearCache() {
			// Only cached wrappers are dropped; the entries stay in the dictionary and are reread
			// on next access.
			base.ClearCache();
			mEntryID = null;
			mEntryEF = null;
			mEntryRF = null;
			mEntryCI = null;
			mEntryThumb = null;
			mEntryEP = null;
		}

	}
}
