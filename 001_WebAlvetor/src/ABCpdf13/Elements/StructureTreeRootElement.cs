/*
 * Wraps the structure tree root dictionary of a PDF. Its Entry getters read each entry from the
 * underlying dictionary on first use and cache the wrapper in a protected field. ClearCache drops
 * those caches so the next read goes back to the dictionary. Validate walks the entries in a fixed
 * order, calling validation.Start with each entry name before checking it and recursing into child
 * elements. ValidationContext is set only for that run, and the ClassMap factory reads it to
 * record seen references. GetEntryVersion gives each entry's minimum PDF version after the base
 * class has had first say.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.DataTypes;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements
{
	public  partial class StructureTreeRootElement : Element
	{
		/// <summary>
		/// Cached wrappers for the entries, filled lazily by the matching Entry getters and reset
		/// to null by ClearCache; they are hidden from the debugger's variable view.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StructureElementElement> mEntryK = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<StructureElementElement> mEntryIDTree = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NumberTreeNodeElement<Element> mEntryParentTree = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRoleMap = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<ArrayElement<AttributesElement>> mEntryClassMap = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NamespaceElement> mEntryNamespaces = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryPronunciationLexicon = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF = null;

		/// <summary>
		/// A new root defaults to an indirect object, and the other constructors chain here, so
		/// they all start from that default.
		/// </summary>
		public StructureTreeRootElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Wraps an existing atom in the given host and throws ArgumentException when Assign
		/// rejects it, for example when the atom is not a dictionary.
		/// </summary>
		public StructureTreeRootElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Helper.GetString(bin));
		}

		/// <summary>
		/// Wraps an existing indirect object and throws ArgumentException when Assign rejects it.
		/// </summary>
		public StructureTreeRootElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Helper.GetString(big));
		}

		/// <summary>
		/// Creates a fresh root in the same host as relation. Default keeps the indirect setting
		/// from the parameterless constructor, while Indirect or Direct override it before Create
		/// runs.
		/// </summary>
		public StructureTreeRootElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionaries are accepted: the base assignment must succeed and the resulting
			// atom must be a DictAtom, otherwise false is returned and the constructors throw.
			return base.Assign(atom, host) && (Atom as DictAtom) != null;
		}

		public override object Clone()
		{
			// The copy keeps the current Indirect setting of this element.
			return Element.Clone<StructureTreeRootElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Type is reported as required on top of whatever the base class requires; IDTree,
			// ParentTree and Namespaces are optional.
			entries.AddRange(new string[] { Name_Type });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answer wins, and the switch applies only when that answer is
			// Unspecified. For example, Namespaces gives PDF20, K gives PDF10, and a name not
			// listed stays Unspecified.
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.Unspecified) return entryVersion;
			switch(entry)
			{
			case Name_Type:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_K:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_IDTree:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_ParentTree:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_ParentTreeNextKey:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_RoleMap:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_ClassMap:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_Namespaces:
				entryVersion = PDFVersion.PDF20;
				break;
			case Name_PronunciationLexicon:
				entryVersion = PDFVersion.PDF20;
				break;
			case Name_AF:
				entryVersion = PDFVersion.PDF20;
				break;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// A return here still passes through the finally, so Finish and the context reset
				// run even when Start refuses this element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Name_Type);
				// A null Type is reported only as missing, because the inner null test keeps it
				// from also being reported as incorrect; a present value other than StructTreeRoot
				// is reported as incorrect.
				if (EntryType == null) validation.ReportMissingRequiredEntry();
				if(EntryType != Name_StructTreeRoot)
				{
					if(EntryType != null)
					{
						validation.ReportIncorrectEntryValue(EntryType);
					}
				}
				validation.Start(Name_K);
				ArrayElement<StructureElementElement> arrayElement;
				NameTreeNodeElement<StructureElementElement> nameTreeNodeElement;
				NumberTreeNodeElement<Element> numberTreeNodeElement;
				Element element1;
				DictElement<ArrayElement<AttributesElement>> dictElement;
				Element element2;
				AttributesElement attributesElement;
				ArrayElement<NamespaceElement> arrayElement1;
				NamespaceElement namespaceElement;
				ArrayElement<FileSpecificationElement> specificationElement;
				FileSpecificationElement fileSpecification;
				ArrayElement<FileSpecificationElement> fileSpecificationElement;
				FileSpecificationElement associatedFile;
				StructureElementElement structureElement1;
				arrayElement = EntryK;
				if (arrayElement != null)
				{
					int count = arrayElement.Count;
					try
					{
						// EntryK returns the very instance it caches in mEntryK, so the context is
						// set on the array being iterated; the inner finally clears it even if an
						// item throws.
						mEntryK.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							structureElement1 = arrayElement[i];
							if (structureElement1 != null) structureElement1.Validate(validation);
						}
					}
					finally
					{
						mEntryK.ValidationContext = null;
					}
				}
				// IDTree, ParentTree and RoleMap are each validated as a whole node, and the Start
				// call before each one attributes its reports to that entry.
				validation.Start(Name_IDTree);
				nameTreeNodeElement = EntryIDTree;
				if (nameTreeNodeElement != null) nameTreeNodeElement.Validate(validation);
				validation.Start(Name_ParentTree);
				numberTreeNodeElement = EntryParentTree;
				if (numberTreeNodeElement != null) numberTreeNodeElement.Validate(validation);
				validation.Start(Name_ParentTreeNextKey);
				int? num = EntryParentTreeNextKey;
				validation.Start(Name_RoleMap);
				element1 = EntryRoleMap;
				if (element1 != null) element1.Validate(validation);
				validation.Start(Name_ClassMap);
				dictElement = EntryClassMap;
				int num3;
				int num2;
				if (dictElement != null)
				{
					// Marks the ClassMap reference as seen, then re-reads each key through a plain
					// Element over the same dictionary using AttributesElementFactory, not through
					// the lenient factory of the cached ClassMap.
					if (ValidationContext != null) ValidationContext.Seen(mEntryClassMap.Ref);
					element2 = new Element(mEntryClassMap.DictAtom, Host);
					element2.ValidationContext = ValidationContext;
					foreach(KeyValuePair<string, ArrayElement<AttributesElement>> keyValuePair in dictElement)
					{
						// Keys whose value comes back null are skipped, and a null re-read array
						// counts as zero items.
						if (keyValuePair.Value != null)
						{
							ArrayElement<AttributesElement> arrayElement2 = element2.GetArrayElement<AttributesElement>(keyValuePair.Key, false, true, false, ElementFactories.AttributesElementFactory);
							num2 = arrayElement2 != null ? arrayElement2.Count : 0;
							for (num3 = 0; num3 < num2; num3++)
							{
								attributesElement = arrayElement2[num3];
								if (attributesElement != null) attributesElement.Validate(validation);
							}
						}
					}
				}
				validation.Start(Name_Namespaces);
				arrayElement1 = EntryNamespaces;
				if (arrayElement1 != null)
				{
					int count2 = arrayElement1.Count;
					try
					{
						mEntryNamespaces.ValidationContext = ValidationContext;
						for (int j = 0; j < count2; j++)
						{
							namespaceElement = arrayElement1[j];
							if (namespaceElement != null) namespaceElement.Validate(validation);
						}
					}
					finally
					{
						mEntryNamespaces.ValidationContext = null;
					}
				}
				validation.Start(Name_PronunciationLexicon);
				specificationElement = EntryPronunciationLexicon;
				if (specificationElement != null)
				{
					int count3 = specificationElement.Count;
					try
					{
						mEntryPronunciationLexicon.ValidationContext = ValidationContext;
						for (int k = 0; k < count3; k++)
						{
							fileSpecification = specificationElement[k];
							if (fileSpecification != null) fileSpecification.Validate(validation);
						}
					}
					finally
					{
						mEntryPronunciationLexicon.ValidationContext = null;
					}
				}
				validation.Start(Name_AF);
				fileSpecificationElement = EntryAF;
				if (fileSpecificationElement != null)
				{
					int count4 = fileSpecificationElement.Count;
					try
					{
						mEntryAF.ValidationContext = ValidationContext;
						for (int l = 0; l < count4; l++)
						{
							associatedFile = fileSpecificationElement[l];
							if (associatedFile != null) associatedFile.Validate(validation);
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				// Any exception stops validation of the remaining entries and is reported against
				// this element.
				validation.ReportException(this, exception);
			}
			finally
			{
				// Cleared so the ClassMap factory stops recording Seen references once the run is
				// over.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType
		{
			get
			{
				return base.GetName(Name_Type);
			}
			set
			{
				SetName(Name_Type, value);
			}
		}
		public ArrayElement<StructureElementElement> EntryK
		{
			get
			{
				// K is read once and cached; assigning writes the entry and replaces the cache
				// with what SetArrayElement returns.
				if (mEntryK == null) mEntryK = base.GetArrayElement<StructureElementElement>(Name_K, false, true, false, null);
				return mEntryK;
			}
			set
			{
				mEntryK = SetArrayElement<StructureElementElement>(Name_K, false, true, false, null, value);
			}
		}
		public NameTreeNodeElement<StructureElementElement> EntryIDTree
		{
			get
			{
				if (mEntryIDTree == null)
				{
					mEntryIDTree = base.GetElement<NameTreeNodeElement<StructureElementElement>>(Name_IDTree, false, null);
					// The loaded tree node has its ElementFactory cleared.
					if (mEntryIDTree != null) mEntryIDTree.ElementFactory = null;
				}
				return mEntryIDTree;
			}
			set
			{
				mEntryIDTree = SetElement<NameTreeNodeElement<StructureElementElement>>(Name_IDTree, false, null, value);
			}
		}
		public NumberTreeNodeElement<Element> EntryParentTree
		{
			get
			{
				if (mEntryParentTree == null)
				{
					mEntryParentTree = base.GetElement<NumberTreeNodeElement<Element>>(Name_ParentTree, true, null);
					// Parent tree values are built through StructureElementParentTreeFactory,
					// which is set on the node right after it is loaded.
					if (mEntryParentTree != null) mEntryParentTree.ElementFactory = ElementFactories.StructureElementParentTreeFactory;
				}
				return mEntryParentTree;
			}
			set
			{
				mEntryParentTree = SetElement<NumberTreeNodeElement<Element>>(Name_ParentTree, true, null, value);
			}
		}
		public int? EntryParentTreeNextKey
		{
			get
			{
				// No cache: the number is read from and written to the dictionary each time.
				return GetNum(Name_ParentTreeNextKey);
			}
			set
			{
				SetNum(Name_ParentTreeNextKey, value);
			}
		}
		public Element EntryRoleMap
		{
			get
			{
				if (mEntryRoleMap == null) mEntryRoleMap = base.GetElement<Element>(Name_RoleMap, false, null);
				Element elementPiv = mEntryRoleMap;
				// AnyEntryOK is set on every read, including on an instance already in the cache.
				if (elementPiv != null) elementPiv.AnyEntryOK = true;
				return elementPiv;
			}
			set
			{
				mEntryRoleMap = SetElement<Element>(Name_RoleMap, false, null, value);
			}
		}
		public DictElement<ArrayElement<AttributesElement>> EntryClassMap
		{
			get
			{
				// The factory resolves each value through Host, and a null or unresolvable value
				// gives null. An array is used as it is. Any other value is wrapped, as its
				// original atom, in a new one-element array, with a DictUpdate pairing this
				// dictionary, the key and that array. Example: a key mapped to 5 0 R that points
				// at an attribute dictionary becomes the array [5 0 R].
				if (mEntryClassMap == null) mEntryClassMap = base.GetDictElement<ArrayElement<AttributesElement>>(Name_ClassMap, false, new Factory((atom, indirectObject, baseElement) =>
					{
						// NOTE strictly speaking this dict should only ever contain arrays of attribute objects
						// NOTE but we are lenient
						if (atom == null) return null;
						// The factory receives the dictionary key through baseElement, as a
						// string.
						string key = (string)baseElement;
						Atom resolved = Host.Resolve(atom);
						if (resolved == null) return null;
						ArrayAtom array = resolved as ArrayAtom;
						// For a direct array, atom as RefAtom is null, and that null is what gets
						// passed to Seen.
						if (ValidationContext != null && array != null) ValidationContext.Seen(atom as RefAtom);
						DictUpdate dictUpdate = null;
						if (array == null)
						{
							// out of spec make it an array of one - convert outermost dict to array
							array = new ArrayAtom();
							array.Add(atom);
							dictUpdate = new DictUpdate(DictAtom, key, array);
						}
						return new ArrayElement<AttributesElement>(array, Host) { DictUpdate = dictUpdate, ElementFactory = ElementFactories.AttributesElementFactory };
					}));
				return mEntryClassMap;
			}
			set
			{
				// The setter builds the same lenient factory, so the element it caches behaves
				// like one loaded by the getter.
				mEntryClassMap = SetDictElement<ArrayElement<AttributesElement>>(Name_ClassMap, false, new Factory((atom, indirectObject, baseElement) =>
					{
						// NOTE strictly speaking this dict should only ever contain arrays of attribute objects
						// NOTE but we are lenient
						if (atom == null) return null;
						string key = (string)baseElement;
						Atom resolved = Host.Resolve(atom);
						if (resolved == null) return null;
						ArrayAtom array = resolved as ArrayAtom;
						if (ValidationContext != null && array != null) ValidationContext.Seen(atom as RefAtom);
						DictUpdate dictUpdate = null;
						if (array == null)
						{
							// out of spec make it an array of one - convert outermost dict to array
							array = new ArrayAtom();
							array.Add(atom);
							dictUpdate = new DictUpdate(DictAtom, key, array);
						}
						return new ArrayElement<AttributesElement>(array, Host) { DictUpdate = dictUpdate, ElementFactory = ElementFactories.AttributesElementFactory };
					}), value);
			}
		}
		public ArrayElement<NamespaceElement> EntryNamespaces
		{
			get
			{
				// Namespaces, PronunciationLexicon and AF follow the same lazy pattern; the two
				// file-specification arrays build their items through FileSpecificationFactory.
				if (mEntryNamespaces == null) mEntryNamespaces = base.GetArrayElement<NamespaceElement>(Name_Namespaces, false, false, false, null);
				return mEntryNamespaces;
			}
			set
			{
				mEntryNamespaces = SetArrayElement<NamespaceElement>(Name_Namespaces, false, false, false, null, value);
			}
		}
		public ArrayElement<FileSpecificationElement> EntryPronunciationLexicon
		{
			get
			{
				if (mEntryPronunciationLexicon == null) mEntryPronunciationLexicon = base.GetArrayElement<FileSpecificationElement>(Name_PronunciationLexicon, true, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryPronunciationLexicon;
			}
			set
			{
				mEntryPronunciationLexicon = SetArrayElement<FileSpecificationElement>(Name_PronunciationLexicon, true, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (mEntryAF == null) mEntryAF = base.GetArrayElement<FileSpecificationElement>(Name_AF, false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set
			{
				mEntryAF = SetArrayElement<FileSpecificationElement>(Name_AF, false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public override void ClearCache()
		{
			// Dropping every cached wrapper makes the next getter call read the dictionary again;
			// Type and ParentTreeNextKey have no cache to drop.
			base.ClearCache();
			mEntryK = null;
			mEntryIDTree = null;
			mEntryParentTree = null;
			mEntryRoleMap = null;
			mEntryClassMap = null;
			mEntryNamespaces = null;
			mEntryPronunciationLexicon = null;
			mEntryAF = null;
		}
	}
}
