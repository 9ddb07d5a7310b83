using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
    /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
    /// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.ElementFactories.PossibleDirectAlternative">See Possible Direct Entries for more details about when direct and indirect elements are appropriate</seealso>
    public class StructureTreeRootElement : Element {
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.StructureTreeRootElement.EntryK"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<StructureElementElement> mEntryK;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.StructureTreeRootElement.EntryIDTree"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<StructureElementElement> mEntryIDTree;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.StructureTreeRootElement.EntryParentTree"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NumberTreeNodeElement<Element> mEntryParentTree;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.StructureTreeRootElement.EntryRoleMap"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryRoleMap;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.StructureTreeRootElement.EntryClassMap"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<ArrayElement<AttributesElement>> mEntryClassMap;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.StructureTreeRootElement.EntryNamespaces"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<NamespaceElement> mEntryNamespaces;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.StructureTreeRootElement.EntryPronunciationLexicon"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryPronunciationLexicon;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.StructureTreeRootElement.EntryAF"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;
        /// <summary>Initializes a new instance of the <strong>StructureTreeRootElement</strong>.</summary>
        public StructureTreeRootElement() {
            // Structure tree roots default to indirect objects; the relation constructor may
            // override this only when given an explicit Direct option.
            Indirect = true;
        }
        /// <summary>Initializes a new instance of the <strong>StructureTreeRootElement</strong> with
        /// an existing atom and host.</summary>
        /// <remarks>
        /// The atom and host must be determined from the page Element of the parent Document.<para/>
        /// If your document is password encrypted pass the password when calling the Document Load method.<para/>
        /// Documents created with Doc.AddImage or HTML conversions (<see cref="M:WebAlvetor.ABCpdf12.Doc.AddImageUrl">AddImageUrl</see>,
        /// <see cref="M:WebAlvetor.ABCpdf12.Doc.AddImageFile">AddImageFile</see>,
        /// <see cref="M:WebAlvetor.ABCpdf12.Doc.AddImageHtml">AddImageHtml</see>,
        /// <see cref="M:WebAlvetor.ABCpdf12.Doc.AddImageTable">AddImageTable</see>,
        /// <see cref="M:WebAlvetor.ABCpdf12.Doc.AddImageToExistingChain">AddImageToExistingChain</see>) are uncompressed and safe to use without either of these steps.
        /// </remarks>
        /// <remarks>
        /// Generally you would use this constructor to read information from an existing PDF.
        /// </remarks>
        /// <param name="atom">Must be a the atom from an existing atom</param>
        /// <param name="host">Must be the host from an existing parent element</param>
        public StructureTreeRootElement(Atom atom, IndirectObject host)  : this() {
            // Assign returns false when the atom is not a dictionary, so a wrong atom fails here
            // rather than producing an element with no entries.
            if (!Assign(atom, host)) {
                throw new ArgumentException("The atom could not be assigned to this element.");
            }
        }
        /// <summary>Initializes a new instance of this class.</summary>
        /// <param name="obj">Must be an existing <see cref="IndirectObject"/>.</param>
        public StructureTreeRootElement(IndirectObject obj)  : this() {
            if (!Assign(obj)) {
                throw new ArgumentException("The indirect object could not be assigned to this element.");
            }
        }
        /// <summary>Initializes a new instance of the class with the specified relation.</summary>
        /// <param name="relation">The object from which this element is created. Can be the Doc itself.</param>
        /// <param name="options">Specifies whether an element should be direct or indirect. Can only be used when creating elements which do not have a mandatory indirect designation.</param>
        public StructureTreeRootElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
            // Default leaves the indirect setting made by the parameterless constructor, so a new
            // root is indirect unless Direct is requested.
            if (options==CreationOptions.Indirect) { Indirect = true; }
            if (options==CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }
        /// <summary>Assigns this element based on the supplied atom and host.</summary>
        /// <remarks>
        /// The atom and host must be determined from the parent Element of the parent Document.<para/>
        /// If your document is password encrypted pass the password when calling the Document Load method.
        /// </remarks>
        /// <param name="atom">The atom to assign this element to.</param>
        /// <param name="host">The host of the atom to assign this element to.</param>
        /// <returns>True if the element has actually been assigned (previous assignment or creation).</returns>
        public override bool Assign(Atom atom, IndirectObject host) {
            // Only a dictionary atom is accepted; any other atom type makes assignment fail even
            // when the base assignment succeeded.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>Creates a copy of this object.</summary>
        /// <returns>Clone of this element.</returns>
        public override Object Clone() {
            return Element.Clone<StructureTreeRootElement>(this, Indirect);
        }
        /// <summary>
        /// Only Type is reported as required; IDTree, ParentTree and Namespaces are optional, and
        /// the IDTree is only needed when elements carry identifiers.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {"Type"});
        }
        /// <summary>Returns the minimum PDF version required for a specified entry.</summary>
        /// <param name="entry">The name of the entry being tested.</param>
        /// <returns>The minimum <see cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</see> a entry requires.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // Entries known to the base class take precedence; only entries the base reports as
            // Unknown are looked up here, and unlisted names stay Unknown.
            PDFVersion ret=base.GetEntryVersion(entry);
            if (ret!=PDFVersion.Unknown) { return ret; }
            switch (entry) {
                case "Type": return PDFVersion.PDF10;
                case "K": return PDFVersion.PDF10;
                case "IDTree": return PDFVersion.PDF10;
                case "ParentTree": return PDFVersion.PDF10;
                case "ParentTreeNextKey": return PDFVersion.PDF10;
                case "RoleMap": return PDFVersion.PDF10;
                case "ClassMap": return PDFVersion.PDF10;
                // Namespaces, PronunciationLexicon and AF need PDF 2.0, so writing them raises the
                // minimum version of the document.
                case "Namespaces": return PDFVersion.PDF20;
                case "PronunciationLexicon": return PDFVersion.PDF20;
                case "AF": return PDFVersion.PDF20;
            }
            return ret;
        }
        /// <summary>Whether certain entries are required depending on the values of other entries.</summary>
        /// <param name="validation">Validation object.</param>
        public override void Validate(Validation validation) {
            try {
                // Start returns false for an element already being validated, which stops
                // recursion through cyclic references.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // The context is set after base validation so that factories used while reading
                // entries can record which references have been seen; finally clears it on every
                // exit path.
                ValidationContext=validation;
                validation.Start("Type"); string _type=EntryType; if (_type==null) { validation.ReportMissingRequiredEntry(); } if (!(_type=="StructTreeRoot")&&_type!=null) { validation.ReportIncorrectEntryValue(_type); }
                // The array's context is cleared in finally so a later, unrelated read of K does
                // not record references into a finished validation.
                validation.Start("K"); ArrayElement<StructureElementElement> _k=EntryK; if (_k!=null) { try { mEntryK.ValidationContext=ValidationContext; int _cntk=_k.Count; for (int _ik=(0); _ik<_cntk; _ik++) { StructureElementElement _v=_k[_ik]; if (_v!=null) { _v.Validate(validation); } } } finally { mEntryK.ValidationContext=null; } }
                validation.Start("IDTree"); NameTreeNodeElement<StructureElementElement> _iDTree=EntryIDTree; if (_iDTree!=null) { _iDTree.Validate(validation); }
                validation.Start("ParentTree"); NumberTreeNodeElement<Element> _parentTree=EntryParentTree; if (_parentTree!=null) { _parentTree.Validate(validation); }
                // The value is read only so that a malformed number is reported through the
                // surrounding catch; no range is checked.
                validation.Start("ParentTreeNextKey"); _=EntryParentTreeNextKey;
                validation.Start("RoleMap"); Element _roleMap=EntryRoleMap; if (_roleMap!=null) { _roleMap.Validate(validation); }
                // Each class map value is reread through a plain Element with the attributes
                // factory, so a single attribute dictionary is validated as a one-item array. Null
                // values are skipped.
                validation.Start("ClassMap"); DictElement<ArrayElement<AttributesElement>> _classMap=EntryClassMap; if (_classMap!=null) { if (ValidationContext!=null) { ValidationContext.Seen(mEntryClassMap.Ref); } Element _elClassMap=new WebAlvetor.ABCpdf12.Elements.Element(mEntryClassMap.DictAtom, Host); _elClassMap.ValidationContext=ValidationContext; foreach (System.Collections.Generic.KeyValuePair<string, ArrayElement<AttributesElement>> _element in _classMap) { if (_element.Value==null) { continue; } ArrayElement<AttributesElement> _entry2=_elClassMap.GetArrayElement<AttributesElement>(_element.Key, false, true, false, ElementFactories.AttributesElementFactory); int _cnte=_entry2==null?0:_entry2.Count; for (int _ie=(0); _ie<_cnte; _ie++) { AttributesElement _v=_entry2[_ie]; if (_v!=null) { _v.Validate(validation); } } } }
                validation.Start("Namespaces"); ArrayElement<NamespaceElement> _namespaces=EntryNamespaces; if (_namespaces!=null) { try { mEntryNamespaces.ValidationContext=ValidationContext; int _cntn=_namespaces.Count; for (int _in=(0); _in<_cntn; _in++) { NamespaceElement _v=_namespaces[_in]; if (_v!=null) { _v.Validate(validation); } } } finally { mEntryNamespaces.ValidationContext=null; } }
                validation.Start("PronunciationLexicon"); ArrayElement<FileSpecificationElement> _pronunciationLexicon=EntryPronunciationLexicon; if (_pronunciationLexicon!=null) { try { mEntryPronunciationLexicon.ValidationContext=ValidationContext; int _cntp=_pronunciationLexicon.Count; for (int _ip=(0); _ip<_cntp; _ip++) { FileSpecificationElement _v=_pronunciationLexicon[_ip]; if (_v!=null) { _v.Validate(validation); } } } finally { mEntryPronunciationLexicon.ValidationContext=null; } }
                validation.Start("AF"); ArrayElement<FileSpecificationElement> _aF=EntryAF; if (_aF!=null) { try { mEntryAF.ValidationContext=ValidationContext; int _cntf=_aF.Count; for (int _if=(0); _if<_cntf; _if++) { FileSpecificationElement _v=_aF[_if]; if (_v!=null) { _v.Validate(validation); } } } finally { mEntryAF.ValidationContext=null; } }
            } catch (System.Exception _exception) { validation.ReportException(this, _exception); } finally { ValidationContext=null; validation.Finish(this); }
        }
        /// <summary>This must be the string &lsquo;StructTreeRoot&rsquo;.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public string EntryType {
            get { return GetName("Type"  ); }
            set { SetName("Type", value); }
        }
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public ArrayElement<StructureElementElement> EntryK {
            get {
                // Arrays are read once and cached; ClearCache must be called after the underlying
                // dictionary is changed by other means.
                if (mEntryK==null) {mEntryK=GetArrayElement<StructureElementElement>("K", false, true, false, null);}
                return mEntryK;
            }
            set {
                mEntryK=SetArrayElement<StructureElementElement>("K", false, true, false, null, value);
            }
        }
        /// <summary>Required in a tagged document that contains any structure elements having element identifiers. Not required otherwise.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public NameTreeNodeElement<StructureElementElement> EntryIDTree {
            get {
                if (mEntryIDTree==null) {
                    mEntryIDTree=GetElement<NameTreeNodeElement<StructureElementElement>>("IDTree", false, null);
                    // The ID tree leaves are created without a factory, unlike the parent tree,
                    // which uses the structure element parent tree factory.
                    if (mEntryIDTree!=null) { mEntryIDTree.ElementFactory=null; } }
                return mEntryIDTree;
            }
            set {
                mEntryIDTree=SetElement<NameTreeNodeElement<StructureElementElement>>("IDTree", false, null, value);
            }
        }
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public NumberTreeNodeElement<Element> EntryParentTree {
            get {
                if (mEntryParentTree==null) {
                    // The second argument is true for ParentTree and PronunciationLexicon and
                    // false elsewhere, so these are read and written with a different setting from
                    // the other entries.
                    mEntryParentTree=GetElement<NumberTreeNodeElement<Element>>("ParentTree", true, null);
                    if (mEntryParentTree!=null) { mEntryParentTree.ElementFactory=ElementFactories.StructureElementParentTreeFactory; } }
                return mEntryParentTree;
            }
            set {
                mEntryParentTree=SetElement<NumberTreeNodeElement<Element>>("ParentTree", true, null, value);
            }
        }
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public int? EntryParentTreeNextKey {
            get { return GetNum("ParentTreeNextKey"); }
            set { SetNum("ParentTreeNextKey", value); }
        }
        /// <summary>Dictionary that maps the names of structure types used in the document to their approximate equivalents in the set of standard structures.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public Element EntryRoleMap {
            get {
                if (mEntryRoleMap==null) {mEntryRoleMap=GetElement<Element>("RoleMap", false, null);}
                // A role map holds arbitrary structure type names, so every key is accepted rather
                // than checked against a fixed set.
                Element _element=mEntryRoleMap; if (_element!=null) { _element.AnyEntryOK=true; }
                return _element;
            }
            set {
                mEntryRoleMap=SetElement<Element>("RoleMap", false, null, value);
            }
        }
        /// <summary>Dictionary that maps the names of attribute class objects to their corresponding attribute class objects.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public DictElement<ArrayElement<AttributesElement>> EntryClassMap {
            get {
                // The class map uses its own factory so that each value may be either an array or
                // a single attributes object.
                if (mEntryClassMap==null) {mEntryClassMap=GetDictElement<ArrayElement<AttributesElement>>("ClassMap", false, AttributesArrayFactory);}
                return mEntryClassMap;
            }
            set {
                mEntryClassMap=SetDictElement<ArrayElement<AttributesElement>>("ClassMap", false, AttributesArrayFactory, value);
            }
        }
        /// <summary>
        /// Resolves a class map value to an array of attributes. A single value is wrapped in a new
        /// one item array and the DictUpdate records where it belongs, so adding to the array can
        /// rewrite the dictionary entry under the same key.
        /// </summary>
        private Element AttributesArrayFactory(Atom atom, IndirectObject host, object key) {
            // A missing value or an unresolvable reference gives null, which callers treat as an
            // absent entry.
            if (atom==null) { return null; }
            string name=(string)key;
            Atom atomActual=Host.Resolve(atom);
            if (atomActual==null) { return null; }
            ArrayAtom array=atomActual as ArrayAtom;
            // Only an existing array reference is marked as seen during validation; a wrapped
            // single value is validated through the new array.
            if (ValidationContext!=null && array!=null) { ValidationContext.Seen(atom as RefAtom); }
            DictUpdate update=null;
            if (array==null) {
                array=new ArrayAtom();
                array.Add(atom);
                update=new DictUpdate(DictAtom, name, array);
            }
            return new ArrayElement<AttributesElement>(array, Host) { DictUpdate=update, ElementFactory=ElementFactories.AttributesElementFactory };
        }
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public ArrayElement<NamespaceElement> EntryNamespaces {
            get {
                // Namespaces and AF are read with the second argument false, the same as K.
                if (mEntryNamespaces==null) {mEntryNamespaces=GetArrayElement<NamespaceElement>("Namespaces", false, false, false, null);}
                return mEntryNamespaces;
            }
            set {
                mEntryNamespaces=SetArrayElement<NamespaceElement>("Namespaces", false, false, false, null, value);
            }
        }
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public ArrayElement<FileSpecificationElement> EntryPronunciationLexicon {
            get {
                if (mEntryPronunciationLexicon==null) {mEntryPronunciationLexicon=GetArrayElement<FileSpecificationElement>("PronunciationLexicon", true, false, false, ElementFactories.FileSpecificationFactory);}
                return mEntryPronunciationLexicon;
            }
            set {
                mEntryPronunciationLexicon=SetArrayElement<FileSpecificationElement>("PronunciationLexicon", true, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        /// <summary>An array of references to the document’s associated files.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public ArrayElement<FileSpecificationElement> EntryAF {
            get {
                if (mEntryAF==null) {mEntryAF=GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);}
                return mEntryAF;
            }
            set {
                mEntryAF=SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        /// <summary>Internal method to clear cached entry values.</summary>
        public override void ClearCache() {
            base.ClearCache();
            // Every cached entry is dropped so the next read goes back to the dictionary; a new
            // cached field must also be cleared here.
            mEntryK=null;
            mEntryIDTree=null;
            mEntryParentTree=null;
            mEntryRoleMap=null;
            mEntryClassMap=null;
            mEntryNamespaces=null;
            mEntryPronunciationLexicon=null;
            mEntryAF=null;
        }
    }
}
