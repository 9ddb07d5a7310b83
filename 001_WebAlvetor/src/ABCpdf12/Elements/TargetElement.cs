using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>Target Element, inherits from <see cref="T:WebAlvetor.ABCpdf12.Elements.Element">Element</see>.</summary>
    /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
    /// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.ElementFactories.PossibleDirectAlternative">See Possible Direct Entries for more details about when direct and indirect elements are appropriate</seealso>
    public class TargetElement : Element {
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.TargetElement.EntryP"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryP;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.TargetElement.EntryA"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryA;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.TargetElement.EntryT"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected TargetElement mEntryT;
        /// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.TargetElement">TargetElement</see>.</summary>
        public TargetElement() {
        }
        /// <summary>Initializes a new instance of the <see cref="T:WebAlvetor.ABCpdf12.Elements.TargetElement">TargetElement</see> with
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
        public TargetElement(Atom atom, IndirectObject host) : this() {
            // Assignment fails unless the atom is a dictionary, which raises an ArgumentException
            // here.
            if (!Assign(atom, host)) {
                throw new ArgumentException("The atom could not be assigned to this element.");
            }
        }
        /// <summary>Initializes a new instance of this class.</summary>
        /// <param name="obj">Must be an existing <see cref="IndirectObject"/>.</param>
        public TargetElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException("The indirect object could not be assigned to this element.");
            }
        }
        /// <summary>Initializes a new instance of the class with the specified relation.</summary>
        /// <param name="relation">The object from which this element is created. Can be the Doc itself.</param>
        /// <param name="options">Specifies whether an element should be direct or indirect. Can only be used when creating elements which do not have a mandatory indirect designation.</param>
        public TargetElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
            // Default leaves the indirect setting as the parameterless constructor left it.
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
            // A target must be a dictionary; any other atom type makes assignment return false.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>Creates a copy of this object.</summary>
        /// <returns>Clone of this element.</returns>
        public override Object Clone() {
            return Element.Clone<TargetElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // R, N, P and A are all listed as required, although the validation below reports only
            // a missing R.
            entries.AddRange(new string[] {"R", "N", "P", "A"});
        }
        /// <summary>Returns the minimum PDF version required for a specified entry.</summary>
        /// <param name="entry">The name of the entry being tested.</param>
        /// <returns>The minimum <see cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</see> a entry requires.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ret=base.GetEntryVersion(entry);
            if (ret!=PDFVersion.Unknown) { return ret; }
            switch (entry) {
                case "R": return PDFVersion.PDF10;
                case "N": return PDFVersion.PDF10;
                case "P": return PDFVersion.PDF10;
                case "A": return PDFVersion.PDF10;
                case "T": return PDFVersion.PDF10;
            }
            return ret;
        }
        /// <summary>Whether certain entries are required depending on the values of other entries.</summary>
        /// <param name="validation">Validation object.</param>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext=validation;
                // R may only be P or TA; any other name is reported as incorrect, and a missing R
                // is reported separately.
                validation.Start("R"); string _r=EntryR; if (_r==null) { validation.ReportMissingRequiredEntry(); } if (!(_r=="P")&&!(_r=="TA")&&_r!=null) { validation.ReportIncorrectEntryValue(_r); }
                validation.Start("N"); _=EntryN;
                // P and A are only read, never checked for range; a number or string is
                // dereferenced so that a read failure reaches the catch.
                validation.Start("P"); Element _p=EntryP; if (_p!=null&&_p.Atom is NumAtom) { _=((NumAtom)_p.Atom).Num; } if (_p!=null&&_p.Atom is StringAtom) { _=((StringAtom)_p.Atom).Text; }
                validation.Start("A"); Element _a=EntryA; if (_a!=null&&_a.Atom is NumAtom) { _=((NumAtom)_a.Atom).Num; } if (_a!=null&&_a.Atom is StringAtom) { _=((StringAtom)_a.Atom).Text; }
                // T is a nested target and is validated recursively; Start on the nested element
                // stops a target chain that loops back.
                validation.Start("T"); TargetElement _t=EntryT; if (_t!=null) { _t.Validate(validation); }
            } catch (System.Exception _exception) { validation.ReportException(this, _exception); } finally { ValidationContext=null; validation.Finish(this); }
        }
        /// <summary>The relationship between the node specified by the P value and the annotation.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public string EntryR {
            get { return GetName("R"); }
            set { SetName("R", value); }
        }
        /// <summary>The name of a child node to displaying when showing the annotation.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public string EntryN {
            get { return GetString("N"); }
            set { SetString("N", value); }
        }
        /// <summary>If the R value is TA, either an integer specifying the page index or a PDName specifying the page ID. The reference is interpreted starting at 0.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public Element EntryP {
            get {
                if (mEntryP==null) {
                    // The getter accepts only a number or a string after resolving a reference.
                    // Any other type, such as a dictionary, leaves the cache null, so the getter
                    // reports no value.
                    Atom _atom=DictAtom["P"];
                    Atom _atomActual=Host.Resolve(_atom);
                    if (_atomActual!=null) {
                        // The element wraps the unresolved atom, so a reference stays a reference
                        // and Host resolves it when read.
                        if (_atomActual is NumAtom) { mEntryP=new Element(_atom, Host); }
                        else if (_atomActual is StringAtom) { mEntryP=new Element(_atom, Host); }
                    }
                }
                return mEntryP;
            }
            set {
                // The setter writes any non-null value whatever its type, so a value stored here
                // may read back as null if it is neither a number nor a string. Null removes the
                // entry.
                if (value!=null && value.Atom is NumAtom) { mEntryP=SetElement<Element>("P", false, ElementFactories.AutodetectFactory, value); }
                else if (value!=null && value.Atom is StringAtom) { mEntryP=SetElement<Element>("P", false, ElementFactories.AutodetectFactory, value); }
                else if (value!=null) { mEntryP=SetElement<Element>("P", false, ElementFactories.AutodetectFactory, value); }
                else { mEntryP=SetElement<Element>("P", false, null, null); }
            }
        }
        /// <summary>If the R value is TA, and the P value is PDName, then an integer indicating the annotation’s index (starting at 0) in that page. If the target annotation is a structure element, this entry may also be an object reference to the structure element instead of an integer index.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public Element EntryA {
            get {
                if (mEntryA==null) {
                    // A follows the same rule as P: only a resolved number or string is exposed by
                    // the getter.
                    Atom _atom=DictAtom["A"];
                    Atom _atomActual=Host.Resolve(_atom);
                    if (_atomActual!=null) {
                        if (_atomActual is NumAtom) { mEntryA=new Element(_atom, Host); }
                        else if (_atomActual is StringAtom) { mEntryA=new Element(_atom, Host); }
                    }
                }
                return mEntryA;
            }
            set {
                // As with P, any non-null value is written and only numbers and strings read back;
                // null removes the entry.
                if (value!=null && value.Atom is NumAtom) { mEntryA=SetElement<Element>("A", false, ElementFactories.AutodetectFactory, value); }
                else if (value!=null && value.Atom is StringAtom) { mEntryA=SetElement<Element>("A", false, ElementFactories.AutodetectFactory, value); }
                else if (value!=null) { mEntryA=SetElement<Element>("A", false, ElementFactories.AutodetectFactory, value); }
                else { mEntryA=SetElement<Element>("A", false, null, null); }
            }
        }
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public TargetElement EntryT {
            get {
                // T is read as another TargetElement, so its R, P and A obey the same rules at
                // each level of the chain.
                if (mEntryT==null) {mEntryT=GetElement<TargetElement>("T", false, null);}
                return mEntryT;
            }
            set {
                mEntryT=SetElement<TargetElement>("T", false, null, value);
            }
        }
        /// <summary>Internal method to clear cached entry values.</summary>
        public override void ClearCache() {
            base.ClearCache();
            // The P, A and T caches must be cleared whenever the dictionary changes outside these
            // setters, otherwise stale values are returned.
            mEntryP=null;
            mEntryA=null;
            mEntryT=null;
        }
    }
}
