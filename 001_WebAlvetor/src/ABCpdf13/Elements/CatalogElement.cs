/*
 * Wraps a PDF document catalog dictionary as a typed element with one property per catalog key.
 * The constructors either bind to an existing dictionary atom or indirect object, or create a new
 * catalog in the host of a related element. Object-valued entries are read lazily through
 * GetElement, GetArrayElement or GetDictElement and cached in protected fields until a setter
 * replaces them or ClearCache drops them; name, string and boolean entries are read from the
 * dictionary on every access. Validate walks the entries in a fixed order, reports the catalog's
 * own rule breaks and passes the Validation object down to each child element, while
 * GetEntryVersion and GetRequiredEntries supply the per-key version and required-key data.
 */
#pragma warning disable 108, 1591
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Recipes;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Encodings;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// A catalog element only ever wraps a dictionary atom, because Assign rejects anything else,
    /// and it is created as an indirect object unless the creation options say otherwise.
    /// </summary>
    public class CatalogElement : Element
    {
        #region Construction

        /// <summary>
        /// Indirect starts as true here, and every other constructor chains to this one, so each
        /// one inherits that default before applying its own settings.
        /// </summary>
        public CatalogElement()
            : base()
        {
            Indirect = true;
        }

        /// <summary>
        /// Binds to an existing atom inside host. If Assign returns false, the constructor throws
        /// ArgumentException. That includes the case where the base accepts the atom but it is not
        /// a DictAtom.
        /// </summary>
        public CatalogElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Unable to create element.");
            }
        }

        /// <summary>
        /// Binds to an existing indirect object and throws ArgumentException when Assign rejects
        /// it, so a constructed instance never wraps an atom that Assign refused.
        /// </summary>
        public CatalogElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("Unable to create element.");
            }
        }

        /// <summary>
        /// Creates a fresh catalog in the same host as relation, which must not be null because its
        /// Host is read here. With the default option, Indirect stays true from this(). Indirect
        /// and Direct force the flag to true or false before Create runs, because the flag has to
        /// be set before the object is made.
        /// </summary>
        public CatalogElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Base assignment runs first. The &amp;&amp; short-circuits, so the DictAtom test applies
        /// to the atom the base just assigned, and a failed base call returns false without it. For
        /// example, an array atom that the base accepts still yields false here.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host)
                && (Atom is DictAtom);
        }

        /// <summary>
        /// Passes the current Indirect flag, so a clone of a direct catalog is direct and a clone
        /// of an indirect catalog is indirect.
        /// </summary>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        #endregion
        #region Required Entries

        /// <summary>
        /// Entries from the base come first, then Type and Pages are appended. Validate reports
        /// these two keys as missing required entries when absent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Type", "Pages" });
        }

        #endregion
        #region Version Info

        /// <summary>
        /// Maps a catalog key to the PDF version that introduced it. For example, "PageLabels"
        /// gives PDF13 and "DSS" gives PDF20. An unknown key falls through to the default case and
        /// returns v, which at that point is default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != default(PDFVersion)) return v; //allow subclass checks
            switch (entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "Version": return PDFVersion.PDF14;
                case "Extensions": return PDFVersion.PDF10;
                case "Pages": return PDFVersion.PDF10;
                case "PageLabels": return PDFVersion.PDF13;
                case "Names": return PDFVersion.PDF12;
                case "Dests": return PDFVersion.PDF11;
                case "ViewerPreferences": return PDFVersion.PDF12;
                case "PageLayout": return PDFVersion.PDF10;
                case "PageMode": return PDFVersion.PDF10;
                case "Outlines": return PDFVersion.PDF10;
                case "Threads": return PDFVersion.PDF11;
                case "OpenAction": return PDFVersion.PDF11;
                case "AA": return PDFVersion.PDF14;
                case "URI": return PDFVersion.PDF11;
                case "AcroForm": return PDFVersion.PDF12;
                case "Metadata": return PDFVersion.PDF14;
                case "StructTreeRoot": return PDFVersion.PDF13;
                case "MarkInfo": return PDFVersion.PDF14;
                case "Lang": return PDFVersion.PDF14;
                case "SpiderInfo": return PDFVersion.PDF13;
                case "OutputIntents": return PDFVersion.PDF14;
                case "PieceInfo": return PDFVersion.PDF14;
                case "OCProperties": return PDFVersion.PDF15;
                case "Perms": return PDFVersion.PDF15;
                case "Legal": return PDFVersion.PDF15;
                case "Requirements": return PDFVersion.PDF17;
                case "Collection": return PDFVersion.PDF17;
                // This key combines two flags with a bitwise OR instead of returning a single
                // version value.
                case "NeedsRendering": return PDFVersion.PDF17 | PDFVersion.PDF20Deprecated;
                case "DSS": return PDFVersion.PDF20;
                case "AF": return PDFVersion.PDF20;
                case "DPartRoot": return PDFVersion.PDF20;
                case "FDF": return PDFVersion.PDF10;
                default: return v;
            }
        }

        #endregion
        #region Validation

        /// <summary>
        /// Checks the catalog entry by entry and hands each present child to its own Validate.
        /// Optional entries that are absent are skipped silently. Only Type and Pages produce a
        /// missing-entry report.
        /// </summary>
        public override void Validate(Validation validation)
        {
            // An exception from any entry getter or child validation stops the remaining entries
            // and is reported against the catalog as a whole. The finally clause then clears
            // ValidationContext and calls Finish. It does this even when Start returns false and
            // the method returns early.
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // ValidationContext is set after base.Validate and is read below by the
                // ReportNotIndirectObject checks and by the array loops. It is cleared in the
                // finally clause so that it never outlives this call.
                ValidationContext = validation;
                string type;
                type = "Type";
                validation.Start(type);
                {
                    // Type must be the name Catalog. If it is absent, a missing required entry is
                    // reported. Any other name is reported as an incorrect value; for example,
                    // /Type /Pages reports "Pages".
                    string v = EntryType;
                    if (v == null) validation.ReportMissingRequiredEntry();
                    else if (v != "Catalog") validation.ReportIncorrectEntryValue(v);
                }
                string version;
                version = "Version";
                validation.Start(version);
                {
                    // Version is only read and not checked. Reading it still runs the getter, so a
                    // failure there reaches the catch clause and ReportException.
                    _ = EntryVersion;
                }
                string extensions;
                extensions = "Extensions";
                validation.Start(extensions);
                {
                    ExtensionsElement v = EntryExtensions;
                    if (v != null) v.Validate(validation);
                }
                string pages;
                pages = "Pages";
                validation.Start(pages);
                {
                    // A missing Pages entry is reported. A present one is marked as the root
                    // before its own Validate runs. A direct page tree (Ref is null) is reported
                    // as not indirect, but it is still validated.
                    PageTreeNodeElement v = EntryPages;
                    if (v == null) validation.ReportMissingRequiredEntry();
                    if (v != null)
                    {
                        v.ValidateAsRoot = true;
                        if (v.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        v.Validate(validation);
                    }
                }
                string pageLabels;
                pageLabels = "PageLabels";
                validation.Start(pageLabels);
                {
                    // The page-label tree is validated as a whole. Its element factory was set to
                    // null when the getter loaded it.
                    NumberTreeNodeElement<PageLabelElement> v = EntryPageLabels;
                    if (v != null) v.Validate(validation);
                }
                string names;
                names = "Names";
                validation.Start(names);
                {
                    NameDictionaryElement v = EntryNames;
                    if (v != null) v.Validate(validation);
                }
                string dests;
                dests = "Dests";
                validation.Start(dests);
                {
                    // Every named destination is validated in key order. Keys whose value resolved
                    // to null are skipped rather than reported.
                    DictElement<Element> v = EntryDests;
                    if (v != null)
                    {
                        foreach (KeyValuePair<string, Element> kvp in v)
                        {
                            if (kvp.Value != null) kvp.Value.Validate(validation);
                        }
                    }
                }
                string viewerPreferences;
                viewerPreferences = "ViewerPreferences";
                validation.Start(viewerPreferences);
                {
                    ViewerPreferencesElement v = EntryViewerPreferences;
                    if (v != null) v.Validate(validation);
                }
                string pageLayout;
                pageLayout = "PageLayout";
                validation.Start(pageLayout);
                {
                    // An absent PageLayout passes. A present one must be one of the six listed
                    // names exactly. For example, "SinglePage" passes, while "Single" or
                    // "singlepage" is reported as incorrect.
                    string v = EntryPageLayout;
                    if (v != null && v != "SinglePage" && v != "OneColumn" && v != "TwoColumnLeft" && v != "TwoColumnRight" && v != "TwoPageLeft" && v != "TwoPageRight") validation.ReportIncorrectEntryValue(v);
                }
                string pageMode;
                pageMode = "PageMode";
                validation.Start(pageMode);
                {
                    // PageMode follows the same rule: it is allowed to be absent, otherwise it
                    // must exactly match one of the six listed names.
                    string v = EntryPageMode;
                    if (v != null && v != "UseNone" && v != "UseOutlines" && v != "UseThumbs" && v != "FullScreen" && v != "UseOC" && v != "UseAttachments") validation.ReportIncorrectEntryValue(v);
                }
                string outlines;
                outlines = "Outlines";
                validation.Start(outlines);
                {
                    // Outlines, like Pages, must be an indirect object. A direct outline tree is
                    // reported but still validated.
                    OutlineElement v = EntryOutlines;
                    if (v != null)
                    {
                        if (v.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        v.Validate(validation);
                    }
                }
                string threads;
                threads = "Threads";
                validation.Start(threads);
                {
                    // The EntryThreads getter has just filled mEntryThreads, so v and the field
                    // are the same array. Its ValidationContext is set for the duration of the
                    // loop, and the finally clause resets it to null even if an element's Validate
                    // throws. Null items are skipped.
                    ArrayElement<ThreadElement> v = EntryThreads;
                    if (v != null)
                    {
                        int c = v.Count;
                        try
                        {
                            mEntryThreads.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i)
                            {
                                ThreadElement e = v[i];
                                if (e != null) e.Validate(validation);
                            }
                        }
                        finally { mEntryThreads.ValidationContext = null; }
                    }
                }
                string openAction;
                openAction = "OpenAction";
                validation.Start(openAction);
                {
                    // OpenAction holds either an ActionElement or a DestinationElement, depending
                    // on what the getter detected, and the virtual Validate dispatches to the
                    // matching type.
                    Element v = EntryOpenAction;
                    if (v != null) v.Validate(validation);
                }
                string aA;
                aA = "AA";
                validation.Start(aA);
                {
                    DocumentCatalogAdditionalActionsElement v = EntryAA;
                    if (v != null) v.Validate(validation);
                }
                string uRI;
                uRI = "URI";
                validation.Start(uRI);
                {
                    // The URI entry is checked through its own element type; an absent entry is
                    // skipped.
                    CatalogUriElement v = EntryURI;
                    if (v != null) v.Validate(validation);
                }
                string acroForm;
                acroForm = "AcroForm";
                validation.Start(acroForm);
                {
                    InteractiveFormElement v = EntryAcroForm;
                    if (v != null) v.Validate(validation);
                }
                string metadata;
                metadata = "Metadata";
                validation.Start(metadata);
                {
                    // The metadata stream must be indirect. A direct one is reported and then
                    // still validated.
                    MetadataStreamElement v = EntryMetadata;
                    if (v != null)
                    {
                        if (v.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        v.Validate(validation);
                    }
                }
                string structTreeRoot;
                structTreeRoot = "StructTreeRoot";
                validation.Start(structTreeRoot);
                {
                    StructureTreeRootElement v = EntryStructTreeRoot;
                    if (v != null) v.Validate(validation);
                }
                string markInfo;
                markInfo = "MarkInfo";
                validation.Start(markInfo);
                {
                    MarkInformationElement v = EntryMarkInfo;
                    if (v != null) v.Validate(validation);
                }
                string lang;
                lang = "Lang";
                validation.Start(lang);
                {
                    // Lang is read only, so that a getter failure is reported; its content is not
                    // checked.
                    _ = EntryLang;
                }
                string spiderInfo;
                spiderInfo = "SpiderInfo";
                validation.Start(spiderInfo);
                {
                    WebCaptureInformationElement v = EntrySpiderInfo;
                    if (v != null) v.Validate(validation);
                }
                string outputIntents;
                outputIntents = "OutputIntents";
                validation.Start(outputIntents);
                {
                    // Uses the same pattern as Threads: the count is taken once, the array's
                    // context is set for the loop and reset to null in the finally clause, and
                    // null items are skipped.
                    ArrayElement<OutputIntentElement> v = EntryOutputIntents;
                    if (v != null)
                    {
                        int c = v.Count;
                        try
                        {
                            mEntryOutputIntents.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i)
                            {
                                OutputIntentElement e = v[i];
                                if (e != null) e.Validate(validation);
                            }
                        }
                        finally { mEntryOutputIntents.ValidationContext = null; }
                    }
                }
                string pieceInfo;
                pieceInfo = "PieceInfo";
                validation.Start(pieceInfo);
                {
                    // PieceInfo and Legal are typed only as Element, so the checks they get are
                    // those of whatever element the getter produced.
                    Element v = EntryPieceInfo;
                    if (v != null) v.Validate(validation);
                }
                string oCProperties;
                oCProperties = "OCProperties";
                validation.Start(oCProperties);
                {
                    OptionalContentPropertiesElement v = EntryOCProperties;
                    if (v != null) v.Validate(validation);
                }
                string perms;
                perms = "Perms";
                validation.Start(perms);
                {
                    PermissionsElement v = EntryPerms;
                    if (v != null) v.Validate(validation);
                }
                string legal;
                legal = "Legal";
                validation.Start(legal);
                {
                    Element v = EntryLegal;
                    if (v != null) v.Validate(validation);
                }
                string requirements;
                requirements = "Requirements";
                validation.Start(requirements);
                {
                    // Requirements uses the same set-loop-reset pattern on mEntryRequirements,
                    // which the getter has just filled.
                    ArrayElement<RequirementElement> v = EntryRequirements;
                    if (v != null)
                    {
                        int c = v.Count;
                        try
                        {
                            mEntryRequirements.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i)
                            {
                                RequirementElement e = v[i];
                                if (e != null) e.Validate(validation);
                            }
                        }
                        finally { mEntryRequirements.ValidationContext = null; }
                    }
                }
                string collection;
                collection = "Collection";
                validation.Start(collection);
                {
                    CollectionElement v = EntryCollection;
                    if (v != null) v.Validate(validation);
                }
                string needsRendering;
                needsRendering = "NeedsRendering";
                validation.Start(needsRendering);
                {
                    // NeedsRendering is read only, for the same reason as Version and Lang.
                    _ = EntryNeedsRendering;
                }
                string dSS;
                dSS = "DSS";
                validation.Start(dSS);
                {
                    DocumentSecurityStoreElement v = EntryDSS;
                    if (v != null) v.Validate(validation);
                }
                string aF;
                aF = "AF";
                validation.Start(aF);
                {
                    // The associated-files array is validated item by item, with its context set
                    // for the loop and reset to null in the finally clause. Null items are
                    // skipped.
                    ArrayElement<FileSpecificationElement> v = EntryAF;
                    if (v != null)
                    {
                        int c = v.Count;
                        try
                        {
                            mEntryAF.ValidationContext = ValidationContext;
                            for (int i = 0; i < c; ++i)
                            {
                                FileSpecificationElement e = v[i];
                                if (e != null) e.Validate(validation);
                            }
                        }
                        finally { mEntryAF.ValidationContext = null; }
                    }
                }
                string dPartRoot;
                dPartRoot = "DPartRoot";
                validation.Start(dPartRoot);
                {
                    DocumentPartRootElement v = EntryDPartRoot;
                    if (v != null) v.Validate(validation);
                }
                string fDF;
                fDF = "FDF";
                validation.Start(fDF);
                {
                    // FDF is the last entry checked; after it, the finally clause clears the
                    // context and closes the validation of this element.
                    FDFElement v = EntryFDF;
                    if (v != null) v.Validate(validation);
                }
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally { ValidationContext = null; validation.Finish(this); }
        }

        #endregion
        #region Entries

        /// <summary>
        /// Not cached: every get reads the name from the dictionary, so a direct change to the atom
        /// is seen immediately, without ClearCache.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }

        public string EntryVersion
        {
            get
            {
                return GetName("Version");
            }
            set
            {
                SetName("Version", value);
            }
        }

        /// <summary>
        /// This cache holds null both before the first read and when the entry is absent. An absent
        /// entry is therefore looked up again on every access.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ExtensionsElement mEntryExtensions;
        public ExtensionsElement EntryExtensions
        {
            get
            {
                // Lazy read: the element is built once from the dictionary entry and reused until
                // the setter or ClearCache replaces it.
                if (mEntryExtensions == null) mEntryExtensions = GetElement<ExtensionsElement>("Extensions", false, null);
                return mEntryExtensions;
            }
            set
            {
                // The cache takes whatever SetElement returns rather than value itself, so later
                // reads get the object that is actually stored.
                mEntryExtensions = SetElement<ExtensionsElement>("Extensions", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageTreeNodeElement mEntryPages;
        public PageTreeNodeElement EntryPages
        {
            get
            {
                // Pages, Outlines and Threads pass true as the second argument, and the other
                // object entries pass false. Each setter repeats the same arguments as its getter.
                if (mEntryPages == null) mEntryPages = GetElement<PageTreeNodeElement>("Pages", true, null);
                return mEntryPages;
            }
            set
            {
                mEntryPages = SetElement<PageTreeNodeElement>("Pages", true, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NumberTreeNodeElement<PageLabelElement> mEntryPageLabels;
        public NumberTreeNodeElement<PageLabelElement> EntryPageLabels
        {
            get
            {
                // The factory is cleared only when the tree is loaded by this getter. The setter
                // does not clear it, so a tree assigned here keeps its factory until ClearCache
                // forces a reload.
                if (mEntryPageLabels == null)
                {
                    mEntryPageLabels = GetElement<NumberTreeNodeElement<PageLabelElement>>("PageLabels", false, null);
                    if (mEntryPageLabels != null) mEntryPageLabels.ElementFactory = null;
                }
                return mEntryPageLabels;
            }
            set
            {
                mEntryPageLabels = SetElement<NumberTreeNodeElement<PageLabelElement>>("PageLabels", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected NameDictionaryElement mEntryNames;
        public NameDictionaryElement EntryNames
        {
            get
            {
                if (mEntryNames == null) mEntryNames = GetElement<NameDictionaryElement>("Names", false, null);
                return mEntryNames;
            }
            set
            {
                mEntryNames = SetElement<NameDictionaryElement>("Names", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<Element> mEntryDests;
        public DictElement<Element> EntryDests
        {
            get
            {
                // Destination values are built through NamedDestinationFactory. The getter and
                // setter both use it, so read and written values are created the same way.
                if (mEntryDests == null) mEntryDests = GetDictElement<Element>("Dests", false, ElementFactories.NamedDestinationFactory);
                return mEntryDests;
            }
            set
            {
                mEntryDests = SetDictElement<Element>("Dests", false, ElementFactories.NamedDestinationFactory, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ViewerPreferencesElement mEntryViewerPreferences;
        public ViewerPreferencesElement EntryViewerPreferences
        {
            get
            {
                if (mEntryViewerPreferences == null) mEntryViewerPreferences = GetElement<ViewerPreferencesElement>("ViewerPreferences", false, null);
                return mEntryViewerPreferences;
            }
            set
            {
                mEntryViewerPreferences = SetElement<ViewerPreferencesElement>("ViewerPreferences", false, null, value);
            }
        }

        /// <summary>
        /// Read on each access like Type. Validate accepts only the six layout names listed there,
        /// and absence.
        /// </summary>
        public string EntryPageLayout
        {
            get
            {
                return GetName("PageLayout");
            }
            set
            {
                SetName("PageLayout", value);
            }
        }

        /// <summary>
        /// Uncached name entry; Validate limits it to the six listed mode names.
        /// </summary>
        public string EntryPageMode
        {
            get
            {
                return GetName("PageMode");
            }
            set
            {
                SetName("PageMode", value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OutlineElement mEntryOutlines;
        public OutlineElement EntryOutlines
        {
            get
            {
                if (mEntryOutlines == null) mEntryOutlines = GetElement<OutlineElement>("Outlines", true, null);
                return mEntryOutlines;
            }
            set
            {
                mEntryOutlines = SetElement<OutlineElement>("Outlines", true, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<ThreadElement> mEntryThreads;
        public ArrayElement<ThreadElement> EntryThreads
        {
            get
            {
                // The array reader takes three boolean flags and no factory. The setter passes the
                // same flags, so the stored array and the cached wrapper agree.
                if (mEntryThreads == null) mEntryThreads = GetArrayElement<ThreadElement>("Threads", true, false, false, null);
                return mEntryThreads;
            }
            set
            {
                mEntryThreads = SetArrayElement<ThreadElement>("Threads", true, false, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryOpenAction;
        public Element EntryOpenAction
        {
            get
            {
                if (mEntryOpenAction == null)
                {
                    // The raw entry may be an indirect reference. Host.Resolve is applied before
                    // the type test, so an indirect entry is classified by its target. If the
                    // entry is absent, the cache stays null and the lookup is repeated on the next
                    // access.
                    Atom val = DictAtom["OpenAction"];
                    Atom atm = Host.Resolve(val);
                    if (atm != null)
                    {
                        // A resolved dictionary with a "D" or an "S" key is read as an action;
                        // anything else, including an array, is read as a destination. The check
                        // works on the resolved atom, so an indirect reference to a dictionary is
                        // judged by its target.
                        if (atm is DictAtom && (((DictAtom)atm)["D"] != null || ((DictAtom)atm)["S"] != null)) mEntryOpenAction = GetElement<ActionElement>("OpenAction", false, ElementFactories.AutodetectFactory);
                        else mEntryOpenAction = GetElement<DestinationElement>("OpenAction", false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryOpenAction;
            }
            set
            {
                // The setter chooses the type parameter from the runtime type of value.
                // ActionElement is tested first. Any other non-null element is stored as a plain
                // Element with the autodetect factory. Null is stored without a factory, and the
                // stored result replaces the cache.
                if (value is ActionElement)
                {
                    mEntryOpenAction = SetElement<ActionElement>("OpenAction", false, ElementFactories.AutodetectFactory, value as ActionElement);
                }
                else if (value is DestinationElement)
                {
                    mEntryOpenAction = SetElement<DestinationElement>("OpenAction", false, ElementFactories.AutodetectFactory, value as DestinationElement);
                }
                else if (value != null)
                {
                    mEntryOpenAction = SetElement<Element>("OpenAction", false, ElementFactories.AutodetectFactory, value);
                }
                else mEntryOpenAction = SetElement<Element>("OpenAction", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentCatalogAdditionalActionsElement mEntryAA;
        public DocumentCatalogAdditionalActionsElement EntryAA
        {
            get
            {
                if (mEntryAA == null) mEntryAA = GetElement<DocumentCatalogAdditionalActionsElement>("AA", false, null);
                return mEntryAA;
            }
            set
            {
                mEntryAA = SetElement<DocumentCatalogAdditionalActionsElement>("AA", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CatalogUriElement mEntryURI;
        public CatalogUriElement EntryURI
        {
            get
            {
                // The cache is read lazily and dropped by ClearCache, like the other object
                // entries.
                if (mEntryURI == null) mEntryURI = GetElement<CatalogUriElement>("URI", false, null);
                return mEntryURI;
            }
            set
            {
                mEntryURI = SetElement<CatalogUriElement>("URI", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected InteractiveFormElement mEntryAcroForm;
        public InteractiveFormElement EntryAcroForm
        {
            get
            {
                if (mEntryAcroForm == null) mEntryAcroForm = GetElement<InteractiveFormElement>("AcroForm", false, null);
                return mEntryAcroForm;
            }
            set
            {
                mEntryAcroForm = SetElement<InteractiveFormElement>("AcroForm", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StructureTreeRootElement mEntryStructTreeRoot;
        public StructureTreeRootElement EntryStructTreeRoot
        {
            get
            {
                // The structure tree root is cached on first read; the setter replaces the cache
                // with the stored result.
                if (mEntryStructTreeRoot == null) mEntryStructTreeRoot = GetElement<StructureTreeRootElement>("StructTreeRoot", false, null);
                return mEntryStructTreeRoot;
            }
            set
            {
                mEntryStructTreeRoot = SetElement<StructureTreeRootElement>("StructTreeRoot", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MarkInformationElement mEntryMarkInfo;
        public MarkInformationElement EntryMarkInfo
        {
            get
            {
                if (mEntryMarkInfo == null) mEntryMarkInfo = GetElement<MarkInformationElement>("MarkInfo", false, null);
                return mEntryMarkInfo;
            }
            set
            {
                mEntryMarkInfo = SetElement<MarkInformationElement>("MarkInfo", false, null, value);
            }
        }

        public string EntryLang
        {
            get
            {
                // Uses GetString rather than GetName, because Lang is held as a text string, not a
                // name. It is not cached.
                return GetString("Lang");
            }
            set
            {
                SetString("Lang", value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected WebCaptureInformationElement mEntrySpiderInfo;
        public WebCaptureInformationElement EntrySpiderInfo
        {
            get
            {
                if (mEntrySpiderInfo == null) mEntrySpiderInfo = GetElement<WebCaptureInformationElement>("SpiderInfo", false, null);
                return mEntrySpiderInfo;
            }
            set
            {
                mEntrySpiderInfo = SetElement<WebCaptureInformationElement>("SpiderInfo", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OutputIntentElement> mEntryOutputIntents;
        public ArrayElement<OutputIntentElement> EntryOutputIntents
        {
            get
            {
                // Same flag pattern as Requirements and AF. Threads differs only in its first
                // flag.
                if (mEntryOutputIntents == null) mEntryOutputIntents = GetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, null);
                return mEntryOutputIntents;
            }
            set
            {
                mEntryOutputIntents = SetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryPieceInfo;
        public Element EntryPieceInfo
        {
            get
            {
                // Typed as plain Element with no factory, so the element produced depends on the
                // base GetElement.
                if (mEntryPieceInfo == null) mEntryPieceInfo = GetElement<Element>("PieceInfo", false, null);
                return mEntryPieceInfo;
            }
            set
            {
                mEntryPieceInfo = SetElement<Element>("PieceInfo", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentPropertiesElement mEntryOCProperties;
        public OptionalContentPropertiesElement EntryOCProperties
        {
            get
            {
                if (mEntryOCProperties == null) mEntryOCProperties = GetElement<OptionalContentPropertiesElement>("OCProperties", false, null);
                return mEntryOCProperties;
            }
            set
            {
                mEntryOCProperties = SetElement<OptionalContentPropertiesElement>("OCProperties", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PermissionsElement mEntryPerms;
        public PermissionsElement EntryPerms
        {
            get
            {
                if (mEntryPerms == null) mEntryPerms = GetElement<PermissionsElement>("Perms", false, null);
                return mEntryPerms;
            }
            set
            {
                mEntryPerms = SetElement<PermissionsElement>("Perms", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryLegal;
        public Element EntryLegal
        {
            get
            {
                if (mEntryLegal == null) mEntryLegal = GetElement<Element>("Legal", false, null);
                return mEntryLegal;
            }
            set
            {
                mEntryLegal = SetElement<Element>("Legal", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<RequirementElement> mEntryRequirements;
        public ArrayElement<RequirementElement> EntryRequirements
        {
            get
            {
                // The requirements array is read without a factory; the setter mirrors the same
                // arguments.
                if (mEntryRequirements == null) mEntryRequirements = GetArrayElement<RequirementElement>("Requirements", false, false, false, null);
                return mEntryRequirements;
            }
            set
            {
                mEntryRequirements = SetArrayElement<RequirementElement>("Requirements", false, false, false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionElement mEntryCollection;
        public CollectionElement EntryCollection
        {
            get
            {
                if (mEntryCollection == null) mEntryCollection = GetElement<CollectionElement>("Collection", false, null);
                return mEntryCollection;
            }
            set
            {
                mEntryCollection = SetElement<CollectionElement>("Collection", false, null, value);
            }
        }

        /// <summary>
        /// Nullable boolean: null stands for an entry that GetBool did not return as a boolean,
        /// such as an absent one.
        /// </summary>
        public bool? EntryNeedsRendering
        {
            get
            {
                // Read on every access. Validate only reads it, so any value is accepted.
                return GetBool("NeedsRendering");
            }
            set
            {
                SetBool("NeedsRendering", value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentSecurityStoreElement mEntryDSS;
        public DocumentSecurityStoreElement EntryDSS
        {
            get
            {
                if (mEntryDSS == null) mEntryDSS = GetElement<DocumentSecurityStoreElement>("DSS", false, null);
                return mEntryDSS;
            }
            set
            {
                mEntryDSS = SetElement<DocumentSecurityStoreElement>("DSS", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                // AF is the only array here that uses a factory, FileSpecificationFactory, in both
                // getter and setter.
                if (mEntryAF == null) mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
                return mEntryAF;
            }
            set
            {
                mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentPartRootElement mEntryDPartRoot;
        public DocumentPartRootElement EntryDPartRoot
        {
            get
            {
                if (mEntryDPartRoot == null) mEntryDPartRoot = GetElement<DocumentPartRootElement>("DPartRoot", false, null);
                return mEntryDPartRoot;
            }
            set
            {
                mEntryDPartRoot = SetElement<DocumentPartRootElement>("DPartRoot", false, null, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FDFElement mEntryFDF;
        public FDFElement EntryFDF
        {
            get
            {
                // Lazily read like the other object entries. Validate checks it last.
                if (mEntryFDF == null) mEntryFDF = GetElement<FDFElement>("FDF", false, null);
                return mEntryFDF;
            }
            set
            {
                mEntryFDF = SetElement<FDFElement>("FDF", false, null, value);
            }
        }

        #endregion
        #region Cache Management

        /// <summary>
        /// Clears all 26 cached entry fields after the base cache, so the next access rebuilds each
        /// one from the dictionary. The name, string and boolean entries have no cache and need no
        /// reset. Any new cached entry field has to be added to this method, or it will keep
        /// returning stale objects after the dictionary changes.
        /// </summary>
        public override void ClearCache()
        {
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
    }
}
