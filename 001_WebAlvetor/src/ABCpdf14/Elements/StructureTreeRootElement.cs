using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// A Structure Tree Root is required in all Tagged PDFs. It provides an index - EntryK - which can be used to navigate the Catalog logically (rather than physically).<br></br><br></br>See Page 849 (section 14.7.2) of the Adobe PDF 2.0 Specification. See also StructureTreeRootElement.
	/// </summary>
	public class StructureTreeRootElement : Element {
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry K.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StructureElementElement> mEntryK;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry IDTree.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StructureElementElement> mEntryIDTree;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry ParentTree.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NumberTreeNodeElement<Element> mEntryParentTree;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry RoleMap.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRoleMap;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry ClassMap.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ArrayElement<AttributesElement>> mEntryClassMap;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry Namespaces.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NamespaceElement> mEntryNamespaces;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry PronunciationLexicon.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryPronunciationLexicon;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry AF.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;
		/// <summary>
		/// Public constructor.
		/// </summary>
        public StructureTreeRootElement() {
			// The structure tree root is created as an indirect object by default, so the catalog
			// can refer to it by reference; the relation constructor may still override this with
			// CreationOptions.Direct.
			Indirect = true;
        }
        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="atom">The PDF atom underlying this Element.</param>
        /// <param name="host">The IndirectObject into which this Element belongs.</param>
        public StructureTreeRootElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, IndirectObject host) : this() {
            // Assign returns false when the atom is not a dictionary, so a wrapper is never built
            // around an atom of the wrong kind.
            if(!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Public constructor. Created an Element directly from the provided IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to use as a source for this Element.</param>
        public StructureTreeRootElement(IndirectObject obj) : this() {
            if(!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Public constructor.
        /// </summary>
        public StructureTreeRootElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // CreationOptions.Default leaves the Indirect value set by the parameterless
            // constructor unchanged, so only the two explicit options alter it.
            if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the same host as the relation, so both belong to
			// one document.
			Create(relation.Host);
        }
        /// <summary>
        /// Attempts to wrap an Element around the provided atom.
        /// </summary>  
        /// <param name="atom">The PDF atom underlying this Element.</param>
        /// <param name="host">The IndirectObject into which this Element belongs.</param>
        /// <returns>True if successful. Must return false if the atom or host are inappropriate for this Element class.</returns>
        public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, IndirectObject host) {
            // The base assignment runs first and sets Atom, which the dictionary test then
            // inspects; reversing the order would test a stale or null atom.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }
        /// <summary>
        /// Makes a deep clone of this Element.
        /// </summary>  
        /// <returns>A copy of this Element, sitting on a clone of the original IndirectObject.</returns>
        public override object Clone() {
            // The clone keeps this element's Indirect setting, so a direct dictionary stays direct
            // in the copy.
            return Clone<StructureTreeRootElement>(this, Indirect);
        }
        #region Entries
		/// <summary>
		/// If the structure tree root is a direct dictionary belonging to the document catalog, this entry shall be present and shall have the value StructTreeRoot. If the structure tree root is an indirect object, it is referred to by the StructTreeRoot entry in the document catalog, in which case this entry is optional but should be present for conforming files.<br></br><br></br>Required if the structure tree root is a direct dictionary. (Ignored if it's an indirect object).<br></br><br></br><br></br><br></br>Type is Name, and can be validated against the mask:<br></br>/StructTreeRoot<br></br><br></br><br></br>See Page 849 (section 14.7.2) of the Adobe PDF 2.0 Specification.
		/// </summary>
        public string EntryType {
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}
		/// <summary>
		/// The immediate child(ren) of the structure tree root, which may be structure elements or content item references. This value shall be a content item reference or (typically) either a single structure element or an array of such elements. In most cases, the structure tree consists of a single structure element, the document element, as the root of the entire logical structure hierarchy.<br></br><br></br>Required.<br></br><br></br><br></br><br></br>Type is (or can be) Array (typically of StructureElementElement objects), and can be validated against the mask:<br></br>-A|N&<br></br><br></br><br></br>See Page 849 (section 14.7.2) of the Adobe PDF 2.0 Specification.
		/// </summary>
		public ArrayElement<StructureElementElement> EntryK {
			get {
					// The wrapper is cached so that later edits made through it go to the same
					// array; ClearCache discards it when the underlying document changes.
					if(mEntryK == null)
						mEntryK = GetArrayElement<StructureElementElement>(am.bkj(1512981740), false, true, false, null);
				return mEntryK;
			}
			set {
					mEntryK = SetArrayElement<StructureElementElement>(am.bkj(1512981740), false, true, false, null, value);
			}
		}
		/// <summary>
		/// A name tree that maps element identifiers to the structure elements they denote. This may be used to update the attributes of existing structure elements.
		/// </summary>
		public NameTreeNodeElement<StructureElementElement> EntryIDTree {
			get {
				if(mEntryIDTree == null) {
					// The ID tree is created with no element factory, so its leaf values come back
					// as plain wrappers rather than typed structure elements.
					mEntryIDTree = GetElement<NameTreeNodeElement<StructureElementElement>>(am.bkj(1513016001), false, null);
					if(mEntryIDTree != null)
						mEntryIDTree.ElementFactory = null;
				}
				return mEntryIDTree;
			}
			set {
				mEntryIDTree = SetElement<NameTreeNodeElement<StructureElementElement>>(am.bkj(1513016001), false, null, value);
			}
		}
		/// <summary>
		/// A number tree used in finding the structure elements to which content items belong. Each integer key in this tree shall correspond to the StructParents entry in a page object or, if ClassMap or NumberOfPages are present, the StructParent entry in a XObject, or an annotation dictionary. If the key entry is a page object's StructParents entry, the tree shall map to the value of that entry by pointing to that page object's structure parent tree, which in turn maps element index keys to their corresponding parent elements. The integer keys in the structure parent tree shall equal the value expected for that entry, and the values associated with those keys shall be indirect references to the object containing the current element. For objects with StructParent entries (XObject or annotation dictionary), the values shall be indirect references to the object itself.
		/// </summary>
		public NumberTreeNodeElement<Element> EntryParentTree {
			get {
				if(mEntryParentTree == null) {
					// The parent tree is given its own factory because its values may be pages'
					// arrays of parents or single objects, which no single element type covers.
					mEntryParentTree = GetElement<NumberTreeNodeElement<Element>>(am.bkj(1513016018), true, null);
					if(mEntryParentTree != null)
						mEntryParentTree.ElementFactory = ElementFactories.StructureElementParentTreeFactory;
				}
				return mEntryParentTree;
			}
			set {
				mEntryParentTree = SetElement<NumberTreeNodeElement<Element>>(am.bkj(1513016018), true, null, value);
			}
		}
		/// <summary>
		/// The value that is one greater than the largest integer key in the ParentTree (representing the total number of indirect references from structure elements and annotations to the structure tree).<br></br><br></br>Required if EntryParentTree is present.<br></br><br></br><br></br><br></br>Type is Int, and can be validated against the mask:<br></br><br></br><br></br><br></br>See Page 849 (section 14.7.2) of the Adobe PDF 2.0 Specification.
		/// </summary>
        public int? EntryParentTreeNextKey {
			get {
				return GetNum(am.bkj(1513015984));
			}
			set {
				SetNum(am.bkj(1513015984), value);
			}
		}
		/// <summary>
		/// A correspondence between structure element types used in the document’s logical structure and the equivalent standard structure types specified by this document. It shall contain one or more entries that map names of any such structure types to their corresponding standard structure types.
		/// </summary>
		public Element EntryRoleMap {
			get {
				// Only the cache test is inside this branch; AnyEntryOK is set on every read, so
				// any role name is accepted as a key without being flagged as unknown.
				if(mEntryRoleMap == null)
					mEntryRoleMap = GetElement<Element>(am.bkj(1513015960), false, null);
				Element entryref = mEntryRoleMap;
				if(entryref != null)
					entryref.AnyEntryOK = true;
				return entryref;
			}
			set {
				mEntryRoleMap = SetElement<Element>(am.bkj(1513015960), false, null, value);
			}
		}
		/// <summary>
		/// A dictionary whose values are either an attributes object or an array of attributes objects. The attributes objects are defined in Table 356 (see Adobe PDF 2.0 Specification), with the addition that no classes beginning with the reserved prefix “ReservedPrefix” shall be present. The ClassMap dictionary entry is used to indicate that there are one or more structure elements in the document that share the same attribute object. For each such structure element's dictionary, the class attribute is an array that lists a subset of the attribute names in the ClassMap dictionary.
		/// </summary>
		public DictElement<ArrayElement<AttributesElement>> EntryClassMap {
			get {
				if(mEntryClassMap == null)
					mEntryClassMap = GetDictElement<ArrayElement<AttributesElement>>(am.bkj(1513015914), false, (atom, host, key) => { if(atom == null) return null; string name = (string)key; Atom resolved = Host.Resolve(atom); if(resolved == null) return null; ArrayAtom array = resolved as ArrayAtom; if(ValidationContext != null && array != null) ValidationContext.Seen(atom as RefAtom); DictUpdate update = null; if(array == null) { array = new ArrayAtom(); array.Add(atom); update = new DictUpdate(DictAtom, name, array); } return new ArrayElement<AttributesElement>(array, Host) { DictUpdate = update, ElementFactory = ElementFactories.AttributesElementFactory }; });
				return mEntryClassMap;
			}
			set {
				// The setter uses the same factory as the getter, so values read back after a
				// write are normalised the same way.
				mEntryClassMap = SetDictElement<ArrayElement<AttributesElement>>(am.bkj(1513015914), false, (atom, host, key) => { if(atom == null) return null; string name = (string)key; Atom resolved = Host.Resolve(atom); if(resolved == null) return null; ArrayAtom array = resolved as ArrayAtom; if(ValidationContext != null && array != null) ValidationContext.Seen(atom as RefAtom); DictUpdate update = null; if(array == null) { array = new ArrayAtom(); array.Add(atom); update = new DictUpdate(DictAtom, name, array); } return new ArrayElement<AttributesElement>(array, Host) { DictUpdate = update, ElementFactory = ElementFactories.AttributesElementFactory }; }, value);
			}
		}
		/// <summary>
		/// An array of namespaces, each of which identifies an XML namespace corresponding to a structure vocabulary. Each namespace object shall be as specified in Table 357 (see Adobe PDF 2.0 Specification). The definition is the most specific occurrence encountered when walking the document’s structure tree from a given structure element toward the root; the Namespaces array should allow the local definitions that appear at the lower levels of the tree to take priority over higher-level, more global definitions.
		/// </summary>
		public ArrayElement<NamespaceElement> EntryNamespaces {
			get {
					if(mEntryNamespaces == null)
						mEntryNamespaces = GetArrayElement<NamespaceElement>(am.bkj(1513015971), false, false, false, null);
				return mEntryNamespaces;
			}
			set {
					mEntryNamespaces = SetArrayElement<NamespaceElement>(am.bkj(1513015971), false, false, false, null, value);
			}
		}
		/// <summary>
		/// An array of one or more Lexicon specification dictionaries.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryPronunciationLexicon {
			get {
					if(mEntryPronunciationLexicon == null)
						mEntryPronunciationLexicon = GetArrayElement<FileSpecificationElement>(am.bkj(1513015909), true, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryPronunciationLexicon;
			}
			set {
					mEntryPronunciationLexicon = SetArrayElement<FileSpecificationElement>(am.bkj(1513015909), true, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		/// <summary>
		/// An array of file specification dictionaries denoting associated files (see Section 7.11.3, "Associated Files"). These associated files may include structured data that contains additional accessibility information, or may be used in conjunction with descriptive elements within the structure tree in the case when tags are authored in the document rather than auto-generated.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF {
			get {
					if(mEntryAF == null)
						mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set {
					mEntryAF = SetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory, value);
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
			// These names are passed to the base for checking when the dictionary is parsed;
			// entries that are only conditionally required are not listed here.
			entries.AddRange(new string[] { am.bkj(1512978064) });
		}
		/// <summary>
		/// Returns the lowest PDF version that supports the given entry name.
		/// </summary>
		/// <param name="entry">An entry name to check.</param>
		/// <returns>The lowest supporting PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base class keep the base version; only names it reports as
			// UNKNOWN are looked up here.
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;
			if(entry == am.bkj(1512978064) // Type
				|| entry == am.bkj(1512981740) // K
				|| entry == am.bkj(1513016001) // IDTree
				|| entry == am.bkj(1513016018) // ParentTree
				|| entry == am.bkj(1513015984) // ParentTreeNextKey
				|| entry == am.bkj(1513015960) // RoleMap
				|| entry == am.bkj(1513015914)) // ClassMap
				ret = PDFVersion.PDF10;
			else if(entry == am.bkj(1513015971) // Namespaces
				|| entry == am.bkj(1513015909) // PronunciationLexicon
				|| entry == am.bkj(1512994759)) // AF
				ret = PDFVersion.PDF20;
			// Names not matched by either list stay UNKNOWN, which tells the caller the entry is
			// foreign to this dictionary.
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
                // When Start returns false this element is not checked again, which stops cycles
                // through references from recursing forever.
                if(!validation.Start(this))
                    return;
                base.Validate(validation);
				// ValidationContext is set after the base validation, so only this class's entry
				// reads record the objects they visit, and it is cleared in the finally block.
				ValidationContext = validation;
				// Type -- Name, required, can only be validated against a single mask, predefined values "StructTreeRoot"...
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				if(type == null) validation.ReportMissingRequiredEntry();
				// A missing Type is reported only once, as missing; the value test is skipped for
				// null so it is not reported a second time.
				if(type != am.bkj(1512990780) && type != null) // StructTreeRoot
					validation.ReportIncorrectEntryValue(type);
				// K -- array of structure elements.
				validation.Start(am.bkj(1512981740));
				ArrayElement<StructureElementElement> entryK = EntryK;
				if(entryK != null) {
					int entryK_n = entryK.Count;
					try {
						// The context is placed on the cached field, which EntryK has just filled,
						// so the array's item reads are recorded; the finally block clears it even
						// when an item throws.
						mEntryK.ValidationContext = ValidationContext;
						for(int entryK_i = 0; entryK_i < entryK_n; entryK_i++) {
							StructureElementElement entryK_item = entryK[entryK_i];
							if(entryK_item != null)
								entryK_item.Validate(validation);
						}
					} finally {
						mEntryK.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513016001));
				NameTreeNodeElement<StructureElementElement> entryIDTree = EntryIDTree;
				if(entryIDTree != null)
					entryIDTree.Validate(validation);

				validation.Start(am.bkj(1513016018));
				NumberTreeNodeElement<Element> entryParentTree = EntryParentTree;
				if(entryParentTree != null)
					entryParentTree.Validate(validation);

				validation.Start(am.bkj(1513015984));
				// This value is read so that an unreadable entry raises an exception, which is
				// reported below; the number is not compared with the parent tree.
				int? entryParentTreeNextKey = EntryParentTreeNextKey;

				validation.Start(am.bkj(1513015960));
				Element entryRoleMap = EntryRoleMap;
				if(entryRoleMap != null)
					entryRoleMap.Validate(validation);

				validation.Start(am.bkj(1513015914));
				DictElement<ArrayElement<AttributesElement>> entryClassMap = EntryClassMap;
				if(entryClassMap != null) {
					// The ClassMap dictionary is marked as seen so that reaching it again through
					// a reference is not treated as a new object.
					if(ValidationContext != null)
						ValidationContext.Seen(mEntryClassMap.Ref);
					// A plain Element over the same dictionary rereads each value as an array. The
					// factory would otherwise create a temporary array for a lone value, and
					// reading that one with the context set would not record the original object.
					Element temp_entryClassMap = new Element(mEntryClassMap.DictAtom, Host);
					temp_entryClassMap.ValidationContext = ValidationContext;
					foreach(KeyValuePair<string, ArrayElement<AttributesElement>> kv in entryClassMap) {
						if(kv.Value != null) {
							ArrayElement<AttributesElement> entryval = temp_entryClassMap.GetArrayElement<AttributesElement>(kv.Key, false, true, false, ElementFactories.AttributesElementFactory);
							// A value that cannot be read as an array counts as zero items and is
							// skipped.
							int entryval_n = entryval != null ? entryval.Count : 0;
							for(int entryval_i = 0; entryval_i < entryval_n; entryval_i++) {
								AttributesElement entryval_item = entryval[entryval_i];
								if(entryval_item != null)
									entryval_item.Validate(validation);
							}
						}
					}
				}

				validation.Start(am.bkj(1513015971));
				ArrayElement<NamespaceElement> entryNamespaces = EntryNamespaces;
				if(entryNamespaces != null) {
					int entryNamespaces_n = entryNamespaces.Count;
					try {
						mEntryNamespaces.ValidationContext = ValidationContext;
						for(int entryNamespaces_i = 0; entryNamespaces_i < entryNamespaces_n; entryNamespaces_i++) {
							NamespaceElement entryNamespaces_item = entryNamespaces[entryNamespaces_i];
							if(entryNamespaces_item != null)
								entryNamespaces_item.Validate(validation);
						}
					} finally {
						mEntryNamespaces.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513015909));
				ArrayElement<FileSpecificationElement> entryPronunciationLexicon = EntryPronunciationLexicon;
				if(entryPronunciationLexicon != null) {
					int entryPronunciationLexicon_n = entryPronunciationLexicon.Count;
					try {
						mEntryPronunciationLexicon.ValidationContext = ValidationContext;
						for(int entryPronunciationLexicon_i = 0; entryPronunciationLexicon_i < entryPronunciationLexicon_n; entryPronunciationLexicon_i++) {
							FileSpecificationElement entryPronunciationLexicon_item = entryPronunciationLexicon[entryPronunciationLexicon_i];
							if(entryPronunciationLexicon_item != null)
								entryPronunciationLexicon_item.Validate(validation);
						}
					} finally {
						mEntryPronunciationLexicon.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512994759));
				ArrayElement<FileSpecificationElement> entryAF = EntryAF;
				if(entryAF != null) {
					int entryAF_n = entryAF.Count;
					try {
						mEntryAF.ValidationContext = ValidationContext;
						for(int entryAF_i = 0; entryAF_i < entryAF_n; entryAF_i++) {
							FileSpecificationElement entryAF_item = entryAF[entryAF_i];
							if(entryAF_item != null)
								entryAF_item.Validate(validation);
						}
					} finally {
						mEntryAF.ValidationContext = null;
					}
				}

			} catch(Exception ex) {
				// Any exception raised while reading entries is reported against this element
				// instead of ending the whole verification.
				validation.ReportException(this, ex);
			} finally {
				// Clearing the context before Finish means later ordinary reads do not record
				// objects in a validation that has already ended.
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
			// Every cached wrapper is dropped so the next read rewraps the current atoms; a field
			// left cached would keep pointing at replaced data.
			base.ClearCache();
			mEntryK = null; // ArrayElement<StructureElementElement>
			mEntryIDTree = null; // NameTreeNodeElement<StructureElementElement>
			mEntryParentTree = null; // NumberTreeNodeElement<Element>
			mEntryRoleMap = null; // Element
			mEntryClassMap = null; // DictElement<ArrayElement<AttributesElement>>
			mEntryNamespaces = null; // ArrayElement<NamespaceElement>
			mEntryPronunciationLexicon = null; // ArrayElement<FileSpecificationElement>
			mEntryAF = null; // ArrayElement<FileSpecificationElement>
		}
		#endregion
    }
}
