using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

    /// <summary>
    /// The root of a document's object hierarchy.
    /// </summary>
    public class CatalogElement : Element {

        /// <summary>
        /// Creates the catalog element.
        /// </summary>
        public CatalogElement() {
            // Every catalog starts as indirect. The other constructors chain here and may then
            // change the setting.
            Indirect = true;
        }

        /// <summary>
        /// Creates the catalog element from an existing dictionary atom.
        /// </summary>
        /// <param name="atom">The dictionary atom to copy.</param>
        /// <param name="host">The object the atom belongs to.</param>
        public CatalogElement(Atom atom, IndirectObject host)
            : this() {

            // Assign returns false unless the copied atom is a dictionary, so any non-dictionary
            // atom throws here.
            if (!Assign(atom, host)) throw new ArgumentException("The atom is not usable");
        }

        /// <summary>
        /// Creates a new catalog.
        /// </summary>
        /// <param name="obj">An indirect object (which will be assigned a dictionary)</param>
        /// <remarks>which must already belong to a PDF object host. Any parset links to another catalog will be ignored.</remarks>
        public CatalogElement(IndirectObject obj) : this() {

            if (!Assign(obj)) throw new ArgumentException("The object is not usable");
        }

        /// <param name="relation">An object (such as a page) that already belongs to a PDF</param>
        /// <param name="options">(Default, Indirect or Direct)</param>
        /// <summary>
        /// Creates a new catalog.
        /// </summary>
        /// <remarks>This will establish a new PDF hierarchy</remarks>
        public CatalogElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {

            // Default leaves the indirect setting made by this(), so Default and Indirect both
            // give an indirect catalog.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The new catalog is created in the same host as the related element, so relation must
            // already belong to a PDF.
            Create(relation.Host);
        }

        /// <summary>
        /// Makes this object a copy of an existing dictionary atom.
        /// </summary>
        /// <param name="atom">The dictionary atom to copy</param>
        /// <param name="host">The object the atom belongs to</param>
        /// <returns><c>true</c> if the atom was copied correctly, otherwise <c>false</c></returns>
        public override bool Assign(Atom atom, IndirectObject host)
            => base.Assign(atom, host) && (Atom is DictAtom);

        /// <summary>
        /// Clones an element.
        /// </summary>
        /// <returns>The element clone.</returns>
        public override object Clone()
            => Element.Clone(this, Indirect);

        /// <summary>
        /// Returns a list of entries that should always be output, whatever their value
        /// </summary>
        /// <param name="entries">A list to add entries to</param>
        internal override void GetRequiredEntries(List<string> entries) {

            base.GetRequiredEntries(entries);
            // Type and Pages are always written, even when empty, because a catalog cannot be read
            // without them.
            entries.AddRange(new string[] { "Type", "Pages" });
        }

        /// <summary>
        /// Returns required PDF version for specified entry.
        /// </summary>
        /// <param name="entry">Tested entry.</param>
        /// <returns>Required PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry) {

            // A version known to the base class takes precedence over the table below. The table
            // is consulted only when the base returns None.
            var version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;

            switch (entry) {
                case "Type":
                    return PDFVersion.PDF10;
                case "Version":
                    return PDFVersion.PDF14;
                case "Extensions":
                    return PDFVersion.PDF10;
                case "Pages":
                    return PDFVersion.PDF10;
                case "PageLabels":
                    return PDFVersion.PDF13;
                case "Names":
                    return PDFVersion.PDF12;
                case "Dests":
                    return PDFVersion.PDF11;
                case "ViewerPreferences":
                    return PDFVersion.PDF12;
                case "PageLayout":
                    return PDFVersion.PDF10;
                case "PageMode":
                    return PDFVersion.PDF10;
                case "Outlines":
                    return PDFVersion.PDF10;
                case "Threads":
                    return PDFVersion.PDF11;
                case "OpenAction":
                    return PDFVersion.PDF11;
                case "AA":
                    return PDFVersion.PDF14;
                case "URI":
                    return PDFVersion.PDF11;
                case "AcroForm":
                    return PDFVersion.PDF12;
                case "Metadata":
                    return PDFVersion.PDF14;
                case "StructTreeRoot":
                    return PDFVersion.PDF13;
                case "MarkInfo":
                    return PDFVersion.PDF14;
                case "Lang":
                    return PDFVersion.PDF14;
                case "SpiderInfo":
                    return PDFVersion.PDF13;
                case "OutputIntents":
                    return PDFVersion.PDF14;
                case "PieceInfo":
                    return PDFVersion.PDF14;
                case "OCProperties":
                    return PDFVersion.PDF15;
                case "Perms":
                    return PDFVersion.PDF15;
                case "Legal":
                    return PDFVersion.PDF15;
                case "Requirements":
                    return PDFVersion.PDF17;
                case "Collection":
                    return PDFVersion.PDF17;
                case "NeedsRendering":
                    // The two flags are combined. The entry needs PDF 1.7 and is also marked as
                    // deprecated from PDF 2.0, so callers must test the bits rather than compare
                    // for equality.
                    return PDFVersion.PDF17 | PDFVersion.PDF20Deprecated;
                case "DSS":
                    return PDFVersion.PDF20;
                case "AF":
                    return PDFVersion.PDF20;
                case "DPartRoot":
                    return PDFVersion.PDF20;
                case "FDF":
                    return PDFVersion.PDF10;
            }
            // An entry not listed here falls through with the base result, which at this point is
            // always None.
            return version;
        }

        /// <summary>
        /// Determines if this object is valid against the PDF/X standard and reports problems to a validation object.
        /// </summary>
        /// <param name="validation">The validation object</param>
        /// <remarks>PDF/X is an ISO standard for PDF to be used in the graphic arts and prepress industries. Validation will test the current file version and user specified PDF/X IDs against the object, reporting incorrect or missing entries.</remarks>
        public override void Validate(Validation validation) {

            try {

                // If Start returns false, the method returns at once. The finally block still
                // runs, so Finish is called for this element in every case.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after base validation and cleared in finally. Child checks that report
                // through ValidationContext depend on it being set here.
                ValidationContext = validation;

                // Type
                validation.Start("Type");
                {
                    var type = EntryType;
                    if (type == null) validation.ReportMissingRequiredEntry();
                    // A missing Type is reported once as missing and not also as an incorrect
                    // value.
                    if (type != "Catalog" && type != null) validation.ReportIncorrectEntryValue(type);
                }

                // Version (Use GetEntryVersion)
                validation.Start("Version");
                // Reading the property is enough. The value itself is not checked; the read only
                // makes the getter run while "Version" is the current entry.
                _ = EntryVersion;

                {
                    // Extensions
                    validation.Start("Extensions");
                    EntryExtensions?.Validate(validation);

                    // Pages
                    validation.Start("Pages");
                    var v = EntryPages;
                    if (v == null) validation.ReportMissingRequiredEntry();
                    if (v != null) {
                        // The root flag is set before Validate so that the node is checked by the
                        // rules for a tree root, not for an intermediate node.
                        v.ValidateAsRoot = true;
                        // The page tree root must be an indirect object. A direct dictionary is
                        // reported but still validated. The report goes through ValidationContext,
                        // which is set just above, so it is not null while Validate runs.
                        if (v.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();
                        v.Validate(validation);
                    }

                    // PageLabels
                    validation.Start("PageLabels");
                    EntryPageLabels?.Validate(validation);

                    // Names
                    validation.Start("Names");
                    EntryNames?.Validate(validation);

                    // Dests
                    validation.Start("Dests");
                    // Each named destination is validated in turn, and entries with a null value
                    // are skipped.
                    if (EntryDests != null)
                        foreach (var d in EntryDests)
                            d.Value?.Validate(validation);

                    // ViewerPreferences
                    validation.Start("ViewerPreferences");
                    EntryViewerPreferences?.Validate(validation);

                    // PageLayout
                    validation.Start("PageLayout");
                    var pl = EntryPageLayout;
                    // Null means the entry is absent, which is allowed. Any name outside the six
                    // layouts is reported.
                    if (pl != "SinglePage" && pl != "OneColumn" && pl != "TwoColumnLeft" && pl != "TwoColumnRight" && pl != "TwoPageLeft" && pl != "TwoPageRight" && pl != null)
                        validation.ReportIncorrectEntryValue(pl);

                    // PageMode
                    validation.Start("PageMode");
                    var pm = EntryPageMode;
                    // Null means the entry is absent, which is allowed. Any name outside the six
                    // modes is reported.
                    if (pm != "UseNone" && pm != "UseOutlines" && pm != "UseThumbs" && pm != "FullScreen" && pm != "UseOC" && pm != "UseAttachments" && pm != null)
                        validation.ReportIncorrectEntryValue(pm);

                    // Outlines
                    validation.Start("Outlines");
                    var o = EntryOutlines;
                    if (o != null) {
                        // Outlines, like Pages, is expected to be indirect. A direct one is
                        // reported and then still validated.
                        if (o.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();
                        o.Validate(validation);
                    }

                    // Threads
                    validation.Start("Threads");
                    var t = EntryThreads;
                    if (t != null) {
                        ThreadElement e;
                        var n = t.Count;
                        try {
                            // The array's context is set only for the duration of the loop and is
                            // cleared in finally, so an exception thrown by an item does not leave
                            // the array pointing at this validation run. The count is read once,
                            // and null items are skipped.
                            mEntryThreads.ValidationContext = ValidationContext;
                            for (var i = 0; i < n; i++) {
                                e = t[i];
                                e?.Validate(validation);
                            }
                        }
                        finally { mEntryThreads.ValidationContext = null; }
                    }

                    // OpenAction
                    validation.Start("OpenAction");
                    EntryOpenAction?.Validate(validation);

                    // AA
                    validation.Start("AA");
                    EntryAA?.Validate(validation);

                    // URI
                    validation.Start("URI");
                    EntryURI?.Validate(validation);

                    // AcroForm
                    validation.Start("AcroForm");
                    EntryAcroForm?.Validate(validation);

                    // Metadata
                    validation.Start("Metadata");
                    {
                        var ms = EntryMetadata;
                        if (ms != null) {
                            // The metadata stream is expected to be indirect. A direct one is
                            // reported and then still validated.
                            if (ms.Ref == null && ValidationContext != null)
                                ValidationContext.ReportNotIndirectObject();
                            ms.Validate(validation);
                        }
                    }

                    // StructTreeRoot
                    validation.Start("StructTreeRoot");
                    EntryStructTreeRoot?.Validate(validation);

                    // MarkInfo
                    validation.Start("MarkInfo");
                    EntryMarkInfo?.Validate(validation);

                    // Lang
                    validation.Start("Lang");
                    // Read only, as with Version. There is no value check for the language tag.
                    _ = EntryLang;

                    // SpiderInfo
                    validation.Start("SpiderInfo");
                    EntrySpiderInfo?.Validate(validation);

                    // OutputIntent
                    validation.Start("OutputIntents");
                    {

                        var oi = EntryOutputIntents;
                        if (oi != null) {
                            OutputIntentElement e;
                            var n = oi.Count;
                            try {
                                // Same scoping as for Threads: the context lives only while the
                                // items are validated.
                                mEntryOutputIntents.ValidationContext = ValidationContext;
                                for (var i = 0; i < n; i++) {
                                    e = oi[i];
                                    e?.Validate(validation);
                                }
                            }
                            finally { mEntryOutputIntents.ValidationContext = null; }
                        }
                    }

                    // PieceInfo
                    validation.Start("PieceInfo");
                    EntryPieceInfo?.Validate(validation);

                    // OCProperties
                    validation.Start("OCProperties");
                    EntryOCProperties?.Validate(validation);

                    // Perms
                    validation.Start("Perms");
                    EntryPerms?.Validate(validation);

                    // Legal
                    validation.Start("Legal");
                    EntryLegal?.Validate(validation);

                    // Requirements
                    validation.Start("Requirements");
                    {
                        var r = EntryRequirements;

                        if (r != null) {
                            RequirementElement e;
                            var n = r.Count;
                            try {
                                // Same scoping as for Threads: the context lives only while the
                                // items are validated.
                                mEntryRequirements.ValidationContext = ValidationContext;
                                for (var i = 0; i < n; i++) {
                                    e = r[i];
                                    e?.Validate(validation);
                                }
                            }
                            finally { mEntryRequirements.ValidationContext = null; }
                        }
                    }

                    // Collection
                    validation.Start("Collection");
                    EntryCollection?.Validate(validation);

                    // NeedsRendering
                    validation.Start("NeedsRendering");
                    // Read only, as with Version. There is no value check for the flag.
                    _ = EntryNeedsRendering;

                    // DSS
                    validation.Start("DSS");
                    EntryDSS?.Validate(validation);

                    // AF
                    validation.Start("AF");
                    {

                        var a = EntryAF;
                        if (a != null) {
                            FileSpecificationElement e;
                            var n = a.Count;
                            try {
                                // Same scoping as for Threads: the context lives only while the
                                // items are validated.
                                mEntryAF.ValidationContext = ValidationContext;
                                for (var i = 0; i < n; i++) {
                                    e = a[i];
                                    e?.Validate(validation);
                                }
                            }
                            finally { mEntryAF.ValidationContext = null; }
                        }
                    }

                    // DPartRoot
                    validation.Start("DPartRoot");
                    EntryDPartRoot?.Validate(validation);

                    // FDF
                    validation.Start("FDF");
                    EntryFDF?.Validate(validation);
                }
            }
            catch (Exception e) {
                // Any exception from a child check is recorded against this element instead of
                // propagating, so validation of the rest of the document can continue.
                validation.ReportException(this, e);
            }
            finally {
                // Clearing here, before Finish, means a later child access made outside Validate
                // never sees a stale context.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ExtensionsElement mEntryExtensions;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected PageTreeNodeElement mEntryPages;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NumberTreeNodeElement<PageLabelElement> mEntryPageLabels;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected NameDictionaryElement mEntryNames;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<Element> mEntryDests;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ViewerPreferencesElement mEntryViewerPreferences;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OutlineElement mEntryOutlines;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<ThreadElement> mEntryThreads;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryOpenAction;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DocumentCatalogAdditionalActionsElement mEntryAA;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected CatalogUriElement mEntryURI;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected InteractiveFormElement mEntryAcroForm;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected StructureTreeRootElement mEntryStructTreeRoot;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MarkInformationElement mEntryMarkInfo;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected WebCaptureInformationElement mEntrySpiderInfo;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<OutputIntentElement> mEntryOutputIntents;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryPieceInfo;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OptionalContentPropertiesElement mEntryOCProperties;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected PermissionsElement mEntryPerms;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryLegal;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<RequirementElement> mEntryRequirements;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected CollectionElement mEntryCollection;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DocumentSecurityStoreElement mEntryDSS;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DocumentPartRootElement mEntryDPartRoot;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FDFElement mEntryFDF;

        /// <summary>
        /// For PDF validation - the type of the PDF document.
        /// </summary>
        public string EntryType {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        /// <summary>
        /// For PDF validation - the version of the PDF document.
        /// </summary>
        public string EntryVersion {
            get { return GetName("Version"); }
            set { SetName("Version", value); }
        }
        /// <summary>
        /// For PDF validation - an optional element with developer defined extensions.
        /// </summary>
        public ExtensionsElement EntryExtensions {
            get {
                if (mEntryExtensions == null) mEntryExtensions = GetElement<ExtensionsElement>("Extensions", false, null);
                return mEntryExtensions;
            }
            set { mEntryExtensions = SetElement("Extensions", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - the page tree root.
        /// </summary>
        public PageTreeNodeElement EntryPages {
            get {
                // The second argument is true for Pages, Outlines and Threads, unlike most
                // entries. These are the entries that validation or the format expects as indirect
                // objects.
                if (mEntryPages == null) mEntryPages = GetElement<PageTreeNodeElement>("Pages", true, null);
                return mEntryPages;
            }
            set { mEntryPages = SetElement("Pages", true, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element with mappings of pages to custom page numbers.
        /// </summary>
        public NumberTreeNodeElement<PageLabelElement> EntryPageLabels {
            get {
                if (mEntryPageLabels == null) {
                    mEntryPageLabels = GetElement<NumberTreeNodeElement<PageLabelElement>>("PageLabels", false, null);
                    // The factory on the loaded number tree is cleared after loading. Only a newly
                    // read tree is changed; a value assigned through the setter keeps its own
                    // factory.
                    if (mEntryPageLabels != null) mEntryPageLabels.ElementFactory = null;
                }
                return mEntryPageLabels;
            }
            set { mEntryPageLabels = SetElement("PageLabels", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing name dictionaries.
        /// </summary>
        public NameDictionaryElement EntryNames {
            get {
                if (mEntryNames == null) mEntryNames = GetElement<NameDictionaryElement>("Names", false, null);
                return mEntryNames;
            }
            set { mEntryNames = SetElement("Names", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing named destinations.
        /// </summary>
        public DictElement<Element> EntryDests {
            get {
                // The named destination factory is used both when reading and when writing, so
                // entries round-trip as the same element kinds.
                if (mEntryDests == null) mEntryDests = GetDictElement<Element>("Dests", false, ElementFactories.NamedDestinationFactory);
                return mEntryDests;
            }
            set { mEntryDests = SetDictElement("Dests", false, ElementFactories.NamedDestinationFactory, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element with user interface hints.
        /// </summary>
        public ViewerPreferencesElement EntryViewerPreferences {
            get {
                if (mEntryViewerPreferences == null) mEntryViewerPreferences = GetElement<ViewerPreferencesElement>("ViewerPreferences", false, null);
                return mEntryViewerPreferences;
            }
            set { mEntryViewerPreferences = SetElement("ViewerPreferences", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing the page layout.
        /// </summary>
        public string EntryPageLayout {
            get { return GetName("PageLayout"); }
            set { SetName("PageLayout", value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing the page mode.
        /// </summary>
        public string EntryPageMode {
            get { return GetName("PageMode"); }
            set { SetName("PageMode", value); }
        }
        /// <summary>
        /// For PDF validation - an optional element pointing to a tree of outlines.
        /// </summary>
        public OutlineElement EntryOutlines {
            get {
                if (mEntryOutlines == null) mEntryOutlines = GetElement<OutlineElement>("Outlines", true, null);
                return mEntryOutlines;
            }
            set { mEntryOutlines = SetElement("Outlines", true, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing a list of articles.
        /// </summary>
        public ArrayElement<ThreadElement> EntryThreads {
            get {
                // The Threads array is fetched as indirect. The other arrays in this class pass
                // false here.
                if (mEntryThreads == null) mEntryThreads = GetArrayElement<ThreadElement>("Threads", true, false, false, null);
                return mEntryThreads;
            }
            set { mEntryThreads = SetArrayElement("Threads", true, false, false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional destination or action when the document is opened.
        /// </summary>
        public Element EntryOpenAction {
            get {
                if (mEntryOpenAction == null) {
                    var atom = DictAtom["OpenAction"];
                    var atom2 = Host.Resolve(atom);
                    // If the entry is absent or does not resolve, the cache stays null and the
                    // lookup is repeated on every read.
                    if (atom2 != null) {
                        // An action dictionary is told apart from a destination only by the
                        // presence of an "S" key in the resolved dictionary. Anything else,
                        // including an array, is read as a destination. The atom is resolved
                        // through the host first so that an indirect reference is judged by the
                        // object it points to.
                        if (atom2 is DictAtom && ((DictAtom)atom2)["S"] != null) mEntryOpenAction = GetElement<ActionElement>("OpenAction", false, ElementFactories.AutodetectFactory);
                        else mEntryOpenAction = GetElement<DestinationElement>("OpenAction", false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryOpenAction;
            }
            set {
                // A setter value is routed by its runtime type so that SetElement is called with
                // the matching static type. Null clears the entry with no factory.
                if (value is ActionElement) mEntryOpenAction = SetElement("OpenAction", false, ElementFactories.AutodetectFactory, value as ActionElement);
                else if (value is DestinationElement) mEntryOpenAction = SetElement("OpenAction", false, ElementFactories.AutodetectFactory, value as DestinationElement);
                else if (value != null) mEntryOpenAction = SetElement("OpenAction", false, ElementFactories.AutodetectFactory, value);
                else mEntryOpenAction = SetElement<Element>("OpenAction", false, null, null);
            }
        }
        /// <summary>
        /// For PDF validation - an optional element containing additional actions for the document.
        /// </summary>
        public DocumentCatalogAdditionalActionsElement EntryAA {
            get {
                if (mEntryAA == null) mEntryAA = GetElement<DocumentCatalogAdditionalActionsElement>("AA", false, null);
                return mEntryAA;
            }
            set { mEntryAA = SetElement("AA", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing a URI.
        /// </summary>
        public CatalogUriElement EntryURI {
            get {
                if (mEntryURI == null) mEntryURI = GetElement<CatalogUriElement>("URI", false, null);
                return mEntryURI;
            }
            set { mEntryURI = SetElement("URI", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - the document's interactive form.
        /// </summary>
        public InteractiveFormElement EntryAcroForm {
            get {
                if (mEntryAcroForm == null) mEntryAcroForm = GetElement<InteractiveFormElement>("AcroForm", false, null);
                return mEntryAcroForm;
            }
            set { mEntryAcroForm = SetElement("AcroForm", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element pointing to the structure tree.
        /// </summary>
        public StructureTreeRootElement EntryStructTreeRoot {
            get {
                if (mEntryStructTreeRoot == null) mEntryStructTreeRoot = GetElement<StructureTreeRootElement>("StructTreeRoot", false, null);
                return mEntryStructTreeRoot;
            }
            set { mEntryStructTreeRoot = SetElement("StructTreeRoot", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing mark information.
        /// </summary>
        public MarkInformationElement EntryMarkInfo {
            get {
                if (mEntryMarkInfo == null) mEntryMarkInfo = GetElement<MarkInformationElement>("MarkInfo", false, null);
                return mEntryMarkInfo;
            }
            set { mEntryMarkInfo = SetElement("MarkInfo", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional language tag.
        /// </summary>
        public string EntryLang {
            get { return GetString("Lang"); }
            set { SetString("Lang", value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing URI mapping information for Web Capture extension.
        /// </summary>
        public WebCaptureInformationElement EntrySpiderInfo {
            get {
                if (mEntrySpiderInfo == null) mEntrySpiderInfo = GetElement<WebCaptureInformationElement>("SpiderInfo", false, null);
                return mEntrySpiderInfo;
            }
            set { mEntrySpiderInfo = SetElement("SpiderInfo", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing output intents.
        /// </summary>
        public ArrayElement<OutputIntentElement> EntryOutputIntents {
            get {
                if (mEntryOutputIntents == null) mEntryOutputIntents = GetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, null);
                return mEntryOutputIntents;
            }
            set { mEntryOutputIntents = SetArrayElement("OutputIntents", false, false, false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element with information about private data.
        /// </summary>
        public Element EntryPieceInfo {
            get {
                if (mEntryPieceInfo == null) mEntryPieceInfo = GetElement<Element>("PieceInfo", false, null);
                return mEntryPieceInfo;
            }
            set { mEntryPieceInfo = SetElement<Element>("PieceInfo", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element describing the optional content properties.
        /// </summary>
        public OptionalContentPropertiesElement EntryOCProperties {
            get {
                if (mEntryOCProperties == null) mEntryOCProperties = GetElement<OptionalContentPropertiesElement>("OCProperties", false, null);
                return mEntryOCProperties;
            }
            set { mEntryOCProperties = SetElement("OCProperties", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - document permissions.
        /// </summary>
        public PermissionsElement EntryPerms {
            get {
                if (mEntryPerms == null) mEntryPerms = GetElement<PermissionsElement>("Perms", false, null);
                return mEntryPerms;
            }
            set { mEntryPerms = SetElement("Perms", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing attestations for the document.
        /// </summary>
        public Element EntryLegal {
            get {
                if (mEntryLegal == null) mEntryLegal = GetElement<Element>("Legal", false, null);
                return mEntryLegal;
            }
            set { mEntryLegal = SetElement("Legal", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing requirements to view the document.
        /// </summary>
        public ArrayElement<RequirementElement> EntryRequirements {
            get {
                if (mEntryRequirements == null) mEntryRequirements = GetArrayElement<RequirementElement>("Requirements", false, false, false, null);
                return mEntryRequirements;
            }
            set { mEntryRequirements = SetArrayElement("Requirements", false, false, false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element describing a document collection.
        /// </summary>
        public CollectionElement EntryCollection {
            get {
                if (mEntryCollection == null) mEntryCollection = GetElement<CollectionElement>("Collection", false, null);
                return mEntryCollection;
            }
            set { mEntryCollection = SetElement("Collection", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing a flag to optimize performance.
        /// </summary>
        public bool? EntryNeedsRendering {
            get { return GetBool("NeedsRendering"); }
            set { SetBool("NeedsRendering", value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing contents for Digital Signature Validation.
        /// </summary>
        public DocumentSecurityStoreElement EntryDSS {
            get {
                if (mEntryDSS == null) mEntryDSS = GetElement<DocumentSecurityStoreElement>("DSS", false, null);
                return mEntryDSS;
            }
            set { mEntryDSS = SetElement("DSS", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing embedded file streams.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF {
            get {
                // File specifications get their own factory, while the other arrays pass null.
                if (mEntryAF == null) mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
                return mEntryAF;
            }
            set { mEntryAF = SetArrayElement("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element containing document parts (PDF/EP).
        /// </summary>
        public DocumentPartRootElement EntryDPartRoot {
            get {
                if (mEntryDPartRoot == null) mEntryDPartRoot = GetElement<DocumentPartRootElement>("DPartRoot", false, null);
                return mEntryDPartRoot;
            }
            set { mEntryDPartRoot = SetElement("DPartRoot", false, null, value); }
        }
        /// <summary>
        /// For PDF validation - an optional element with document level form data.
        /// </summary>
        public FDFElement EntryFDF {
            get {
                if (mEntryFDF == null) mEntryFDF = GetElement<FDFElement>("FDF", false, null);
                return mEntryFDF;
            }
            set { mEntryFDF = SetElement("FDF", false, null, value); }
        }

        #region Cache
        /// <summary>
        /// Clears all cached values, except for values which have been set, but have not yet been converted into a PDF object.
        /// </summary>
        public override void ClearCache() {

            // Each cached child wrapper is dropped, so the next property read builds a fresh
            // wrapper from the dictionary.
            base.ClearCache();
            mEntryExtensions = null;
            mEntryPages = null;
            mEntryPageLabels = null;
            mEntryNames = null;
            mEntryDests = null;
            mEntryViewerPreferences = null;
            mEntryOutlines = null;
            mEntryThreads = null;
            mEntryOpenAction = null;
            mEntryAA = null;
            mEntryURI = null;
            mEntryAcroForm = null;
            mEntryStructTreeRoot = null;
            mEntryMarkInfo = null;
            mEntrySpiderInfo = null;
            mEntryOutputIntents = null;
            mEntryPieceInfo = null;
            mEntryOCProperties = null;
            mEntryPerms = null;
            mEntryLegal = null;
            mEntryRequirements = null;
            mEntryCollection = null;
            mEntryDSS = null;
            mEntryAF = null;
            mEntryDPartRoot = null;
            mEntryFDF = null;
        }
        #endregion

        private static class FactoryCache {

            public static Factory Factory1;
            public static Factory Factory2;
            public static Factory Factory3;
        }
    }
}
