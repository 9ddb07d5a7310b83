// This is a generated file.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

    /// <summary>
    /// Usage Rights transform parameters.
    /// </summary>
    public class UrTransformParametersElement : TransformParametersElement {

        /// <summary>
        /// Construct UrTransformParametersElement from an <see cref="Atom"/> belonging to an existing <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public UrTransformParametersElement(Atom atom, IndirectObject host) : this() {

            // Assign returns false when the atom and host cannot back this element, and the
            // constructor turns that into an ArgumentException whose message comes from the
            // localized "soupExceptionFormat" key. The chained parameterless constructor has
            // already run by this point.
            if (!Assign(atom, host)) throw new ArgumentException(am._("soupExceptionFormat"));
        }


        /// <summary>
        /// Construct UrTransformParametersElement from an existing <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj"></param>
        public UrTransformParametersElement(IndirectObject obj) : this() {

            // This is the same pattern as the atom constructor, but the whole indirect object is
            // assigned, and a failure uses the "hostExceptionFormat" message key.
            if (!Assign(obj)) throw new ArgumentException(am._("hostExceptionFormat"));
        }


        /// <summary>
        /// Construct UrTransformParametersElement and declare its container to be the same as another <see cref="Element"/>.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public UrTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {

            // CreationOptions.Default matches neither test, so Indirect keeps the value set by the
            // chained constructor. Only an explicit Indirect or Direct overrides it before Create
            // runs.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Create is not overridden in this class, so the inherited Create builds the new
            // element inside the same host as the related element.
            Create(relation.Host);
        }


        /// <summary>
        /// Construct a UrTransformParametersElement.
        /// </summary>
        public UrTransformParametersElement() {
        }


        /// <summary>
        /// The clone keeps the current Indirect setting, so a direct element clones as direct and
        /// an indirect one as indirect.
        /// </summary>
        public override object Clone() {
            return Clone(this, Indirect);
        }


        /// <summary>
        /// Returns the PDF version associated with an entry.
        /// </summary>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry) {
            // The base class's answer wins. This class's table is consulted only when the base
            // returns PDFVersion.None for the entry.
            PDFVersion vers = base.GetEntryVersion(entry);
            if (vers != PDFVersion.None) return vers;
            switch (entry) {
                case "Type":
                    return PDFVersion.PDF10;
                case "Document":
                    return PDFVersion.PDF10;
                case "Msg":
                    return PDFVersion.PDF10;
                case "V":
                    return PDFVersion.PDF10;
                // The Annots version depends on the array's contents. For example, ["Create",
                // "Online"] returns PDF16 at the second name, while ["Create", "Copy"] or an
                // absent entry falls through to PDF15. Reading EntryAnnots here also fills the
                // mEntryAnnots cache.
                case "Annots":
                    IList<String> Annots;
                    if ((Annots = EntryAnnots) != null) {
                        int i; int iCount = Annots.Count;
                        for (i = 0; i < iCount; i++) {
                            String Annotsnn = Annots[i];
                            if (Annotsnn == "Online" || Annotsnn == "SummaryView") return PDFVersion.PDF16;
                        }
                    }
                    return PDFVersion.PDF15;
                // This works like Annots. A BarcodePlaintext or Online name anywhere in the array
                // raises the version to PDF16; otherwise the version is PDF15, including when Form
                // is absent.
                case "Form":
                    IList<String> Form;
                    if ((Form = EntryForm) != null) {
                        int i; int iCount = Form.Count;
                        for (i = 0; i < iCount; i++) {
                            String Formnn = Form[i];
                            if (Formnn == "BarcodePlaintext" || Formnn == "Online") return PDFVersion.PDF16;
                        }
                    }
                    return PDFVersion.PDF15;
                case "Signature":
                    return PDFVersion.PDF10;
                case "EF":
                    return PDFVersion.PDF16;
                case "P":
                    return PDFVersion.PDF16;
                // Names not listed here give None, which callers treat as "no version known" in
                // the same way this method treats the base result.
                default:
                    return PDFVersion.None;
            }
        }


        /// <summary>
        /// The finally block runs even on this early return, so Finish is called and
        /// ValidationContext is cleared whether or not Start accepted the element.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // ValidationContext is set only after base validation, so the base checks run
                // without this element's context in place.
                ValidationContext = validation;

                validation.Start("Type");
                String vTypenn = EntryType;
                // Type is optional here. An absent value passes, and only a present value other
                // than TransformParams is reported.
                if (vTypenn != null && vTypenn != "TransformParams") validation.ReportIncorrectEntryValue(vTypenn);

                validation.Start("Document");
                IList<String> Document;
                if ((Document = EntryDocument) != null) {
                    // Count is read once before the loop, so each index from 0 to Count-1 is
                    // visited exactly once.
                    int i; int iCount = Document.Count;
                    try {
                        // mEntryDocument is the same object the getter just returned, because the
                        // getter caches it. It carries the context only during the loop, and the
                        // finally resets it even if an element throws.
                        mEntryDocument.ValidationContext = ValidationContext;
                        for (i = 0; i < iCount; i++) {
                            String Documentnn = Document[i];
                            // Null elements are skipped, and every other value except FullSave is
                            // reported separately. For example, ["FullSave", "Other"] gives one
                            // report, for "Other".
                            if (Documentnn != "FullSave" && Documentnn != null) validation.ReportIncorrectEntryValue(Documentnn);
                        }
                    } finally {
                        mEntryDocument.ValidationContext = null;
                    }
                }

                validation.Start("Msg");
                // Msg is read for its slot in the validation sequence but its value is not
                // checked. Any exception from reading it still reaches the catch below.
                String vMsgnn = EntryMsg;

                validation.Start("V");
                String vVnn = EntryV;
                // V is optional, but when present it must be exactly the name "1.2"; any other
                // value is reported.
                if (vVnn != "1.2" && vVnn != null) validation.ReportIncorrectEntryValue(vVnn);

                validation.Start("Annots");
                IList<String> Annots;
                if ((Annots = EntryAnnots) != null) {
                    int i; int iCount = Annots.Count;
                    try {
                        mEntryAnnots.ValidationContext = ValidationContext;
                        for (i = 0; i < iCount; i++) {
                            String Annotsnn = Annots[i];
                            // There are eight accepted annotation rights: Create, Delete, Modify,
                            // Copy, Import, Export, Online and SummaryView. GetEntryVersion ties
                            // the last two to PDF16.
                            if (Annotsnn != "Create" && Annotsnn != "Delete" && Annotsnn != "Modify" && Annotsnn != "Copy" && Annotsnn != "Import" && Annotsnn != "Export" && Annotsnn != "Online" && Annotsnn != "SummaryView" && Annotsnn != null) validation.ReportIncorrectEntryValue(Annotsnn);
                        }
                    } finally {
                        mEntryAnnots.ValidationContext = null;
                    }
                }

                validation.Start("Form");
                IList<String> Form;
                if ((Form = EntryForm) != null) {
                    int i; int iCount = Form.Count;
                    try {
                        mEntryForm.ValidationContext = ValidationContext;
                        for (i = 0; i < iCount; i++) {
                            String Formnn = Form[i];
                            // There are ten accepted form rights. BarcodePlaintext and Online are
                            // also the two that raise the version in GetEntryVersion.
                            if (Formnn != "Add" && Formnn != "Delete" && Formnn != "FillIn" && Formnn != "Import" && Formnn != "FDF" && Formnn != "Export" && Formnn != "SubmitStandalone" && Formnn != "SpawnTemplate" && Formnn != "BarcodePlaintext" && Formnn != "Online" && Formnn != null) validation.ReportIncorrectEntryValue(Formnn);
                        }
                    } finally {
                        mEntryForm.ValidationContext = null;
                    }
                }

                validation.Start("Signature");
                IList<String> Signature;
                if ((Signature = EntrySignature) != null) {
                    int i; int iCount = Signature.Count;
                    try {
                        mEntrySignature.ValidationContext = ValidationContext;
                        for (i = 0; i < iCount; i++) {
                            String Signaturenn = Signature[i];
                            // Modify is the only signature right accepted; every other non-null
                            // name is reported.
                            if (Signaturenn != "Modify" && Signaturenn != null) validation.ReportIncorrectEntryValue(Signaturenn);
                        }
                    } finally {
                        mEntrySignature.ValidationContext = null;
                    }
                }

                // EF follows the same cached-array pattern as the other name arrays, with its
                // context cleared in the finally.
                validation.Start("EF");
                IList<String> EF;
                if ((EF = EntryEF) != null) {
                    int i; int iCount = EF.Count;
                    try {
                        mEntryEF.ValidationContext = ValidationContext;
                        for (i = 0; i < iCount; i++) {
                            String EFnn = EF[i];
                            // Allowed embedded file rights are Create, Delete, Modify and Import.
                            if (EFnn != "Create" && EFnn != "Delete" && EFnn != "Modify" && EFnn != "Import" && EFnn != null) validation.ReportIncorrectEntryValue(EFnn);
                        }
                    } finally {
                        mEntryEF.ValidationContext = null;
                    }
                }

                validation.Start("P");
                // P is read but has no value check, so any present boolean passes.
                Boolean? vPnn = EntryP;
            } catch (Exception ex) {
                // An exception from any check above is reported against this element rather than
                // thrown to the caller, and the remaining entries are then skipped.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="String"/> value of Document entry.
        /// </summary>
        public IList<String> EntryDocument {
            get {
                // The wrapper is created on first access and cached in mEntryDocument. Later reads
                // return the same instance until ClearCache drops it.
                if (mEntryDocument == null) mEntryDocument = base.GetAtomicArrayElement<String>("Document", false, AtomicTypes.Names);
                return mEntryDocument;
            }
            // The setter passes the current cache to SetAtomicArrayElement and stores what it
            // returns, so the cache and the stored entry stay paired.
            set => mEntryDocument = base.SetAtomicArrayElement<String>("Document", AtomicTypes.Names, mEntryDocument, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="String"/> value of Msg entry.
        /// </summary>
        public String EntryMsg {
            // Msg is read as a string, unlike V below, which is read as a name. The two entries
            // use different atom kinds.
            get => GetString("Msg");
            set => SetString("Msg", value);
        }

        /// <summary>
        /// Gets or sets the <see cref="String"/> value of V entry.
        /// </summary>
        public String EntryV {
            // V is stored as a name, so Validate compares it with "1.2" as a name and not as a
            // number.
            get => GetName("V");
            set => SetName("V", value);
        }

        /// <summary>
        /// Gets or sets the <see cref="String"/> value of Annots entry.
        /// </summary>
        public IList<String> EntryAnnots {
            get {
                if (mEntryAnnots == null) mEntryAnnots = base.GetAtomicArrayElement<String>("Annots", false, AtomicTypes.Names);
                return mEntryAnnots;
            }
            set => mEntryAnnots = base.SetAtomicArrayElement<String>("Annots", AtomicTypes.Names, mEntryAnnots, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="String"/> value of Form entry.
        /// </summary>
        public IList<String> EntryForm {
            get {
                if (mEntryForm == null) mEntryForm = base.GetAtomicArrayElement<String>("Form", false, AtomicTypes.Names);
                return mEntryForm;
            }
            set => mEntryForm = base.SetAtomicArrayElement<String>("Form", AtomicTypes.Names, mEntryForm, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="String"/> value of Signature entry.
        /// </summary>
        public IList<String> EntrySignature {
            get {
                if (mEntrySignature == null) mEntrySignature = base.GetAtomicArrayElement<String>("Signature", false, AtomicTypes.Names);
                return mEntrySignature;
            }
            set => mEntrySignature = base.SetAtomicArrayElement<String>("Signature", AtomicTypes.Names, mEntrySignature, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="String"/> value of EF entry.
        /// </summary>
        public IList<String> EntryEF {
            get {
                if (mEntryEF == null) mEntryEF = base.GetAtomicArrayElement<String>("EF", false, AtomicTypes.Names);
                return mEntryEF;
            }
            set => mEntryEF = base.SetAtomicArrayElement<String>("EF", AtomicTypes.Names, mEntryEF, value);
        }

        /// <summary>
        /// Gets or sets the boolean value of P entry.
        /// </summary>
        public Boolean? EntryP {
            // P is a nullable boolean. Validate reads it without checking its value.
            get => GetBool("P");
            set => SetBool("P", value);
        }

        /// <summary>
        /// These fields hold the lazily built array wrappers. They are hidden from debugger views
        /// so that inspecting an element does not show the cache alongside the entries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntryDocument;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntryAnnots;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntryForm;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntrySignature;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntryEF;

        /// <summary>
        /// Only the five array wrappers are cached. Msg, V and P are read from the object on every
        /// access, so they need no reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            // Nulling each cache forces the next getter call to build a fresh wrapper from the
            // current entry.
            mEntryDocument = null;
            mEntryAnnots = null;
            mEntryForm = null;
            mEntrySignature = null;
            mEntryEF = null;
        }
    }
}
