using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
    /// <remarks>Entries from all Action Elements plus those listed here are supported.</remarks>
    /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
    /// <seealso cref="T:WebAlvetor.ABCpdf12.Elements.ElementFactories.PossibleDirectAlternative">See Possible Direct Entries for more details about when direct and indirect elements are appropriate</seealso>
    public class SubmitFormActionElement : ActionElement {
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.SubmitFormActionElement.EntryF"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary>Cached copy of <see cref="M:WebAlvetor.ABCpdf12.Elements.SubmitFormActionElement.EntryFields"/></summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FieldElement> mEntryFields;
        /// <summary>Initializes a new instance of the <strong>SubmitFormActionElement</strong>.</summary>
        public SubmitFormActionElement() {
        }
        /// <summary>Initializes a new instance of the <strong>SubmitFormActionElement</strong> with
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
        public SubmitFormActionElement(Atom atom, IndirectObject host) : this() {
            // Assign fails for an atom this element cannot represent, and the constructor turns
            // that into an ArgumentException.
            if (!Assign(atom, host)) {
                throw new ArgumentException("The atom could not be assigned to this element.");
            }
        }
        /// <summary>Initializes a new instance of this class.</summary>
        /// <param name="obj">Must be an existing <see cref="IndirectObject"/>.</param>
        public SubmitFormActionElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException("The indirect object could not be assigned to this element.");
            }
        }
        /// <summary>Initializes a new instance of the class with the specified relation.</summary>
        /// <param name="relation">The object from which this element is created. Can be the Doc itself.</param>
        /// <param name="options">Specifies whether an element should be direct or indirect. Can only be used when creating elements which do not have a mandatory indirect designation.</param>
        public SubmitFormActionElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
            // Default leaves the indirect setting as the base class chose it.
            if (options==CreationOptions.Indirect) { Indirect = true; }
            if (options==CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }
        /// <summary>Creates a copy of this object.</summary>
        /// <returns>Clone of this element.</returns>
        public override Object Clone() {
            return Element.Clone<SubmitFormActionElement>(this, Indirect);
        }
        /// <summary>
        /// S and F are required for every submit form action; Fields, Flags and CharSet are
        /// optional.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {"S", "F"});
        }
        /// <summary>Returns the minimum PDF version required for a specified entry.</summary>
        /// <param name="entry">The name of the entry being tested.</param>
        /// <returns>The minimum <see cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</see> a entry requires.</returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // Base action entries are resolved first; only names unknown to the base are matched
            // here.
            PDFVersion ret=base.GetEntryVersion(entry);
            if (ret!=PDFVersion.Unknown) { return ret; }
            switch (entry) {
                case "S": return PDFVersion.PDF10;
                case "F": return PDFVersion.PDF10;
                case "Fields": return PDFVersion.PDF10;
                case "Flags": return PDFVersion.PDF10;
                // CharSet is the only entry here that needs PDF 2.0.
                case "CharSet": return PDFVersion.PDF20;
            }
            return ret;
        }
        /// <summary>Whether certain entries are required depending on the values of other entries.</summary>
        /// <param name="validation">Validation object.</param>
        public override void Validate(Validation validation) {
            try {
                // Start returns false when this element is already being validated, so a cyclic
                // reference is not validated twice.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext=validation;
                // S must be exactly SubmitForm; a missing value and a wrong value are reported
                // separately, so a null is not also reported as incorrect.
                validation.Start("S"); string _s=EntryS; if (_s==null) { validation.ReportMissingRequiredEntry(); } if (!(_s=="SubmitForm")&&_s!=null) { validation.ReportIncorrectEntryValue(_s); }
                // A missing F is reported but validation continues with the remaining entries.
                validation.Start("F"); FileSpecificationElement _f=EntryF; if (_f==null) { validation.ReportMissingRequiredEntry(); } if (_f!=null) { _f.Validate(validation); }
                // Null field items are skipped; the array context is always cleared in finally,
                // even when a field throws.
                validation.Start("Fields"); ArrayElement<FieldElement> _fields=EntryFields;if (_fields!=null) { try { mEntryFields.ValidationContext=ValidationContext; int _cntf=_fields.Count; for (int _if=(0); _if<_cntf; _if++) { FieldElement _v=_fields[_if]; if (_v!=null) { _v.Validate(validation); } } } finally { mEntryFields.ValidationContext=null; } }
                // Flags and CharSet are read only so that read errors surface through the catch;
                // their values are not checked.
                validation.Start("Flags"); _=EntryFlags;
                validation.Start("CharSet"); _=EntryCharSet;
            } catch (System.Exception _exception) { validation.ReportException(this, _exception); } finally { ValidationContext=null; validation.Finish(this); }
        }
        /// <summary>A file specification giving the uniform resource locator (URL) of the script at the Web server that will process the submission.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public FileSpecificationElement EntryF {
            get {
                // F is built by the file specification factory, so either a string or a dictionary
                // form can yield an element.
                if (mEntryF==null) {mEntryF=GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);}
                return mEntryF;
            }
            set {
                mEntryF=SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        /// <summary>An array identifying which fields to include in the submission or which to exclude, depending on the setting of the Include/Exclude flag in the Flags entry.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public ArrayElement<FieldElement> EntryFields {
            get {
                // Field items are created from their atoms by FieldElementFromAtom, so each entry
                // becomes the matching field element type.
                if (mEntryFields==null) {mEntryFields=GetArrayElement<FieldElement>("Fields", true, false, false, ElementFactories.FieldElementFromAtom);}
                return mEntryFields;
            }
            set {
                mEntryFields=SetArrayElement<FieldElement>("Fields", true, false, false, ElementFactories.FieldElementFromAtom, value);
            }
        }
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public int? EntryFlags {
            get { return GetNum("Flags"); }
            set { SetNum("Flags", value); }
        }
        /// <summary>A string identifying the character encoding that should be used to encode the data of the submitted PDF file before it is sent to the server. If not provided, PDFDocEncoding is used.</summary>
        /// <seealso cref="T:WebAlvetor.ABCpdf12.PDFVersion">PDF Specification</seealso>
        public string EntryCharSet {
            get { return GetString("CharSet"); }
            set { SetString("CharSet", value); }
        }
        /// <summary>Internal method to clear cached entry values.</summary>
        public override void ClearCache() {
            base.ClearCache();
            // Flags and CharSet are read directly each time and have no cache to clear.
            mEntryF=null;
            mEntryFields=null;
        }
    }
}
