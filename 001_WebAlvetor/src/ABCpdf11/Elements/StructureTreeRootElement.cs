using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents an StructTreeRoot dictionary from a PDF object model.
	/// </summary>
	public class StructureTreeRootElement : Element
	{
		/// <summary>
		/// Base constructor. Do not use.
		/// </summary>
		public StructureTreeRootElement() : base() { Indirect = true; }
		/// <summary>
		/// Constructs an StructureTreeRootElement.
		/// </summary>
		/// <param name="atom">Atom that should be of type DictAtom.</param>
		/// <param name="host">The <see cref="IndirectObject"/> into which the atom will be added.</param>
		public StructureTreeRootElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		/// <summary>
		/// Constructs an StructureTreeRootElement.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> that should have its value set to an object of type DictAtom.</param>
		public StructureTreeRootElement(IndirectObject obj) : this() { if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		/// <summary>
		/// Constructs an StructureTreeRootElement
		/// </summary>
		/// <param name="relation">Relation that will be used to locate the containing <see cref="Doc" />.</param>
		/// <param name="options">Should a direct or indirect object be created.</param>
		public StructureTreeRootElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if(options == CreationOptions.Indirect) Indirect = true; if(options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host) { return(base.Assign(atom, host) && Atom is DictAtom); }
		/// <inheritdoc/>
		public override object Clone() { return(Element.Clone(this, Indirect)); }
		/// <inheritdoc/>
		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { am.bkj(1512978064) /* EntryType      (Type) */ }); }
		/// <inheritdoc/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero version from the base class wins, so an entry the base already knows is
			// never reported with a version from this class.
			PDFVersion v = base.GetEntryVersion(entry); if(v != 0) return(v);
			// Entries listed here date from PDF 1.0; any name not matched in either group falls
			// through and returns the zero from the base class.
			if(entry == am.bkj(1512978064) /* EntryType */
				|| entry == am.bkj(1512981740) /* EntryK */
				|| entry == am.bkj(1513016001) /* EntryIDTree */
				|| entry == am.bkj(1513016018) /* EntryParentTree */
				|| entry == am.bkj(1513015984) /* EntryParentTreeNextKey */
				|| entry == am.bkj(1513015960) /* EntryRoleMap */
				|| entry == am.bkj(1513015914) /* EntryClassMap */) return(PDFVersion.PDF10);
			// These three are reported as PDF 2.0 entries, the highest version this method
			// returns.
			if(entry == am.bkj(1513015971) /* EntryNamespaces */
				|| entry == am.bkj(1513015909) /* EntryPronunciationLexicon */
				|| entry == am.bkj(1512994759) /* EntryAF */) return(PDFVersion.PDF20);
			// Here v is zero, meaning this class does not know the entry.
			return(v);
		}
		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false the method returns at once, but the finally block still
				// clears ValidationContext and calls Finish, so Start and Finish stay paired.
				if(!validation.Start(this)) return; base.Validate(validation); ValidationContext = validation;
				// A missing Type is reported as a missing required entry. A present Type that is
				// not StructTreeRoot is reported as an incorrect value, and the null check keeps
				// one absent entry from being reported twice.
				validation.Start(am.bkj(1512978064) /* EntryType */); { var u = EntryType; if(u == null) validation.ReportMissingRequiredEntry(); if(u != am.bkj(1512990780) /* StructTreeRoot */ && u != null) validation.ReportIncorrectEntryValue(u); }
				// The array's ValidationContext is set only while its items are read and is reset
				// in a finally block, so an exception thrown by one child cannot leave the array
				// holding a stale context.
				validation.Start(am.bkj(1512981740) /* EntryK */); { var u = EntryK; if(u != null) { int c = u.Count; try { mEntryK.ValidationContext = ValidationContext; for(int i = 0 ; i < c ; i++) { var p = u[i]; if(p != null) p.Validate(validation); } } finally { mEntryK.ValidationContext = null; } } }
				validation.Start(am.bkj(1513016001) /* EntryIDTree */); { var u = EntryIDTree; if(u != null) u.Validate(validation); }
				validation.Start(am.bkj(1513016018) /* EntryParentTree */); { var u = EntryParentTree; if(u != null) u.Validate(validation); }
				// ParentTreeNextKey is read but not checked against the parent tree keys.
				validation.Start(am.bkj(1513015984) /* EntryParentTreeNextKey */); { var u = EntryParentTreeNextKey; }
				validation.Start(am.bkj(1513015960) /* EntryRoleMap */); { var u = EntryRoleMap; if(u != null) u.Validate(validation); }
				// ClassMap values are read again through a plain Element over the same dictionary,
				// so each key's value comes back as an array of AttributesElement. A null value is
				// skipped.
				validation.Start(am.bkj(1513015914) /* EntryClassMap */); { var u = EntryClassMap; if(u != null) { if(ValidationContext != null) ValidationContext.Seen(mEntryClassMap.Ref); Element d = new Element(mEntryClassMap.DictAtom, Host) { ValidationContext = ValidationContext }; foreach(var kvp in u) { if(kvp.Value != null) { var arr = d.GetArrayElement<AttributesElement>(kvp.Key, false, true, false, ElementFactories.AttributesElementFactory); int c = arr != null ? arr.Count : 0; for(int i = 0 ; i < c ; i++) { var g = arr[i]; if(g != null) g.Validate(validation); } } } } }
				validation.Start(am.bkj(1513015971) /* EntryNamespaces */); { var u = EntryNamespaces; if(u != null) { int c = u.Count; try { mEntryNamespaces.ValidationContext = ValidationContext; for(int i = 0 ; i < c ; i++) { var p = u[i]; if(p != null) p.Validate(validation); } } finally { mEntryNamespaces.ValidationContext = null; } } }
				validation.Start(am.bkj(1513015909) /* EntryPronunciationLexicon */); { var u = EntryPronunciationLexicon; if(u != null) { int c = u.Count; try { mEntryPronunciationLexicon.ValidationContext = ValidationContext; for(int i = 0 ; i < c ; i++) { var p = u[i]; if(p != null) p.Validate(validation); } } finally { mEntryPronunciationLexicon.ValidationContext = null; } } }
				validation.Start(am.bkj(1512994759) /* EntryAF */); { var u = EntryAF; if(u != null) { int c = u.Count; try { mEntryAF.ValidationContext = ValidationContext; for(int i = 0 ; i < c ; i++) { var p = u[i]; if(p != null) p.Validate(validation); } } finally { mEntryAF.ValidationContext = null; } } }
			}
			catch(Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		
		/// <summary>
		/// (Required) The value of this field shall always be 'StructTreeRoot'.
		/// </summary>
		public string EntryType { get { return(GetName(am.bkj(1512978064) /* Type */)); } set { SetName(am.bkj(1512978064) /* Type */, value); } }
		
		/// <summary>
		/// (Optional) The immediate child or children of the structure tree root in the structure hierarchy. The value may be either a dictionary representing a 
		/// structure element or an array of such dictionaries.
		/// </summary>
		public ArrayElement<StructureElementElement> EntryK
		{
			// The K array is read once and cached until ClearCache; the setter replaces the cache
			// with whatever SetArrayElement returns.
			get { if(mEntryK == null) mEntryK = GetArrayElement<StructureElementElement>(am.bkj(1512981740) /* K */, false, true, false, null); return(mEntryK); }
			set { mEntryK = SetArrayElement<StructureElementElement>(am.bkj(1512981740) /* K */, false, true, false, null, value); }
		}
		
		/// <summary>
		/// A name tree that maps element identifiers ( see 14.7.4, "Structure Elements" and 14.8.4.2, "Page-Object Attributes") to the structure elements to 
		/// which PDF objects may refer. Every 
		/// structure element whose ID attribute is nonzero (see 14.7.5, "Common Layout Attributes") shall be included.
		/// </summary>
		public NameTreeNodeElement<StructureElementElement> EntryIDTree
		{
			get
			{
				// The name tree is created once and cached. Its ElementFactory is cleared only
				// when the tree exists, because GetElement can return null.
				if(mEntryIDTree == null)
				{
					mEntryIDTree = GetElement<NameTreeNodeElement<StructureElementElement>>(am.bkj(1513016001) /* IDTree */, false, null);
					if(mEntryIDTree != null) mEntryIDTree.ElementFactory = null;
				}
				return(mEntryIDTree);
			}
			set { mEntryIDTree = SetElement<NameTreeNodeElement<StructureElementElement>>(am.bkj(1513016001) /* IDTree */, false, null, value); }
		}
		
		/// <summary>
		/// A number tree (see 7.9.7, "Number Trees") used in finding the structure elements to which content items belong. Every structure element that
		/// contains content items shall be included in this tree. Each integer key shall be associated with an array that parallels the array of content items 
		/// specified in the structure element’s K entry. The array shall be indexed by the content items’ MCID numbers (see 14.7.4.2, "Content Identifiers that are 
		/// Page-Specific"). If the parent of an object is an object stream, its key instead shall be the object stream’s object number (see 7.5.7, "Object Streams"). 
		/// The value of each integer key shall be a reference to either a structure element or (for an array element corresponding to content items on a page) an array 
		/// of references to multiple structure elements (see 14.7.4.4, "Approximating Multiple Logical Elements with a Single Structure Element" for examples). Every 
		/// nonnull element in the array shall be the parent of the page object or marked content sequence to which it corresponds.
		/// </summary>
		public NumberTreeNodeElement<Element> EntryParentTree
		{
			get
			{
				if(mEntryParentTree == null)
				{
					// Unlike IDTree, this entry passes true as the second argument, and its tree
					// gets a factory that builds parent-tree values.
					mEntryParentTree = GetElement<NumberTreeNodeElement<Element>>(am.bkj(1513016018) /* ParentTree */, true, null);
					if(mEntryParentTree != null) mEntryParentTree.ElementFactory = ElementFactories.StructureElementParentTreeFactory;
				}
				return(mEntryParentTree);
			}
			set { mEntryParentTree = SetElement<NumberTreeNodeElement<Element>>(am.bkj(1513016018) /* ParentTree */, true, null, value); }
		}
		
		/// <summary>
		/// (Required if ParentTree is present, otherwise optional) An integer greater than any key in the parent tree, to be used as the key for the
		/// next entry added to the tree.
		/// </summary>
		public int? EntryParentTreeNextKey { get { return(GetNum(am.bkj(1513015984) /* ParentTreeNextKey */)); } set { SetNum(am.bkj(1513015984) /* ParentTreeNextKey */, value); } }
		
		/// <summary>
		/// (Optional) A dictionary that maps the names of structure types used in the document to their approximate equivalents in the set of
		/// standard structure types (see 14.7.3, "Standard Structure Types"). For details, see 14.7.3.5, "Mapping Nonstandard Structure Types".
		/// </summary>
		public Element EntryRoleMap { get { if(mEntryRoleMap == null) mEntryRoleMap = GetElement<Element>(am.bkj(1513015960) /* RoleMap */, false, null); Element a = mEntryRoleMap; if(a != null) a.AnyEntryOK = true; return(a); } set { mEntryRoleMap = SetElement<Element>(am.bkj(1513015960) /* RoleMap */, false, null, value); } }
		
		/// <summary>
		/// (Optional) A dictionary that maps the names of structure attribute objects (attribute classes) to the corresponding
		/// attribute objects. This entry allows attributes to be named. The value of each entry in the dictionary shall be an array of attribute objects or a 
		/// single attribute object (see 14.8.5.7, "Attribute Objects and Attribute Classes"). Among other uses, the ClassMap in the structure tree root 
		/// permits inheritance of attribute objects. An attribute may be designated by name in the Class entry of a structure element (see 14.7.5, 
		/// "Common Layout Attributes"). The default attribute values specified in the attribute object are assumed if they are not specified elsewhere in the 
		/// structure element or its ancestors.
		/// </summary>
		public DictElement<ArrayElement<AttributesElement>> EntryClassMap
		{
			// Every ClassMap value goes through ClassMapEntryFactory, which wraps each value as an
			// array whether it was stored as an array or as a single object.
			get { if(mEntryClassMap == null) mEntryClassMap = GetDictElement<ArrayElement<AttributesElement>>(am.bkj(1513015914) /* ClassMap */, false, ClassMapEntryFactory); return(mEntryClassMap); }
			set { mEntryClassMap = SetDictElement<ArrayElement<AttributesElement>>(am.bkj(1513015914) /* ClassMap */, false, ClassMapEntryFactory, value); }
		}
		private Element ClassMapEntryFactory(Atom atom, IndirectObject host, object context)
		{
			// A null atom, or one that does not resolve, gives a null entry rather than an empty
			// array.
			if(atom == null) return(null); string key = (string)context; var resolved = Host.Resolve(atom); if(resolved == null) return(null);
			var arr = resolved as ArrayAtom;
			// Only a value that really is an array is marked as seen here; a lone attribute object
			// gets no Seen call at this point.
			if(ValidationContext != null && arr != null) ValidationContext.Seen(atom as RefAtom);
			DictUpdate update = null;
			if(arr == null)
			{
				// A single attribute object is wrapped in a new one-item array, and the DictUpdate
				// keeps the key that the wrapper belongs to. For example, a Class value of one
				// dictionary becomes an array of length 1 stored under the same key.
				arr = new ArrayAtom(); arr.Add(atom); update = new DictUpdate(DictAtom, key, arr);
			}
			return(new ArrayElement<AttributesElement>(arr, Host) { DictUpdate = update, ElementFactory = ElementFactories.AttributesElementFactory });
		}
		
		/// <summary>
		/// (PDF 2.0) An array of namespace objects defining the structure namespaces that are referenced within this structure hierarchy.
		/// </summary>
		public ArrayElement<NamespaceElement> EntryNamespaces
		{
			// Namespaces uses false for the second flag, while PronunciationLexicon uses true; the
			// two differ only in that flag and in the factory.
			get { if(mEntryNamespaces == null) mEntryNamespaces = GetArrayElement<NamespaceElement>(am.bkj(1513015971) /* Namespaces */, false, false, false, null); return(mEntryNamespaces); }
			set { mEntryNamespaces = SetArrayElement<NamespaceElement>(am.bkj(1513015971) /* Namespaces */, false, false, false, null, value); }
		}
		
		/// <summary>
		/// (Optional; PDF 2.0) An array of references to file specifications that identify the pronunciation lexicons used within the document. See 14.9.6.2, 
		/// "Pronunciation Lexicons".
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryPronunciationLexicon
		{
			get { if(mEntryPronunciationLexicon == null) mEntryPronunciationLexicon = GetArrayElement<FileSpecificationElement>(am.bkj(1513015909) /* PronunciationLexicon */, true, false, false, ElementFactories.FileSpecificationFactory); return(mEntryPronunciationLexicon); }
			set { mEntryPronunciationLexicon = SetArrayElement<FileSpecificationElement>(am.bkj(1513015909) /* PronunciationLexicon */, true, false, false, ElementFactories.FileSpecificationFactory, value); }
		}
		
		/// <summary>
		/// (Optional; PDF 2.0) An array of references to file specifications that identify associated files that are related to the document (for example, 
		/// source documents from which the document is derived). See 14.13, "Associated Files".
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			// AF items are built with the file specification factory, so each item may be either a
			// string or a dictionary file specification.
			get { if(mEntryAF == null) mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkj(1512994759) /* AF */, false, false, false, ElementFactories.FileSpecificationFactory); return(mEntryAF); }
			set { mEntryAF = SetArrayElement<FileSpecificationElement>(am.bkj(1512994759) /* AF */, false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}
		
		/// <inheritdoc/>
		public override void ClearCache() { base.ClearCache(); mEntryK = null; mEntryIDTree = null; mEntryParentTree = null; mEntryRoleMap = null; mEntryClassMap = null; mEntryNamespaces = null; mEntryPronunciationLexicon = null; mEntryAF = null; }
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<StructureElementElement> mEntryK;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<StructureElementElement> mEntryIDTree;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NumberTreeNodeElement<Element> mEntryParentTree;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryRoleMap;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DictElement<ArrayElement<AttributesElement>> mEntryClassMap;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<NamespaceElement> mEntryNamespaces;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FileSpecificationElement> mEntryPronunciationLexicon;
		/// <exclude/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<FileSpecificationElement> mEntryAF;
	}
}
