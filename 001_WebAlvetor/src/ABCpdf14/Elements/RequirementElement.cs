using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

    /// <summary>
    /// Provides an interface to a PDF indirect object that
    /// holds a PDF requirement element dictionary.<para/>
    /// Element has dictionary type //Type /Requirement.
    /// </summary>
    public class RequirementElement : Element {
        /// <summary>
        /// The type of PDF object that this dictionary describes, shall be /Requirement.
        /// </summary>
        public string EntryType {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        /// <summary>
        /// The type of requirement that this dictionary describes.<para/>Required = Yes.
        /// </summary>
        public string EntryS {
            get { return GetName("S"); }
            set { SetName("S", value); }
        }
        /// <summary>
        /// An array of requirement handler dictionaries.
        /// </summary>
        public ArrayElement<RequirementHandlerElement> EntryRH {
            get {
                // RH is an optional array. When it is absent the getter returns null rather than
                // an empty array.
                if (mEntryRH == null) mEntryRH = GetArrayElement<RequirementHandlerElement>("RH", false, false, false, null);
                return mEntryRH;
            }
            set { mEntryRH = SetArrayElement("RH", false, false, false, null, value); }
        }
        /// <summary>
        /// Version of this requirement. If not specified, interpreted by the viewer as no version is specified.
        /// </summary>
        public Element EntryV {
            get {
                if (mEntryV == null) {
                    var atom = DictAtom["V"];
                    var resolved = Host.Resolve(atom);
                    if (resolved != null) {
                        // A name value is wrapped as it stands, and any other value is read as an
                        // extensions dictionary. Callers must test the atom type to tell them
                        // apart.
                        if (resolved is NameAtom) mEntryV = new Element(atom, Host);
                        else mEntryV = GetElement<ExtensionsElement>("V", false, null);
                    }
                }
                return mEntryV;
            }
            set {
                // A name atom is checked first so it is not routed through the extensions branch.
                // Null removes V.
                if (value != null && value.Atom is NameAtom) mEntryV = SetElement("V", false, ElementFactories.AutodetectFactory, value);
                else if (value is ExtensionsElement) mEntryV = SetElement("V", false, null, value as ExtensionsElement);
                else if (value != null) mEntryV = SetElement("V", false, ElementFactories.AutodetectFactory, value);
                else mEntryV = SetElement<Element>("V", false, null, null);
            }
        }
        /// <summary>
        /// An integer in the range 0 to 10 specifying the penalty for impaired functionality when a viewer doesn’t support this requirement..
        /// </summary>
        public int? EntryPenalty {
            // The documented range is 0 to 10, but Validate below does not check it, so any
            // integer or null passes.
            get { return GetNum("Penalty"); }
            set { SetNum("Penalty", value); }
        }
        /// <summary>
        /// An encryption dictionary.<para/>Required = Yes.
        /// </summary>
        public EncryptionElement EntryEncrypt {
            get {
                // A custom factory builds the encryption wrapper from the atom, so the concrete
                // type can vary with the dictionary's content.
                if (mEntryEncrypt == null) mEntryEncrypt = GetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom);
                return mEntryEncrypt;
            }
            set { mEntryEncrypt = SetElement("Encrypt", false, ElementFactories.EncryptionElementFromAtom, value); }
        }
        /// <summary>
        /// A signature dictionary.<para/>Required = Yes.
        /// </summary>
        public SignatureElement EntryDigSig {
            get {
                if (mEntryDigSig == null) mEntryDigSig = GetElement<SignatureElement>("DigSig", false, null);
                return mEntryDigSig;
            }
            set { mEntryDigSig = SetElement("DigSig", false, null, value); }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<RequirementHandlerElement> mEntryRH;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryV;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected EncryptionElement mEntryEncrypt;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected SignatureElement mEntryDigSig;
        /// <summary>
        /// Initializes a new instance of the RequirementElement class, and assigns the provided Doc's RequirementElement Class factory to it.
        /// </summary>
        public RequirementElement() : base() {
        }
        /// <summary>
        /// Initializes a new instance of the RequirementElement class, and assigns it to an existing atom.
        /// </summary>
        public RequirementElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException("Unable to assign atom.");
        }
        /// <summary>
        /// Initializes a new instance of the RequirementElement class, and assigns it to an existing IndirectObject.
        /// </summary>
        public RequirementElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("Unable to assign indirect object.");
        }
        /// <summary>
        /// Initializes a new instance of the RequirementElement class stemming from an existing relation.
        /// </summary>
        public RequirementElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Assign an atom and host document to this element.
        /// </summary>
        /// <param name="atom">An Atom.</param>
        /// <param name="host">The Atom's host IndirectObject.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public override Boolean Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && (Atom is DictAtom);
        }
        /// <summary>
        /// Format a deep copy of this element and any elements it contains.
        /// </summary>
        public override Object Clone() {
            return Element.Clone(this, this.Indirect);
        }
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            // Only S is required; Encrypt and DigSig are optional.
            entries.AddRange(new String[] { "S", });
        }
        /// <summary>
        /// Gets the PDF version one or more entries was introduced.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            switch (entry) {
                case "Type":
                    version = PDFVersion.PDF10;
                    break;
                case "S":
                    version = PDFVersion.PDF10;
                    break;
                case "RH":
                    version = PDFVersion.PDF10;
                    break;
                case "V":
                    // V, Penalty and DigSig are marked PDF 2.0. The other entries are marked 1.0.
                    version = PDFVersion.PDF20;
                    break;
                case "Penalty":
                    version = PDFVersion.PDF20;
                    break;
                case "Encrypt":
                    version = PDFVersion.PDF10;
                    break;
                case "DigSig":
                    version = PDFVersion.PDF20;
                    break;
            }
            return version;
        }

        private static readonly HashSet<string> sStandardRequirementTypes = new HashSet<string> {
            "OCInteract", "OCAutoStates", "AcroFormInteract", "Navigation", "Markup", "3DMarkup",
            "Multimedia", "U3D", "PRC", "Action", "EnableJavaScripts", "Attachment", "AttachmentEditing",
            "Collection", "CollectionEditing", "DigSigValidation", "DigSig", "DigSigMDP", "RichMedia",
            "Geospatial2D", "Geospatial3D", "DPartInteract", "SeparationSimulation", "Transitions", "Encryption",
        };

        /// <summary>
        /// Validate against the PDF 1.7 specification.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start("Type");
                var Type = this.EntryType;
                if (Type != "Requirement" && Type != null) validation.ReportIncorrectEntryValue(Type);

                validation.Start("S");
                var S = this.EntryS;
                if (S == null) validation.ReportMissingRequiredEntry();
                // Only the standard requirement types pass. Any other requirement type is reported
                // as an incorrect value.
                if (S != null && !sStandardRequirementTypes.Contains(S)) validation.ReportIncorrectEntryValue(S);

                validation.Start("RH");
                {
                    var arr = this.EntryRH;
                    if (arr != null) {
                        int cnt = arr.Count;
                        try {
                            // The array gets the shared context while its items are validated, and
                            // finally detaches it again even if an item throws.
                            mEntryRH.ValidationContext = ValidationContext;
                            for (int i = 0; i < cnt; i++) {
                                RequirementHandlerElement itm = arr[i];
                                // Null items in the array are skipped and are not reported.
                                if (itm != null) itm.Validate(validation);
                            }
                        } finally {
                            mEntryRH.ValidationContext = null;
                        }
                    }
                }

                validation.Start("V");
                {
                    var itm = this.EntryV;
                    // Reading Text forces the name to decode, so a malformed name surfaces as a
                    // reported exception.
                    if (itm?.Atom is NameAtom) _ = ((NameAtom)itm.Atom).Text;
                    if (itm != null) itm.Validate(validation);
                }

                validation.Start("Penalty");
                // Read only so that a malformed number throws inside the try. No range check is
                // applied.
                _ = this.EntryPenalty;

                validation.Start("Encrypt");
                {
                    var itm = this.EntryEncrypt;
                    if (itm != null) itm.Validate(validation);
                }

                validation.Start("DigSig");
                {
                    var itm = this.EntryDigSig;
                    if (itm != null) itm.Validate(validation);
                }
            } catch (System.Exception x) {
                validation.ReportException(this, x);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Clears the cache.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            // All four cached wrappers are dropped together so none outlives a change to the
            // dictionary.
            mEntryRH = null;
            mEntryV = null;
            mEntryEncrypt = null;
            mEntryDigSig = null;
        }
    }
}
